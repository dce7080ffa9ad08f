/*
 * Each test gets its own application folder under the temp path. The constructor copies the
 * program, the System.* assemblies and the stylesheet files there from the test output. It also
 * writes a Settings.xml with /bin/cp as the viewer, post-processing action 3, and ReplaceOriginal
 * and AutoClose turned on. Run starts the program with mono in that folder and fails the test if
 * the process has not exited within 60 seconds. The in-process test does not read that file; it
 * sets the static Settings members directly before calling ProcessFile.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using Xunit;

namespace ReportStyler.Tests
{
    /// <summary>
    /// Starts the built program under Mono as a user does, on a copy of the build output;
    /// the main window's failure paths, where the program stays open, run in this process.
    /// </summary>
    public class ProgramTests : IDisposable
    {
        /// <summary>
        /// The trailing "/" lets file names be appended directly, as in _Dir + "in".
        /// </summary>
        readonly string _Dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()) + "/";

        public ProgramTests()
        {
            // BaseDirectory may or may not end in "/"; trimming and adding one makes Substring
            // below give a clean relative name such as "Stylesheets/Default/ReportHTML.css".
            string sBase = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/') + "/";
            Directory.CreateDirectory(_Dir + "in");
            Directory.CreateDirectory(_Dir + "Stylesheets/Default");
            foreach (string sFile in Directory.GetFiles(sBase, "*.*", SearchOption.AllDirectories))
            {
                string sName = sFile.Substring(sBase.Length);
                // Only files whose relative name starts with one of these prefixes are copied; the
                // target folders "in" and "Stylesheets/Default" were created above so File.Copy
                // can write into them.
                if (sName.StartsWith("ReportStyler.exe") || sName.StartsWith("System.") || sName.StartsWith("Stylesheets"))
                {
                    File.Copy(sFile, _Dir + sName);
                }
            }
            // The viewer command runs /bin/cp on "%1" and exits at once instead of opening a
            // window.
            File.WriteAllText(_Dir + "Settings.xml", "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<Settings><General>"
                + "<Viewer>\"/bin/cp\" \"%1\" viewed.html</Viewer><PostProcessingAction>3</PostProcessingAction>"
                + "<ReplaceOriginal>1</ReplaceOriginal><AutoClose>1</AutoClose></General></Settings>");
        }

        public void Dispose()
        {
            Directory.Delete(_Dir, true);
        }

        void Run(string sArgs)
        {
            ProcessStartInfo psi = new ProcessStartInfo("mono", "ReportStyler.exe " + sArgs);
            psi.WorkingDirectory = _Dir;
            psi.UseShellExecute = false;
            // MONO_IOMAP=all makes Mono tolerate backslashes and differences in letter case in
            // file paths.
            psi.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (Process p = Process.Start(psi))
            {
                // WaitForExit(60000) waits 60 seconds; a process still running is killed before
                // the assertion, so none is left over.
                bool bClosed = p.WaitForExit(60000);
                if (!bClosed) p.Kill();
                Assert.True(bClosed, "the program did not close by itself");
            }
        }

        [Theory]
        [InlineData("report.html", Samples.FullReport, "ReportHTML.css")]
        [InlineData("hits.html", Samples.ExportHtmlSearchHits, "ExportHTML_SearchHits.css")]
        public void ReplacesTheFileGivenOnTheCommandLineWithItsStyledForm(string sName, string sText, string sStylesheet)
        {
            File.WriteAllText(_Dir + "in/" + sName, sText);

            Run("in/" + sName);
            string sStyled = File.ReadAllText(_Dir + "in/" + sName);
            // The styled file must carry the Formatter meta tag and the trimmed stylesheet
            // embedded between CRLF lines in a style element.
            Assert.Contains("<meta name=\"Formatter\" content=\"XWF ReportStyler ", sStyled);
            Assert.Contains("<style type=\"text/css\">\r\n" + File.ReadAllText(_Dir + "Stylesheets/Default/" + sStylesheet).Trim() + "\r\n</style>", sStyled);
            // The temporary file used while styling must be gone after the run.
            Assert.False(File.Exists(_Dir + "in/XWFRS_TempFile.html"));

            // Style already applied: the file stays as it is.
            Run("in/" + sName);
            // The Formatter tag from the first run marks the file as styled, so the second run
            // leaves it byte for byte unchanged.
            Assert.Equal(sStyled, File.ReadAllText(_Dir + "in/" + sName));
        }

        [Fact]
        public void FailedParseLeavesTheOriginalInPlace()
        {
            Settings.Config.AppPath = _Dir;
            Settings.General.StylesheetSet = "Default";
            Settings.General.ReplaceOriginal = true;
            Settings.General.PostProcessingAction = Settings.EPostProcessingAction.Noting;
            File.WriteAllText(_Dir + "in/export.xml", Samples.ExportXmlFileList);
            // A directory named in/export.xsl occupies that path, so no file can exist there,
            // which makes the processing fail.
            Directory.CreateDirectory(_Dir + "in/export.xsl");

            // The second slot starts as null; Invoke copies the method's out value back into
            // oArgs[1].
            object[] oArgs = new object[] { _Dir + "in/export.xml", null, true };
            using (formMain frmMain = new formMain())
            {
                // ProcessFile is non-public, so it is reached through reflection.
                typeof(formMain).GetMethod("ProcessFile", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(frmMain, oArgs);
            }
            Assert.False((bool)oArgs[1]);
            // Even with ReplaceOriginal set, the failure leaves the XML export unchanged.
            Assert.Equal(Samples.ExportXmlFileList, File.ReadAllText(_Dir + "in/export.xml"));
        }
    }
}
