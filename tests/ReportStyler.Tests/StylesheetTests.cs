/*
 * Loads each XML export stylesheet of the Default set from the test output and transforms a sample
 * export into a string. The test counts the "<tr" matches to get the rows, then checks for the
 * Name header and one expected cell.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Xsl;
using Xunit;

namespace ReportStyler.Tests
{
    public class StylesheetTests
    {
        /// <summary>
        /// The expected row count is one header row plus one per item: the file list has 2 items,
        /// giving 3, and the search-hit export has 1, giving 2. The copy-log stylesheet is fed the
        /// file-list sample and still shows its Size header.
        /// </summary>
        [Theory]
        [InlineData("ExportXML_FileList.xsl", Samples.ExportXmlFileList, 3, "<td>b.txt</td>")]
        [InlineData("ExportXML_CopyLog.xsl", Samples.ExportXmlFileList, 3, "<th>Size</th>")]
        [InlineData("ExportXML_SearchHits.xsl", Samples.ExportXmlSearchHits, 2, "<td class=\"hittext\">secret</td>")]
        public void XslRendersOneRowPerItem(string sXsl, string sExport, int iRows, string sCell)
        {
            XslCompiledTransform xsl = new XslCompiledTransform();
            xsl.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Stylesheets", "Default", sXsl));
            StringWriter sw = new StringWriter();
            xsl.Transform(XmlReader.Create(new StringReader(sExport)), null, sw);

            Assert.Equal(iRows, Regex.Matches(sw.ToString(), "<tr").Count);
            Assert.Contains("<th>Name</th>", sw.ToString());
            Assert.Contains(sCell, sw.ToString());
        }
    }
}
