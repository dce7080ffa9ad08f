/*
 * Runs a small window that takes one report or export file at a time, from the command line, a
 * file dialog or drag and drop, and hands it to Styler to write a styled copy. ProcessFile drives
 * each run: it detects the file type, picks a stylesheet from the configured set, parses into a
 * temporary file beside the original, may replace the original, and may then print, open or view
 * the result through the shell. The private file-name and type fields carry each run's result to
 * the View, Open and Print commands and to FormClosing. Window position, width and state come from
 * Settings and are written back as the user moves or resizes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using System.Reflection;
using System.Web;

namespace ReportStyler
{
    public class formMain : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolStrip tsMain;
        private System.Windows.Forms.ToolStripButton tbPrint;
        private System.Windows.Forms.ToolStripButton tbView;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton tbOptions;
        private System.Windows.Forms.PictureBox picProgressIcon;
        private System.Windows.Forms.Panel pnlProgress;
        private System.Windows.Forms.Label lblProgressTitle;
        private System.Windows.Forms.ToolStripStatusLabel tsslInfo;
        private System.Windows.Forms.StatusStrip ssMain;
        private System.Windows.Forms.Label lblProgessText;
        private System.Windows.Forms.MenuStrip mnuMain;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mnuFileExit;
        private System.Windows.Forms.ToolStripMenuItem mnuHelp;
        private System.Windows.Forms.ToolStripMenuItem mnuFileView;
        private System.Windows.Forms.ToolStripMenuItem mnuFilePrint;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem extrasToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mnuExtrasOptions;
        private System.Windows.Forms.ToolStripMenuItem mnuHelpAbout;
        private System.Windows.Forms.ToolStripButton tbOpen;
        private System.Windows.Forms.ToolStripMenuItem mnuFileOpen;
        private System.Windows.Forms.ToolStripMenuItem mnuHelpWebsite;
        private System.Windows.Forms.ToolStripMenuItem mnuHelpEMail;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem mnuFileLoad;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
        private System.Windows.Forms.ToolStripButton tbLoad;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.OpenFileDialog dlgOpen;

        /// <summary>
        /// Path of the styled output written next to the original; an empty string means there is
        /// no temporary file, and View, Open and Print then fall back to the original path.
        /// </summary>
        private string _TemporaryReportFilename = "";
        /// <summary>
        /// Path of the file loaded last. After a successful TSV replacement it is changed to the
        /// sibling .html file. ActivateControls uses a non-empty value to enable View, Open and
        /// Print.
        /// </summary>
        private string _OriginalReportFilename = "";
        /// <summary>
        /// Set by Styler.RecognizeFileFormat for each run and read in ProcessFile's finally block
        /// to decide whether an unrecognised file still gets the post-processing action.
        /// </summary>
        private Styler.EFileType _FileType;
        private Styler.EFileSubType _FileSubType;

        /// <summary>
        /// True while Load restores the saved window geometry, so the Move, Resize and SizeChanged
        /// handlers do not write those programmatic changes back into Settings.
        /// </summary>
        private bool _NoPosSizeUpdate;

        protected override void Dispose( bool disposing )
        {
            if( disposing && components != null )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Each toolbar button is wired to the same Click handler as its menu item. Those handlers
        /// check the menu item's Enabled flag, which ActivateControls mirrors onto the buttons, so
        /// both entry points share one on/off state.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(formMain));
            this.tsMain = new System.Windows.Forms.ToolStrip();
            this.tbLoad = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tbView = new System.Windows.Forms.ToolStripButton();
            this.tbOpen = new System.Windows.Forms.ToolStripButton();
            this.tbPrint = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tbOptions = new System.Windows.Forms.ToolStripButton();
            this.pnlProgress = new System.Windows.Forms.Panel();
            this.lblProgessText = new System.Windows.Forms.Label();
            this.lblProgressTitle = new System.Windows.Forms.Label();
            this.picProgressIcon = new System.Windows.Forms.PictureBox();
            this.tsslInfo = new System.Windows.Forms.ToolStripStatusLabel();
            this.ssMain = new System.Windows.Forms.StatusStrip();
            this.mnuMain = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuFileLoad = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuFileView = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuFileOpen = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuFilePrint = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuFileExit = new System.Windows.Forms.ToolStripMenuItem();
            this.extrasToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuExtrasOptions = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuHelp = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuHelpWebsite = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuHelpEMail = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuHelpAbout = new System.Windows.Forms.ToolStripMenuItem();
            this.dlgOpen = new System.Windows.Forms.OpenFileDialog();
            this.tsMain.SuspendLayout();
            this.pnlProgress.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picProgressIcon)).BeginInit();
            this.ssMain.SuspendLayout();
            this.mnuMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // tsMain
            // 
            this.tsMain.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tsMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tbLoad,
            this.toolStripSeparator2,
            this.tbView,
            this.tbOpen,
            this.tbPrint,
            this.toolStripSeparator1,
            this.tbOptions});
            this.tsMain.Location = new System.Drawing.Point(0, 24);
            this.tsMain.Margin = new System.Windows.Forms.Padding(0, 0, 6, 0);
            this.tsMain.Name = "tsMain";
            this.tsMain.Padding = new System.Windows.Forms.Padding(2);
            this.tsMain.Size = new System.Drawing.Size(574, 27);
            this.tsMain.TabIndex = 3;
            // 
            // tbLoad
            // 
            this.tbLoad.Image = global::ReportStyler.Properties.Resources.FolderSearch;
            this.tbLoad.Click += this.mnuFileLoad_Click;
            this.tbLoad.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbLoad.Name = "tbLoad";
            this.tbLoad.Size = new System.Drawing.Size(50, 20);
            this.tbLoad.Text = "Load";
            this.tbLoad.ToolTipText = "Load a file and start processing";
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 23);
            // 
            // tbView
            // 
            this.tbView.Image = global::ReportStyler.Properties.Resources.ReportView;
            this.tbView.Click += this.mnuFileView_Click;
            this.tbView.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbView.Margin = new System.Windows.Forms.Padding(1, 1, 0, 2);
            this.tbView.Name = "tbView";
            this.tbView.Size = new System.Drawing.Size(49, 20);
            this.tbView.Text = "View";
            this.tbView.ToolTipText = "View with external application";
            // 
            // tbOpen
            // 
            this.tbOpen.Image = global::ReportStyler.Properties.Resources.ReportOpen;
            this.tbOpen.Click += this.mnuFileOpen_Click;
            this.tbOpen.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbOpen.Name = "tbOpen";
            this.tbOpen.Size = new System.Drawing.Size(53, 20);
            this.tbOpen.Text = "Open";
            this.tbOpen.ToolTipText = "Open with system default application";
            // 
            // tbPrint
            // 
            this.tbPrint.Image = global::ReportStyler.Properties.Resources.Print;
            this.tbPrint.Click += this.mnuFilePrint_Click;
            this.tbPrint.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbPrint.Name = "tbPrint";
            this.tbPrint.Size = new System.Drawing.Size(49, 20);
            this.tbPrint.Text = "Print";
            this.tbPrint.ToolTipText = "Print file";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 23);
            // 
            // tbOptions
            // 
            this.tbOptions.Image = global::ReportStyler.Properties.Resources.Settings;
            this.tbOptions.Click += this.mnuExtrasOptions_Click;
            this.tbOptions.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbOptions.Name = "tbOptions";
            this.tbOptions.Size = new System.Drawing.Size(64, 20);
            this.tbOptions.Text = "Options";
            // 
            // pnlProgress
            // 
            this.pnlProgress.BackColor = System.Drawing.Color.Transparent;
            this.pnlProgress.Controls.Add(this.lblProgessText);
            this.pnlProgress.Controls.Add(this.lblProgressTitle);
            this.pnlProgress.Controls.Add(this.picProgressIcon);
            this.pnlProgress.Location = new System.Drawing.Point(6, 57);
            this.pnlProgress.Name = "pnlProgress";
            this.pnlProgress.Size = new System.Drawing.Size(561, 39);
            this.pnlProgress.TabIndex = 4;
            // 
            // lblProgessText
            // 
            this.lblProgessText.AutoSize = true;
            this.lblProgessText.BackColor = System.Drawing.Color.Transparent;
            this.lblProgessText.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblProgessText.ForeColor = System.Drawing.SystemColors.InfoText;
            this.lblProgessText.Location = new System.Drawing.Point(42, 21);
            this.lblProgessText.Name = "lblProgessText";
            this.lblProgessText.Size = new System.Drawing.Size(19, 13);
            this.lblProgessText.TabIndex = 6;
            this.lblProgessText.Text = "...";
            this.lblProgessText.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblProgressTitle
            // 
            this.lblProgressTitle.AutoSize = true;
            this.lblProgressTitle.BackColor = System.Drawing.Color.Transparent;
            this.lblProgressTitle.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblProgressTitle.ForeColor = System.Drawing.SystemColors.InfoText;
            this.lblProgressTitle.Location = new System.Drawing.Point(42, 3);
            this.lblProgressTitle.Name = "lblProgressTitle";
            this.lblProgressTitle.Size = new System.Drawing.Size(16, 13);
            this.lblProgressTitle.TabIndex = 6;
            this.lblProgressTitle.Text = "...";
            this.lblProgressTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // picProgressIcon
            // 
            this.picProgressIcon.Image = global::ReportStyler.Properties.Resources.Spin32;
            this.picProgressIcon.InitialImage = null;
            this.picProgressIcon.Location = new System.Drawing.Point(3, 3);
            this.picProgressIcon.Name = "picProgressIcon";
            this.picProgressIcon.Size = new System.Drawing.Size(32, 32);
            this.picProgressIcon.TabIndex = 5;
            this.picProgressIcon.TabStop = false;
            // 
            // tsslInfo
            // 
            this.tsslInfo.BackColor = System.Drawing.SystemColors.Control;
            this.tsslInfo.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.tsslInfo.Name = "tsslInfo";
            this.tsslInfo.Size = new System.Drawing.Size(559, 17);
            this.tsslInfo.Spring = true;
            this.tsslInfo.Text = "Ready";
            this.tsslInfo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ssMain
            // 
            this.ssMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsslInfo});
            this.ssMain.Location = new System.Drawing.Point(0, 103);
            this.ssMain.Name = "ssMain";
            this.ssMain.Size = new System.Drawing.Size(574, 22);
            this.ssMain.TabIndex = 2;
            // 
            // mnuMain
            // 
            this.mnuMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.extrasToolStripMenuItem,
            this.mnuHelp});
            this.mnuMain.Location = new System.Drawing.Point(0, 0);
            this.mnuMain.Name = "mnuMain";
            this.mnuMain.Padding = new System.Windows.Forms.Padding(2);
            this.mnuMain.Size = new System.Drawing.Size(574, 24);
            this.mnuMain.TabIndex = 5;
            this.mnuMain.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuFileLoad,
            this.toolStripMenuItem3,
            this.mnuFileView,
            this.mnuFileOpen,
            this.mnuFilePrint,
            this.toolStripMenuItem1,
            this.mnuFileExit});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(35, 20);
            this.fileToolStripMenuItem.Text = "&File";
            // 
            // mnuFileLoad
            // 
            this.mnuFileLoad.Image = global::ReportStyler.Properties.Resources.FolderSearch;
            this.mnuFileLoad.Name = "mnuFileLoad";
            this.mnuFileLoad.Click += this.mnuFileLoad_Click;
            this.mnuFileLoad.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.L)));
            this.mnuFileLoad.Size = new System.Drawing.Size(160, 22);
            this.mnuFileLoad.Text = "&Load...";
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(157, 6);
            // 
            // mnuFileView
            // 
            this.mnuFileView.Image = global::ReportStyler.Properties.Resources.ReportView;
            this.mnuFileView.Name = "mnuFileView";
            this.mnuFileView.Click += this.mnuFileView_Click;
            this.mnuFileView.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.V)));
            this.mnuFileView.Size = new System.Drawing.Size(160, 22);
            this.mnuFileView.Text = "&View";
            // 
            // mnuFileOpen
            // 
            this.mnuFileOpen.Image = global::ReportStyler.Properties.Resources.ReportOpen;
            this.mnuFileOpen.Name = "mnuFileOpen";
            this.mnuFileOpen.Click += this.mnuFileOpen_Click;
            this.mnuFileOpen.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O)));
            this.mnuFileOpen.Size = new System.Drawing.Size(160, 22);
            this.mnuFileOpen.Text = "&Open";
            // 
            // mnuFilePrint
            // 
            this.mnuFilePrint.Image = global::ReportStyler.Properties.Resources.Print;
            this.mnuFilePrint.Name = "mnuFilePrint";
            this.mnuFilePrint.Click += this.mnuFilePrint_Click;
            this.mnuFilePrint.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.P)));
            this.mnuFilePrint.Size = new System.Drawing.Size(160, 22);
            this.mnuFilePrint.Text = "&Print";
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(157, 6);
            // 
            // mnuFileExit
            // 
            this.mnuFileExit.Image = global::ReportStyler.Properties.Resources.Exit;
            this.mnuFileExit.Name = "mnuFileExit";
            this.mnuFileExit.Click += this.mnuFileExit_Click;
            this.mnuFileExit.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.F4 | System.Windows.Forms.Keys.Alt)));
            this.mnuFileExit.Size = new System.Drawing.Size(160, 22);
            this.mnuFileExit.Text = "E&xit";
            // 
            // extrasToolStripMenuItem
            // 
            this.extrasToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuExtrasOptions});
            this.extrasToolStripMenuItem.Name = "extrasToolStripMenuItem";
            this.extrasToolStripMenuItem.Size = new System.Drawing.Size(50, 20);
            this.extrasToolStripMenuItem.Text = "E&xtras";
            // 
            // mnuExtrasOptions
            // 
            this.mnuExtrasOptions.Image = global::ReportStyler.Properties.Resources.Settings;
            this.mnuExtrasOptions.Name = "mnuExtrasOptions";
            this.mnuExtrasOptions.Click += this.mnuExtrasOptions_Click;
            this.mnuExtrasOptions.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.O)));
            this.mnuExtrasOptions.Size = new System.Drawing.Size(253, 22);
            this.mnuExtrasOptions.Text = "&Options...";
            // 
            // mnuHelp
            // 
            this.mnuHelp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuHelpWebsite,
            this.mnuHelpEMail,
            this.toolStripMenuItem2,
            this.mnuHelpAbout});
            this.mnuHelp.Name = "mnuHelp";
            this.mnuHelp.Size = new System.Drawing.Size(40, 20);
            this.mnuHelp.Text = "&Help";
            // 
            // mnuHelpWebsite
            // 
            this.mnuHelpWebsite.Image = global::ReportStyler.Properties.Resources.Homepage;
            this.mnuHelpWebsite.Name = "mnuHelpWebsite";
            this.mnuHelpWebsite.Click += this.mnuHelpWebsite_Click;
            this.mnuHelpWebsite.Size = new System.Drawing.Size(164, 22);
            this.mnuHelpWebsite.Text = "Product &Website";
            // 
            // mnuHelpEMail
            // 
            this.mnuHelpEMail.Image = global::ReportStyler.Properties.Resources.EMail;
            this.mnuHelpEMail.Name = "mnuHelpEMail";
            this.mnuHelpEMail.Click += this.mnuHelpEMail_Click;
            this.mnuHelpEMail.Size = new System.Drawing.Size(164, 22);
            this.mnuHelpEMail.Text = "E-&mail Contact";
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(161, 6);
            // 
            // mnuHelpAbout
            // 
            this.mnuHelpAbout.Image = global::ReportStyler.Properties.Resources.About;
            this.mnuHelpAbout.Name = "mnuHelpAbout";
            this.mnuHelpAbout.Click += this.mnuHelpAbout_Click;
            this.mnuHelpAbout.Size = new System.Drawing.Size(164, 22);
            this.mnuHelpAbout.Text = "&About";
            // 
            // dlgOpen
            // 
            this.dlgOpen.Filter = "HTML and XML files (*.html;*.xml)|*.html;*.xml|HTML files (*.html)|*.html|XML fil" +
    "es (*.xml)|*.xml|All files (*.*)|*.*";
            this.dlgOpen.Title = "Load a report or export file";
            // 
            // formMain
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.SystemColors.Info;
            this.ClientSize = new System.Drawing.Size(574, 125);
            this.Controls.Add(this.pnlProgress);
            this.Controls.Add(this.tsMain);
            this.Controls.Add(this.mnuMain);
            this.Controls.Add(this.ssMain);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MainMenuStrip = this.mnuMain;
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(100000, 1000);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(300, 29);
            this.Name = "formMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "XWF ReportStyler";
            this.Load += this.formMain_Load;
            this.Shown += this.formMain_Shown;
            this.SizeChanged += this.formMain_SizeChanged;
            this.DragDrop += this.formMain_DragDrop;
            this.DragEnter += this.formMain_DragEnter;
            this.KeyPress += this.formMain_KeyPress;
            this.Move += this.formMain_Move;
            this.Resize += this.formMain_Resize;
            this.FormClosing += this.formMain_FormClosing;
            this.tsMain.ResumeLayout(false);
            this.tsMain.PerformLayout();
            this.pnlProgress.ResumeLayout(false);
            this.pnlProgress.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picProgressIcon)).EndInit();
            this.ssMain.ResumeLayout(false);
            this.ssMain.PerformLayout();
            this.mnuMain.ResumeLayout(false);
            this.mnuMain.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }


        public formMain()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        private void formMain_Load(object sender, System.EventArgs e)
        {
            // The form stays hidden until settings are loaded and the geometry is restored, so the
            // user does not see it jump into place.
            this.Visible = false;
            if (!Settings.Initialize())
            {
                // Settings could not be set up, so the application ends before anything reads
                // them.
                System.Windows.Forms.MessageBox.Show("Initialization failed!", System.Windows.Forms.Application.ProductName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                System.Windows.Forms.Application.Exit();
                return;
            }

            Settings.Load();

            // Started only to edit options: the options dialog is shown modally on its own, and
            // the main window closes as soon as it returns.
            if (Settings.CommandLine.OpenOptions)
            {
                this.Visible = false;
                mnuExtrasOptions_Click(sender, e);
                this.Close();
                return;
            }

            // The clamping below keeps the saved window on the primary working area. A Top or Left
            // of -1 means "centre the window". For example, with a 1920-wide work area, a saved
            // Width of 2000 and a saved Left of 100, Left first becomes 1920 - 2000 = -80. That is
            // below -1, so it is then set to 0. The order of these checks matters: the overflow
            // correction runs first, and the negative check afterwards catches its result.
            _NoPosSizeUpdate = true;
            this.Width = Settings.Window.Width;
            if (Settings.Window.Top + this.Height > System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height)
            {
                Settings.Window.Top = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height - this.Height;
            }
            if (Settings.Window.Left + this.Width > System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width)
            {
                Settings.Window.Left = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width - this.Width;
            }
            if (Settings.Window.Top < -1)
            {
                Settings.Window.Top = 0;
            }
            if (Settings.Window.Left < -1)
            {
                Settings.Window.Left = 0;
            }
            if (Settings.Window.Top == -1 || Settings.Window.Left == -1)
            {
                this.Top = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height / 2 - this.Height / 2;
                this.Left = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width / 2 - this.Width / 2;
            }
            else
            {
                this.Top = Settings.Window.Top;
                this.Left = Settings.Window.Left;
            }
            // Settings stores the state as an int that is cast straight back to FormWindowState.
            // The Resize handler never stores Minimized, so a restored window does not start
            // minimized.
            this.WindowState = (System.Windows.Forms.FormWindowState)Settings.Window.State;
            _NoPosSizeUpdate = false;

            // The minimum height is pinned to the restored height, so the user can shrink the
            // window only horizontally.
            this.MinimumSize = new System.Drawing.Size(this.MinimumSize.Width, this.Height);

            // Styler reports parse progress through this delegate. ParseFileProgress pumps
            // messages, which lets Escape and close requests reach this form while a parse is
            // running.
            Styler.ParseFileProgress = new Styler.ParseFileProgressDelegate(ParseFileProgress);

            picProgressIcon.Image = global::ReportStyler.Properties.Resources.Info_L;
            lblProgressTitle.Text = "No file available";
            lblProgessText.Text = "Load a file or use Drag && Drop from a Explorer window.";

            this.Visible = true;
        }

        private void formMain_Shown(object sender, System.EventArgs e)
        {
            // The form is painted before a command-line file is processed, because ProcessFile
            // runs synchronously on the UI thread.
            this.Update();

            bool result = false;
            // Only the first command-line argument that names an existing file is processed. It
            // counts as not manually added, so the post-processing action applies without the
            // manual-file setting.
            string[] fileNames = Fnc.GetNonOptionArgs(HlpMain.CmdLineArgs);
            foreach (string fileName in fileNames)
            {
                if (File.Exists(fileName))
                {
                    ProcessFile(fileName, out result, false);
                    break;
                }
            }

            // The window closes only when every condition holds. The run must succeed, including
            // any post-processing action, which overwrites result. AutoClose and ReplaceOriginal
            // must both be on. The action must be something other than Noting, so a leftover
            // temporary copy or an idle window is not closed on silently.
            if (result && Settings.General.AutoClose && Settings.General.ReplaceOriginal && Settings.General.PostProcessingAction != Settings.EPostProcessingAction.Noting)
            {
                this.Close();
            }

            // With no busy marker on the progress icon this enables the commands. View, Open and
            // Print are enabled only if a file was loaded.
            ActivateControls();
        }

        private void formMain_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            // Character 27 is Escape. KeyPreview is set, so the form sees it before any child
            // control.
            if (e.KeyChar == (char)27)
            {
                Styler.Parse_Abort();
            }
        }

        private void formMain_Move(object sender, System.EventArgs e)
        {
            // Only the Normal state is saved, so the restored position is the normal-window
            // position, not the position of a maximized window.
            if (!_NoPosSizeUpdate && this.WindowState == System.Windows.Forms.FormWindowState.Normal)
            {
                Settings.Window.Top = this.Top;
                Settings.Window.Left = this.Left;
            }
        }

        private void formMain_Resize(object sender, System.EventArgs e)
        {
            // A minimized state is never stored. The progress panel is then resized to keep equal
            // margins on both sides: client width 574 with a panel left of 6 gives 574 - 12 = 562.
            if (!_NoPosSizeUpdate && this.WindowState != System.Windows.Forms.FormWindowState.Minimized)
            {
                Settings.Window.State = (int)this.WindowState;
            }
            pnlProgress.Width = this.ClientSize.Width - pnlProgress.Left * 2;
        }

        private void formMain_SizeChanged(object sender, System.EventArgs e)
        {
            if (!_NoPosSizeUpdate && this.WindowState == System.Windows.Forms.FormWindowState.Normal)
            {
                Settings.Window.Width = this.Width;
            }
        }

        private void formMain_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
        {
            // Drops are refused while Load is disabled, which ActivateControls does for the whole
            // time ProcessFile runs.
            if (!mnuFileLoad.Enabled)
            {
                e.Effect = System.Windows.Forms.DragDropEffects.None;
                return;
            }
            if (e.Data.GetDataPresent(System.Windows.Forms.DataFormats.FileDrop))
            {
                e.Effect = System.Windows.Forms.DragDropEffects.Copy;
                return;
            }
            e.Effect = System.Windows.Forms.DragDropEffects.None;
        }

        private void formMain_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
        {
            if (!mnuFileLoad.Enabled)
            {
                return;
            }
            if (e.Data.GetDataPresent(System.Windows.Forms.DataFormats.FileDrop))
            {
                // Only the first dropped path that is an existing file is processed. Directories
                // fail File.Exists and are skipped. A dropped file counts as manually added.
                string[] fileNames = (string[])e.Data.GetData(System.Windows.Forms.DataFormats.FileDrop);
                bool result;
                foreach (string fileName in fileNames)
                {
                    if (File.Exists(fileName))
                    {
                        ProcessFile(fileName, out result, true);
                        return;
                    }
                }
            }
        }

        private void formMain_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            // When Styler.Parse_Abort returns false, pending messages are pumped and the close is
            // cancelled. The window stays open, and the user has to close it again.
            if (!Styler.Parse_Abort())
            {
                System.Windows.Forms.Application.DoEvents();
                e.Cancel = true;
                return;
            }

            Settings.Save();

            // Settings are saved before the leftover temporary file is deleted. A failed delete is
            // ignored so that it cannot block the exit.
            if (_TemporaryReportFilename != "")
            {
                try
                {
                    File.Delete(_TemporaryReportFilename);
                }
                catch
                {
                }
            }
        }

        private void mnuFileLoad_Click(object sender, System.EventArgs e)
        {
            // Also called from Load and from the toolbar, so the menu item's state is checked here
            // rather than relying on the caller.
            if (!mnuFileLoad.Enabled)
            {
                return;
            }
            if (dlgOpen.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                bool result;
                ProcessFile(dlgOpen.FileName, out result, true);
            }
        }

        private void mnuFileView_Click(object sender, System.EventArgs e)
        {
            if (!mnuFileView.Enabled)
            {
                return;
            }
            ExecuteView();
        }

        private void mnuFileOpen_Click(object sender, System.EventArgs e)
        {
            if (!mnuFileOpen.Enabled)
            {
                return;
            }
            ExecuteOpen();
        }

        private void mnuFilePrint_Click(object sender, System.EventArgs e)
        {
            if (!mnuFilePrint.Enabled)
            {
                return;
            }
            ExecutePrint();
        }

        private void mnuFileExit_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }

        private void mnuExtrasOptions_Click(object sender, System.EventArgs e)
        {
            if (!mnuExtrasOptions.Enabled)
            {
                return;
            }
            // The dialog is modal and is disposed as soon as it closes, so each click gets a fresh
            // instance.
            formOptions frmOptions = new formOptions();
            frmOptions.ShowDialog(this);
            frmOptions.Dispose();
        }

        private void mnuHelpWebsite_Click(object sender, System.EventArgs e)
        {
            if (!mnuHelpWebsite.Enabled)
            {
                return;
            }
            try
            {
                // With UseShellExecute, the URL is handed to the system's default handler. Any
                // failure, including a missing handler, ends in the error message.
                Process process = new Process();
                process.StartInfo.FileName = "http://www.reportstyler.example/en/xwf_reportstyler.php";
                process.StartInfo.UseShellExecute = true;
                process.Start();
            }
            catch
            {
                System.Windows.Forms.MessageBox.Show(this, "The system default web-browser can not be open.", "Default web-browser not found", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
            }
        }

        private void mnuHelpEMail_Click(object sender, System.EventArgs e)
        {
            if (!mnuHelpEMail.Enabled)
            {
                return;
            }
            try
            {
                FileInfo assemblyFile = new FileInfo(Assembly.GetExecutingAssembly().Location);
                FileVersionInfo versionInfo = FileVersionInfo.GetVersionInfo(assemblyFile.FullName);
                Process process = new Process();
                // The subject is the product name and version from this assembly's file version
                // info. HttpUtility.UrlEncode turns spaces into "+" (a literal "+" becomes "%2b"),
                // and mailto expects "%20", so "+" is replaced afterwards. For example, "A 1.0"
                // becomes "A+1.0" and then "A%201.0".
                string subject = string.Format("{0} {1}", versionInfo.ProductName, versionInfo.ProductVersion);
                subject = HttpUtility.UrlEncode(subject).Replace("+", "%20");
                process.StartInfo.FileName = "mailto:info@reportstyler.example?subject=" + subject;
                process.StartInfo.UseShellExecute = true;
                process.Start();
            }
            catch
            {
                System.Windows.Forms.MessageBox.Show(this, "The system default mail-client can not be open.", "Default mail-client not found", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
            }
        }

        private void mnuHelpAbout_Click(object sender, System.EventArgs e)
        {
            if (!mnuHelpAbout.Enabled)
            {
                return;
            }
            formAbout frmAbout = new formAbout();
            frmAbout.ShowDialog(this);
            frmAbout.Dispose();
        }

        public void ParseFileProgress(long iLineNumber, double dblPercent)
        {
            lblProgessText.Text = string.Format("Processing line {0:N0} ({1:N0}%) ...", iLineNumber, dblPercent);
            pnlProgress.Update();
            System.Windows.Forms.Application.DoEvents();
        }

        private void ProcessFile(string sFileName, out bool bResult, bool bIsManuallyAdded)
        {
            // The try block has several early returns. Each of them still runs the finally block,
            // which performs any post-processing and re-enables the controls. An exception thrown
            // in the try also runs finally and then propagates.
            bResult = false;
            _OriginalReportFilename = sFileName;
            _FileType = Styler.EFileType.Unknown;

            picProgressIcon.Image = global::ReportStyler.Properties.Resources.Spin32;
            // Tag = 1 marks the run as busy. Any path that leaves it set, such as a missing file,
            // an unknown type or an unhandled type, makes the finally block show the error icon.
            // Paths that set their own outcome icon clear it.
            picProgressIcon.Tag = 1;
            tsslInfo.Text = _OriginalReportFilename;
            ActivateControls(false);
            this.Update();

            bool fileExists = false;

            // The temporary file from the previous run is deleted before the name is reused. If
            // the delete fails, the old name is kept.
            if (_TemporaryReportFilename != "")
            {
                try
                {
                    File.Delete(_TemporaryReportFilename);
                    _TemporaryReportFilename = "";
                }
                catch
                {
                }
            }

            try
            {
                if (File.Exists(_OriginalReportFilename))
                {
                    fileExists = true;
                }
                else
                {
                    fileExists = false;
                    lblProgressTitle.Text = "File not found";
                    lblProgessText.Text = _OriginalReportFilename;
                    return;
                }

                Styler.RecognizeFileFormat(_OriginalReportFilename, out _FileType, out _FileSubType);

                if (_FileType == Styler.EFileType.Unknown)
                {
                    lblProgressTitle.Text = "Unknown file type";
                    lblProgessText.Text = "The file type or file format can not be recognized.";
                    return;
                }

                // A file that was already styled counts as a success without being parsed, so the
                // post-processing action still runs. That action falls back to the original file
                // when no temporary name is set.
                if (_FileType == Styler.EFileType.AlreadyStyled)
                {
                    lblProgressTitle.Text = "Style already applied";
                    lblProgessText.Text = System.Windows.Forms.Application.ProductName + " has already processed this file.";
                    picProgressIcon.Image = global::ReportStyler.Properties.Resources.Info_L;
                    picProgressIcon.Tag = null;
                    bResult = true;
                    return;
                }

                // The temporary file sits in the original's folder. A TSV export always gets an
                // .html temporary name; every other type keeps the original extension from
                // Fnc.GetFileExt.
                if (_FileType == Styler.EFileType.ExportTSV)
                {
                    _TemporaryReportFilename = Fnc.GetFilePath(_OriginalReportFilename) + "XWFRS_TempFile.html";
                }
                else
                {
                    _TemporaryReportFilename = Fnc.GetFilePath(_OriginalReportFilename) + "XWFRS_TempFile." + Fnc.GetFileExt(_OriginalReportFilename);
                }

                // Stylesheets are read from the Stylesheets subfolder of the application path,
                // under the folder named by the StylesheetSet setting. Export subtypes other than
                // search hits and copy log fall back to the file-list stylesheet.
                string stylesheetPath = Settings.Config.AppPath + "Stylesheets\\" + Settings.General.StylesheetSet + "\\";
                string stylesheetFile = "";

                switch (_FileType)
                {
                    case Styler.EFileType.ReportHTML:
                        stylesheetFile = "ReportHTML.css";
                        break;
                    case Styler.EFileType.ExportHTML:
                        switch (_FileSubType)
                        {
                            case Styler.EFileSubType.Export_SearchHits:
                                stylesheetFile = "ExportHTML_SearchHits.css";
                                break;
                            case Styler.EFileSubType.Export_CopyLog:
                                stylesheetFile = "ExportHTML_CopyLog.css";
                                break;
                            default:
                                stylesheetFile = "ExportHTML_FileList.css";
                                break;
                        }
                        break;
                    case Styler.EFileType.ExportXML:
                        switch (_FileSubType)
                        {
                            case Styler.EFileSubType.Export_SearchHits:
                                stylesheetFile = "ExportXML_SearchHits.xsl";
                                break;
                            case Styler.EFileSubType.Export_CopyLog:
                                stylesheetFile = "ExportXML_CopyLog.xsl";
                                break;
                            default:
                                stylesheetFile = "ExportXML_FileList.xsl";
                                break;
                        }
                        break;
                    case Styler.EFileType.ExportTSV:
                        stylesheetFile = "ExportTSV.css";
                        break;
                    // A type without a stylesheet ends the run here with the busy marker still
                    // set, so the finally block shows the error icon.
                    default:
                        return;
                }

                string stylesheet = Fnc.LoadTextFile(stylesheetPath + stylesheetFile).Trim();

                lblProgressTitle.Text = "Parsing file...";
                lblProgessText.Text = "";
                pnlProgress.Update();

                Styler.EParseResult parseResult = Styler.EParseResult.Error;

                switch (_FileType)
                {
                    case Styler.EFileType.ReportHTML:
                        // A partial HTML report is handled by a separate parser. Every other
                        // ReportHTML subtype goes to the full-report parser.
                        if (_FileSubType == Styler.EFileSubType.Report_Partial)
                        {
                            parseResult = Styler.Parse_ReportHTML_Partial(_OriginalReportFilename, _TemporaryReportFilename, stylesheet);
                        }
                        else
                        {
                            parseResult = Styler.Parse_ReportHTML(_OriginalReportFilename, _TemporaryReportFilename, stylesheet);
                        }
                        break;
                    case Styler.EFileType.ExportHTML:
                        parseResult = Styler.Parse_ExportHTML(_OriginalReportFilename, _TemporaryReportFilename, stylesheet);
                        break;
                    case Styler.EFileType.ExportXML:
                        parseResult = Styler.Parse_ExportXML(_OriginalReportFilename, _TemporaryReportFilename, stylesheet);
                        break;
                    case Styler.EFileType.ExportTSV:
                        parseResult = Styler.Parse_ExportTSV(_OriginalReportFilename, _TemporaryReportFilename, stylesheet);
                        break;
                    default:
                        return;
                }

                switch (parseResult)
                {
                    case Styler.EParseResult.Success:
                        lblProgressTitle.Text = "File parsed successfully";
                        lblProgessText.Text = "The file has been parsed successfully.";
                        picProgressIcon.Image = global::ReportStyler.Properties.Resources.Success_L;
                        break;
                    case Styler.EParseResult.Abort:
                        lblProgressTitle.Text = "Aborted";
                        lblProgessText.Text = "Processing has been aborted by user.";
                        picProgressIcon.Image = global::ReportStyler.Properties.Resources.Info_L;
                        break;
                    default:
                        lblProgressTitle.Text = "File can not be parsed";
                        lblProgessText.Text = "Possible this file is not an X-Ways Forensics HTML report file.";
                        picProgressIcon.Image = global::ReportStyler.Properties.Resources.Error_L;
                        break;
                }
                // The outcome icon set above is kept. Clearing the busy marker stops the finally
                // block from replacing it with the error icon.
                picProgressIcon.Tag = null;

                if (Settings.General.ReplaceOriginal && parseResult == Styler.EParseResult.Success)
                {
                    try
                    {
                        // A TSV export is not deleted. Its styled copy replaces a sibling file
                        // with the same title and an .html extension, and _OriginalReportFilename
                        // is moved to that path. Other types delete the original and move the
                        // temporary file into its place. Either way the temporary name is cleared,
                        // so later commands act on the replaced file.
                        if (_FileType == Styler.EFileType.ExportTSV)
                        {
                            _OriginalReportFilename = Fnc.GetFilePath(_OriginalReportFilename) + Fnc.GetFileTitle(_OriginalReportFilename) + ".html";
                            File.Delete(_OriginalReportFilename);
                            File.Move(_TemporaryReportFilename, _OriginalReportFilename);
                        }
                        else
                        {
                            File.Delete(_OriginalReportFilename);
                            File.Move(_TemporaryReportFilename, _OriginalReportFilename);
                        }
                        _TemporaryReportFilename = "";
                    }
                    catch
                    {
                        // If replacing fails, the run ends with bResult still false, so no
                        // post-processing runs. The temporary file is left and remains the target
                        // of View, Open and Print.
                        lblProgressTitle.Text = "File can not be replaced";
                        lblProgessText.Text = "The original file can not be replaced by the styled file.";
                        picProgressIcon.Image = global::ReportStyler.Properties.Resources.Error_L;
                        return;
                    }
                }

                bResult = parseResult == Styler.EParseResult.Success;
            }
            finally
            {
                bool processUnknown = false;
                if (!bResult)
                {
                    // A file that exists but has an unrecognised type can still get the
                    // post-processing action, if PostProcessingActionUnknown is set.
                    processUnknown = _FileType == Styler.EFileType.Unknown && Settings.General.PostProcessingActionUnknown && fileExists;
                }

                if (bResult || processUnknown)
                {
                    // Files from the Load dialog or drag and drop get the action only when
                    // PostProcessingActionManual is set. Command-line files always get it. The
                    // action's own success then overwrites bResult, and any other action value
                    // leaves bResult unchanged.
                    if (!bIsManuallyAdded || Settings.General.PostProcessingActionManual)
                    {
                        switch (Settings.General.PostProcessingAction)
                        {
                            case Settings.EPostProcessingAction.Print:
                                bResult = ExecutePrint();
                                break;
                            case Settings.EPostProcessingAction.OpenDefault:
                                bResult = ExecuteOpen();
                                break;
                            case Settings.EPostProcessingAction.StartViewer:
                                bResult = ExecuteView();
                                break;
                        }
                    }
                }

                if (picProgressIcon.Tag != null)
                {
                    picProgressIcon.Image = global::ReportStyler.Properties.Resources.Error_L;
                    picProgressIcon.Tag = null;
                }

                ActivateControls(true);
            }
        }

        private bool ExecuteView()
        {
            // The target is the temporary file if there is one, otherwise the original. With
            // neither, nothing is started.
            string fileName = _TemporaryReportFilename;
            if (fileName == "")
            {
                fileName = _OriginalReportFilename;
            }
            if (fileName == "")
            {
                return false;
            }

            // The Viewer setting is split into a program and its arguments. If it starts with a
            // quote, the split is at the closing quote: "C:\v\v.exe" /x "%1" gives program
            // C:\v\v.exe and arguments /x "%1". Otherwise the split is at the first space, so an
            // unquoted program path containing spaces is cut short.
            string viewer = Settings.General.Viewer.Trim();
            string arguments = "";
            int separatorPos = -1;

            if (viewer.StartsWith("\""))
            {
                viewer = viewer.Substring(1);
                separatorPos = viewer.IndexOf('"');
            }
            else
            {
                separatorPos = viewer.IndexOf(' ');
            }
            if (separatorPos > -1)
            {
                arguments = viewer.Substring(separatorPos + 1).Trim();
                viewer = viewer.Remove(separatorPos).Trim();
            }

            // A program of "%1" or an empty setting launches the quoted file itself through the
            // shell, as Open does.
            if (viewer == "%1")
            {
                viewer = "\"" + fileName + "\"";
            }
            if (viewer == "")
            {
                viewer = "\"" + fileName + "\"";
            }

            // Each %1 in the arguments is replaced by the target file's path.
            arguments = Fnc.StrReplaceNoCase(arguments, "%1", fileName, true);

            try
            {
                Process process = new Process();
                process.StartInfo.Verb = "open";
                process.StartInfo.FileName = viewer;
                process.StartInfo.Arguments = arguments;
                process.StartInfo.UseShellExecute = true;
                process.Start();
                process.Dispose();
                return true;
            }
            catch
            {
                System.Windows.Forms.MessageBox.Show(this, "The file can not be open with the external application.", System.Windows.Forms.Application.ProductName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                return false;
            }
        }

        private bool ExecuteOpen()
        {
            string fileName = _TemporaryReportFilename;
            if (fileName == "")
            {
                fileName = _OriginalReportFilename;
            }
            if (fileName == "")
            {
                return false;
            }

            try
            {
                Process process = new Process();
                // The shell's "open" verb starts the application registered for the file's
                // extension.
                process.StartInfo.Verb = "open";
                process.StartInfo.FileName = fileName;
                process.StartInfo.UseShellExecute = true;
                process.Start();
                process.Dispose();
                return true;
            }
            catch
            {
                System.Windows.Forms.MessageBox.Show(this, "The file can not be open with the default application.", System.Windows.Forms.Application.ProductName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                return false;
            }
        }

        private bool ExecutePrint()
        {
            string fileName = _TemporaryReportFilename;
            if (fileName == "")
            {
                fileName = _OriginalReportFilename;
            }
            if (fileName == "")
            {
                return false;
            }

            try
            {
                Process process = new Process();
                // The "print" verb asks the registered application to print the file. This fails
                // when the extension has no print command, and the catch then reports the error.
                process.StartInfo.Verb = "print";
                process.StartInfo.FileName = fileName;
                process.StartInfo.UseShellExecute = true;
                process.Start();
                process.Dispose();
                return true;
            }
            catch
            {
                System.Windows.Forms.MessageBox.Show(this, "The file can not be open for printing.", System.Windows.Forms.Application.ProductName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                return false;
            }
        }

        private void ActivateControls(bool bActivate)
        {
            // Load, Options and About follow bActivate. View, Open and Print also need a loaded
            // file. The toolbar buttons copy the menu items' states. The Help website and e-mail
            // items are not changed here.
            bool fileAvailable = _OriginalReportFilename != "" & bActivate;

            mnuFileLoad.Enabled = bActivate;
            mnuFileView.Enabled = fileAvailable;
            mnuFileOpen.Enabled = fileAvailable;
            mnuFilePrint.Enabled = fileAvailable;
            mnuExtrasOptions.Enabled = bActivate;
            mnuHelpAbout.Enabled = bActivate;

            tbLoad.Enabled = mnuFileLoad.Enabled;
            tbView.Enabled = mnuFileView.Enabled;
            tbOpen.Enabled = mnuFileOpen.Enabled;
            tbPrint.Enabled = mnuFilePrint.Enabled;
            tbOptions.Enabled = mnuExtrasOptions.Enabled;
        }

        private void ActivateControls()
        {
            bool activate = true;
            // A set Tag is ProcessFile's busy marker, so controls stay disabled while a run has
            // not finished.
            if (picProgressIcon.Tag != null)
            {
                activate = false;
            }
            ActivateControls(activate);
        }
    }
}
