namespace ReportStyler {
  partial class formOptions {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.lblViewer = new System.Windows.Forms.Label();
      this.txtViewer = new System.Windows.Forms.TextBox();
      this.lblPostProcessingAction = new System.Windows.Forms.Label();
      this.cmbPostProcessingAction = new System.Windows.Forms.ComboBox();
      this.dlgOpen = new System.Windows.Forms.OpenFileDialog();
      this.btnViewerSelect = new System.Windows.Forms.Button();
      this.btnCancel = new System.Windows.Forms.Button();
      this.btnOk = new System.Windows.Forms.Button();
      this.chkReplaceOriginal = new System.Windows.Forms.CheckBox();
      this.chkAutoClose = new System.Windows.Forms.CheckBox();
      this.lblViewerComment = new System.Windows.Forms.Label();
      this.chkPostProcessingActionManual = new System.Windows.Forms.CheckBox();
      this.tabControl1 = new System.Windows.Forms.TabControl();
      this.tabGeneral = new System.Windows.Forms.TabPage();
      this.chkPostProcessingActionUnknown = new System.Windows.Forms.CheckBox();
      this.tabFormat = new System.Windows.Forms.TabPage();
      this.lblStylesheetSet = new System.Windows.Forms.Label();
      this.cmbStylesheetSet = new System.Windows.Forms.ComboBox();
      this.groupBox1 = new System.Windows.Forms.GroupBox();
      this.chkReportPageBreaks = new System.Windows.Forms.CheckBox();
      this.chkReportBreakUpPath = new System.Windows.Forms.CheckBox();
      this.tabControl1.SuspendLayout();
      this.tabGeneral.SuspendLayout();
      this.tabFormat.SuspendLayout();
      this.groupBox1.SuspendLayout();
      this.SuspendLayout();
      // 
      // lblViewer
      // 
      this.lblViewer.AutoSize = true;
      this.lblViewer.Location = new System.Drawing.Point(6, 12);
      this.lblViewer.Name = "lblViewer";
      this.lblViewer.Size = new System.Drawing.Size(97, 13);
      this.lblViewer.TabIndex = 10;
      this.lblViewer.Text = "Viewer application:";
      // 
      // txtViewer
      // 
      this.txtViewer.Location = new System.Drawing.Point(144, 9);
      this.txtViewer.Name = "txtViewer";
      this.txtViewer.Size = new System.Drawing.Size(324, 21);
      this.txtViewer.TabIndex = 2;
      // 
      // lblPostProcessingAction
      // 
      this.lblPostProcessingAction.AutoSize = true;
      this.lblPostProcessingAction.Location = new System.Drawing.Point(6, 69);
      this.lblPostProcessingAction.Name = "lblPostProcessingAction";
      this.lblPostProcessingAction.Size = new System.Drawing.Size(122, 13);
      this.lblPostProcessingAction.TabIndex = 13;
      this.lblPostProcessingAction.Text = "Action after processing:";
      // 
      // cmbPostProcessingAction
      // 
      this.cmbPostProcessingAction.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cmbPostProcessingAction.FormattingEnabled = true;
      this.cmbPostProcessingAction.Items.AddRange(new object[] {
            "Do nothing",
            "Print the file",
            "Open the file with the system default application",
            "Open the file with the above viewer application"});
      this.cmbPostProcessingAction.Location = new System.Drawing.Point(144, 66);
      this.cmbPostProcessingAction.Name = "cmbPostProcessingAction";
      this.cmbPostProcessingAction.Size = new System.Drawing.Size(351, 21);
      this.cmbPostProcessingAction.TabIndex = 14;
      this.cmbPostProcessingAction.SelectedIndexChanged += new System.EventHandler(this.cmbPostProcessingAction_SelectedIndexChanged);
      // 
      // dlgOpen
      // 
      this.dlgOpen.Filter = "Executable files (*.exe)|*.exe|All files (*.*)|*.*";
      this.dlgOpen.ShowReadOnly = true;
      this.dlgOpen.Title = "Select viewer filename";
      // 
      // btnViewerSelect
      // 
      this.btnViewerSelect.Image = global::ReportStyler.Properties.Resources.FolderSearch;
      this.btnViewerSelect.Location = new System.Drawing.Point(468, 8);
      this.btnViewerSelect.Name = "btnViewerSelect";
      this.btnViewerSelect.Size = new System.Drawing.Size(27, 23);
      this.btnViewerSelect.TabIndex = 3;
      this.btnViewerSelect.UseVisualStyleBackColor = true;
      this.btnViewerSelect.Click += new System.EventHandler(this.btnViewerSelect_Click);
      // 
      // btnCancel
      // 
      this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.btnCancel.Image = global::ReportStyler.Properties.Resources.Cancel;
      this.btnCancel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.btnCancel.Location = new System.Drawing.Point(414, 222);
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.Size = new System.Drawing.Size(108, 24);
      this.btnCancel.TabIndex = 1;
      this.btnCancel.Text = "Cancel";
      this.btnCancel.UseVisualStyleBackColor = true;
      // 
      // btnOk
      // 
      this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.btnOk.Image = global::ReportStyler.Properties.Resources.Accept;
      this.btnOk.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.btnOk.Location = new System.Drawing.Point(303, 222);
      this.btnOk.Name = "btnOk";
      this.btnOk.Size = new System.Drawing.Size(108, 24);
      this.btnOk.TabIndex = 0;
      this.btnOk.Text = "Ok";
      this.btnOk.UseVisualStyleBackColor = true;
      this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
      // 
      // chkReplaceOriginal
      // 
      this.chkReplaceOriginal.AutoSize = true;
      this.chkReplaceOriginal.Location = new System.Drawing.Point(9, 132);
      this.chkReplaceOriginal.Name = "chkReplaceOriginal";
      this.chkReplaceOriginal.Size = new System.Drawing.Size(134, 17);
      this.chkReplaceOriginal.TabIndex = 15;
      this.chkReplaceOriginal.Text = "Replace original report";
      this.chkReplaceOriginal.UseVisualStyleBackColor = true;
      this.chkReplaceOriginal.CheckedChanged += new System.EventHandler(this.chkReplaceOriginal_CheckedChanged);
      // 
      // chkAutoClose
      // 
      this.chkAutoClose.AutoSize = true;
      this.chkAutoClose.Location = new System.Drawing.Point(27, 153);
      this.chkAutoClose.Name = "chkAutoClose";
      this.chkAutoClose.Size = new System.Drawing.Size(172, 17);
      this.chkAutoClose.TabIndex = 15;
      this.chkAutoClose.Text = "Close application automatically";
      this.chkAutoClose.UseVisualStyleBackColor = true;
      // 
      // lblViewerComment
      // 
      this.lblViewerComment.AutoSize = true;
      this.lblViewerComment.BackColor = System.Drawing.Color.Transparent;
      this.lblViewerComment.ForeColor = System.Drawing.SystemColors.GrayText;
      this.lblViewerComment.Location = new System.Drawing.Point(143, 32);
      this.lblViewerComment.Name = "lblViewerComment";
      this.lblViewerComment.Size = new System.Drawing.Size(310, 26);
      this.lblViewerComment.TabIndex = 16;
      this.lblViewerComment.Text = "Enclose the filename and the parameters with double quotes.\r\nThe report filename" +
    " can be inserted with the placeholder \"%1\".";
      // 
      // chkPostProcessingActionManual
      // 
      this.chkPostProcessingActionManual.AutoSize = true;
      this.chkPostProcessingActionManual.Location = new System.Drawing.Point(144, 90);
      this.chkPostProcessingActionManual.Name = "chkPostProcessingActionManual";
      this.chkPostProcessingActionManual.Size = new System.Drawing.Size(286, 17);
      this.chkPostProcessingActionManual.TabIndex = 15;
      this.chkPostProcessingActionManual.Text = "Perform the above action for manually loaded files too";
      this.chkPostProcessingActionManual.UseVisualStyleBackColor = true;
      this.chkPostProcessingActionManual.CheckedChanged += new System.EventHandler(this.chkReplaceOriginal_CheckedChanged);
      // 
      // tabControl1
      // 
      this.tabControl1.Controls.Add(this.tabGeneral);
      this.tabControl1.Controls.Add(this.tabFormat);
      this.tabControl1.Location = new System.Drawing.Point(9, 9);
      this.tabControl1.Name = "tabControl1";
      this.tabControl1.SelectedIndex = 0;
      this.tabControl1.Size = new System.Drawing.Size(513, 204);
      this.tabControl1.TabIndex = 17;
      // 
      // tabGeneral
      // 
      this.tabGeneral.Controls.Add(this.txtViewer);
      this.tabGeneral.Controls.Add(this.lblViewerComment);
      this.tabGeneral.Controls.Add(this.lblPostProcessingAction);
      this.tabGeneral.Controls.Add(this.chkAutoClose);
      this.tabGeneral.Controls.Add(this.cmbPostProcessingAction);
      this.tabGeneral.Controls.Add(this.chkPostProcessingActionUnknown);
      this.tabGeneral.Controls.Add(this.chkPostProcessingActionManual);
      this.tabGeneral.Controls.Add(this.chkReplaceOriginal);
      this.tabGeneral.Controls.Add(this.lblViewer);
      this.tabGeneral.Controls.Add(this.btnViewerSelect);
      this.tabGeneral.Location = new System.Drawing.Point(4, 22);
      this.tabGeneral.Name = "tabGeneral";
      this.tabGeneral.Padding = new System.Windows.Forms.Padding(3);
      this.tabGeneral.Size = new System.Drawing.Size(505, 178);
      this.tabGeneral.TabIndex = 0;
      this.tabGeneral.Text = "General";
      this.tabGeneral.UseVisualStyleBackColor = true;
      // 
      // chkPostProcessingActionUnknown
      // 
      this.chkPostProcessingActionUnknown.AutoSize = true;
      this.chkPostProcessingActionUnknown.Location = new System.Drawing.Point(144, 108);
      this.chkPostProcessingActionUnknown.Name = "chkPostProcessingActionUnknown";
      this.chkPostProcessingActionUnknown.Size = new System.Drawing.Size(288, 17);
      this.chkPostProcessingActionUnknown.TabIndex = 15;
      this.chkPostProcessingActionUnknown.Text = "Perform the above action for not recognizable files too";
      this.chkPostProcessingActionUnknown.UseVisualStyleBackColor = true;
      this.chkPostProcessingActionUnknown.CheckedChanged += new System.EventHandler(this.chkReplaceOriginal_CheckedChanged);
      // 
      // tabFormat
      // 
      this.tabFormat.Controls.Add(this.lblStylesheetSet);
      this.tabFormat.Controls.Add(this.cmbStylesheetSet);
      this.tabFormat.Controls.Add(this.groupBox1);
      this.tabFormat.Location = new System.Drawing.Point(4, 22);
      this.tabFormat.Name = "tabFormat";
      this.tabFormat.Padding = new System.Windows.Forms.Padding(3);
      this.tabFormat.Size = new System.Drawing.Size(505, 178);
      this.tabFormat.TabIndex = 1;
      this.tabFormat.Text = "Format";
      this.tabFormat.UseVisualStyleBackColor = true;
      // 
      // lblStylesheetSet
      // 
      this.lblStylesheetSet.AutoSize = true;
      this.lblStylesheetSet.Location = new System.Drawing.Point(6, 12);
      this.lblStylesheetSet.Name = "lblStylesheetSet";
      this.lblStylesheetSet.Size = new System.Drawing.Size(80, 13);
      this.lblStylesheetSet.TabIndex = 15;
      this.lblStylesheetSet.Text = "Stylesheet set:";
      // 
      // cmbStylesheetSet
      // 
      this.cmbStylesheetSet.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cmbStylesheetSet.FormattingEnabled = true;
      this.cmbStylesheetSet.Items.AddRange(new object[] {
            "Do nothing",
            "Start the viewer application",
            "Print the file"});
      this.cmbStylesheetSet.Location = new System.Drawing.Point(144, 9);
      this.cmbStylesheetSet.Name = "cmbStylesheetSet";
      this.cmbStylesheetSet.Size = new System.Drawing.Size(351, 21);
      this.cmbStylesheetSet.TabIndex = 16;
      // 
      // groupBox1
      // 
      this.groupBox1.Controls.Add(this.chkReportPageBreaks);
      this.groupBox1.Controls.Add(this.chkReportBreakUpPath);
      this.groupBox1.Location = new System.Drawing.Point(9, 39);
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.Size = new System.Drawing.Size(486, 60);
      this.groupBox1.TabIndex = 1;
      this.groupBox1.TabStop = false;
      this.groupBox1.Text = "Report";
      // 
      // chkReportPageBreaks
      // 
      this.chkReportPageBreaks.AutoSize = true;
      this.chkReportPageBreaks.Location = new System.Drawing.Point(9, 36);
      this.chkReportPageBreaks.Name = "chkReportPageBreaks";
      this.chkReportPageBreaks.Size = new System.Drawing.Size(361, 17);
      this.chkReportPageBreaks.TabIndex = 0;
      this.chkReportPageBreaks.Text = "Insert page breaks before Report Tables and device information blocks";
      this.chkReportPageBreaks.UseVisualStyleBackColor = true;
      // 
      // chkReportBreakUpPath
      // 
      this.chkReportBreakUpPath.AutoSize = true;
      this.chkReportBreakUpPath.Location = new System.Drawing.Point(9, 18);
      this.chkReportBreakUpPath.Name = "chkReportBreakUpPath";
      this.chkReportBreakUpPath.Size = new System.Drawing.Size(196, 17);
      this.chkReportBreakUpPath.TabIndex = 0;
      this.chkReportBreakUpPath.Text = "Break up path in Report Table items";
      this.chkReportBreakUpPath.UseVisualStyleBackColor = true;
      // 
      // formOptions
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.ClientSize = new System.Drawing.Size(532, 256);
      this.Controls.Add(this.tabControl1);
      this.Controls.Add(this.btnCancel);
      this.Controls.Add(this.btnOk);
      this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.KeyPreview = true;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "formOptions";
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Options";
      this.Load += new System.EventHandler(this.formOptions_Load);
      this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.formOptions_KeyPress);
      this.tabControl1.ResumeLayout(false);
      this.tabGeneral.ResumeLayout(false);
      this.tabGeneral.PerformLayout();
      this.tabFormat.ResumeLayout(false);
      this.tabFormat.PerformLayout();
      this.groupBox1.ResumeLayout(false);
      this.groupBox1.PerformLayout();
      this.ResumeLayout(false);

    }

    #endregion

    private System.Windows.Forms.Button btnViewerSelect;
    private System.Windows.Forms.Button btnCancel;
    private System.Windows.Forms.Button btnOk;
    private System.Windows.Forms.Label lblViewer;
    private System.Windows.Forms.TextBox txtViewer;
    private System.Windows.Forms.Label lblPostProcessingAction;
    private System.Windows.Forms.ComboBox cmbPostProcessingAction;
    private System.Windows.Forms.OpenFileDialog dlgOpen;
    private System.Windows.Forms.CheckBox chkReplaceOriginal;
    private System.Windows.Forms.CheckBox chkAutoClose;
    private System.Windows.Forms.Label lblViewerComment;
    private System.Windows.Forms.CheckBox chkPostProcessingActionManual;
    private System.Windows.Forms.TabControl tabControl1;
    private System.Windows.Forms.TabPage tabGeneral;
    private System.Windows.Forms.TabPage tabFormat;
    private System.Windows.Forms.CheckBox chkReportBreakUpPath;
    private System.Windows.Forms.GroupBox groupBox1;
    private System.Windows.Forms.CheckBox chkPostProcessingActionUnknown;
    private System.Windows.Forms.Label lblStylesheetSet;
    private System.Windows.Forms.ComboBox cmbStylesheetSet;
    private System.Windows.Forms.CheckBox chkReportPageBreaks;
  }
}
