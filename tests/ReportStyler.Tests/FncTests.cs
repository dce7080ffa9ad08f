/*
 * Tests the static helpers in Fnc against fixed inputs. They cover splitting command-line
 * arguments into options and plain arguments, case-insensitive replacement, splitting paths at
 * either separator kind, changing an extension, and reducing directory paths to folder names. The
 * assembly attribute turns off parallel test runs. Without it, SettingsTests and ProgramTests
 * could run at once and overwrite each other's values in the static Settings members, such as
 * Settings.Config.AppPath.
 */
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ReportStyler.Tests
{
    public class FncTests
    {
        [Fact]
        public void OptionsStartWithSlashOrDashes()
        {
            // The inputs are a single slash ("/O"), a single dash ("-v"), a double dash
            // ("--Print"), a relative path and an empty string.
            string[] sArgs = new string[] { "/O", "-v", "--Print", "in/report.html", "" };

            // Only the path is kept: the empty string is dropped, and "in/report.html" is not an
            // option because a slash inside it does not count, only one at the start.
            Assert.Equal(new string[] { "in/report.html" }, Fnc.GetNonOptionArgs(sArgs));
            Assert.True(Fnc.OptionExists(sArgs, "o"));
            Assert.True(Fnc.OptionExists(sArgs, "V"));
            Assert.True(Fnc.OptionExists(sArgs, "print"));
            // A true third argument makes the match case-sensitive, so "Print" matches "--Print"
            // but "PRINT" does not.
            Assert.True(Fnc.OptionExists(sArgs, "Print", true));
            Assert.False(Fnc.OptionExists(sArgs, "PRINT", true));
            Assert.False(Fnc.OptionExists(sArgs, "in/report.html"));
        }

        [Fact]
        public void StrReplaceNoCaseReplacesEveryOrTheFirstMatchIgnoringCase()
        {
            // By default every match is replaced, and case is ignored, so "</A>" is replaced as
            // well as "</a>".
            Assert.Equal("Link</b> link</b>", Fnc.StrReplaceNoCase("Link</A> link</a>", "</a>", "</b>"));
            // The replacement contains the search text itself, and each "%1" ends up with exactly
            // one pair of brackets, so the inserted text is not searched again.
            Assert.Equal("\"[%1]\" [%1]", Fnc.StrReplaceNoCase("\"%1\" %1", "%1", "[%1]", true));
            // With false, only the first match ("</A>") is replaced.
            Assert.Equal("Link</b> link</a>", Fnc.StrReplaceNoCase("Link</A> link</a>", "</a>", "</b>", false));
        }

        [Theory]
        [InlineData(@"C:\Reports\case.tsv", @"C:\Reports\")]
        [InlineData("in/case.tsv", "in/")]
        [InlineData("case.tsv", "")]
        public void PathHelpersSplitAtEitherSeparator(string sFileName, string sPath)
        {
            // The path keeps its trailing separator, whether it is a backslash or a slash, and a
            // bare name gives an empty path.
            Assert.Equal(sPath, Fnc.GetFilePath(sFileName));
            Assert.Equal("case.tsv", Fnc.GetFileName(sFileName));
            Assert.Equal("case", Fnc.GetFileTitle(sFileName));
        }

        [Fact]
        public void ReplaceFileExtChangesTheFileNamesOwnExtension()
        {
            // The dot in the folder name "in.v2" is not taken as an extension; "case" has none, so
            // ".xsl" is appended.
            Assert.Equal("in.v2/case.xsl", Fnc.ReplaceFileExt("in.v2/case", ".xsl"));
        }

        [Fact]
        public void StylesheetFoldersGiveBareSetNames()
        {
            string sDir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(Path.Combine(sDir, "Stylesheets", "Default"));
            Directory.CreateDirectory(Path.Combine(sDir, "Stylesheets", "Blue"));
            try
            {
                // The search path mixes "/" and "\\"; GetFileName reduces each returned directory
                // path to the folder name alone.
                string[] sNames = System.Array.ConvertAll(Directory.GetDirectories(sDir + "/Stylesheets\\", "*.*", SearchOption.TopDirectoryOnly), Fnc.GetFileName);
                // Sorted because Directory.GetDirectories returns entries in no fixed order.
                System.Array.Sort(sNames);
                Assert.Equal(new string[] { "Blue", "Default" }, sNames);
            }
            finally
            {
                // The recursive delete runs even when an assertion has failed, so no temp folders
                // are left behind.
                Directory.Delete(sDir, true);
            }
        }
    }
}
