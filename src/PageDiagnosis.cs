/*
 * Lays out the diagnosis page's header and anxiety check box. On a content change it copies the
 * box's Checked state to the Enabled state of groupBox1 on the anxiety page.
 */
using System;
using System.Windows.Forms;

namespace EasyEval
{
    /// <summary>
    /// The diagnosis page: its labelHeader names the section of the diagnosis pages after it, and
    /// checkBoxAnxiety turns the anxiety disorder page's criteria on and off.
    /// </summary>
    public class PageDiagnosis : TemplatePage
    {
        private System.ComponentModel.IContainer components;
        private Label labelHeader;
        private CheckBox checkBoxAnxiety;

        public PageDiagnosis()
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
            this.checkBoxAnxiety = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // labelHeader
            // 
            this.labelHeader.AutoSize = true;
            this.labelHeader.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold);
            this.labelHeader.Location = new System.Drawing.Point(15, 10);
            this.labelHeader.Name = "labelHeader";
            this.labelHeader.TabIndex = 0;
            this.labelHeader.Text = "Diagnosis";
            // 
            // checkBoxAnxiety
            // 
            this.checkBoxAnxiety.AutoSize = true;
            this.checkBoxAnxiety.Location = new System.Drawing.Point(20, 50);
            this.checkBoxAnxiety.Name = "checkBoxAnxiety";
            this.checkBoxAnxiety.TabIndex = 1;
            this.checkBoxAnxiety.Text = "Anxiety disorder";
            this.checkBoxAnxiety.UseVisualStyleBackColor = true;
            // 
            // PageDiagnosis
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.labelHeader);
            this.Controls.Add(this.checkBoxAnxiety);
            this.Name = "PageDiagnosis";
            this.Size = new System.Drawing.Size(600, 80);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion


        /// <summary>
        /// The anxiety page is found in Pages by its string key, so this key must match the one the
        /// page is stored under. Unticking disables the group again.
        /// </summary>
        protected override void PageContentChanged(object sender, EventArgs e)
        {
            (Pages["PageIllnessAnxiety"] as PageIllnessAnxiety).groupBox1.Enabled = checkBoxAnxiety.Checked;
        }
    }
}
