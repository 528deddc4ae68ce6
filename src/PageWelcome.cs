/*
 * Lays out the home screen in a single column: three action links, the license label, a caption,
 * and ten recent-file links 25 pixels apart, from y = 185 to 185 + 9 × 25 = 410.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace EasyEval
{
    /// <summary>
    /// The home screen: the New, Open and license links, the license count, and the recent
    /// files in linkLabel1 to linkLabel10, which EasyEval looks up by name.
    /// </summary>
    public class PageWelcome : UserControl
    {
        private IContainer components;
        /// <summary>
        /// Public so the host form can attach handlers and fill labelLicenses, which starts with no
        /// text.
        /// </summary>
        public LinkLabel linkLabelNew;
        public LinkLabel linkLabelOpen;
        public LinkLabel linkLabelNewLicense;
        public Label labelLicenses;
        private Label labelRecent;
        /// <summary>
        /// These fields are private and start empty, so other code reaches them only through the
        /// Name strings set below. Renaming one breaks that lookup.
        /// </summary>
        private LinkLabel linkLabel1;
        private LinkLabel linkLabel2;
        private LinkLabel linkLabel3;
        private LinkLabel linkLabel4;
        private LinkLabel linkLabel5;
        private LinkLabel linkLabel6;
        private LinkLabel linkLabel7;
        private LinkLabel linkLabel8;
        private LinkLabel linkLabel9;
        private LinkLabel linkLabel10;

        public PageWelcome()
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
            this.linkLabelNew = new LinkLabel();
            this.linkLabelOpen = new LinkLabel();
            this.linkLabelNewLicense = new LinkLabel();
            this.labelLicenses = new Label();
            this.labelRecent = new Label();
            this.linkLabel1 = new LinkLabel();
            this.linkLabel2 = new LinkLabel();
            this.linkLabel3 = new LinkLabel();
            this.linkLabel4 = new LinkLabel();
            this.linkLabel5 = new LinkLabel();
            this.linkLabel6 = new LinkLabel();
            this.linkLabel7 = new LinkLabel();
            this.linkLabel8 = new LinkLabel();
            this.linkLabel9 = new LinkLabel();
            this.linkLabel10 = new LinkLabel();
            this.SuspendLayout();
            // 
            // linkLabelNew
            // 
            this.linkLabelNew.AutoSize = true;
            this.linkLabelNew.Location = new Point(30, 30);
            this.linkLabelNew.Name = "linkLabelNew";
            this.linkLabelNew.TabIndex = 0;
            this.linkLabelNew.TabStop = true;
            this.linkLabelNew.Text = "Create a new claimant template";
            // 
            // linkLabelOpen
            // 
            this.linkLabelOpen.AutoSize = true;
            this.linkLabelOpen.Location = new Point(30, 60);
            this.linkLabelOpen.Name = "linkLabelOpen";
            this.linkLabelOpen.TabIndex = 1;
            this.linkLabelOpen.TabStop = true;
            this.linkLabelOpen.Text = "Open an existing claimant template";
            // 
            // linkLabelNewLicense
            // 
            this.linkLabelNewLicense.AutoSize = true;
            this.linkLabelNewLicense.Location = new Point(30, 90);
            this.linkLabelNewLicense.Name = "linkLabelNewLicense";
            this.linkLabelNewLicense.TabIndex = 2;
            this.linkLabelNewLicense.TabStop = true;
            this.linkLabelNewLicense.Text = "Enter a new license key";
            // 
            // labelLicenses
            // 
            this.labelLicenses.AutoSize = true;
            this.labelLicenses.Location = new Point(30, 120);
            this.labelLicenses.Name = "labelLicenses";
            this.labelLicenses.TabIndex = 3;
            // 
            // labelRecent
            // 
            this.labelRecent.AutoSize = true;
            this.labelRecent.Location = new Point(30, 160);
            this.labelRecent.Name = "labelRecent";
            this.labelRecent.TabIndex = 4;
            this.labelRecent.Text = "Recent claimant templates:";
            // 
            // linkLabel1
            // 
            this.linkLabel1.AutoSize = true;
            this.linkLabel1.Location = new Point(45, 185);
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.TabIndex = 5;
            this.linkLabel1.TabStop = true;
            // 
            // linkLabel2
            // 
            this.linkLabel2.AutoSize = true;
            this.linkLabel2.Location = new Point(45, 210);
            this.linkLabel2.Name = "linkLabel2";
            this.linkLabel2.TabIndex = 6;
            this.linkLabel2.TabStop = true;
            // 
            // linkLabel3
            // 
            this.linkLabel3.AutoSize = true;
            this.linkLabel3.Location = new Point(45, 235);
            this.linkLabel3.Name = "linkLabel3";
            this.linkLabel3.TabIndex = 7;
            this.linkLabel3.TabStop = true;
            // 
            // linkLabel4
            // 
            this.linkLabel4.AutoSize = true;
            this.linkLabel4.Location = new Point(45, 260);
            this.linkLabel4.Name = "linkLabel4";
            this.linkLabel4.TabIndex = 8;
            this.linkLabel4.TabStop = true;
            // 
            // linkLabel5
            // 
            this.linkLabel5.AutoSize = true;
            this.linkLabel5.Location = new Point(45, 285);
            this.linkLabel5.Name = "linkLabel5";
            this.linkLabel5.TabIndex = 9;
            this.linkLabel5.TabStop = true;
            // 
            // linkLabel6
            // 
            this.linkLabel6.AutoSize = true;
            this.linkLabel6.Location = new Point(45, 310);
            this.linkLabel6.Name = "linkLabel6";
            this.linkLabel6.TabIndex = 10;
            this.linkLabel6.TabStop = true;
            // 
            // linkLabel7
            // 
            this.linkLabel7.AutoSize = true;
            this.linkLabel7.Location = new Point(45, 335);
            this.linkLabel7.Name = "linkLabel7";
            this.linkLabel7.TabIndex = 11;
            this.linkLabel7.TabStop = true;
            // 
            // linkLabel8
            // 
            this.linkLabel8.AutoSize = true;
            this.linkLabel8.Location = new Point(45, 360);
            this.linkLabel8.Name = "linkLabel8";
            this.linkLabel8.TabIndex = 12;
            this.linkLabel8.TabStop = true;
            // 
            // linkLabel9
            // 
            this.linkLabel9.AutoSize = true;
            this.linkLabel9.Location = new Point(45, 385);
            this.linkLabel9.Name = "linkLabel9";
            this.linkLabel9.TabIndex = 13;
            this.linkLabel9.TabStop = true;
            // 
            // linkLabel10
            // 
            this.linkLabel10.AutoSize = true;
            this.linkLabel10.Location = new Point(45, 410);
            this.linkLabel10.Name = "linkLabel10";
            this.linkLabel10.TabIndex = 14;
            this.linkLabel10.TabStop = true;
            // 
            // PageWelcome
            // 
            this.AutoScaleDimensions = new SizeF(7F, 15F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.Window;
            this.Controls.Add(this.linkLabelNew);
            this.Controls.Add(this.linkLabelOpen);
            this.Controls.Add(this.linkLabelNewLicense);
            this.Controls.Add(this.labelLicenses);
            this.Controls.Add(this.labelRecent);
            this.Controls.Add(this.linkLabel1);
            this.Controls.Add(this.linkLabel2);
            this.Controls.Add(this.linkLabel3);
            this.Controls.Add(this.linkLabel4);
            this.Controls.Add(this.linkLabel5);
            this.Controls.Add(this.linkLabel6);
            this.Controls.Add(this.linkLabel7);
            this.Controls.Add(this.linkLabel8);
            this.Controls.Add(this.linkLabel9);
            this.Controls.Add(this.linkLabel10);
            this.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.Name = "PageWelcome";
            this.Size = new Size(600, 450);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
