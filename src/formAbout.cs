using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Web;

namespace ReportStyler
{
    public class formAbout : Form
    {

        #region Constructor - Destructor

        public formAbout()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Disposes the designer container only when disposing is true; it is skipped on finalizer
        /// calls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Fields

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Label lblProdName;
        private System.Windows.Forms.Label lblDesc;
        private System.Windows.Forms.Label lblVersion;
        private System.Windows.Forms.Label lblCopy;
        private System.Windows.Forms.Label lblRights;
        private System.Windows.Forms.PictureBox picIcon;
        private System.Windows.Forms.LinkLabel lnkEMail;
        private System.Windows.Forms.LinkLabel lnkWebsite;
        private System.Windows.Forms.Label lblEMail;
        private System.Windows.Forms.Label lblWebsite;
        private System.Windows.Forms.GroupBox grpAuthor;

        #endregion

        #region System

        /// <summary>
        /// Builds every control, sets its fixed position and text, then adds it to the form; layout
        /// is suspended during setup and resumed at the end so positions are computed once.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(formAbout));
            this.btnClose = new System.Windows.Forms.Button();
            this.lblProdName = new System.Windows.Forms.Label();
            this.lblDesc = new System.Windows.Forms.Label();
            this.lblVersion = new System.Windows.Forms.Label();
            this.lblCopy = new System.Windows.Forms.Label();
            this.lblRights = new System.Windows.Forms.Label();
            this.picIcon = new System.Windows.Forms.PictureBox();
            this.lnkEMail = new System.Windows.Forms.LinkLabel();
            this.lnkWebsite = new System.Windows.Forms.LinkLabel();
            this.lblEMail = new System.Windows.Forms.Label();
            this.lblWebsite = new System.Windows.Forms.Label();
            this.grpAuthor = new System.Windows.Forms.GroupBox();
            ((System.ComponentModel.ISupportInitialize)(this.picIcon)).BeginInit();
            this.grpAuthor.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnClose
            // 
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnClose.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnClose.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnClose.Location = new System.Drawing.Point(273, 171);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(123, 24);
            this.btnClose.TabIndex = 5;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // lblProdName
            // 
            this.lblProdName.AutoSize = true;
            this.lblProdName.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblProdName.Location = new System.Drawing.Point(66, 9);
            this.lblProdName.Name = "lblProdName";
            this.lblProdName.Size = new System.Drawing.Size(16, 13);
            this.lblProdName.TabIndex = 6;
            this.lblProdName.Text = "#";
            // 
            // lblDesc
            // 
            this.lblDesc.AutoSize = true;
            this.lblDesc.Location = new System.Drawing.Point(66, 24);
            this.lblDesc.Name = "lblDesc";
            this.lblDesc.Size = new System.Drawing.Size(15, 13);
            this.lblDesc.TabIndex = 7;
            this.lblDesc.Text = "#";
            // 
            // lblVersion
            // 
            this.lblVersion.AutoSize = true;
            this.lblVersion.Location = new System.Drawing.Point(66, 39);
            this.lblVersion.Name = "lblVersion";
            this.lblVersion.Size = new System.Drawing.Size(15, 13);
            this.lblVersion.TabIndex = 8;
            this.lblVersion.Text = "#";
            // 
            // lblCopy
            // 
            this.lblCopy.AutoSize = true;
            this.lblCopy.Location = new System.Drawing.Point(9, 63);
            this.lblCopy.Name = "lblCopy";
            this.lblCopy.Size = new System.Drawing.Size(164, 13);
            this.lblCopy.TabIndex = 9;
            this.lblCopy.Text = "Copyright © Jane Sample";
            // 
            // lblRights
            // 
            this.lblRights.AutoSize = true;
            this.lblRights.Location = new System.Drawing.Point(9, 78);
            this.lblRights.Name = "lblRights";
            this.lblRights.Size = new System.Drawing.Size(98, 13);
            this.lblRights.TabIndex = 10;
            this.lblRights.Text = "All rights reserved.";
            // 
            // picIcon
            // 
            this.picIcon.Image = ((System.Drawing.Image)(resources.GetObject("picIcon.Image")));
            this.picIcon.Location = new System.Drawing.Point(18, 15);
            this.picIcon.Name = "picIcon";
            this.picIcon.Size = new System.Drawing.Size(32, 32);
            this.picIcon.TabIndex = 11;
            this.picIcon.TabStop = false;
            // 
            // lnkEMail
            // 
            this.lnkEMail.ActiveLinkColor = System.Drawing.SystemColors.ControlDarkDark;
            this.lnkEMail.AutoSize = true;
            this.lnkEMail.DisabledLinkColor = System.Drawing.SystemColors.ControlDarkDark;
            this.lnkEMail.LinkColor = System.Drawing.SystemColors.ControlText;
            this.lnkEMail.Location = new System.Drawing.Point(114, 33);
            this.lnkEMail.Name = "lnkEMail";
            this.lnkEMail.Size = new System.Drawing.Size(74, 13);
            this.lnkEMail.TabIndex = 19;
            this.lnkEMail.TabStop = true;
            this.lnkEMail.Text = "info@reportstyler.example";
            this.lnkEMail.VisitedLinkColor = System.Drawing.SystemColors.ControlText;
            this.lnkEMail.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkEMail_LinkClicked);
            // 
            // lnkWebsite
            // 
            this.lnkWebsite.ActiveLinkColor = System.Drawing.SystemColors.ControlDarkDark;
            this.lnkWebsite.AutoSize = true;
            this.lnkWebsite.DisabledLinkColor = System.Drawing.SystemColors.ControlDarkDark;
            this.lnkWebsite.LinkColor = System.Drawing.SystemColors.ControlText;
            this.lnkWebsite.Location = new System.Drawing.Point(114, 18);
            this.lnkWebsite.Name = "lnkWebsite";
            this.lnkWebsite.Size = new System.Drawing.Size(74, 13);
            this.lnkWebsite.TabIndex = 18;
            this.lnkWebsite.TabStop = true;
            this.lnkWebsite.Text = "www.reportstyler.example";
            this.lnkWebsite.VisitedLinkColor = System.Drawing.SystemColors.ControlText;
            this.lnkWebsite.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkWebsite_LinkClicked);
            // 
            // lblEMail
            // 
            this.lblEMail.AutoSize = true;
            this.lblEMail.Location = new System.Drawing.Point(9, 33);
            this.lblEMail.Name = "lblEMail";
            this.lblEMail.Size = new System.Drawing.Size(39, 13);
            this.lblEMail.TabIndex = 17;
            this.lblEMail.Text = "E-mail:";
            // 
            // lblWebsite
            // 
            this.lblWebsite.AutoSize = true;
            this.lblWebsite.Location = new System.Drawing.Point(9, 18);
            this.lblWebsite.Name = "lblWebsite";
            this.lblWebsite.Size = new System.Drawing.Size(50, 13);
            this.lblWebsite.TabIndex = 16;
            this.lblWebsite.Text = "Website:";
            // 
            // grpAuthor
            // 
            this.grpAuthor.Controls.Add(this.lblWebsite);
            this.grpAuthor.Controls.Add(this.lnkEMail);
            this.grpAuthor.Controls.Add(this.lblEMail);
            this.grpAuthor.Controls.Add(this.lnkWebsite);
            this.grpAuthor.Location = new System.Drawing.Point(9, 99);
            this.grpAuthor.Name = "grpAuthor";
            this.grpAuthor.Size = new System.Drawing.Size(387, 57);
            this.grpAuthor.TabIndex = 20;
            this.grpAuthor.TabStop = false;
            this.grpAuthor.Text = "Author";
            // 
            // formAbout
            // 
            this.AcceptButton = this.btnClose;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(406, 205);
            this.Controls.Add(this.grpAuthor);
            this.Controls.Add(this.picIcon);
            this.Controls.Add(this.lblRights);
            this.Controls.Add(this.lblCopy);
            this.Controls.Add(this.lblVersion);
            this.Controls.Add(this.lblDesc);
            this.Controls.Add(this.lblProdName);
            this.Controls.Add(this.btnClose);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "formAbout";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "About";
            this.Load += new System.EventHandler(this.formAbout_Load);
            ((System.ComponentModel.ISupportInitialize)(this.picIcon)).EndInit();
            this.grpAuthor.ResumeLayout(false);
            this.grpAuthor.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        #region Event Handler

        private void formAbout_Load(object sender, EventArgs e)
        {
            // Reads the assembly path each time the dialog loads; FileVersionInfo returns the
            // product fields stored in that file's version resource.
            FileInfo file = new FileInfo(Assembly.GetExecutingAssembly().Location);

            FileVersionInfo version = System.Diagnostics.FileVersionInfo.GetVersionInfo(file.FullName);


            this.Text = "About " +version.ProductName;
            lblProdName.Text = version.ProductName;
            lblDesc.Text = version.Comments;
            lblVersion.Text = "Version " + version.ProductVersion;
            lblCopy.Text = version.LegalCopyright;

        }

        /// <summary>
        /// AcceptButton and CancelButton both point at this button, so Enter, Esc and a click all
        /// end in Close.
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {

            Close();
            
        }

        private void lnkWebsite_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                ProcessStartInfo info = new ProcessStartInfo();
                info.FileName = "http://www.reportstyler.example/";
                // UseShellExecute makes Windows open the address with its registered default
                // handler instead of starting it as an executable.
                info.UseShellExecute = true;
                Process p = new Process();
                p.StartInfo = info;
                p.Start();
            }
            catch
            {
                MessageBox.Show(this, "The system default web-browser can not be open.", "Default web-browser not found", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void lnkEMail_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                FileInfo file = new FileInfo(Assembly.GetExecutingAssembly().Location);

                FileVersionInfo version = System.Diagnostics.FileVersionInfo.GetVersionInfo(file.FullName);

                Process p = new Process();

                string sSubject = string.Format("{0} {1}", version.ProductName, version.ProductVersion);
                // UrlEncode turns spaces into '+', but mailto URIs encode spaces as %20, so they
                // are swapped; for example "A B" becomes "A+B" and then "A%20B".
                sSubject = HttpUtility.UrlEncode(sSubject).Replace("+", "%20");

                p.StartInfo.FileName = @"mailto:info@reportstyler.example?subject=" + sSubject;
                p.StartInfo.UseShellExecute = true;
                p.Start();
            }
            catch
            {
                MessageBox.Show(this, "The system default mail-client can not be open.", "Default mail-client not found", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }


        }
        #endregion

    }
} // namespace ReportStyler
