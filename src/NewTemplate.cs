/*
 * Builds a fixed-size dialog that collects two names and a child flag. Once the user accepts, the
 * caller passes the information page to SaveInformation, which copies the entries onto it.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace EasyEval
{
    /// <summary>
    /// The New dialog: the claimant's names and whether the claimant is a child, which
    /// SaveInformation writes into the claimant information page.
    /// </summary>
    public class NewTemplate : Form
    {
        private IContainer components;
        private Label label1;
        private Label label2;
        private TextBox textBoxFirstName;
        private TextBox textBoxLastName;
        private CheckBox checkBoxChild;
        private Button buttonOK;
        private Button buttonCancel;

        public NewTemplate()
        {
            InitializeComponent();
        }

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
            this.label1 = new Label();
            this.label2 = new Label();
            this.textBoxFirstName = new TextBox();
            this.textBoxLastName = new TextBox();
            this.checkBoxChild = new CheckBox();
            this.buttonOK = new Button();
            this.buttonCancel = new Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(12, 15);
            this.label1.Name = "label1";
            this.label1.TabIndex = 0;
            this.label1.Text = "First name:";
            // 
            // textBoxFirstName
            // 
            this.textBoxFirstName.Location = new Point(100, 12);
            this.textBoxFirstName.Name = "textBoxFirstName";
            this.textBoxFirstName.Size = new Size(220, 23);
            this.textBoxFirstName.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(12, 44);
            this.label2.Name = "label2";
            this.label2.TabIndex = 2;
            this.label2.Text = "Last name:";
            // 
            // textBoxLastName
            // 
            this.textBoxLastName.Location = new Point(100, 41);
            this.textBoxLastName.Name = "textBoxLastName";
            this.textBoxLastName.Size = new Size(220, 23);
            this.textBoxLastName.TabIndex = 3;
            // 
            // checkBoxChild
            // 
            this.checkBoxChild.AutoSize = true;
            this.checkBoxChild.Location = new Point(100, 72);
            this.checkBoxChild.Name = "checkBoxChild";
            this.checkBoxChild.TabIndex = 4;
            this.checkBoxChild.Text = "The claimant is a child";
            this.checkBoxChild.UseVisualStyleBackColor = true;
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = DialogResult.OK;
            this.buttonOK.Location = new Point(164, 105);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new Size(75, 25);
            this.buttonOK.TabIndex = 5;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Location = new Point(245, 105);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new Size(75, 25);
            this.buttonCancel.TabIndex = 6;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // NewTemplate
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleDimensions = new SizeF(7F, 15F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new Size(334, 142);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.textBoxFirstName);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.textBoxLastName);
            this.Controls.Add(this.checkBoxChild);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NewTemplate";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "New claimant template";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Writes the entries onto the page's public controls rather than returning them, so the
        /// page holds the claimant data from then on.
        /// </summary>
        public void SaveInformation(TemplatePage page)
        {
            // Any page other than PageInformation makes this cast throw InvalidCastException.
            PageInformation pageInformation = (PageInformation)page;
            // Trim drops outer spaces, so "  Jane " is stored as "Jane".
            pageInformation.labelFirstName.Text = textBoxFirstName.Text.Trim();
            pageInformation.labelLastName.Text = textBoxLastName.Text.Trim();
            pageInformation.checkBoxChild.Checked = checkBoxChild.Checked;
        }
    }
}
