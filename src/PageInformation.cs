/*
 * Lays out the claimant information page. The two name labels start empty and show the names as
 * plain text, not as editable boxes.
 */
using System.Windows.Forms;

namespace EasyEval
{
    /// <summary>
    /// The claimant information page, first in the page order: its labelHeader names the section
    /// of every page up to the next page with a header. The New dialog fills the names and
    /// checkBoxChild, and Compile ticks checkBoxCompiled; both boxes are shown disabled.
    /// </summary>
    public class PageInformation : TemplatePage
    {
        private System.ComponentModel.IContainer components;
        private Label labelHeader;
        private Label label1;
        private Label label2;
        /// <summary>
        /// Public so the New dialog and the tests can write the names straight into these labels.
        /// </summary>
        public Label labelFirstName;
        public Label labelLastName;
        /// <summary>
        /// Code can still set Checked while the box is disabled. Only the user is kept from
        /// changing it.
        /// </summary>
        public CheckBox checkBoxChild;
        public CheckBox checkBoxCompiled;

        public PageInformation()
        {
            InitializeComponent();
        }

        #region Component Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.labelHeader = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.labelFirstName = new System.Windows.Forms.Label();
            this.labelLastName = new System.Windows.Forms.Label();
            this.checkBoxChild = new System.Windows.Forms.CheckBox();
            this.checkBoxCompiled = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // labelHeader
            // 
            this.labelHeader.AutoSize = true;
            this.labelHeader.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold);
            this.labelHeader.Location = new System.Drawing.Point(15, 10);
            this.labelHeader.Name = "labelHeader";
            this.labelHeader.TabIndex = 0;
            this.labelHeader.Text = "Claimant information";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(20, 50);
            this.label1.Name = "label1";
            this.label1.TabIndex = 1;
            this.label1.Text = "First name:";
            // 
            // labelFirstName
            // 
            this.labelFirstName.AutoSize = true;
            this.labelFirstName.Location = new System.Drawing.Point(120, 50);
            this.labelFirstName.Name = "labelFirstName";
            this.labelFirstName.TabIndex = 2;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(20, 75);
            this.label2.Name = "label2";
            this.label2.TabIndex = 3;
            this.label2.Text = "Last name:";
            // 
            // labelLastName
            // 
            this.labelLastName.AutoSize = true;
            this.labelLastName.Location = new System.Drawing.Point(120, 75);
            this.labelLastName.Name = "labelLastName";
            this.labelLastName.TabIndex = 4;
            // 
            // checkBoxChild
            // 
            this.checkBoxChild.AutoSize = true;
            this.checkBoxChild.Enabled = false;
            this.checkBoxChild.Location = new System.Drawing.Point(20, 105);
            this.checkBoxChild.Name = "checkBoxChild";
            this.checkBoxChild.TabIndex = 5;
            this.checkBoxChild.Text = "The claimant is a child";
            this.checkBoxChild.UseVisualStyleBackColor = true;
            // 
            // checkBoxCompiled
            // 
            this.checkBoxCompiled.AutoSize = true;
            this.checkBoxCompiled.Enabled = false;
            this.checkBoxCompiled.Location = new System.Drawing.Point(20, 130);
            this.checkBoxCompiled.Name = "checkBoxCompiled";
            this.checkBoxCompiled.TabIndex = 6;
            this.checkBoxCompiled.Text = "The template was compiled";
            this.checkBoxCompiled.UseVisualStyleBackColor = true;
            // 
            // PageInformation
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.labelHeader);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.labelFirstName);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.labelLastName);
            this.Controls.Add(this.checkBoxChild);
            this.Controls.Add(this.checkBoxCompiled);
            this.Name = "PageInformation";
            this.Size = new System.Drawing.Size(600, 160);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
