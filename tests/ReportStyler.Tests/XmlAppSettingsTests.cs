/*
 * Tests XmlAppSettings on in-memory documents. Values are addressed by dotted paths such as
 * "Window.Top" under a root created first. The tests cover case-sensitive tag names and renaming,
 * replacing a stored list, and how the root behaves after Clear and after loading a file that
 * holds only an empty root.
 */
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace ReportStyler.Tests
{
    public class XmlAppSettingsTests
    {
        /// <summary>
        /// A root must exist before values can be set; after Clear, SetValue returns false, as the
        /// third test shows.
        /// </summary>
        static XmlAppSettings NewSettings()
        {
            XmlAppSettings xmlConfig = new XmlAppSettings();
            xmlConfig.CreateRootNode("Settings");
            return xmlConfig;
        }

        [Fact]
        public void CaseSensitiveTagsKeepNamesThatDifferInCaseApart()
        {
            XmlAppSettings xmlConfig = NewSettings();
            // With case-sensitive tags on, "Top" and "TOP" are two separate keys.
            xmlConfig.CaseSesitiveTags = true;
            xmlConfig.SetValue("Window.Top", 5);
            xmlConfig.SetValue("Window.TOP", 7);
            xmlConfig.SetValue("Window.Left", 9);

            // After the rename, the value 9 is found only under "Window.LEFT".
            Assert.True(xmlConfig.RenameNode(xmlConfig.GetNodeByPath("Window.Left"), "LEFT"));
            Assert.Equal(new int[] { 5, 7, 9 }, new int[] { xmlConfig.GetValueInt("Window.Top", 0), xmlConfig.GetValueInt("Window.TOP", 0), xmlConfig.GetValueInt("Window.LEFT", 0) });
        }

        [Fact]
        public void SettingAListReplacesItsItems()
        {
            XmlAppSettings xmlConfig = NewSettings();
            xmlConfig.SetValue("Files", new List<string> { "a.html", "b.html" });
            // A second SetValue on the same path replaces the list instead of adding to it.
            xmlConfig.SetValue("Files", new List<string> { "c.html" });

            Assert.Equal(new string[] { "c.html" }, xmlConfig.GetValueListOfStrings("Files"));
        }

        [Fact]
        public void RootFollowsClearAndAnEmptyLoadedRoot()
        {
            XmlAppSettings xmlConfig = NewSettings();
            xmlConfig.Clear();
            Assert.False(xmlConfig.SetValue("Window.Top", 1));
            // With no root, the read falls back to the given default of -1.
            Assert.Equal(-1, xmlConfig.GetValueInt("Window.Top", -1));

            string sFile = Path.GetTempFileName();
            try
            {
                File.WriteAllText(sFile, "<Settings/>");
                // Loading a file whose root is empty gives the settings a root again, so SetValue
                // succeeds.
                Assert.True(xmlConfig.LoadFromFile(sFile));
                Assert.True(xmlConfig.SetValue("Window.Top", 3));
                Assert.True(xmlConfig.SaveToFile(sFile));
                // A new instance built from the path reads back the saved value 3.
                Assert.Equal(3, new XmlAppSettings(sFile).GetValueInt("Window.Top", 0));
            }
            finally
            {
                File.Delete(sFile);
            }
        }
    }
}
