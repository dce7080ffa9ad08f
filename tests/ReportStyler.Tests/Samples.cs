/*
 * Holds the test inputs as string constants. They are a full report, a partial report, three HTML
 * exports, two XML exports, a tab-separated export, the head of an already styled file, and plain
 * text. Shared pieces are written once and joined by constant concatenation, so the reports share
 * one report table and the HTML exports share one head and tail. The tests write these texts to
 * files or pass them straight to a transform.
 */
namespace ReportStyler.Tests
{
    /// <summary>
    /// Input files written by the tests, in the forms that Styler.RecognizeFileFormat looks for.
    /// </summary>
    static class Samples
    {
        /// <summary>
        /// This is a full report with a title block, a list of report tables with links, the report
        /// table itself, a disk section with hash and size, and a log table.
        /// </summary>
        public const string FullReport = @"<html>
<head>
<meta http-equiv=""content-type"" content=""text/html; charset=utf-8"">
<meta name=""generator"" content=""X-Ways Forensics 20.0"">
<title>Case Report</title>
<style type=""text/css"">
body { font-family: Arial; }
</style>
</head>
<body>
<h2>Case Report</h2>
<b>Report&nbsp;generated&nbsp;by</b> X-Ways Forensics 20.0<br>
<b>Examiner:</b> Jane Doe<br>
<br>
Report tables:<br>
<a href=""#RT1"">Pictures</a><br>
<br><a href=""#log"">Log</a><br>
<p></p>
" + ReportTable + @"<br><a name=""1""><h2>Disk 1</h2></a>
<b>Hash:</b> (MD5) 0123abcd<br>
<b>Size:</b> 1 GB<br>
<br>
<br><br><br><a name=""log""><h2>Log</h2></a>
<table border=""0"">
<tr><td width=""100""><i>Time</i></td><td width=""400""><i>Description</i></td></tr>
<tr><td width=""100"" valign=""top"">12:00</td><td width=""400"">Started</td></tr>
</table><br>
<b>Log time zone</b> UTC<br>
</body>
</html>
";

        /// <summary>
        /// This report holds only the generator meta tag and the report table, with no title block,
        /// disk section or log.
        /// </summary>
        public const string PartialReport = @"<html>
<head>
<meta name=""generator"" content=""X-Ways Forensics 20.0"">
</head>
<body>
" + ReportTable + @"</body>
</html>
";

        /// <summary>
        /// Both reports embed this private constant; the concatenation happens at compile time,
        /// which is why the reports can stay const.
        /// </summary>
        const string ReportTable = @"<a name=""RT1""><h3>Pictures</h3></a>
<table border=""1"">
<tr><td width=""100"">
<p>Name: cat.jpg<br>
Path: \Users\jane\cat.jpg<br>
<a href=""cat.jpg"">Link</a><br></p>
</td></tr></table><br>
";

        const string ExportHtmlHead = @"<html>
<head>
<meta name=""generator"" content=""X-Ways Forensics 20.0"">
<title>Export</title>
<style type=""text/css"" media=""screen""><!--tr.gr { background-color: #EEEEEE; }--></style>
</head>
<body>
<table border=""1"" cellpadding=""2"" cellspacing=""0"">
<tr>
<th>Name</th>
";
        const string ExportHtmlTail = @"</tr>
<tr class=""gr"">
<td>a.txt</td>
<td><font color=""#808080"">secret</font></td>
</tr>
</table>
</body>
</html>
";
        /// <summary>
        /// The head and tail are shared, so the column header after Name ("Size", "Search hits" or
        /// "Destination file") is the only difference between these three exports.
        /// </summary>
        public const string ExportHtmlFileList = ExportHtmlHead + "<th>Size</th>\n" + ExportHtmlTail;
        public const string ExportHtmlSearchHits = ExportHtmlHead + "<th>Search hits</th>\n" + ExportHtmlTail;
        public const string ExportHtmlCopyLog = ExportHtmlHead + "<th>Destination file</th>\n" + ExportHtmlTail;

        /// <summary>
        /// Two items here give three rows (header plus one per item) in StylesheetTests.
        /// </summary>
        public const string ExportXmlFileList = @"<?xml version=""1.0"" encoding=""UTF-8""?>
<xwfexport>
<item>
<Name>a.txt</Name>
<Size>1</Size>
</item>
<item>
<Name>b.txt</Name>
<Size>2</Size>
</item>
</xwfexport>
";
        public const string ExportXmlSearchHits = @"<?xml version=""1.0"" encoding=""UTF-8""?>
<xwfexport>
<item>
<Name>a.txt</Name>
<SearchHits>secret</SearchHits>
</item>
</xwfexport>
";

        /// <summary>
        /// The file names contain &amp; and &lt;, both of which are markup characters in HTML.
        /// </summary>
        public const string ExportTsv = "Name\tSize\na&b.txt\t1\n<c>.txt\t2\n";

        /// <summary>
        /// This carries the same Formatter meta tag that styled output gets in ProgramTests.
        /// </summary>
        public const string AlreadyStyled = "<html>\n<head>\n<meta name=\"Formatter\" content=\"XWF ReportStyler 1.0.0 (www.author.example)\">\n</head>\n";

        public const string Unknown = "Just a text file.\n";
    }
}
