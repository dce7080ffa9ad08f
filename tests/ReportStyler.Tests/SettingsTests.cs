/*
 * Points Settings.Config.AppPath and UserDataPath at a fresh temp folder for each test, so Save
 * and Load use Settings.xml there. The first test gives every key a value, saves, resets each key
 * to something different, loads, and checks each value came back. The second test writes a
 * Settings.xml by hand and checks that Load replaces values it rejects with defaults. Both tests
 * change static Settings members, which is why test parallelization is turned off for the
 * assembly.
 */
using System;
using System.IO;
using Xunit;

namespace ReportStyler.Tests
{
    public class SettingsTests : IDisposable
    {
        /// <summary>
        /// The trailing "/" lets file names be appended directly.
        /// </summary>
        readonly string _Dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()) + "/";

        public SettingsTests()
        {
            Directory.CreateDirectory(_Dir);
            Settings.Config.AppPath = _Dir;
            Settings.Config.UserDataPath = _Dir;
        }

        public void Dispose()
        {
            Directory.Delete(_Dir, true);
        }

        [Fact]
        public void SaveThenLoadKeepsEveryKey()
        {
            // StylesheetSet "Blue" only survives Load when this folder exists; without it, the
            // second test gets "Default".
            Directory.CreateDirectory(_Dir + "Stylesheets/Blue");
            Settings.Window.State = 2;
            Settings.Window.Top = 10;
            Settings.Window.Left = 20;
            Settings.Window.Width = 700;
            Settings.General.Viewer = "\"/bin/cp\" \"%1\" out.html";
            Settings.General.PostProcessingAction = Settings.EPostProcessingAction.Print;
            Settings.General.PostProcessingActionManual = true;
            Settings.General.PostProcessingActionUnknown = true;
            Settings.General.StylesheetSet = "Blue";
            Settings.General.ReplaceOriginal = true;
            Settings.General.AutoClose = true;
            Settings.Format.Report.BreakUpPath = true;
            Settings.Format.Report.PageBreaks = false;

            Assert.True(Settings.Save());
            // Each key is reset to a value that differs from the saved one, so any key that Load
            // skipped would show up in the assertions.
            Settings.Window.State = Settings.Window.Top = Settings.Window.Left = Settings.Window.Width = 0;
            Settings.General.Viewer = Settings.General.StylesheetSet = "";
            Settings.General.PostProcessingAction = Settings.EPostProcessingAction.Noting;
            Settings.General.PostProcessingActionManual = Settings.General.PostProcessingActionUnknown = false;
            Settings.General.ReplaceOriginal = Settings.General.AutoClose = Settings.Format.Report.BreakUpPath = false;
            // PageBreaks was saved as false, so it is reset to true here.
            Settings.Format.Report.PageBreaks = true;
            Assert.True(Settings.Load());

            Assert.Equal(new int[] { 2, 10, 20, 700 }, new int[] { Settings.Window.State, Settings.Window.Top, Settings.Window.Left, Settings.Window.Width });
            Assert.Equal("\"/bin/cp\" \"%1\" out.html", Settings.General.Viewer);
            Assert.Equal(Settings.EPostProcessingAction.Print, Settings.General.PostProcessingAction);
            Assert.Equal("Blue", Settings.General.StylesheetSet);
            Assert.True(Settings.General.PostProcessingActionManual && Settings.General.PostProcessingActionUnknown);
            Assert.True(Settings.General.ReplaceOriginal && Settings.General.AutoClose && Settings.Format.Report.BreakUpPath);
            Assert.False(Settings.Format.Report.PageBreaks);
        }

        [Fact]
        public void LoadReplacesValuesOutOfRange()
        {
            // This file holds a width of 250, action 7 and a stylesheet set "Blue" that has no
            // folder.
            File.WriteAllText(_Dir + "Settings.xml", "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<Settings><Window><Width>250</Width></Window>"
                + "<General><PostProcessingAction>7</PostProcessingAction><StylesheetSet>Blue</StylesheetSet></General></Settings>");

            Assert.True(Settings.Load());

            // 250 is replaced with 600.
            Assert.Equal(600, Settings.Window.Width);
            // 7 is replaced with StartViewer.
            Assert.Equal(Settings.EPostProcessingAction.StartViewer, Settings.General.PostProcessingAction);
            // With no Blue folder, the set falls back to "Default".
            Assert.Equal("Default", Settings.General.StylesheetSet);
        }
    }
}
