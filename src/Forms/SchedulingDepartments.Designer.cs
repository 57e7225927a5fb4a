namespace WelnoLin.Forms
{
    partial class SchedulingDepartments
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
            this.proceedToPolylineSelection_Button = new System.Windows.Forms.Button();
            this.searchBox = new System.Windows.Forms.TextBox();
            this.searchFilterPromptLabel = new System.Windows.Forms.Label();
            this.departmentList_ListBox = new System.Windows.Forms.ListBox();
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            this.SuspendLayout();
            // 
            // proceedToPolylineSelection_Button
            // 
            this.proceedToPolylineSelection_Button.BackColor = System.Drawing.SystemColors.Control;
            this.proceedToPolylineSelection_Button.Location = new System.Drawing.Point(52, 225);
            this.proceedToPolylineSelection_Button.Name = "proceedToPolylineSelection_Button";
            this.proceedToPolylineSelection_Button.Size = new System.Drawing.Size(175, 31);
            this.proceedToPolylineSelection_Button.TabIndex = 12;
            this.proceedToPolylineSelection_Button.Text = "Proceed to polyline selection >>";
            this.proceedToPolylineSelection_Button.UseVisualStyleBackColor = false;
            this.proceedToPolylineSelection_Button.Click += new System.EventHandler(this.proceedToPolylineSelectionButton_Click);
            // 
            // searchBox
            // 
            this.searchBox.Location = new System.Drawing.Point(4, 33);
            this.searchBox.Name = "searchBox";
            this.searchBox.Size = new System.Drawing.Size(276, 20);
            this.searchBox.TabIndex = 13;
            this.searchBox.TextChanged += new System.EventHandler(this.searchBox_TextChanged);
            // 
            // searchFilterPromptLabel
            // 
            this.searchFilterPromptLabel.AutoSize = true;
            this.searchFilterPromptLabel.Location = new System.Drawing.Point(7, 13);
            this.searchFilterPromptLabel.Name = "searchFilterPromptLabel";
            this.searchFilterPromptLabel.Size = new System.Drawing.Size(188, 13);
            this.searchFilterPromptLabel.TabIndex = 15;
            this.searchFilterPromptLabel.Text = "Enter search term to filter the list below";
            // 
            // departmentList_ListBox
            // 
            this.departmentList_ListBox.FormattingEnabled = true;
            this.departmentList_ListBox.Location = new System.Drawing.Point(4, 59);
            this.departmentList_ListBox.Name = "departmentList_ListBox";
            this.departmentList_ListBox.Size = new System.Drawing.Size(276, 160);
            this.departmentList_ListBox.TabIndex = 11;
            // 
            // SchedulingDepartments
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(288, 268);
            this.Controls.Add(this.searchFilterPromptLabel);
            this.Controls.Add(this.searchBox);
            this.Controls.Add(this.proceedToPolylineSelection_Button);
            this.Controls.Add(this.departmentList_ListBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SchedulingDepartments";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Select Department";
            this.Load += new System.EventHandler(this.SchedulingDepartments_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Button proceedToPolylineSelection_Button;
        private System.Windows.Forms.TextBox searchBox;
        private System.Windows.Forms.Label searchFilterPromptLabel;
        private System.Windows.Forms.ListBox departmentList_ListBox;
        private System.ComponentModel.BackgroundWorker backgroundWorker1;
    }
}
