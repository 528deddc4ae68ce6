/*
 * Lays out a fixed-size page for the anxiety criteria: a disabled group box holds nine checkboxes,
 * a label with the count rule, and a thin group box used as a divider. TemplatePage walks into
 * group boxes, so each checkbox becomes a page control. While the box is disabled, GetValue treats
 * every checkbox as hidden.
 */
using System;
using System.Windows.Forms;

namespace EasyEval
{
    public class PageIllnessAnxiety : TemplatePage
    {
        private System.ComponentModel.IContainer components;
        public GroupBox groupBox1;
        private CheckBox checkBox52;
        private CheckBox checkBox51;
        private Label label1;
        private CheckBox checkBox50;
        private CheckBox checkBox49;
        private CheckBox checkBox48;
        private CheckBox checkBox47;
        private CheckBox checkBox46;
        private CheckBox checkBox45;
        private CheckBox checkBox44;

        public PageIllnessAnxiety()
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
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.checkBox44 = new System.Windows.Forms.CheckBox();
            this.checkBox45 = new System.Windows.Forms.CheckBox();
            this.checkBox46 = new System.Windows.Forms.CheckBox();
            this.checkBox47 = new System.Windows.Forms.CheckBox();
            this.checkBox48 = new System.Windows.Forms.CheckBox();
            this.checkBox49 = new System.Windows.Forms.CheckBox();
            this.checkBox50 = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.checkBox51 = new System.Windows.Forms.CheckBox();
            this.checkBox52 = new System.Windows.Forms.CheckBox();
            System.Windows.Forms.GroupBox groupBox10;
            groupBox10 = new System.Windows.Forms.GroupBox();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox10
            // 
            groupBox10.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            groupBox10.Location = new System.Drawing.Point(15, 260);
            groupBox10.Name = "groupBox10";
            groupBox10.Size = new System.Drawing.Size(530, 8);
            groupBox10.TabIndex = 9;
            groupBox10.TabStop = false;
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(groupBox10);
            this.groupBox1.Controls.Add(this.checkBox44);
            this.groupBox1.Controls.Add(this.checkBox45);
            this.groupBox1.Controls.Add(this.checkBox46);
            this.groupBox1.Controls.Add(this.checkBox47);
            this.groupBox1.Controls.Add(this.checkBox48);
            this.groupBox1.Controls.Add(this.checkBox49);
            this.groupBox1.Controls.Add(this.checkBox50);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.checkBox51);
            this.groupBox1.Controls.Add(this.checkBox52);
            this.groupBox1.Enabled = false;
            this.groupBox1.Location = new System.Drawing.Point(20, 10);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(560, 310);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Anxiety Disorder";
            // 
            // checkBox44
            // 
            this.checkBox44.AutoSize = true;
            this.checkBox44.Location = new System.Drawing.Point(15, 280);
            this.checkBox44.Name = "checkBox44";
            this.checkBox44.Size = new System.Drawing.Size(344, 17);
            this.checkBox44.TabIndex = 10;
            this.checkBox44.Text = "The anxiety is causing significant impairment to person’s functioning";
            this.checkBox44.UseVisualStyleBackColor = true;
            // 
            // checkBox45
            // 
            this.checkBox45.AutoSize = true;
            this.checkBox45.Location = new System.Drawing.Point(15, 235);
            this.checkBox45.Name = "checkBox45";
            this.checkBox45.Size = new System.Drawing.Size(111, 17);
            this.checkBox45.TabIndex = 8;
            this.checkBox45.Text = "Sleep disturbance";
            this.checkBox45.UseVisualStyleBackColor = true;
            // 
            // checkBox46
            // 
            this.checkBox46.AutoSize = true;
            this.checkBox46.Location = new System.Drawing.Point(15, 210);
            this.checkBox46.Name = "checkBox46";
            this.checkBox46.Size = new System.Drawing.Size(97, 17);
            this.checkBox46.TabIndex = 7;
            this.checkBox46.Text = "Muscle tension";
            this.checkBox46.UseVisualStyleBackColor = true;
            // 
            // checkBox47
            // 
            this.checkBox47.AutoSize = true;
            this.checkBox47.Location = new System.Drawing.Point(15, 185);
            this.checkBox47.Name = "checkBox47";
            this.checkBox47.Size = new System.Drawing.Size(66, 17);
            this.checkBox47.TabIndex = 6;
            this.checkBox47.Text = "Irritability";
            this.checkBox47.UseVisualStyleBackColor = true;
            // 
            // checkBox48
            // 
            this.checkBox48.AutoSize = true;
            this.checkBox48.Location = new System.Drawing.Point(15, 160);
            this.checkBox48.Name = "checkBox48";
            this.checkBox48.Size = new System.Drawing.Size(134, 17);
            this.checkBox48.TabIndex = 5;
            this.checkBox48.Text = "Difficulty concentrating";
            this.checkBox48.UseVisualStyleBackColor = true;
            // 
            // checkBox49
            // 
            this.checkBox49.AutoSize = true;
            this.checkBox49.Location = new System.Drawing.Point(15, 135);
            this.checkBox49.Name = "checkBox49";
            this.checkBox49.Size = new System.Drawing.Size(123, 17);
            this.checkBox49.TabIndex = 4;
            this.checkBox49.Text = "Being easily fatigued";
            this.checkBox49.UseVisualStyleBackColor = true;
            // 
            // checkBox50
            // 
            this.checkBox50.AutoSize = true;
            this.checkBox50.Location = new System.Drawing.Point(15, 110);
            this.checkBox50.Name = "checkBox50";
            this.checkBox50.Size = new System.Drawing.Size(88, 17);
            this.checkBox50.TabIndex = 3;
            this.checkBox50.Text = "Restlessness";
            this.checkBox50.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(15, 80);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(456, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Select 3 or more of the following 6 items that have been present the majority of the last 6 mo" +
                "nth:";
            // 
            // checkBox51
            // 
            this.checkBox51.AutoSize = true;
            this.checkBox51.Location = new System.Drawing.Point(15, 50);
            this.checkBox51.Name = "checkBox51";
            this.checkBox51.Size = new System.Drawing.Size(173, 17);
            this.checkBox51.TabIndex = 1;
            this.checkBox51.Text = "Difficultly controlling the anxiety";
            this.checkBox51.UseVisualStyleBackColor = true;
            // 
            // checkBox52
            // 
            this.checkBox52.AutoSize = true;
            this.checkBox52.Location = new System.Drawing.Point(15, 25);
            this.checkBox52.Name = "checkBox52";
            this.checkBox52.Size = new System.Drawing.Size(226, 17);
            this.checkBox52.TabIndex = 0;
            this.checkBox52.Text = "Excessive anxiety lasting at least 6 months";
            this.checkBox52.UseVisualStyleBackColor = true;
            // 
            // PageIllnessAnxiety
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.groupBox1);
            this.Name = "PageIllnessAnxiety";
            this.Size = new System.Drawing.Size(600, 340);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }



        #endregion


        /// <summary>
        /// Left empty, so checkbox changes here only feed the inherited ContentsChanged tracking in
        /// OnContentChange.
        /// </summary>
        protected override void PageContentChanged(object sender, EventArgs e)
        {
        }
    }
}
