namespace WelnoLin.Forms
{
    partial class UnmatchedBlocksForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.unmatchedPromptLabel = new System.Windows.Forms.Label();
            this.unmatchedBlocks_ListView = new System.Windows.Forms.ListView();
            this.blockNameColumn = new System.Windows.Forms.ColumnHeader();
            this.layerNameColumn = new System.Windows.Forms.ColumnHeader();
            this.closeButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // unmatchedPromptLabel
            // 
            this.unmatchedPromptLabel.AutoSize = true;
            this.unmatchedPromptLabel.Location = new System.Drawing.Point(14, 8);
            this.unmatchedPromptLabel.Name = "unmatchedPromptLabel";
            this.unmatchedPromptLabel.Size = new System.Drawing.Size(300, 13);
            this.unmatchedPromptLabel.TabIndex = 0;
            this.unmatchedPromptLabel.Text = "These blocks match no item of the library and were not scheduled:";
            // 
            // unmatchedBlocks_ListView
            // 
            this.unmatchedBlocks_ListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.blockNameColumn,
            this.layerNameColumn});
            this.unmatchedBlocks_ListView.FullRowSelect = true;
            this.unmatchedBlocks_ListView.Location = new System.Drawing.Point(14, 27);
            this.unmatchedBlocks_ListView.Name = "unmatchedBlocks_ListView";
            this.unmatchedBlocks_ListView.Size = new System.Drawing.Size(471, 238);
            this.unmatchedBlocks_ListView.TabIndex = 1;
            this.unmatchedBlocks_ListView.UseCompatibleStateImageBehavior = false;
            this.unmatchedBlocks_ListView.View = System.Windows.Forms.View.Details;
            // 
            // blockNameColumn
            // 
            this.blockNameColumn.Text = "Block Name";
            this.blockNameColumn.Width = 280;
            // 
            // layerNameColumn
            // 
            this.layerNameColumn.Text = "Layer";
            this.layerNameColumn.Width = 180;
            // 
            // closeButton
            // 
            this.closeButton.Location = new System.Drawing.Point(375, 276);
            this.closeButton.Name = "closeButton";
            this.closeButton.Size = new System.Drawing.Size(110, 23);
            this.closeButton.TabIndex = 2;
            this.closeButton.Text = "Close";
            this.closeButton.UseVisualStyleBackColor = true;
            this.closeButton.Click += new System.EventHandler(this.closeButton_Click);
            // 
            // UnmatchedBlocksForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(499, 311);
            this.Controls.Add(this.closeButton);
            this.Controls.Add(this.unmatchedBlocks_ListView);
            this.Controls.Add(this.unmatchedPromptLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UnmatchedBlocksForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Unmatched Blocks";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label unmatchedPromptLabel;
        private System.Windows.Forms.ListView unmatchedBlocks_ListView;
        private System.Windows.Forms.ColumnHeader blockNameColumn;
        private System.Windows.Forms.ColumnHeader layerNameColumn;
        private System.Windows.Forms.Button closeButton;
    }
}
