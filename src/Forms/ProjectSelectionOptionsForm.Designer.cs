namespace WelnoLin.Forms
{
    partial class ProjectSelectionOptions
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
            this.searchBox = new System.Windows.Forms.TextBox();
            this.exportQuantitiesButton = new System.Windows.Forms.Button();
            this.projectList_ListBox = new System.Windows.Forms.ListBox();
            this.searchPromptLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // searchBox
            // 
            this.searchBox.Location = new System.Drawing.Point(14, 27);
            this.searchBox.Name = "searchBox";
            this.searchBox.Size = new System.Drawing.Size(671, 20);
            this.searchBox.TabIndex = 2;
            this.searchBox.TextChanged += new System.EventHandler(this.searchBox_TextChanged);
            // 
            // exportQuantitiesButton
            // 
            this.exportQuantitiesButton.Location = new System.Drawing.Point(575, 309);
            this.exportQuantitiesButton.Name = "exportQuantitiesButton";
            this.exportQuantitiesButton.Size = new System.Drawing.Size(110, 23);
            this.exportQuantitiesButton.TabIndex = 4;
            this.exportQuantitiesButton.Text = "Export Quantities >>";
            this.exportQuantitiesButton.UseVisualStyleBackColor = true;
            this.exportQuantitiesButton.Click += new System.EventHandler(this.exportQuantitiesButton_Click);
            // 
            // projectList_ListBox
            // 
            this.projectList_ListBox.FormattingEnabled = true;
            this.projectList_ListBox.Location = new System.Drawing.Point(14, 56);
            this.projectList_ListBox.Name = "projectList_ListBox";
            this.projectList_ListBox.Size = new System.Drawing.Size(671, 238);
            this.projectList_ListBox.TabIndex = 5;
            this.projectList_ListBox.SelectedIndexChanged += new System.EventHandler(this.projectList_ListBox_SelectedIndexChanged);
            // 
            // searchPromptLabel
            // 
            this.searchPromptLabel.AutoSize = true;
            this.searchPromptLabel.Location = new System.Drawing.Point(14, 8);
            this.searchPromptLabel.Name = "searchPromptLabel";
            this.searchPromptLabel.Size = new System.Drawing.Size(188, 13);
            this.searchPromptLabel.TabIndex = 6;
            this.searchPromptLabel.Text = "Enter search term to filter the list below";
            // 
            // ProjectSelectionOptions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(699, 344);
            this.Controls.Add(this.searchPromptLabel);
            this.Controls.Add(this.projectList_ListBox);
            this.Controls.Add(this.exportQuantitiesButton);
            this.Controls.Add(this.searchBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ProjectSelectionOptions";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Select Project & Export Quantities";
            this.Load += new System.EventHandler(this.ProjectSelectionOptions_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.TextBox searchBox;
        private System.Windows.Forms.Button exportQuantitiesButton;
        private System.Windows.Forms.ListBox projectList_ListBox;
        private System.Windows.Forms.Label searchPromptLabel;
    }
}
