namespace WelnoLin.Forms
{
    partial class ExportSettingsForm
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
            this.exportScope_GroupBox = new System.Windows.Forms.GroupBox();
            this.exportByDepartment_RadioButton = new System.Windows.Forms.RadioButton();
            this.exportWholeStore_RadioButton = new System.Windows.Forms.RadioButton();
            this.exportItems_GroupBox = new System.Windows.Forms.GroupBox();
            this.exportAllItems_RadioButton = new System.Windows.Forms.RadioButton();
            this.exportNewItems_RadioButton = new System.Windows.Forms.RadioButton();
            this.newItemLayerNameLabel = new System.Windows.Forms.Label();
            this.newItemLayerName_TextBox = new System.Windows.Forms.TextBox();
            this.saveButton = new System.Windows.Forms.Button();
            this.exportScope_GroupBox.SuspendLayout();
            this.exportItems_GroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // exportScope_GroupBox
            // 
            this.exportScope_GroupBox.Controls.Add(this.exportByDepartment_RadioButton);
            this.exportScope_GroupBox.Controls.Add(this.exportWholeStore_RadioButton);
            this.exportScope_GroupBox.Location = new System.Drawing.Point(12, 12);
            this.exportScope_GroupBox.Name = "exportScope_GroupBox";
            this.exportScope_GroupBox.Size = new System.Drawing.Size(264, 70);
            this.exportScope_GroupBox.TabIndex = 0;
            this.exportScope_GroupBox.TabStop = false;
            this.exportScope_GroupBox.Text = "Export";
            // 
            // exportByDepartment_RadioButton
            // 
            this.exportByDepartment_RadioButton.AutoSize = true;
            this.exportByDepartment_RadioButton.Location = new System.Drawing.Point(10, 20);
            this.exportByDepartment_RadioButton.Name = "exportByDepartment_RadioButton";
            this.exportByDepartment_RadioButton.Size = new System.Drawing.Size(100, 17);
            this.exportByDepartment_RadioButton.TabIndex = 0;
            this.exportByDepartment_RadioButton.Text = "By department";
            // 
            // exportWholeStore_RadioButton
            // 
            this.exportWholeStore_RadioButton.AutoSize = true;
            this.exportWholeStore_RadioButton.Location = new System.Drawing.Point(10, 43);
            this.exportWholeStore_RadioButton.Name = "exportWholeStore_RadioButton";
            this.exportWholeStore_RadioButton.Size = new System.Drawing.Size(100, 17);
            this.exportWholeStore_RadioButton.TabIndex = 1;
            this.exportWholeStore_RadioButton.Text = "Whole store";
            // 
            // exportItems_GroupBox
            // 
            this.exportItems_GroupBox.Controls.Add(this.exportAllItems_RadioButton);
            this.exportItems_GroupBox.Controls.Add(this.exportNewItems_RadioButton);
            this.exportItems_GroupBox.Location = new System.Drawing.Point(12, 88);
            this.exportItems_GroupBox.Name = "exportItems_GroupBox";
            this.exportItems_GroupBox.Size = new System.Drawing.Size(264, 70);
            this.exportItems_GroupBox.TabIndex = 1;
            this.exportItems_GroupBox.TabStop = false;
            this.exportItems_GroupBox.Text = "Items";
            // 
            // exportAllItems_RadioButton
            // 
            this.exportAllItems_RadioButton.AutoSize = true;
            this.exportAllItems_RadioButton.Location = new System.Drawing.Point(10, 20);
            this.exportAllItems_RadioButton.Name = "exportAllItems_RadioButton";
            this.exportAllItems_RadioButton.Size = new System.Drawing.Size(100, 17);
            this.exportAllItems_RadioButton.TabIndex = 0;
            this.exportAllItems_RadioButton.Text = "All items";
            // 
            // exportNewItems_RadioButton
            // 
            this.exportNewItems_RadioButton.AutoSize = true;
            this.exportNewItems_RadioButton.Location = new System.Drawing.Point(10, 43);
            this.exportNewItems_RadioButton.Name = "exportNewItems_RadioButton";
            this.exportNewItems_RadioButton.Size = new System.Drawing.Size(100, 17);
            this.exportNewItems_RadioButton.TabIndex = 1;
            this.exportNewItems_RadioButton.Text = "New items only";
            // 
            // newItemLayerNameLabel
            // 
            this.newItemLayerNameLabel.AutoSize = true;
            this.newItemLayerNameLabel.Location = new System.Drawing.Point(12, 168);
            this.newItemLayerNameLabel.Name = "newItemLayerNameLabel";
            this.newItemLayerNameLabel.Size = new System.Drawing.Size(110, 13);
            this.newItemLayerNameLabel.TabIndex = 2;
            this.newItemLayerNameLabel.Text = "New Item Layer Name";
            // 
            // newItemLayerName_TextBox
            // 
            this.newItemLayerName_TextBox.Location = new System.Drawing.Point(12, 186);
            this.newItemLayerName_TextBox.Name = "newItemLayerName_TextBox";
            this.newItemLayerName_TextBox.Size = new System.Drawing.Size(264, 20);
            this.newItemLayerName_TextBox.TabIndex = 3;
            // 
            // saveButton
            // 
            this.saveButton.Location = new System.Drawing.Point(166, 218);
            this.saveButton.Name = "saveButton";
            this.saveButton.Size = new System.Drawing.Size(110, 23);
            this.saveButton.TabIndex = 4;
            this.saveButton.Text = "Save";
            this.saveButton.UseVisualStyleBackColor = true;
            this.saveButton.Click += new System.EventHandler(this.saveButton_Click);
            // 
            // ExportSettingsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(288, 253);
            this.Controls.Add(this.saveButton);
            this.Controls.Add(this.newItemLayerName_TextBox);
            this.Controls.Add(this.newItemLayerNameLabel);
            this.Controls.Add(this.exportItems_GroupBox);
            this.Controls.Add(this.exportScope_GroupBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ExportSettingsForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Configure Export Settings";
            this.Load += new System.EventHandler(this.ExportSettingsForm_Load);
            this.exportScope_GroupBox.ResumeLayout(false);
            this.exportScope_GroupBox.PerformLayout();
            this.exportItems_GroupBox.ResumeLayout(false);
            this.exportItems_GroupBox.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.GroupBox exportScope_GroupBox;
        private System.Windows.Forms.RadioButton exportByDepartment_RadioButton;
        private System.Windows.Forms.RadioButton exportWholeStore_RadioButton;
        private System.Windows.Forms.GroupBox exportItems_GroupBox;
        private System.Windows.Forms.RadioButton exportAllItems_RadioButton;
        private System.Windows.Forms.RadioButton exportNewItems_RadioButton;
        private System.Windows.Forms.Label newItemLayerNameLabel;
        private System.Windows.Forms.TextBox newItemLayerName_TextBox;
        private System.Windows.Forms.Button saveButton;
    }
}
