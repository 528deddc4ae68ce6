/*
 * Runs the main window of a claimant template editor, which switches between a welcome screen and
 * a tabbed set of template pages. On load it reads the configuration and builds one page per
 * configured entry. The pages are stacked inside category tabs, linked into a PrevPage chain and
 * tied to a contents tree, and then the welcome screen is shown. The TemplateFile field holds the
 * mode that every handler checks: null on the welcome screen, empty for a new unsaved template,
 * otherwise the open file's path. Templates are written as a BinaryFormatter stream, and compiling
 * fills [[key]] placeholders in an RTF document with the values from the pages.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;

namespace EasyEval
{
    public class EasyEval : Form
    {
        public EasyEval()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Written right after the keyword string at the start of every template file;
        /// DeserializeTemplate rejects any file whose stored number differs, so changing this value
        /// makes earlier files unreadable.
        /// </summary>
        private const int TemplateFileVersion = 2;              // template file version
        private const bool VersionPublic = false;

        private IContainer components;
        private ToolStrip toolStrip;
        private ToolStripButton toolStripButtonNew;
        private ToolStripButton toolStripButtonSave;
        private ToolStripButton toolStripButtonCompile;
        private ToolStripButton toolStripButtonLicense;
        private ToolStripButton toolStripButtonOpen;
        private ToolStripSeparator toolStripSeparator2;
        private SplitContainer splitContainer;
        private TreeView treeViewContents;
        private ToolStripButton toolStripButtonHome;
        private ToolStripSeparator toolStripSeparator3;
        private TabControl tabControl;
        private TabPage tabPageInformation;
        private TabPage tabPageHistory;
        private TabPage tabPageExamination;
        private TabPage tabPageDiagnosis;
        public StatusStrip statusStrip;
        public ToolStripStatusLabel toolStripStatusLabel1;

        /// <summary>
        /// Loaded in EasyEval_Load and saved in EasyEval_FormClosed; it supplies the page list, the
        /// recent-file list and the license count.
        /// </summary>
        private EEConfig Config;
        private PageWelcome WelcomePage;
        /// <summary>
        /// Holds three states: null while the welcome screen is shown (Save and Home do nothing),
        /// "" after New until the first save, or the path of the file that was opened or saved.
        /// </summary>
        private string TemplateFile;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout setup for the form. DeserializeTemplate and InitTemplatePages depend on the Name
        /// values set here: tab pages are found as "tabPage" + category, and the tree's root node
        /// is looked up by its key "Contents".
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(EasyEval));
            TreeNode treeNode1 = new TreeNode("Contents");
            this.statusStrip = new StatusStrip();
            this.toolStrip = new ToolStrip();
            this.toolStripButtonHome = new ToolStripButton();
            this.toolStripSeparator3 = new ToolStripSeparator();
            this.toolStripButtonNew = new ToolStripButton();
            this.toolStripButtonOpen = new ToolStripButton();
            this.toolStripButtonSave = new ToolStripButton();
            this.toolStripButtonCompile = new ToolStripButton();
            this.toolStripSeparator2 = new ToolStripSeparator();
            this.toolStripButtonLicense = new ToolStripButton();
            this.splitContainer = new SplitContainer();
            this.treeViewContents = new TreeView();
            this.tabControl = new TabControl();
            this.tabPageInformation = new TabPage();
            this.tabPageHistory = new TabPage();
            this.tabPageExamination = new TabPage();
            this.tabPageDiagnosis = new TabPage();
            this.toolStripStatusLabel1 = new ToolStripStatusLabel();
            this.statusStrip.SuspendLayout();
            this.toolStrip.SuspendLayout();
            ((ISupportInitialize)(this.splitContainer)).BeginInit();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.tabControl.SuspendLayout();
            this.SuspendLayout();
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new ToolStripItem[] {
            this.toolStripStatusLabel1});
            this.statusStrip.Location = new Point(0, 698);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Padding = new Padding(1, 0, 16, 0);
            this.statusStrip.Size = new Size(1131, 22);
            this.statusStrip.TabIndex = 0;
            this.statusStrip.Text = "statusStrip1";
            // 
            // toolStrip
            // 
            this.toolStrip.Items.AddRange(new ToolStripItem[] {
            this.toolStripButtonHome,
            this.toolStripSeparator3,
            this.toolStripButtonNew,
            this.toolStripButtonOpen,
            this.toolStripButtonSave,
            this.toolStripButtonCompile,
            this.toolStripSeparator2,
            this.toolStripButtonLicense});
            this.toolStrip.Location = new Point(0, 0);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.Padding = new Padding(0);
            this.toolStrip.RenderMode = ToolStripRenderMode.System;
            this.toolStrip.Size = new Size(1131, 25);
            this.toolStrip.Stretch = true;
            this.toolStrip.TabIndex = 2;
            // 
            // toolStripButtonHome
            // 
            this.toolStripButtonHome.Image = ((Image)(resources.GetObject("toolStripButtonHome.Image")));
            this.toolStripButtonHome.ImageTransparentColor = Color.Magenta;
            this.toolStripButtonHome.Name = "toolStripButtonHome";
            this.toolStripButtonHome.Size = new Size(60, 22);
            this.toolStripButtonHome.Text = "Home";
            this.toolStripButtonHome.Click += new EventHandler(this.toolStripButtonHome_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new Size(6, 25);
            // 
            // toolStripButtonNew
            // 
            this.toolStripButtonNew.Font = new Font("Segoe UI", 9F);
            this.toolStripButtonNew.Image = ((Image)(resources.GetObject("toolStripButtonNew.Image")));
            this.toolStripButtonNew.ImageTransparentColor = Color.Transparent;
            this.toolStripButtonNew.Name = "toolStripButtonNew";
            this.toolStripButtonNew.Size = new Size(51, 22);
            this.toolStripButtonNew.Text = "New";
            this.toolStripButtonNew.Click += new EventHandler(this.toolStripButtonNew_Click);
            // 
            // toolStripButtonOpen
            // 
            this.toolStripButtonOpen.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.toolStripButtonOpen.Image = ((Image)(resources.GetObject("toolStripButtonOpen.Image")));
            this.toolStripButtonOpen.ImageTransparentColor = Color.Transparent;
            this.toolStripButtonOpen.Name = "toolStripButtonOpen";
            this.toolStripButtonOpen.Size = new Size(56, 22);
            this.toolStripButtonOpen.Text = "Open";
            this.toolStripButtonOpen.Click += new EventHandler(this.toolStripButtonOpen_Click);
            // 
            // toolStripButtonSave
            // 
            this.toolStripButtonSave.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.toolStripButtonSave.Image = ((Image)(resources.GetObject("toolStripButtonSave.Image")));
            this.toolStripButtonSave.ImageTransparentColor = Color.Transparent;
            this.toolStripButtonSave.Name = "toolStripButtonSave";
            this.toolStripButtonSave.Size = new Size(51, 22);
            this.toolStripButtonSave.Text = "Save";
            this.toolStripButtonSave.Click += new EventHandler(this.toolStripButtonSave_Click);
            // 
            // toolStripButtonCompile
            // 
            this.toolStripButtonCompile.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.toolStripButtonCompile.Image = ((Image)(resources.GetObject("toolStripButtonCompile.Image")));
            this.toolStripButtonCompile.ImageTransparentColor = Color.Transparent;
            this.toolStripButtonCompile.Name = "toolStripButtonCompile";
            this.toolStripButtonCompile.Size = new Size(72, 22);
            this.toolStripButtonCompile.Text = "Compile";
            this.toolStripButtonCompile.Click += new EventHandler(this.toolStripButtonCompile_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new Size(6, 25);
            // 
            // toolStripButtonLicense
            // 
            this.toolStripButtonLicense.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.toolStripButtonLicense.Image = ((Image)(resources.GetObject("toolStripButtonLicense.Image")));
            this.toolStripButtonLicense.ImageTransparentColor = Color.Transparent;
            this.toolStripButtonLicense.Name = "toolStripButtonLicense";
            this.toolStripButtonLicense.Size = new Size(86, 22);
            this.toolStripButtonLicense.Text = "Licensing...";
            this.toolStripButtonLicense.Click += new EventHandler(this.toolStripButtonLicense_Click);
            // 
            // splitContainer
            // 
            this.splitContainer.BorderStyle = BorderStyle.FixedSingle;
            this.splitContainer.Dock = DockStyle.Fill;
            this.splitContainer.Location = new Point(0, 25);
            this.splitContainer.Name = "splitContainer";
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add(this.treeViewContents);
            this.splitContainer.Panel1MinSize = 0;
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.AutoScroll = true;
            this.splitContainer.Panel2.Controls.Add(this.tabControl);
            this.splitContainer.Panel2MinSize = 400;
            this.splitContainer.Size = new Size(1131, 673);
            this.splitContainer.SplitterDistance = 277;
            this.splitContainer.TabIndex = 3;
            // 
            // treeViewContents
            // 
            this.treeViewContents.BorderStyle = BorderStyle.None;
            this.treeViewContents.Dock = DockStyle.Fill;
            this.treeViewContents.FullRowSelect = true;
            this.treeViewContents.HotTracking = true;
            this.treeViewContents.LineColor = Color.FromArgb(0, 102, 204);
            this.treeViewContents.Location = new Point(0, 0);
            this.treeViewContents.Name = "treeViewContents";
            treeNode1.Name = "Contents";
            treeNode1.Text = "Contents";
            this.treeViewContents.Nodes.AddRange(new TreeNode[] {
            treeNode1});
            this.treeViewContents.ShowNodeToolTips = true;
            this.treeViewContents.Size = new Size(275, 671);
            this.treeViewContents.TabIndex = 0;
            this.treeViewContents.NodeMouseDoubleClick += new TreeNodeMouseClickEventHandler(this.treeViewContents_NodeMouseDoubleClick);
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.tabPageInformation);
            this.tabControl.Controls.Add(this.tabPageHistory);
            this.tabControl.Controls.Add(this.tabPageExamination);
            this.tabControl.Controls.Add(this.tabPageDiagnosis);
            this.tabControl.Dock = DockStyle.Fill;
            this.tabControl.Location = new Point(0, 0);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new Size(848, 671);
            this.tabControl.TabIndex = 0;
            // 
            // tabPageInformation
            // 
            this.tabPageInformation.AutoScroll = true;
            this.tabPageInformation.BorderStyle = BorderStyle.FixedSingle;
            this.tabPageInformation.Location = new Point(4, 24);
            this.tabPageInformation.Name = "tabPageInformation";
            this.tabPageInformation.Padding = new Padding(3);
            this.tabPageInformation.Size = new Size(840, 643);
            this.tabPageInformation.TabIndex = 0;
            this.tabPageInformation.Text = "Claimant information";
            this.tabPageInformation.UseVisualStyleBackColor = true;
            // 
            // tabPageHistory
            // 
            this.tabPageHistory.AutoScroll = true;
            this.tabPageHistory.BorderStyle = BorderStyle.FixedSingle;
            this.tabPageHistory.Location = new Point(4, 22);
            this.tabPageHistory.Name = "tabPageHistory";
            this.tabPageHistory.Padding = new Padding(3);
            this.tabPageHistory.Size = new Size(840, 645);
            this.tabPageHistory.TabIndex = 1;
            this.tabPageHistory.Text = "History";
            this.tabPageHistory.UseVisualStyleBackColor = true;
            // 
            // tabPageExamination
            // 
            this.tabPageExamination.AutoScroll = true;
            this.tabPageExamination.BorderStyle = BorderStyle.FixedSingle;
            this.tabPageExamination.Location = new Point(4, 22);
            this.tabPageExamination.Name = "tabPageExamination";
            this.tabPageExamination.Size = new Size(840, 645);
            this.tabPageExamination.TabIndex = 2;
            this.tabPageExamination.Text = "Examination";
            this.tabPageExamination.UseVisualStyleBackColor = true;
            // 
            // tabPageDiagnosis
            // 
            this.tabPageDiagnosis.AutoScroll = true;
            this.tabPageDiagnosis.BorderStyle = BorderStyle.FixedSingle;
            this.tabPageDiagnosis.Location = new Point(4, 22);
            this.tabPageDiagnosis.Name = "tabPageDiagnosis";
            this.tabPageDiagnosis.Size = new Size(840, 645);
            this.tabPageDiagnosis.TabIndex = 3;
            this.tabPageDiagnosis.Text = "Diagnosis";
            this.tabPageDiagnosis.UseVisualStyleBackColor = true;
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new Size(0, 17);
            this.toolStripStatusLabel1.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // EasyEval
            // 
            this.AutoScaleDimensions = new SizeF(7F, 15F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(1131, 720);
            this.Controls.Add(this.splitContainer);
            this.Controls.Add(this.toolStrip);
            this.Controls.Add(this.statusStrip);
            this.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.Name = "EasyEval";
            this.Text = "EasyEval";
            this.FormClosing += new FormClosingEventHandler(this.EasyEval_FormClosing);
            this.FormClosed += new FormClosedEventHandler(this.EasyEval_FormClosed);
            this.Load += new EventHandler(this.EasyEval_Load);
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            ((ISupportInitialize)(this.splitContainer)).EndInit();
            this.splitContainer.ResumeLayout(false);
            this.tabControl.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// The order matters: the page list comes from Config, so Config must be loaded first.
        /// ShowWelcomePage goes through TemplatePages and the WelcomePage controls, so both must
        /// exist before it runs.
        /// </summary>
        private void EasyEval_Load(object sender, EventArgs e)
        {
            this.SuspendLayout();
            Config = EEConfig.Load();
            InitTemplatePages();
            InitWelcomePage();
            ShowWelcomePage();
            CenterToScreen();
            this.ResumeLayout();
        }

        /// <summary>
        /// Builds the sentence from the license count, for example 0 gives "no … licenses", 1 gives
        /// "1 … license" and 3 gives "3 … licenses".
        /// </summary>
        private void UpdateLicensingInfo()
        {
            WelcomePage.labelLicenses.Text = ("You have "
                + ((Config.Security.Licenses == 0) ? "no" : Config.Security.Licenses.ToString())
                + " new claimant template license" + ((Config.Security.Licenses == 1) ? "" : "s") + " available.");
        }

        private void InitWelcomePage() // Initialize Welcome Page
        {
            WelcomePage = new PageWelcome();
            WelcomePage.Anchor = AnchorStyles.Left | AnchorStyles.Top;
            WelcomePage.Dock = DockStyle.Fill;
            WelcomePage.Parent = this;
            WelcomePage.linkLabelNew.LinkClicked += toolStripButtonNew_Click;
            WelcomePage.linkLabelOpen.LinkClicked += toolStripButtonOpen_Click;
            WelcomePage.linkLabelNewLicense.LinkClicked += toolStripButtonLicense_Click;
            // All ten recent-file labels, linkLabel1 through linkLabel10, share the Open handler,
            // which tells them apart from linkLabelOpen by the sender's Name.
            for (int i = 1; i <= 10; i++)
            {
                LinkLabel linkLabel = (LinkLabel)WelcomePage.Controls["linkLabel" + i];
                linkLabel.LinkClicked += toolStripButtonOpen_Click;
            }
            UpdateLicensingInfo();
            Controls.Add(WelcomePage);
        }

        /// <summary>
        /// Keyed by PageType and shared with every page through its Pages property. Its enumeration
        /// order sets the order in which pages are written to a template file.
        /// </summary>
        Dictionary<string, TemplatePage> TemplatePages = new Dictionary<string, TemplatePage>();

        /// <summary>
        /// Walks or creates one tree level per backslash-separated segment, matching existing nodes
        /// by key (Name) and creating new nodes with the segment as both key and text. For example,
        /// "Contents\History" reuses the root "Contents" node and adds or finds "History" beneath
        /// it. The deepest node is returned.
        /// </summary>
        TreeNode AddPageNode(string path)
        {
            TreeNodeCollection nodes = treeViewContents.Nodes;
            TreeNode node = null;
            foreach (string folder in path.Split('\\'))
            {
                node = nodes[folder];
                if (node == null)
                {
                    node = nodes.Add(folder, folder);
                }
                nodes = node.Nodes;
            }
            return node;
        }

        /// <summary>
        /// Each tab's Tag is used as a running y offset, so pages in the same tab stack downward.
        /// For example, pages 120 and 80 high land at y=0 and y=120, and the Tag ends at 200.
        /// </summary>
        void InitTemplatePages()    // Instantiates all the template pages, sets default states
        {
            tabPageInformation.Tag = 0; tabPageHistory.Tag = 0; tabPageExamination.Tag = 0; tabPageDiagnosis.Tag = 0;
            TemplatePage prevPage = null;
            foreach (TemplatePageInfo page in Config.TemplatePages)
            {
                // The type name is "EasyEval." plus PageType, and it must resolve to a
                // TemplatePage subclass with a parameterless constructor.
                Type type = Type.GetType("EasyEval." + page.PageType);
                TemplatePage templatePage = (TemplatePage)Activator.CreateInstance(type);
                // Category must match the suffix of a tab name set in InitializeComponent
                // (Information, History, Examination or Diagnosis).
                TabPage tabpage = tabControl.Controls["tabPage" + page.Category] as TabPage;
                templatePage.Name = page.PageType;
                templatePage.Anchor = AnchorStyles.Left | AnchorStyles.Top;
                templatePage.Dock = DockStyle.None;
                templatePage.Parent = tabpage;
                templatePage.Location = new Point(0, (int)tabpage.Tag);
                templatePage.Width = tabpage.Width;
                templatePage.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
                templatePage.Pages = TemplatePages;
                // The PrevPage chain follows config order across every tab. The header lookups in
                // GetTagParentPageName and Compile walk it backwards.
                templatePage.PrevPage = prevPage;
                templatePage.Values = page.Values;
                prevPage = templatePage;
                tabpage.Controls.Add(templatePage);
                // A repeated PageType throws here, because dictionary keys must be unique.
                TemplatePages.Add(templatePage.Name, templatePage);
                if (page.NodeName.Length > 0)
                {
                    TreeNode node = AddPageNode(page.NodeName);
                    // The node and the page point at each other, so ScrollToPage can reach the
                    // page from a tree node.
                    node.Tag = templatePage; templatePage.Tag = node;
                }
                tabpage.Tag = (int)tabpage.Tag + templatePage.Height;
                templatePage.InitPage();
            }
        }

        /// <summary>
        /// The first save of a new template ("" path) asks for a file name, suggesting the
        /// claimant's first and last name. Cancelling that dialog leaves the template unsaved and
        /// uses no license.
        /// </summary>
        void SaveCurrentTemplate()  // Saves current template to either opened or newly created file
        {
            if (TemplateFile == "")
            {
                PageInformation pageInformation = (PageInformation)TemplatePages["PageInformation"];
                SaveFileDialog dlg = new SaveFileDialog();
                dlg.DefaultExt = "eet";
                dlg.Title = "Choose new claimant template file name";
                dlg.Filter = "EasyEval templates (*.eet)|*.eet|All files (*.*)|*.*";
                dlg.FileName = pageInformation.labelFirstName.Text + " " + pageInformation.labelLastName.Text;
                if (dlg.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }
                TemplateFile = dlg.FileName;
                // A license is used only when a new template first gets a file name; later saves
                // of the same file use none.
                Config.Security.Licenses--;
                UpdateLicensingInfo();
            }
            SerializeTemplate();
            Config.AddRecent(TemplateFile);
        }

        /// <summary>
        /// The layout is: the keyword string, the version int, the page count, then for each page
        /// its encoded name followed by whatever that page's Serialize writes. DeserializeTemplate
        /// reads back in exactly this order.
        /// </summary>
        void SerializeTemplate()   // Saves current template to a file
        {
            Stream stream = null;
            try
            {
                // FileMode.Create replaces any existing file of that name.
                stream = File.Open(TemplateFile, FileMode.Create);
                BinaryFormatter formatter = new BinaryFormatter();
                formatter.Serialize(stream, "EasyEvalTemplate");
                formatter.Serialize(stream, TemplateFileVersion);
                formatter.Serialize(stream, TemplatePages.Count);
                foreach (string pageName in TemplatePages.Keys)
                {
                    formatter.Serialize(stream, Encoder.EncodeString(pageName));
                    TemplatePages[pageName].Serialize(stream);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("An error occured while writing the template file: " + TemplateFile + "\n " + ex.Message, "Internal error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                if (stream != null)
                {
                    stream.Close();
                }
            }
        }

        /// <summary>
        /// Returns true only if the header checks pass and every listed page reads its data; any
        /// failure shows a message and returns false. Pages are looked up by name, so a name the
        /// current configuration lacks throws, and the file is treated as unreadable.
        /// </summary>
        bool DeserializeTemplate(string file)   // Initializes current template's contents from a file of the same format
        {
            bool result = true; Stream stream = null;
            try
            {
                stream = File.Open(file, FileMode.Open);
                BinaryFormatter formatter = new BinaryFormatter();
                // With this binder, only the header integers are bound through the type check; any
                // other bound type throws and ends the read.
                formatter.Binder = new PrimitiveOnlyBinder();
                string keyword = null;
                try
                {
                    // The first value must be a string; if it cannot be read at all, the error is
                    // reported the same way as a wrong keyword.
                    keyword = (string)formatter.Deserialize(stream);
                }
                catch (Exception)
                {
                    throw new ApplicationException("Template file version mismatch.");
                }
                if (keyword != "EasyEvalTemplate")
                {
                    throw new ApplicationException("Template file version mismatch.");
                }
                int version = (int)formatter.Deserialize(stream);
                if (version != TemplateFileVersion)
                {
                    throw new ApplicationException("Template file version mismatch.");
                }
                int count = (int)formatter.Deserialize(stream);
                for (int i = 0; i < count; i++)
                {
                    // The name is read back as a byte array and decoded, to match the EncodeString
                    // call in SerializeTemplate.
                    string name = Encoder.DecodeString(formatter.Deserialize(stream) as byte[]);
                    TemplatePages[name].Deserialize(stream);
                }
                // TemplateFile changes only after the whole file has been read, so a failed open
                // does not take over the current path.
                TemplateFile = file;
            }
            catch (Exception ex)
            {
                MessageBox.Show("An exception occured while reading the template file: " + file + "\n " + ex.Message, "Internal error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                result = false;
            }
            finally
            {
                if (stream != null)
                {
                    stream.Close();
                }
            }
            return result;
        }

        /// <summary>
        /// Does nothing on the welcome screen. A new template ("") always asks to be saved, even
        /// with no edits. An opened file asks only if some page reports ContentsChanged.
        /// </summary>
        void CheckUnsavedClaimantTemplate() // Checks if current template was saved
        {
            if (TemplateFile == null)
            {
                return;
            }
            if (TemplateFile != "")
            {
                bool saved = true;
                foreach (TemplatePage page in TemplatePages.Values)
                {
                    if (page.ContentsChanged)
                    {
                        saved = false; break;
                    }
                }
                if (saved == true)
                {
                    return;
                }
            }
            if (DialogResult.No == MessageBox.Show(this, "Current template contains unsaved changes.\nWould you like to save them?", "Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Warning))
            {
                return;
            }
            SaveCurrentTemplate();
        }

        /// <summary>
        /// Disabled while the welcome screen is shown (null path).
        /// </summary>
        private void toolStripButtonSave_Click(object sender, EventArgs e)  // Saves current template
        {
            if (TemplateFile == null)
            {
                return;
            }
            SaveCurrentTemplate();
        }

        private void EasyEval_FormClosing(object sender, FormClosingEventArgs e)    // Checks if current template was saved on app exit
        {
            CheckUnsavedClaimantTemplate();
        }

        private void EasyEval_FormClosed(object sender, FormClosedEventArgs e)  // Saves app configuration
        {
            Config.Save();
        }

        void ResetTemplateContents()    // Resets all template page contents to their default state
        {
            foreach (TemplatePage page in TemplatePages.Values)
            {
                page.ResetToDefaultState();
            }
        }

        /// <summary>
        /// Checks for at least one license before anything else; the license itself is used only
        /// later, when SaveCurrentTemplate gives the new template a file name.
        /// </summary>
        private void toolStripButtonNew_Click(object sender, EventArgs e)   // Checks unsaved template, brings the new template dialog
        {
            if (Config.Security.Licenses < 1)
            {
                MessageBox.Show(this, "There're no Licenses available to create a new claimant template.", "New template", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            CheckUnsavedClaimantTemplate();
            NewTemplate dialog = new NewTemplate();
            if (DialogResult.OK == dialog.ShowDialog(this))
            {
                // "" marks the template as new and unsaved, which makes the next save prompt for a
                // file name.
                TemplateFile = "";
                ResetTemplateContents();
                // Pages are reset first so that the dialog's information lands on the information
                // page's default state.
                dialog.SaveInformation(TemplatePages["PageInformation"]);
                ShowCurrentTemplate();
            }
        }

        private void toolStripButtonOpen_Click(object sender, EventArgs e)  // Checks unsaved template, brings the file open dialog
        {
            CheckUnsavedClaimantTemplate();
            string templateFile = null;
            // A recent-file label carries the path as its text. The toolbar button and the
            // linkLabelOpen link both go to the file dialog instead.
            if (sender.GetType().Name == "LinkLabel" && ((LinkLabel)sender).Name != "linkLabelOpen")
            {
                templateFile = ((LinkLabel)sender).Text;
            }
            else
            {
                OpenFileDialog dlg = new OpenFileDialog();
                dlg.DefaultExt = "eet";
                dlg.Title = "Specify template file name";
                dlg.Filter = "EasyEval templates (*.eet)|*.eet|All files (*.*)|*.*";
                if (dlg.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }
                templateFile = dlg.FileName;
            }
            // Pages are reset before reading, so pages missing from the file keep their defaults.
            ResetTemplateContents();
            if (DeserializeTemplate(templateFile) == true)
            {
                ShowCurrentTemplate();
                Config.AddRecent(templateFile);
            }
            else
            {
                // On failure the welcome screen is shown, which also sets TemplateFile back to
                // null.
                ShowWelcomePage();
            }
        }


        private void ShowWelcomePage() // Displays the welcome control
        {
            this.SuspendLayout();
            splitContainer.Hide();
            toolStrip.Hide();
            foreach (TemplatePage page in TemplatePages.Values)
            {
                page.Hide();
            }
            // Fills the ten recent labels from Config.Recent in order and hides the rest. For
            // example, 3 recent files show labels 1–3, while labels 4–10 are blank and hidden.
            for (int i = 1; i <= 10; i++)
            {
                LinkLabel linkLabel = (LinkLabel)WelcomePage.Controls["linkLabel" + i];
                linkLabel.Text = ((i <= Config.Recent.Count) ? Config.Recent[i - 1] : "");
                linkLabel.Visible = (i <= Config.Recent.Count);
            }
            WelcomePage.Controls["labelRecent"].Visible = Config.Recent.Count > 0;
            TemplateFile = null;
            this.Text = "EasyEval - Home";
            WelcomePage.Show();
            this.ResumeLayout();
        }

        private void ShowCurrentTemplate() // Displays the current template form with template dependent info
        {
            this.SuspendLayout();
            WelcomePage.Hide();
            toolStrip.Show();
            splitContainer.Show();

            PageInformation pageInformation = (PageInformation)TemplatePages["PageInformation"];
            // The child checkbox on the information page is passed to every page's InitContents.
            // The same checkbox chooses which RTF template Compile uses.
            bool child = pageInformation.checkBoxChild.Checked;
            foreach (TemplatePage page in TemplatePages.Values)
            {
                page.InitContents(child);
                // Called with null arguments for each page, as if its contents had just changed.
                page.OnContentChange(null, null);
                page.Show();
            }
            treeViewContents.CollapseAll();
            treeViewContents.Nodes["Contents"].Expand();
            this.Text = "EasyEval - " + pageInformation.labelFirstName.Text + " " + pageInformation.labelLastName.Text;
            // Selects the first child of the first root node and scrolls to it.
            TreeNode node = treeViewContents.Nodes[0].FirstNode;
            treeViewContents.SelectedNode = node; ScrollToPage(node);
            pageInformation.Focus();
            this.ResumeLayout();
        }

        private void toolStripButtonHome_Click(object sender, EventArgs e) // Checks unsaved template, displays the welcome page
        {
            if (TemplateFile == null)
            {
                return;
            }
            CheckUnsavedClaimantTemplate();
            ShowWelcomePage();
        }

        private void ScrollToPage(TreeNode node)
        {
            // Folder nodes made by AddPageNode have no Tag and are ignored.
            if (node.Tag == null)
            {
                return;
            }
            TemplatePage page = node.Tag as TemplatePage;
            TabPage tabpage = page.Parent as TabPage;
            tabControl.SelectedTab = tabpage;
            tabpage.ScrollControlIntoView(page);
            page.Focus();
        }

        private void treeViewContents_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // The root node stands for no page, so double-clicking it does nothing.
            if (e.Node.Name == "Contents")
            {
                return;
            }
            this.SuspendLayout();
            ScrollToPage(e.Node);
            this.ResumeLayout();
        }

        /// <summary>
        /// Finds the first page whose Values list holds this tag, then walks PrevPage back to the
        /// nearest page that has a labelHeader control and returns that header's text. Returns null
        /// if no page holds the tag.
        /// </summary>
        string GetTagParentPageName(string tag)
        {
            foreach (TemplatePage page in TemplatePages.Values)
            {
                foreach (TemplateValueInfo value in page.Values)
                {
                    if (value.Tag == tag)
                    {
                        TemplatePage headerPage = page;
                        while (headerPage.Controls.ContainsKey("labelHeader") == false)
                        {
                            headerPage = headerPage.PrevPage;
                        }
                        return headerPage.Controls["labelHeader"].Text;
                    }
                }
            }
            return null;
        }

        private void toolStripButtonCompile_Click(object sender, EventArgs e)
        {
            PageInformation pageInformation = (PageInformation)TemplatePages["PageInformation"];

            // GetValues fills the shared dictionary with each page's key/value pairs and returns
            // false for an incomplete page. Problems are grouped under the nearest header found
            // back along the PrevPage chain.
            List<string> badPages = new List<string>(); // Determine template consistency
            Dictionary<string, string> values = new Dictionary<string, string>();
            foreach (TemplatePage page in TemplatePages.Values)
            {
                // The size check runs before adding, so the list can reach six entries.
                if (page.GetValues(ref values) == false && badPages.Count <= 5)
                {
                    TemplatePage headerPage = page;
                    while (headerPage.Controls.ContainsKey("labelHeader") == false)
                    {
                        headerPage = headerPage.PrevPage;
                    }
                    if (badPages.Contains(headerPage.Controls["labelHeader"].Text) == false)
                    {
                        badPages.Add(headerPage.Controls["labelHeader"].Text);
                    }
                }
            }
            if (badPages.Count > 0)     // Printing the list of issues
            {
                string message = "";
                foreach (string pageName in badPages)
                {
                    // Header texts write a literal ampersand as "&&" for label display; the
                    // message shows a single one.
                    message += "\n- " + pageName.Replace("&&", "&");
                }
                DialogResult dr = MessageBox.Show("The template is incomplete and contains "
                    + badPages.Count + " section" + ((badPages.Count > 1) ? "s" : "")
                    + " with errors.\nWould you like to proceed anyway?\n\nList of sections with errors:" + message,
                    "Template consistency validation error", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                if (dr == DialogResult.No)
                {
                    return;
                }
                // If the user continues past the first warning, setting null turns off the
                // placeholder check below and its second warning.
                badPages = null;
            }

            // A relative path; a checked child box chooses the "c" variant of the RTF, otherwise
            // the "a" variant.
            string prefix = "Templates\\template_m" + (pageInformation.checkBoxChild.Checked ? "c" : "a");

            StreamReader stream = new StreamReader(prefix + ".rtf");
            string rtf = stream.ReadToEnd();
            stream.Close();

            string[] delim = { "[[", "]]" };
            // Splitting on both delimiters alternates text and keys. For example, "A[[x]]B[[y]]C"
            // gives ["A","x","B","y","C"], so keys sit at odd indexes.
            string[] split = rtf.Split(delim, StringSplitOptions.None);
            for (int i = 1; i < split.Length; i += 2)
            {
                string key = split[i];
                if (values.ContainsKey(key) == false)
                {
                    // Each placeholder key without a value is traced back to its section header,
                    // with the same six-entry limit as the first pass.
                    if (badPages != null && badPages.Count <= 5)
                    {
                        string parent = GetTagParentPageName(key);
                        if (parent != null && badPages.Contains(parent) == false)
                        {
                            badPages.Add(parent);
                        }
                    }
                }
            }
            if (badPages != null && badPages.Count > 0)     // Printing the list of issues
            {
                string message = "";
                foreach (string pageName in badPages)
                {
                    message += "\n- " + pageName.Replace("&&", "&");
                }
                DialogResult dr = MessageBox.Show("The template is incomplete and contains "
                    + badPages.Count + " section" + ((badPages.Count > 1) ? "s" : "")
                    + " with errors.\nWould you like to proceed anyway?\n\nList of sections with errors:" + message,
                    "Template consistency validation error", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                if (dr == DialogResult.No)
                {
                    return;
                }
            }

            SaveFileDialog dlg = new SaveFileDialog();
            if (TemplateFile != "")
            {
                dlg.FileName = Path.GetFileNameWithoutExtension(TemplateFile);
            }
            dlg.DefaultExt = "rtf";
            dlg.Title = "Choose the destination document name";
            dlg.Filter = "Rich Text Format (*.rtf)|*.rtf|All files (*.*)|*.*";
            if (dlg.ShowDialog(this) != DialogResult.OK)
            {
                return;
            }
            CompileTemplateDocument(split, dlg.FileName, values);
            // Checks the information page's compiled box after writing; this is a content change
            // like any other, so it can trigger the unsaved-changes prompt.
            pageInformation.checkBoxCompiled.Checked = true;
            if (DialogResult.No == MessageBox.Show("The template was successfully compiled.\n"
                + "Would you like to open the compiled document now?", "Document preview",
                MessageBoxButtons.YesNo, MessageBoxIcon.Information))
            {
                return;
            }
            System.Diagnostics.Process.Start(dlg.FileName);
        }

        /// <summary>
        /// Writes each text segment followed by the value for the key after it. Missing keys are
        /// written as a visible "[[missing value = key]]" marker, and the final text segment is
        /// written last.
        /// </summary>
        void CompileTemplateDocument(string[] src, string dst, Dictionary<string, string> values)
        {
            StreamWriter writer = new StreamWriter(dst, false);
            bool render = true;
            for (int i = 1; i < src.Length; i += 2)
            {
                string key = src[i];
                string value = (values.ContainsKey(key) ? values[key] : "[[missing value = " + key + "]]");
                if (render == false)
                {
                    // A key whose value is "##visibility##" switches rendering off, and the next
                    // such key switches it back on. While rendering is off, text and values are
                    // skipped, including the text just before the closing marker. For example,
                    // "A[[v]]B[[w]]C[[v]]D" with v as the marker gives "AD".
                    if (value == "##visibility##")
                    {
                        render = true;
                    }
                    continue;
                }
                writer.Write(src[i - 1]);
                if (value == "##visibility##")
                {
                    if (render == true)
                    {
                        render = false;
                    }
                    continue;
                }
                writer.Write(value);
            }
            writer.Write(src[src.Length - 1]);
            writer.Close();
        }

        private void toolStripButtonLicense_Click(object sender, EventArgs e)
        {
            NewLicenseDialog licenseDlg = new NewLicenseDialog();
            if (DialogResult.Cancel == licenseDlg.ShowDialog(this))
            {
                return;
            }
            // A null result means the entered key text could not be decoded.
            EESecurity security = EESecurity.Deserialize(licenseDlg.textBox1.Text);
            if (security == null)
            {
                MessageBox.Show(this, "Entered license security key is invalid.", "Error decoding the license security key",
                    MessageBoxButtons.OK, MessageBoxIcon.Error); return;
            }
            // TimeSpan.Days counts whole days only, so a key stamped 10 days and 23 hours earlier
            // is still accepted.
            if ((DateTime.Now - security.LastLicense).Days > 10)
            {
                MessageBox.Show(this, "Entered license security key has already expired.", "Error decoding the license security key",
                    MessageBoxButtons.OK, MessageBoxIcon.Error); return;
            }
            // The key's stamp must be later than the last one applied, so the same key cannot be
            // applied twice and an older key is refused.
            if (Config.Security.LastLicense >= security.LastLicense)
            {
                MessageBox.Show(this, "Entered license security key is invalid.", "Error decoding the license security key",
                    MessageBoxButtons.OK, MessageBoxIcon.Error); return;
            }
            Config.Security.Licenses += security.Licenses;
            Config.Security.LastLicense = security.LastLicense;
            UpdateLicensingInfo();
        }

        /// <summary>
        /// Only mscorlib's System.Int32, the version and the page count, is admitted; any other type
        /// that reaches this binder is rejected. Strings and byte arrays are read without binding.
        /// </summary>
        private sealed class PrimitiveOnlyBinder : SerializationBinder  // Template header holds only strings, numbers and byte arrays
        {
            /// <summary>
            /// Returning null for Int32 leaves type resolution to the formatter's default. Throwing
            /// for anything else stops Deserialize, and DeserializeTemplate reports that as a read
            /// error.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                if (assemblyName != null && assemblyName.StartsWith("mscorlib") && typeName == "System.Int32")
                    return null;
                throw new SerializationException("Unexpected type in template file: " + typeName);
            }
        }
    }
}
