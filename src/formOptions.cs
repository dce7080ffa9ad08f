/*
 * Options dialog that copies the global Settings into its controls when it loads, and writes them
 * back only in the Ok click handler, so closing any other way leaves Settings unchanged. Loading
 * fills the stylesheet list from the subfolder names of the application's Stylesheets folder, then
 * selects the saved set by name. The auto-close checkbox is enabled or disabled whenever the
 * post-processing combo or a related checkbox changes.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace ReportStyler {
  public partial class formOptions : Form {
    public formOptions() {
      InitializeComponent();
    }

    #region Controls events

    private void formOptions_Load(object sender, EventArgs e) {
      this.Text = Application.ProductName + " Options";

      // Clears the designer's placeholder items so the list holds only folder names. If the folder
      // can't be read, the exception is swallowed and the list stays empty.
      cmbStylesheetSet.Items.Clear();
      try {
        string[] tmpDirs = Directory.GetDirectories(Settings.Config.AppPath + "Stylesheets\\", "*.*", SearchOption.TopDirectoryOnly);
        foreach (string dir in tmpDirs)
          cmbStylesheetSet.Items.Add(Fnc.GetFileName(dir));
      }
      catch { }

      txtViewer.Text = Settings.General.Viewer;
      // The enum's numeric value is used as the item index, so the enum order must match the
      // combo's four items.
      cmbPostProcessingAction.SelectedIndex = (int)Settings.General.PostProcessingAction;
      chkPostProcessingActionManual.Checked = Settings.General.PostProcessingActionManual;
      chkPostProcessingActionUnknown.Checked = Settings.General.PostProcessingActionUnknown;
      // On a drop-down list, setting Text selects the item with that name, if one exists.
      cmbStylesheetSet.Text = Settings.General.StylesheetSet;
      chkReplaceOriginal.Checked = Settings.General.ReplaceOriginal;
      chkAutoClose.Checked = Settings.General.AutoClose;

      chkReportBreakUpPath.Checked = Settings.Format.Report.BreakUpPath;
      chkReportPageBreaks.Checked = Settings.Format.Report.PageBreaks;

      lblViewerComment.ForeColor = Fnc.GetLumDiffGrayTextColor(SystemColors.Control);
    }

    private void formOptions_KeyPress(object sender, KeyPressEventArgs e) {
      // Character 27 is Escape; KeyPreview lets the form see it before its controls. Closing here
      // skips btnOk_Click, so nothing is saved.
      if (e.KeyChar == (char)27) Close();
    }

    private void btnViewerSelect_Click(object sender, EventArgs e) {
      if (dlgOpen.ShowDialog() == DialogResult.OK)
        txtViewer.Text = dlgOpen.FileName;
    }

    private void btnOk_Click(object sender, EventArgs e) {
      Settings.General.Viewer = txtViewer.Text;
      Settings.General.PostProcessingAction = (Settings.EPostProcessingAction)cmbPostProcessingAction.SelectedIndex;
      Settings.General.PostProcessingActionManual = chkPostProcessingActionManual.Checked;
      Settings.General.PostProcessingActionUnknown = chkPostProcessingActionUnknown.Checked;
      Settings.General.StylesheetSet = cmbStylesheetSet.Text;
      Settings.General.ReplaceOriginal = chkReplaceOriginal.Checked;
      Settings.General.AutoClose = chkAutoClose.Checked;

      Settings.Format.Report.BreakUpPath = chkReportBreakUpPath.Checked;
      Settings.Format.Report.PageBreaks = chkReportPageBreaks.Checked;
    }

    #endregion

    private void cmbPostProcessingAction_SelectedIndexChanged(object sender, EventArgs e) {
      UpdateControlActivation();
    }

    private void chkReplaceOriginal_CheckedChanged(object sender, EventArgs e) {
      UpdateControlActivation();
    }

    private void UpdateControlActivation() {
      // For example, with replace checked and index 0 ("Do nothing") the checkbox is disabled;
      // with index 2 it is enabled.
      chkAutoClose.Enabled = chkReplaceOriginal.Checked && cmbPostProcessingAction.SelectedIndex > 0;
    }
  }
}
