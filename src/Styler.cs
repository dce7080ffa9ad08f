/*
 * Rewrites report and export files, recognised by their generator tags, into restyled HTML, or
 * into XML linked to a separate XSL file. Input is streamed line by line through one shared
 * LineReader, and rewritten lines go to one shared TextWriter. RecognizeFileFormat must run first:
 * it scores the opening lines to choose a file type and subtype, and it stores the detected
 * encoding that every Parse_* method needs. Each Parse_* method opens the output, resets the
 * static parse state and passes its own line callback to LineReader.FileProcessor. It then closes
 * the output and maps the reader's result to Success, Abort or Error. All state is static, so
 * recognitions and parses must not overlap.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.IO;
using System.Windows.Forms;

namespace ReportStyler
{
    /// <summary>
    /// Callers use the static members directly. Nothing resets _FileEncoding, so a Parse_* call
    /// after a failed RecognizeFileFormat still sees the encoding from the last successful
    /// recognition.
    /// </summary>
    class Styler
    {

        // Global

        static LineReader _LR = new LineReader();
        /// <summary>
        /// Set only by a successful RecognizeFileFormat from the reader's FileEncoding. The report,
        /// export HTML and XML parsers write their output in it, and every Parse_* method returns
        /// Error while it is still null.
        /// </summary>
        static Encoding _FileEncoding = null;

        /// <summary>
        /// Opened by each Parse_* method over a newly created file and closed after FileProcessor
        /// returns. The line processors write to it with explicit \r\n endings rather than
        /// WriteLine.
        /// </summary>
        static TextWriter _TW_Output = null;

        public static ParseFileProgressDelegate ParseFileProgress = null;
        public delegate void ParseFileProgressDelegate(Int64 iLineNumber, double dblPercent);

        /// <summary>
        /// Shared by the parsers' pattern matching: case is ignored, '.' also matches line breaks,
        /// and case folding is culture-invariant. The stylesheet-stripping Replace calls in the
        /// header sections are made without these options.
        /// </summary>
        static RegexOptions _RegExOptions = RegexOptions.IgnoreCase | RegexOptions.Singleline | RegexOptions.CultureInvariant;

        /// <summary>
        /// True only from the start of a file pass until its output is closed; Parse_Abort reads it
        /// to tell the caller whether a pass is still under way.
        /// </summary>
        static bool _IsRunning = false;
        /// <summary>
        /// Polled at the top of every parse line processor. It is set back to false when a new
        /// parse starts, so an abort requested before a parse begins has no effect on it.
        /// </summary>
        static bool _AbortProcessing = false;

        /// <summary>
        /// Scratch results filled by RecognizeFileFormat_LineProcessor. Later lines may overwrite
        /// the subtype, so the last matching hint within the scanned lines decides.
        /// </summary>
        static EFileType _TempRecognizeFileType = EFileType.Unknown;
        static EFileSubType _TempRecognizeFileSubType = EFileSubType.None;

        /// <summary>
        /// Per-format match scores, reset at the start of each recognition. Thresholds: ReportHTML
        /// needs 3, ExportHTML needs 4 and ExportXML needs 3. TSV needs more than one line with a
        /// tab while all three other scores are 0.
        /// </summary>
        static int _RecognizeFileType_ReportHTML = 0;
        static int _RecognizeFileType_ExportHTML = 0;
        static int _RecognizeFileType_ExportXML = 0;
        static int _RecognizeFileType_ExportTSV = 0;

        /// <summary>
        /// Outcome of recognition. AlreadyStyled marks a file in which a formatter meta tag with
        /// the prefix checked in the recognizer appears among its first 50 lines.
        /// </summary>
        public enum EFileType
        {
            Unknown,
            AlreadyStyled,
            ReportHTML,
            ExportHTML,
            ExportXML,
            ExportTSV
        }

        /// <summary>
        /// Report subtypes come from the full-report credit line or an RT anchor. Export subtypes
        /// come from column headings, window titles or a searchhits element. ExportHTML and
        /// ExportXML fall back to Export_FileList when no hint was seen.
        /// </summary>
        public enum EFileSubType
        {
            None,
            Report_Full,
            Report_Partial,
            Export_FileList,
            Export_SearchHits,
            Export_CopyLog
        }

        /// <summary>
        /// Success means the reader finished the file. Abort means a line processor stopped because
        /// Parse_Abort was called. Error covers everything else, including a missing encoding, an
        /// output that could not be created, or a reader failure.
        /// </summary>
        public enum EParseResult
        {
            Success,
            Abort,
            Error
        }

        /// <summary>
        /// CSS to embed before &lt;/head&gt;. An empty string turns off both the removal of the
        /// file's own &lt;style&gt; blocks and the injection.
        /// </summary>
        static string _Stylesheet_Code;

        /// <summary>
        /// True while inside a &lt;style&gt; block that did not close on its opening line; the
        /// header section drops lines until one contains &lt;/style&gt;.
        /// </summary>
        static bool _Stylesheet_Removing = false;

        /// <summary>
        /// Both out parameters are set before any I/O, so they are defined on every return. Returns
        /// true when the pass ended normally, or when the line processor stopped itself with Done
        /// or MaxLines. Any other reader outcome returns false and leaves Unknown/None.
        /// </summary>
        public static bool RecognizeFileFormat(string sFileName, out EFileType ftFileType, out EFileSubType fstFileSubType)
        {
            ftFileType = EFileType.Unknown;
            fstFileSubType = EFileSubType.None;

            // Scratch values and scores are shared statics; without this reset a second
            // recognition would add to the previous file's scores.
            _TempRecognizeFileType = EFileType.Unknown;
            _TempRecognizeFileSubType = EFileSubType.None;

            _RecognizeFileType_ReportHTML = 0;
            _RecognizeFileType_ExportHTML = 0;
            _RecognizeFileType_ExportXML = 0;
            _RecognizeFileType_ExportTSV = 0;

            // The shared reader is reopened on the candidate file. After the pass, its
            // FileEncoding property is what becomes the output encoding.
            _LR.OpenFile(sFileName, Encoding.Default, true);
            LineReader.FileProcessorResult fpr = _LR.FileProcessor(RecognizeFileFormat_LineProcessor);

            // && binds tighter than ||, so the test reads: Okay, OR (LineProcessorBreak AND (Done
            // OR MaxLines)). An Abort or any reader error code falls to the false branch.
            if (fpr.ErrorCode == LineReader.EFileProcessorErrorCode.Okay ||
                fpr.ErrorCode == LineReader.EFileProcessorErrorCode.LineProcessorBreak &&
                (fpr.LineProcessorResult == LineReader.ELineProcessorResult.Done ||
                fpr.LineProcessorResult == LineReader.ELineProcessorResult.MaxLines))
            {
                // Checks run in this order, so a later format replaces an earlier one. An HTML
                // report with the opening html line, the generator tag and the credit line scores
                // ReportHTML 3 and ExportHTML 2, and becomes ReportHTML. An HTML export with html,
                // generator, style and table lines scores ExportHTML 4 and wins even though its
                // ReportHTML score is 2.
                if (_RecognizeFileType_ReportHTML >= 3)
                {
                    _TempRecognizeFileType = EFileType.ReportHTML;
                }
                if (_RecognizeFileType_ExportHTML >= 4)
                {
                    _TempRecognizeFileType = EFileType.ExportHTML;
                }
                if (_RecognizeFileType_ExportXML >= 3)
                {
                    _TempRecognizeFileType = EFileType.ExportXML;
                }
                // TSV is chosen only when no HTML or XML marker scored at all, so a markup file
                // that happens to contain tabs is not taken for TSV.
                if (_RecognizeFileType_ExportTSV > 1 &&
                    _RecognizeFileType_ReportHTML + _RecognizeFileType_ExportHTML + _RecognizeFileType_ExportXML == 0)
                {
                    _TempRecognizeFileType = EFileType.ExportTSV;
                }

                // Stored only on success; all Parse_* methods depend on it.
                _FileEncoding = _LR.FileEncoding;

                // These threshold checks also run after an AlreadyStyled break, and they replace
                // that value if any score had already reached its threshold before the break.
                ftFileType = _TempRecognizeFileType;
                fstFileSubType = _TempRecognizeFileSubType;

                // Exports without a search-hits or copy-log hint are treated as file lists.
                if (ftFileType == EFileType.ExportHTML || ftFileType == EFileType.ExportXML)
                {
                    if (fstFileSubType == EFileSubType.None)
                    {
                        fstFileSubType = EFileSubType.Export_FileList;
                    }
                }

                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// LineReader calls this for each line. Returning false stops the pass, and lprResult tells
        /// RecognizeFileFormat why. Returning true continues, so a file with no decisive marker is
        /// scanned until the line limit or its end.
        /// </summary>
        static bool RecognizeFileFormat_LineProcessor(string sLine, Int64 iLineNumber,
            Int64 iReadPosition, LineReader.ELineBreakType lbtLineBreakType, ref LineReader.ELineProcessorResult lprResult)
        {
            // Empty lines are skipped before the line limit test. An empty line numbered 51 or
            // later therefore does not end the pass; the next non-empty one does.
            if (sLine.Length == 0)
            {
                return true;
            }

            // Only the first 50 lines are scored. MaxLines is accepted by the caller as a normal
            // end, so the scores gathered so far are evaluated.
            if (iLineNumber > 50)
            {
                lprResult = LineReader.ELineProcessorResult.MaxLines;
                return false;
            }

            string sLowerInvLine = sLine.ToLowerInvariant();

            // A formatter tag with this prefix means the file was styled before; recognition stops
            // at once with Done.
            if (sLowerInvLine.StartsWith("<meta name=\"formatter\" content=\"xwf reportstyler "))
            {
                _TempRecognizeFileType = EFileType.AlreadyStyled;
                lprResult = LineReader.ELineProcessorResult.Done;
                return false;
            }

            if (iLineNumber == 1 && sLowerInvLine.StartsWith("<html>"))
            {
                _RecognizeFileType_ReportHTML++;
            }
            if (sLowerInvLine.StartsWith("<meta name=\"generator\" content=\"x-ways forensics "))
            {
                _RecognizeFileType_ReportHTML++;
            }

            // The credit line counts only when exactly the two shared markers were seen. It is
            // accepted in English or German, spelled with &nbsp; or with plain spaces. Once the
            // score reaches 3 this block no longer runs, so the subtype set here is not changed by
            // later report markers.
            if (_RecognizeFileType_ReportHTML == 2)
            {
                if (sLowerInvLine.StartsWith("<b>report&nbsp;generated&nbsp;by</b> x-ways forensics "))
                {
                    _RecognizeFileType_ReportHTML++;
                    _TempRecognizeFileSubType = EFileSubType.Report_Full;
                }
                if (sLowerInvLine.StartsWith("<b>bericht&nbsp;erzeugt&nbsp;von</b> x-ways forensics "))
                {
                    _RecognizeFileType_ReportHTML++;
                    _TempRecognizeFileSubType = EFileSubType.Report_Full;
                }
                if (sLowerInvLine.StartsWith("<b>report generated by</b> x-ways forensics "))
                {
                    _RecognizeFileType_ReportHTML++;
                    _TempRecognizeFileSubType = EFileSubType.Report_Full;
                }
                if (sLowerInvLine.StartsWith("<b>bericht erzeugt von</b> x-ways forensics "))
                {
                    _RecognizeFileType_ReportHTML++;
                    _TempRecognizeFileSubType = EFileSubType.Report_Full;
                }

                // An RT anchor marks a partial report only when no credit line was seen; it also
                // supplies the third report point.
                if (_TempRecognizeFileSubType != EFileSubType.Report_Full && sLowerInvLine.StartsWith("<a name=\"rt"))
                {
                    _RecognizeFileType_ReportHTML++;
                    _TempRecognizeFileSubType = EFileSubType.Report_Partial;
                }
            }

            if (iLineNumber == 1 && sLowerInvLine.StartsWith("<html>"))
            {
                _RecognizeFileType_ExportHTML++;
            }
            if (sLowerInvLine.StartsWith("<meta name=\"generator\" content=\"x-ways forensics "))
            {
                _RecognizeFileType_ExportHTML++;
            }
            if (sLowerInvLine.StartsWith("<style type=\"text/css\" media=\"screen\"><!--tr.gr {"))
            {
                _RecognizeFileType_ExportHTML++;
            }
            if (sLowerInvLine.StartsWith("<table border=\"1\" cellpadding=\"2\" cellspacing=\"0\">"))
            {
                _RecognizeFileType_ExportHTML++;
            }

            // Column-heading hints are exact whole-line comparisons, while the title hints are
            // substring tests. A search-hits heading followed later by a copy-log title ends as
            // Export_CopyLog.
            if (sLowerInvLine == "<th>suchtreffer</th>")
            {
                _TempRecognizeFileSubType = EFileSubType.Export_SearchHits;
            }
            if (sLowerInvLine == "<th>zieldatei</th>")
            {
                _TempRecognizeFileSubType = EFileSubType.Export_CopyLog;
            }
            if (sLowerInvLine.Contains("wiederherstellen/kopieren log</title>"))
            {
                _TempRecognizeFileSubType = EFileSubType.Export_CopyLog;
            }

            if (sLowerInvLine == "<th>search hits</th>")
            {
                _TempRecognizeFileSubType = EFileSubType.Export_SearchHits;
            }
            if (sLowerInvLine == "<th>destination file</th>")
            {
                _TempRecognizeFileSubType = EFileSubType.Export_CopyLog;
            }
            if (sLowerInvLine.Contains("recover/copy log</title>"))
            {
                _TempRecognizeFileSubType = EFileSubType.Export_CopyLog;
            }

            if (iLineNumber == 1 && sLowerInvLine.StartsWith("<?xml "))
            {
                _RecognizeFileType_ExportXML++;
            }
            if (iLineNumber == 2 && sLowerInvLine == "<xwfexport>")
            {
                _RecognizeFileType_ExportXML++;
            }
            if (iLineNumber == 3 && sLowerInvLine == "<item>")
            {
                _RecognizeFileType_ExportXML++;
            }

            // This search-hits hint applies to XML exports and can also overwrite an HTML hint
            // seen earlier.
            if (sLowerInvLine.StartsWith("<searchhits>"))
            {
                _TempRecognizeFileSubType = EFileSubType.Export_SearchHits;
            }

            // Tested on the original line: each line with at least one tab adds one point,
            // whatever else it contains.
            if (sLine.Contains("\t"))
            {
                _RecognizeFileType_ExportTSV++;
            }

            return true;
        }

        /// <summary>
        /// Only sets the flag; a running parse sees it at the start of its next line callback and
        /// stops with Abort. The return value is true when no parse is running, so the caller has
        /// nothing left to wait for.
        /// </summary>
        public static bool Parse_Abort()
        {
            _AbortProcessing = true;
            return !_IsRunning;
        }

        /// <summary>
        /// Needs a prior successful RecognizeFileFormat for _FileEncoding. It opens the output,
        /// resets the report state to InHeader with empty buffers and streams the input through
        /// Parse_ReportHTML_LineProcessor. Then it closes the output and maps the reader's result.
        /// Failure to create the output returns Error before _IsRunning is set.
        /// </summary>
        public static EParseResult Parse_ReportHTML(string sFileName, string sOutputFileName, string sStylesheetCode)
        {

            // Prepare

            if (_FileEncoding == null)
            {
                return EParseResult.Error;
            }

            try
            {
                // FileMode.Create overwrites an existing file of that name; FileShare.Read lets
                // other readers open it while it is being written.
                FileStream FS = new FileStream(sOutputFileName, FileMode.Create, FileAccess.Write, FileShare.Read);
                _TW_Output = new StreamWriter(FS, _FileEncoding);
            }
            catch
            {
                return EParseResult.Error;
            }

            _IsRunning = true;
            _AbortProcessing = false;

            // An empty sStylesheetCode keeps the report's original <style> blocks unchanged.
            _Stylesheet_Code = sStylesheetCode;
            _Stylesheet_Removing = false;

            // Every per-line flag and buffer is reset so a previous run's position, held-back
            // table end, open item table or buffered text cannot carry over into this file.
            _ParsePosition = EReportPosition.InHeader;
            _ReportRT_RemoveTableStartTag = false;
            _ReportRT_LastLineWasTableEnd = false;
            _ReportRT_InItem = false;
            _ReportRT_InItemLastLine = "";
            _ReportDI_Comments = "";
            _ReportDI_SubTables = "";

            _LR.OpenFile(sFileName, Encoding.Default, true);
            LineReader.FileProcessorResult fpr = _LR.FileProcessor(Parse_ReportHTML_LineProcessor);

            // Flush and close happen before the result is examined, so an aborted or failed pass
            // still leaves a closed, partial output file.
            _TW_Output.Flush();
            _TW_Output.Close();

            _IsRunning = false;

            // Only a processor break with Abort counts as Abort; every other break or reader error
            // is reported as Error.
            if (fpr.ErrorCode == LineReader.EFileProcessorErrorCode.Okay)
            {
                return EParseResult.Success;
            }
            else if (fpr.ErrorCode == LineReader.EFileProcessorErrorCode.LineProcessorBreak && fpr.LineProcessorResult == LineReader.ELineProcessorResult.Abort)
            {
                return EParseResult.Abort;
            }
            else
            {
                return EParseResult.Error;
            }

        }
        /// <summary>
        /// A per-line state machine. Each section below is guarded by _ParsePosition and may
        /// advance it. A section either writes the line and returns, or lets the rewritten line
        /// fall through to later sections and finally to the common write at the end. Several
        /// guards compare positions with &lt;, &lt;= or &gt;=, which relies on the declaration
        /// order of EReportPosition.
        /// </summary>
        static bool Parse_ReportHTML_LineProcessor(string sLine, Int64 iLineNumber,
            Int64 iReadPosition, LineReader.ELineBreakType lbtLineBreakType, ref LineReader.ELineProcessorResult lprResult)
        {

            // Abort processing if...

            if (_AbortProcessing)
            {
                // Checked before anything is written for this line, so the output ends after the
                // last fully processed line.
                lprResult = LineReader.ELineProcessorResult.Abort;
                return false;
            }

            // Show progress (every X lines)

            if (ParseFileProgress != null &&
                iLineNumber % 5000 == 0)
            {
                // The percent comes from the shared reader, which is positioned on the file this
                // parse opened.
                ParseFileProgress(iLineNumber, _LR.GetCurrentProcessPercent());
            }

            // Let's go ...

            sLine = sLine.Trim().Replace("&nbsp;", " ");
            // Every case-insensitive test below uses sLowerInvLine, so it is recomputed whenever
            // sLine is rewritten. Because &nbsp; was turned into a space just before, one pattern
            // matches both spellings.
            string sLowerInvLine = sLine.ToLowerInvariant();

            if (_ParsePosition == EReportPosition.InHeader)
            {
                // The generator line is kept, and a Formatter meta tag naming this application and
                // its version is added directly after it.
                if (sLowerInvLine.StartsWith("<meta name=\"generator\" content=\"x-ways forensics "))
                {
                    _TW_Output.Write(sLine + "\r\n");
                    _TW_Output.Write("<meta name=\"Formatter\" content=\"" + Application.ProductName + " " + Application.ProductVersion + " (www.author.example)\">\r\n");
                    return true;
                }

                // Without replacement CSS the original style elements pass through untouched and
                // nothing is injected.
                if (_Stylesheet_Code != "")
                {
                    if (sLowerInvLine.Contains("<style"))
                    {
                        // A style block that opens and closes on this line is cut out and the rest
                        // goes on: '<style>p{}</style><title>T</title>' becomes
                        // '<title>T</title>'.
                        if (sLowerInvLine.Contains("</style>"))
                        {
                            _Stylesheet_Removing = false;
                            sLine = Regex.Replace(sLine, "<style.*?</style>", "");
                            sLowerInvLine = sLine.ToLowerInvariant();
                        }
                        else
                        {
                            // The block continues on later lines: any text before <style is
                            // written now, and removal mode starts.
                            _Stylesheet_Removing = true;
                            sLine = Regex.Replace(sLine, "<style.*$", "");
                            if (sLine != "")
                            {
                                _TW_Output.Write(sLine + "\r\n");
                            }
                            return true;
                        }
                    }
                    else if (_Stylesheet_Removing)
                    {
                        // Inside an unclosed block, lines are dropped until one contains </style>.
                        // Only the text after that tag is kept and processed further.
                        if (sLowerInvLine.Contains("</style>"))
                        {
                            _Stylesheet_Removing = false;
                            sLine = Regex.Replace(sLine, "^.*</style>", "");
                            sLowerInvLine = sLine.ToLowerInvariant();
                        }
                        else
                        {
                            return true;
                        }
                    }

                    if (sLowerInvLine.Contains("</head>"))
                    {
                        // The new stylesheet is placed right before </head>, even when </head>
                        // shares its line with other header tags.
                        sLine = Fnc.StrReplaceNoCase(sLine, "</head>", "<style type=\"text/css\">\r\n" + _Stylesheet_Code + "\r\n</style>\r\n</head>");
                    }
                }

                // EndsWith allows </head> and <body> on one line. The stylesheet was injected
                // above, so that line is written with the new style already in it.
                if (sLowerInvLine.EndsWith("<body>"))
                {
                    _ParsePosition = EReportPosition.InBody;
                    _TW_Output.Write(sLine + "\r\n");
                    return true;
                }
            }

            // Page heading

            if (_ParsePosition == EReportPosition.InBody && Regex.IsMatch(sLine, "^<h2>.*</h2>$", _RegExOptions))
            {
                // The first whole-line h2 after <body> is written as the page title, and a
                // table_case table is opened right after it for the case details.
                _ParsePosition = EReportPosition.InCaseTable;
                _TW_Output.Write(sLine + "\r\n");
                _TW_Output.Write("<table class=\"table_case\">\r\n");
                return true;
            }

            // Header tabular info

            if (_ParsePosition == EReportPosition.InCaseTable)
            {
                // A bare <br> ends the case details and closes the table. The break itself is not
                // written.
                if (sLowerInvLine == "<br>")
                {
                    _ParsePosition = EReportPosition.AfterCaseTable;
                    _TW_Output.Write("</table>\r\n");
                    return true;
                }

                // 'Label:' lines such as '<b>Case:</b> 17<br>' become
                // '<tr><th>Case:</th><td>17</td></tr>'. The second pattern takes labels without a
                // colon and adds one. The first rewrite removes the <b> tags, so no line is
                // converted twice.
                sLine = Regex.Replace(sLine, "<b>(.+?):</b> (.+)<br>", "<tr><th>$1:</th><td>$2</td></tr>", _RegExOptions);
                sLine = Regex.Replace(sLine, "<b>(.+?)</b> (.+)<br>", "<tr><th>$1:</th><td>$2</td></tr>", _RegExOptions);

                _TW_Output.Write(sLine + "\r\n");
                return true;
            }

            // Parse Report tables:

            if (_ParsePosition <= EReportPosition.AfterContentLinks && Regex.IsMatch(sLine, "^(report tables|evidence objects|berichtstabellen|asservate):<br>$", _RegExOptions))
            {
                // Allowed from any position up to AfterContentLinks, so a second list (for example
                // evidence objects after report tables) reopens the list with its own heading.
                // 'Report tables:<br>' becomes an h5 with the label, followed by <blockquote>.
                _ParsePosition = EReportPosition.InContentLinks;

                sLine = Regex.Replace(sLine, "^(report tables|evidence objects|berichtstabellen|asservate):<br>$", "<h5 class=\"header_content\">$1</h5>\r\n<blockquote>", _RegExOptions);

                _TW_Output.Write(sLine + "\r\n");
                return true;
            }

            if (_ParsePosition == EReportPosition.InContentLinks)
            {
                // Substring(4) removes exactly the leading '<br>' from the log link line.
                if (sLowerInvLine == "<br><a href=\"#log\">log</a><br>")
                {
                    sLine = sLine.Substring(4);
                    _TW_Output.Write(sLine + "\r\n");
                    return true;
                }

                // Partition entries are indented with four non-breaking spaces under the entry
                // before them.
                if (sLowerInvLine.Contains(">partition "))
                {
                    sLine = "&nbsp;&nbsp;&nbsp;&nbsp;" + sLine;
                    _TW_Output.Write(sLine + "\r\n");
                    return true;
                }

                // The first line without an in-page link closes the blockquote. It is not
                // consumed: it falls through to the table and disk-item sections below.
                if (!(sLowerInvLine.Contains("<a href=\"#")))
                {
                    _ParsePosition = EReportPosition.AfterContentLinks;
                    _TW_Output.Write("</blockquote>\r\n");
                }
            }

            // Covers AfterContentLinks through AfterReportTables. Here consecutive report tables
            // are merged into a single table_rt.
            if (_ParsePosition >= EReportPosition.AfterContentLinks && _ParsePosition <= EReportPosition.AfterReportTables)
            {
                // The previous line ended a table and its </table> was held back. If this line
                // does not open another table, the pending close is written now, and the next
                // table will get its own opening tag again.
                if (_ReportRT_LastLineWasTableEnd)
                {
                    _ReportRT_LastLineWasTableEnd = false;
                    if (!sLowerInvLine.StartsWith("<table"))
                    {
                        _TW_Output.Write("</table>\r\n");
                        _ReportRT_RemoveTableStartTag = false;
                    }
                }

                // The report's own page-break marker suppresses the inserted break for the next
                // heading. The marker line itself is still written by the common step.
                if (sLowerInvLine == "<p style=\"page-break-after: always\"><!--break--></p>")
                {
                    _ReportRT_PageBreak = true;
                }

                // An RT heading such as '<a name="RT4"><h3>Pictures</h3></a>' becomes the optional
                // break paragraph plus '<a name="RT4"></a><h3 class="header_rt">Pictures</h3>'.
                // The rewrite needs a title without nested tags, but the position changes either
                // way.
                if (Regex.IsMatch(sLine, "^<a name=\"RT\\d+\"><h3>", _RegExOptions))
                {
                    _ParsePosition = EReportPosition.InReportTables;

                    string sNewPBC;
                    // A break is inserted only when the setting is on and the report did not place
                    // its own marker just before this heading.
                    if (Settings.Format.Report.PageBreaks && !_ReportRT_PageBreak)
                    {
                        sNewPBC = _ReportRT_PageBreakCode;
                    }
                    else
                    {
                        sNewPBC = "";
                    }

                    sLine = Regex.Replace(sLine, "^<a name=\"RT(\\d+)\"><h3>([^<>]*)</h3></a>",
                        sNewPBC + "<a name=\"RT$1\"></a><h3 class=\"header_rt\">$2</h3>", _RegExOptions);
                    sLowerInvLine = sLine.ToLowerInvariant();
                }

                // Any other anchored heading, such as the first disk item, leaves the report
                // tables. A rewritten RT line no longer has '"><h' followed by a digit and '>',
                // and the second test excludes RT headings that were not rewritten, so RT headings
                // never trigger this.
                if (_ParsePosition == EReportPosition.InReportTables &&
                    Regex.IsMatch(sLine, "<a name=\".+\"><h\\d>", _RegExOptions) &&
                    !(Regex.IsMatch(sLine, "^<a name=\"RT\\d+\"><h3", _RegExOptions)))
                {
                    _ParsePosition = EReportPosition.AfterReportTables;
                }
            }

            if (_ParsePosition == EReportPosition.InReportTables)
            {
                // Each table start clears the page-break flag. The lazy '<table.*?>' changes only
                // the first opening tag on the line.
                if (sLowerInvLine.StartsWith("<table"))
                {
                    _ReportRT_PageBreak = false;

                    // When the previous table's end was held back, the opening tag is dropped so
                    // its rows continue the same table; otherwise the attributes are replaced by
                    // the table_rt class.
                    if (_ReportRT_RemoveTableStartTag)
                    {
                        sLine = Regex.Replace(sLine, "<table.*?>", "", _RegExOptions);
                    }
                    else
                    {
                        sLine = Regex.Replace(sLine, "<table.*?>", "<table class=\"table_rt\">", _RegExOptions);
                    }
                    sLowerInvLine = sLine.ToLowerInvariant();
                }

                // Cell attributes are removed: '<td width="50%">' becomes '<td>', which also lets
                // the EndsWith("<td>") test below match.
                if (sLowerInvLine.Contains("<td "))
                {
                    sLine = Regex.Replace(sLine, "<td [^>]*?>", "<td>", _RegExOptions);
                    sLowerInvLine = sLine.ToLowerInvariant();
                }

                // A line starting with a cell close while an item table is open first closes the
                // nested table_rt_item.
                if (_ReportRT_InItem && sLowerInvLine.StartsWith("</td>"))
                {
                    _ReportRT_InItem = false;
                    sLine = "</table>\r\n" + sLine;
                    sLowerInvLine = sLine.ToLowerInvariant();
                }

                // A line ending in an empty cell opener starts an item. A nested table_rt_item is
                // appended, and the text lines that follow become its rows until a line starting
                // with </td>.
                if (!_ReportRT_InItem && sLowerInvLine.EndsWith("<td>"))
                {
                    _ReportRT_InItem = true;
                    sLine = sLine + "\r\n<table class=\"table_rt_item\">";
                    sLowerInvLine = sLine.ToLowerInvariant();
                    _TW_Output.Write(sLine + "\r\n");
                    return true;
                }

                if (_ReportRT_InItem)
                {
                    // Paragraph tags around item text are removed so the row rewrite below sees
                    // plain 'Label: value<br>' text.
                    if (sLowerInvLine.StartsWith("<p>"))
                    {
                        sLine = sLine.Substring(3);
                        sLowerInvLine = sLine.ToLowerInvariant();
                    }

                    if (sLowerInvLine.EndsWith("</p>"))
                    {
                        sLine = sLine.Substring(0, sLine.Length - 4);
                        sLowerInvLine = sLine.ToLowerInvariant();
                    }

                    // Path:: Break up

                    if (Settings.Format.Report.BreakUpPath)
                    {
                        // Spaces are put around each backslash, giving the browser places to break
                        // long paths; the second replace undoes the extra space right after the
                        // label. 'Path: \Docs\a.txt' becomes 'Path:  \ Docs \ a.txt' and then
                        // 'Path: \Docs \ a.txt'.
                        if (sLowerInvLine.StartsWith("path: ") || sLowerInvLine.StartsWith("pfad: "))
                        {
                            sLine = sLine.Replace("\\", " \\ ");
                            sLine = sLine.Replace(":  \\ ", ": \\");
                            sLowerInvLine = sLine.ToLowerInvariant();
                        }
                    }

                    // Plain text is joined until a line ends with <br>. 'Name: long' is buffered
                    // as 'Name: long ', then 'text<br>' completes it as
                    // '<tr><th>Name:</th><td>long text</td></tr>'. Text without a 'label: ' part
                    // becomes one row spanning both columns.
                    if (sLine != "" && !(sLine.StartsWith("<")))
                    {
                        if (!(sLowerInvLine.EndsWith("<br>")))
                        {
                            _ReportRT_InItemLastLine += sLine.Trim() + " ";
                            return true;
                        }
                        sLine = _ReportRT_InItemLastLine + sLine;
                        _ReportRT_InItemLastLine = "";

                        if (Regex.IsMatch(sLine, "(.+?): (.+)<br>", _RegExOptions))
                        {
                            sLine = Regex.Replace(sLine, "(.+?): (.+)<br>", "<tr><th>$1:</th><td>$2</td></tr>", _RegExOptions);
                        }
                        else
                        {
                            sLine = "<tr><td colspan=\"2\">" + sLine + "</td></tr>";
                        }
                        sLowerInvLine = sLine.ToLowerInvariant();
                    }
                    else
                    {
                        // Tag lines ending in a Link anchor and <br> lose the <br>, the anchor
                        // gets the link_rt class, and the result becomes a full-width row.
                        if (sLowerInvLine.EndsWith(">link</a><br>"))
                        {
                            sLine = sLine.Substring(0, sLine.Length - 4);
                            sLine = Fnc.StrReplaceNoCase(sLine, ">Link</a>", " class=\"link_rt\">Link</a>");
                            sLine = "<tr><td colspan=\"2\">" + sLine + "</td></tr>";
                        }
                    }
                }

                // The trailing <br> after a table close is removed first, so the next test sees
                // the line ending in the close.
                if (sLowerInvLine.EndsWith("</table><br>"))
                {
                    sLine = sLine.Substring(0, sLine.Length - 4);
                    sLowerInvLine = sLine.ToLowerInvariant();
                }

                // On the last row of a table, the final 8 characters ('</table>') are cut and held
                // back so a following table can continue in the same element. The check at the top
                // of the range writes the close if no table follows. Any other line clears the
                // held-back marker.
                if (sLowerInvLine.EndsWith("</td></tr></table>"))
                {
                    sLine = sLine.Substring(0, sLine.Length - 8);
                    sLowerInvLine = sLine.ToLowerInvariant();
                    _ReportRT_RemoveTableStartTag = true;
                    _ReportRT_LastLineWasTableEnd = true;
                }
                else
                {
                    _ReportRT_LastLineWasTableEnd = false;
                }
            }

            // Disk items

            if (_ParsePosition == EReportPosition.AfterInfoBlock && Regex.IsMatch(sLine, "<br><a name=\"\\d+\"><h2>Partition .*</h2></a>", _RegExOptions))
            {
                // A partition heading right after a finished info block becomes an h3 under its
                // disk. This runs before the general h2 rewrite, and the rewritten line no longer
                // contains '<br><a name=', so that rewrite does not fire again.
                _ParsePosition = EReportPosition.InInfoBlock;
                sLine = Regex.Replace(sLine, "<br><a name=\"(\\d+)\"><h2>Partition (.*)</h2></a>",
                    "<a name=\"$1\"></a><h3>Partition $2</h3>\r\n<table class=\"table_info\">", _RegExOptions);
                sLowerInvLine = sLine.ToLowerInvariant();
            }

            // Any numbered anchored h2 after the content links opens a new info block with a
            // table_info. For example '<br><a name="3"><h2>Disk 1</h2></a>' becomes the optional
            // break plus '<a name="3"></a><h2>Disk 1</h2>' and the table opener. While still in
            // the report tables, the check above has already moved the position on.
            if (_ParsePosition >= EReportPosition.AfterContentLinks && Regex.IsMatch(sLine, "<br><a name=\"\\d+\"><h2>.*</h2></a>", _RegExOptions))
            {
                _ParsePosition = EReportPosition.InInfoBlock;

                string sNewPBC;
                if (Settings.Format.Report.PageBreaks && !_ReportRT_PageBreak)
                {
                    sNewPBC = _ReportRT_PageBreakCode;
                }
                else
                {
                    sNewPBC = "";
                }
                // Cleared so the following heading is again eligible for an inserted break.
                _ReportRT_PageBreak = false;

                sLine = Regex.Replace(sLine, "<br><a name=\"(\\d+)\"><h2>(.*)</h2></a>",
                    sNewPBC + "<a name=\"$1\"></a><h2>$2</h2>\r\n<table class=\"table_info\">", _RegExOptions);
                sLowerInvLine = sLine.ToLowerInvariant();
            }

            if (_ParsePosition == EReportPosition.InInfoBlock)
            {
                // A bare <br> closes the block. Collected comments are written as a last Comments
                // row, the table is closed, and the partition and unused-space sub-tables gathered
                // from the description follow it. Both buffers are emptied for the next block.
                if (sLowerInvLine == "<br>")
                {
                    _ParsePosition = EReportPosition.AfterInfoBlock;

                    // Comment lines were collected with \r\n endings; each one, except after the
                    // trimmed last, gets a <br> so they stay on separate lines inside one cell.
                    _ReportDI_Comments = _ReportDI_Comments.Trim().Replace("\r\n", "<br>\r\n");
                    if (_ReportDI_Comments != "")
                    {
                        _TW_Output.Write("<tr><th>Comments:</th><td>" + _ReportDI_Comments + "</td></tr>\r\n");
                        _ReportDI_Comments = "";
                    }

                    sLine = "</table>";
                    _TW_Output.Write(sLine + "\r\n");
                    if (_ReportDI_SubTables != "")
                    {
                        _TW_Output.Write(_ReportDI_SubTables + "\r\n");
                        _ReportDI_SubTables = "";
                    }
                    return true;
                }

                // The description arrives as one line of <br>-separated text after the bold label.
                // The label is cut by its exact length: 18 characters for the English form, 19 for
                // the German. The single | evaluates both tests, with the same result as ||.
                if (sLowerInvLine.StartsWith("<b>description</b>") | sLowerInvLine.StartsWith("<b>beschreibung</b>"))
                {
                    if (sLowerInvLine.StartsWith("<b>description</b>"))
                    {
                        sLine = sLine.Substring(18).Trim();
                    }
                    else if (sLowerInvLine.StartsWith("<b>beschreibung</b>"))
                    {
                        sLine = sLine.Substring(19).Trim();
                    }
                    sLowerInvLine = sLine.ToLowerInvariant();

                    Match m;
                    string sSec, sFSTLines;
                    string[] sFSTLinesArr;
                    bool bDiskSpace;
                    // Repeatedly pulls partition sections and unused-space sections out into
                    // separate sub-tables. Each match consumes its closing <br><br>, and the same
                    // separator is put back where the match was removed, so the next section still
                    // finds its leading <br><br>. Unused space at the very end of the text matches
                    // the variant ending in <br>$. The loop ends when no pattern matches.
                    while (true)
                    {
                        m = Regex.Match(sLine, "<br><br>(Partition \\d+)<br>(.+?)<br><br>", _RegExOptions);
                        if (m.Success)
                        {
                            bDiskSpace = false;
                        }
                        else
                        {
                            bDiskSpace = true;
                            m = Regex.Match(sLine, "<br><br>(Unused inter\\-partition space|Unbenutzter Inter\\-Partitions\\-Speicher):<br>(.+?)<br><br>", _RegExOptions);
                            if (!(m.Success))
                            {
                                m = Regex.Match(sLine, "<br><br>(Unused inter\\-partition space|Unbenutzter Inter\\-Partitions\\-Speicher):<br>(.+?)<br>$", _RegExOptions);
                            }
                        }
                        if (!(m.Success) || m.Groups.Count != 3)
                        {
                            break;
                        }

                        sSec = "";
                        // The section body is split at each <br>. Splitting drops the empty
                        // entries that doubled breaks produce.
                        sFSTLines = m.Groups[2].Value;
                        sFSTLines = Fnc.StrReplaceNoCase(sFSTLines, "<br>", "\r\n").Trim();
                        sFSTLinesArr = sFSTLines.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                        sFSTLines = "";
                        for (int z = 0; z < sFSTLinesArr.Length; z++)
                        {
                            sFSTLinesArr[z] = sFSTLinesArr[z].Trim();
                            // Consecutive sector lines are collected, with the 8- or 9-character
                            // prefix cut off. They are written as one Sectors row, one <br> per
                            // range, when the next non-sector line arrives.
                            if (sFSTLinesArr[z].StartsWith("Sectors "))
                            {
                                sSec += sFSTLinesArr[z].Substring(8) + "<br>";
                            }
                            else if (sFSTLinesArr[z].StartsWith("Sektoren "))
                            {
                                sSec += sFSTLinesArr[z].Substring(9) + "<br>";
                            }
                            else
                            {
                                if (sSec != "")
                                {
                                    sFSTLines += "<tr><th>Sectors:</th><td>" + sSec + "</td></tr>\r\n";
                                    sSec = "";
                                }

                                // The last line is special. For unused space, a leading '=' marks
                                // the total: '= 2 MB' becomes a Total size row with '2 MB'. For a
                                // partition, the last line becomes the File system row.
                                if (z == sFSTLinesArr.Length - 1)
                                {
                                    if (bDiskSpace)
                                    {
                                        if (sFSTLinesArr[z].StartsWith("="))
                                        {
                                            sFSTLinesArr[z] = "<tr><th>Total size:</th><td>" + sFSTLinesArr[z].Substring(1).Trim() + "</td></tr>";
                                        }
                                    }
                                    else
                                    {
                                        sFSTLinesArr[z] = "<tr><th>File system:</th><td>" + sFSTLinesArr[z] + "</td></tr>";
                                    }
                                    sFSTLines += sFSTLinesArr[z] + "\r\n";
                                }
                                else
                                {
                                    // Other lines become label/value rows split at the first ': ',
                                    // or full-width rows when they have none.
                                    sFSTLinesArr[z] = Regex.Replace(sFSTLinesArr[z], "(.+?): (.+)", "<tr><th>$1:</th><td>$2</td></tr>", _RegExOptions);
                                    if (!(sFSTLinesArr[z].StartsWith("<")))
                                    {
                                        sFSTLinesArr[z] = "<tr><td colspan=\"2\">" + sFSTLinesArr[z] + "</td></tr>";
                                    }
                                    sFSTLines += sFSTLinesArr[z] + "\r\n";
                                }
                            }
                        }
                        // Each section becomes an h4 with its heading (for example 'Partition 1')
                        // followed by its own table. It is appended to the sub-table buffer that
                        // is written when the block closes.
                        _ReportDI_SubTables += "<h4>" + m.Groups[1].Value + "</h4>\r\n<table>" + sFSTLines.Trim() + "</table>";
                        _ReportDI_SubTables = _ReportDI_SubTables.Trim();

                        // The match's Index is still valid here because nothing before it has
                        // changed in this iteration.
                        sLine = sLine.Remove(m.Index, m.Length);
                        sLine = sLine.Insert(m.Index, "<br><br>");
                    }

                    // What remains of the description is split at each <br>, and each piece
                    // becomes a row or a comment.
                    sFSTLines = Fnc.StrReplaceNoCase(sLine, "<br>", "\r\n");
                    sFSTLinesArr = sFSTLines.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);

                    sLine = "";
                    for (int z = 0; z < sFSTLinesArr.Length; z++)
                    {
                        sFSTLinesArr[z] = sFSTLinesArr[z].Trim();
                        sFSTLinesArr[z] = Regex.Replace(sFSTLinesArr[z], "(.+?): (.+)", "<tr><th>$1:</th><td>$2</td></tr>", _RegExOptions);
                        if (!(sFSTLinesArr[z].StartsWith("<")))
                        {
                            // Bare counts get labelled rows: '12 files' gives
                            // '<tr><th>Files:</th><td>12</td></tr>'. Chunk counts are labelled the
                            // same way.
                            sFSTLinesArr[z] = Regex.Replace(sFSTLinesArr[z], "^(.+) files$", "<tr><th>Files:</th><td>$1</td></tr>", _RegExOptions);
                            sFSTLinesArr[z] = Regex.Replace(sFSTLinesArr[z], "^(.+) chunks expected$", "<tr><th>Chunks expected:</th><td>$1</td></tr>", _RegExOptions);
                            sFSTLinesArr[z] = Regex.Replace(sFSTLinesArr[z], "^(.+) chunks actually referenced$", "<tr><th>Chunks actually referenced:</th><td>$1</td></tr>", _RegExOptions);
                        }
                        if (!(sFSTLinesArr[z].StartsWith("<")))
                        {
                            // Any text that did not become a row is moved to the Comments buffer
                            // instead of the table.
                            _ReportDI_Comments += sFSTLinesArr[z] + "\r\n";
                            sFSTLinesArr[z] = "";
                        }
                        if (sFSTLinesArr[z] != "")
                        {
                            if (!(sFSTLinesArr[z].StartsWith("<")))
                            {
                                sFSTLinesArr[z] = "<tr><td colspan=\"2\">" + sFSTLinesArr[z] + "</td></tr>";
                            }
                            sLine += sFSTLinesArr[z] + "\r\n";
                        }
                    }
                    sLine = sLine.Trim();
                }
                else
                {
                    // Hash lines keep the algorithm in the label: '<b>Hash:</b> (MD5) ab12<br>'
                    // becomes '<tr><th>Hash (MD5):</th><td>ab12</td></tr>'. This must run before
                    // the generic pattern, which would otherwise keep the parentheses in the
                    // value.
                    sLine = Regex.Replace(sLine, "<b>Hash:</b> \\(([^\\)]*)\\) (.+)<br>", "<tr><th>Hash ($1):</th><td>$2</td></tr>", _RegExOptions);
                    sLine = Regex.Replace(sLine, "<b>(.+?):</b> (.+)<br>", "<tr><th>$1:</th><td>$2</td></tr>", _RegExOptions);
                    sLine = Regex.Replace(sLine, "<b>(.+?)</b> (.+)<br>", "<tr><th>$1:</th><td>$2</td></tr>", _RegExOptions);
                    sLowerInvLine = sLine.ToLowerInvariant();
                }
                // Every line in an info block is written here and returns, skipping the log and
                // common steps.
                _TW_Output.Write(sLine + "\r\n");
                return true;
            }

            // Log

            if (_ParsePosition < EReportPosition.InLog && sLowerInvLine == "<br><br><br><a name=\"log\"><h2>log</h2></a>")
            {
                // The log heading is recognised only as this exact line. It is replaced by an
                // anchored h2, with the optional break, and the original line is not written.
                _ParsePosition = EReportPosition.InLog;

                string sNewPBC;
                if (Settings.Format.Report.PageBreaks && !_ReportRT_PageBreak)
                {
                    sNewPBC = _ReportRT_PageBreakCode;
                }
                else
                {
                    sNewPBC = "";
                }
                _ReportRT_PageBreak = false;

                sLine = sNewPBC + "<a name=\"Log\"></a><h2>Log</h2>";
                _TW_Output.Write(sLine + "\r\n");
                return true;
            }
            if (_ParsePosition == EReportPosition.InLog)
            {
                // The log table ends with '</table><br>', which is written as a plain </table>.
                if (sLowerInvLine == "</table><br>")
                {
                    _ParsePosition = EReportPosition.AfterLog;
                    sLine = "</table>";
                    _TW_Output.Write(sLine + "\r\n");
                    return true;
                }

                // The separate Log caption line is dropped, because the h2 above already heads the
                // section.
                if (sLowerInvLine == "<b>log</b> <br>")
                {
                    return true;
                }

                // The log table gets the table_log class. Its header cells become th, and each
                // data row's time and description cells get their own classes, with the width and
                // valign attributes removed.
                if (sLowerInvLine.StartsWith("<table"))
                {
                    sLine = Regex.Replace(sLine, "<table.*?>", "<table class=\"table_log\">", _RegExOptions);
                    sLowerInvLine = sLine.ToLowerInvariant();
                }

                sLine = Regex.Replace(sLine, "<td width=\"\\d+\"><i>Time</i></td><td width=\"\\d+\"><i>Description</i></td>", "<th>Time</th><th>Description</th>", _RegExOptions);

                sLine = Regex.Replace(sLine, "<td width=\"\\d+\" valign=\".+\">(.*)</td><td width=\"\\d+\">(.*)</td>", "<td class=\"cell_log_time\">$1</td><td class=\"cell_log_desc\">$2</td>", _RegExOptions);
            }
            // From the end of the info blocks onward, the log time-zone line marks the end of the
            // log.
            if (_ParsePosition >= EReportPosition.AfterInfoBlock)
            {
                // When the log section has not ended before this line, a log heading and a 'No log
                // entries available.' note are written first. The line itself becomes '<p><b>Log
                // time zone:</b> ...</p>'.
                if (sLowerInvLine.Contains("<b>log time zone</b>"))
                {
                    if (_ParsePosition != EReportPosition.AfterLog)
                    {
                        _TW_Output.Write("<a name=\"log\"></a><h2>Log</h2>\r\n");
                        _TW_Output.Write("<p>No log entries available.</p>\r\n");
                    }
                    sLine = Regex.Replace(sLine, "<b>Log time zone</b> (.*)<br>", "<p><b>Log time zone:</b> $1</p>", _RegExOptions);
                    _ParsePosition = EReportPosition.AfterLog;
                }

                // Small-font notes introduced by <br> become paragraphs with the small class.
                sLine = Regex.Replace(sLine, "<br><font size=\"1\">(.*)</font>", "<p class=\"small\">$1</p>", _RegExOptions);
            }

            // Common...

            if (sLowerInvLine.Contains("</body>"))
            {
                // A credit div naming this application and its version is inserted right before
                // </body>.
                sLine = Fnc.StrReplaceNoCase(sLine, "</body>", "<div class=\"xwfrsinfo\">Report formatted by " + Application.ProductName + " " + Application.ProductVersion + " (<a href=\"http://www.author.example/\" target=\"_blank\">www.author.example</a>)</div>\r\n</body>", false);
                sLowerInvLine = sLine.ToLowerInvariant();
            }

            // Lines that are only <br> or became empty are not written; spacing is left to the
            // stylesheet.
            if (sLowerInvLine == "<br>")
            {
                return true;
            }
            else if (sLowerInvLine == "")
            {
                return true;
            }

            _TW_Output.Write(sLine + "\r\n");
            return true;

        }

        #region " Partial Report "

        /// <summary>
        /// The setup, state reset and result mapping are the same as in Parse_ReportHTML, with
        /// Parse_ReportHTML_Partial_LineProcessor as the callback.
        /// </summary>
        public static EParseResult Parse_ReportHTML_Partial(string sFileName, string sOutputFileName, string sStylesheetCode)
        {

            // Prepare

            if (_FileEncoding == null)
            {
                return EParseResult.Error;
            }

            try
            {
                FileStream FS = new FileStream(sOutputFileName, FileMode.Create, FileAccess.Write, FileShare.Read);
                _TW_Output = new StreamWriter(FS, _FileEncoding);
            }
            catch
            {
                return EParseResult.Error;
            }

            _IsRunning = true;
            _AbortProcessing = false;

            _Stylesheet_Code = sStylesheetCode;
            _Stylesheet_Removing = false;

            _ParsePosition = EReportPosition.InHeader;
            _ReportRT_RemoveTableStartTag = false;
            _ReportRT_LastLineWasTableEnd = false;
            _ReportRT_InItem = false;
            _ReportRT_InItemLastLine = "";
            _ReportDI_Comments = "";
            _ReportDI_SubTables = "";

            _LR.OpenFile(sFileName, Encoding.Default, true);
            LineReader.FileProcessorResult fpr = _LR.FileProcessor(Parse_ReportHTML_Partial_LineProcessor);

            _TW_Output.Flush();
            _TW_Output.Close();

            _IsRunning = false;

            if (fpr.ErrorCode == LineReader.EFileProcessorErrorCode.Okay)
            {
                return EParseResult.Success;
            }
            else if (fpr.ErrorCode == LineReader.EFileProcessorErrorCode.LineProcessorBreak && fpr.LineProcessorResult == LineReader.ELineProcessorResult.Abort)
            {
                return EParseResult.Abort;
            }
            else
            {
                return EParseResult.Error;
            }

        }
        /// <summary>
        /// Mirrors the full-report processor with three differences. &amp;nbsp; is left as it is
        /// instead of becoming a space. The page-break flag is forced on for every line. The
        /// report-table range starts at InBody.
        /// </summary>
        static bool Parse_ReportHTML_Partial_LineProcessor(string sLine, Int64 iLineNumber,
            Int64 iReadPosition, LineReader.ELineBreakType lbtLineBreakType, ref LineReader.ELineProcessorResult lprResult)
        {

            // Abort processing if...

            if (_AbortProcessing)
            {
                lprResult = LineReader.ELineProcessorResult.Abort;
                return false;
            }

            // Show progress (every X lines)

            if (ParseFileProgress != null &&
                iLineNumber % 5000 == 0)
            {
                ParseFileProgress(iLineNumber, _LR.GetCurrentProcessPercent());
            }

            // Let's go ...

            sLine = sLine.Trim();
            string sLowerInvLine = sLine.ToLowerInvariant();

            // Set before any heading test, so a heading on this line gets the inserted break only
            // when an earlier step on the same line has cleared the flag, as a table start does.
            // Partial reports therefore normally receive no inserted breaks.
            _ReportRT_PageBreak = true;

            if (_ParsePosition == EReportPosition.InHeader)
            {
                if (sLowerInvLine.StartsWith("<meta name=\"generator\" content=\"x-ways forensics "))
                {
                    _TW_Output.Write(sLine + "\r\n");
                    _TW_Output.Write("<meta name=\"Formatter\" content=\"" + Application.ProductName + " " + Application.ProductVersion + " (www.author.example)\">\r\n");
                    return true;
                }

                if (_Stylesheet_Code != "")
                {
                    if (sLowerInvLine.Contains("<style"))
                    {
                        if (sLowerInvLine.Contains("</style>"))
                        {
                            _Stylesheet_Removing = false;
                            sLine = Regex.Replace(sLine, "<style.*?</style>", "");
                            sLowerInvLine = sLine.ToLowerInvariant();
                        }
                        else
                        {
                            _Stylesheet_Removing = true;
                            sLine = Regex.Replace(sLine, "<style.*$", "");
                            if (sLine != "")
                            {
                                _TW_Output.Write(sLine + "\r\n");
                            }
                            return true;
                        }
                    }
                    else if (_Stylesheet_Removing)
                    {
                        if (sLowerInvLine.Contains("</style>"))
                        {
                            _Stylesheet_Removing = false;
                            sLine = Regex.Replace(sLine, "^.*</style>", "");
                            sLowerInvLine = sLine.ToLowerInvariant();
                        }
                        else
                        {
                            return true;
                        }
                    }

                    if (sLowerInvLine.Contains("</head>"))
                    {
                        sLine = Fnc.StrReplaceNoCase(sLine, "</head>", "<style type=\"text/css\">\r\n" + _Stylesheet_Code + "\r\n</style>\r\n</head>");
                    }
                }

                if (sLowerInvLine.EndsWith("<body>"))
                {
                    _ParsePosition = EReportPosition.InBody;
                    _TW_Output.Write(sLine + "\r\n");
                    return true;
                }
            }

            // Page heading

            if (_ParsePosition == EReportPosition.InBody && Regex.IsMatch(sLine, "^<h2>.*</h2>$", _RegExOptions))
            {
                _ParsePosition = EReportPosition.InCaseTable;
                _TW_Output.Write(sLine + "\r\n");
                _TW_Output.Write("<table class=\"table_case\">\r\n");
                return true;
            }

            // Header tabular info

            if (_ParsePosition == EReportPosition.InCaseTable)
            {
                if (sLowerInvLine == "<br>")
                {
                    _ParsePosition = EReportPosition.AfterCaseTable;
                    _TW_Output.Write("</table>\r\n");
                    return true;
                }

                sLine = Regex.Replace(sLine, "<b>(.+?):</b> (.+)<br>", "<tr><th>$1:</th><td>$2</td></tr>", _RegExOptions);
                sLine = Regex.Replace(sLine, "<b>(.+?)</b> (.+)<br>", "<tr><th>$1:</th><td>$2</td></tr>", _RegExOptions);

                _TW_Output.Write(sLine + "\r\n");
                return true;
            }

            // Parse Report tables:

            if (_ParsePosition <= EReportPosition.AfterContentLinks && Regex.IsMatch(sLine, "^(report tables|evidence objects|berichtstabellen|asservate):<br>$", _RegExOptions))
            {
                _ParsePosition = EReportPosition.InContentLinks;

                sLine = Regex.Replace(sLine, "^(report tables|evidence objects|berichtstabellen|asservate):<br>$", "<h5 class=\"header_content\">$1</h5>\r\n<blockquote>", _RegExOptions);

                _TW_Output.Write(sLine + "\r\n");
                return true;
            }

            if (_ParsePosition == EReportPosition.InContentLinks)
            {
                if (sLowerInvLine == "<br><a href=\"#log\">log</a><br>")
                {
                    sLine = sLine.Substring(4);
                    _TW_Output.Write(sLine + "\r\n");
                    return true;
                }

                if (sLowerInvLine.Contains(">partition "))
                {
                    sLine = "&nbsp;&nbsp;&nbsp;&nbsp;" + sLine;
                    _TW_Output.Write(sLine + "\r\n");
                    return true;
                }

                if (!(sLowerInvLine.Contains("<a href=\"#")))
                {
                    _ParsePosition = EReportPosition.AfterContentLinks;
                    _TW_Output.Write("</blockquote>\r\n");
                }
            }

            // Starting at InBody instead of AfterContentLinks lets RT tables be recognised even
            // when no content-links list came before them.
            if (_ParsePosition >= EReportPosition.InBody && _ParsePosition <= EReportPosition.AfterReportTables)
            {
                if (_ReportRT_LastLineWasTableEnd)
                {
                    _ReportRT_LastLineWasTableEnd = false;
                    if (!sLowerInvLine.StartsWith("<table"))
                    {
                        _TW_Output.Write("</table>\r\n");
                        _ReportRT_RemoveTableStartTag = false;
                    }
                }

                if (sLowerInvLine == "<p style=\"page-break-after: always\"><!--break--></p>")
                {
                    _ReportRT_PageBreak = true;
                }

                if (Regex.IsMatch(sLine, "^<a name=\"RT\\d+\"><h3>", _RegExOptions))
                {
                    _ParsePosition = EReportPosition.InReportTables;

                    string sNewPBC;
                    if (Settings.Format.Report.PageBreaks && !_ReportRT_PageBreak)
                    {
                        sNewPBC = _ReportRT_PageBreakCode;
                    }
                    else
                    {
                        sNewPBC = "";
                    }

                    sLine = Regex.Replace(sLine, "^<a name=\"RT(\\d+)\"><h3>([^<>]*)</h3></a>",
                        sNewPBC + "<a name=\"RT$1\"></a><h3 class=\"header_rt\">$2</h3>", _RegExOptions);
                    sLowerInvLine = sLine.ToLowerInvariant();
                }

                if (_ParsePosition == EReportPosition.InReportTables &&
                    Regex.IsMatch(sLine, "<a name=\".+\"><h\\d>", _RegExOptions) &&
                    !(Regex.IsMatch(sLine, "^<a name=\"RT\\d+\"><h3", _RegExOptions)))
                {
                    _ParsePosition = EReportPosition.AfterReportTables;
                }
            }

            if (_ParsePosition == EReportPosition.InReportTables)
            {
                // From here on, the table merging, item tables and info-block handling work
                // exactly as in the full-report processor.
                if (sLowerInvLine.StartsWith("<table"))
                {
                    _ReportRT_PageBreak = false;

                    if (_ReportRT_RemoveTableStartTag)
                    {
                        sLine = Regex.Replace(sLine, "<table.*?>", "", _RegExOptions);
                    }
                    else
                    {
                        sLine = Regex.Replace(sLine, "<table.*?>", "<table class=\"table_rt\">", _RegExOptions);
                    }
                    sLowerInvLine = sLine.ToLowerInvariant();
                }

                if (sLowerInvLine.Contains("<td "))
                {
                    sLine = Regex.Replace(sLine, "<td [^>]*?>", "<td>", _RegExOptions);
                    sLowerInvLine = sLine.ToLowerInvariant();
                }

                if (_ReportRT_InItem && sLowerInvLine.StartsWith("</td>"))
                {
                    _ReportRT_InItem = false;
                    sLine = "</table>\r\n" + sLine;
                    sLowerInvLine = sLine.ToLowerInvariant();
                }

                if (!_ReportRT_InItem && sLowerInvLine.EndsWith("<td>"))
                {
                    _ReportRT_InItem = true;
                    sLine = sLine + "\r\n<table class=\"table_rt_item\">";
                    sLowerInvLine = sLine.ToLowerInvariant();
                    _TW_Output.Write(sLine + "\r\n");
                    return true;
                }

                if (_ReportRT_InItem)
                {
                    if (sLowerInvLine.StartsWith("<p>"))
                    {
                        sLine = sLine.Substring(3);
                        sLowerInvLine = sLine.ToLowerInvariant();
                    }

                    if (sLowerInvLine.EndsWith("</p>"))
                    {
                        sLine = sLine.Substring(0, sLine.Length - 4);
                        sLowerInvLine = sLine.ToLowerInvariant();
                    }

                    // Path:: Break up

                    if (Settings.Format.Report.BreakUpPath)
                    {
                        if (sLowerInvLine.StartsWith("path: ") || sLowerInvLine.StartsWith("pfad: "))
                        {
                            sLine = sLine.Replace("\\", " \\ ");
                            sLine = sLine.Replace(":  \\ ", ": \\");
                            sLowerInvLine = sLine.ToLowerInvariant();
                        }
                    }

                    if (sLine != "" && !(sLine.StartsWith("<")))
                    {
                        if (!(sLowerInvLine.EndsWith("<br>")))
                        {
                            _ReportRT_InItemLastLine += sLine.Trim() + " ";
                            return true;
                        }
                        sLine = _ReportRT_InItemLastLine + sLine;
                        _ReportRT_InItemLastLine = "";

                        if (Regex.IsMatch(sLine, "(.+?): (.+)<br>", _RegExOptions))
                        {
                            sLine = Regex.Replace(sLine, "(.+?): (.+)<br>", "<tr><th>$1:</th><td>$2</td></tr>", _RegExOptions);
                        }
                        else
                        {
                            sLine = "<tr><td colspan=\"2\">" + sLine + "</td></tr>";
                        }
                        sLowerInvLine = sLine.ToLowerInvariant();
                    }
                    else
                    {
                        if (sLowerInvLine.EndsWith(">link</a><br>"))
                        {
                            sLine = sLine.Substring(0, sLine.Length - 4);
                            sLine = Fnc.StrReplaceNoCase(sLine, ">Link</a>", " class=\"link_rt\">Link</a>");
                            sLine = "<tr><td colspan=\"2\">" + sLine + "</td></tr>";
                        }
                    }
                }

                if (sLowerInvLine.EndsWith("</table><br>"))
                {
                    sLine = sLine.Substring(0, sLine.Length - 4);
                    sLowerInvLine = sLine.ToLowerInvariant();
                }

                if (sLowerInvLine.EndsWith("</td></tr></table>"))
                {
                    sLine = sLine.Substring(0, sLine.Length - 8);
                    sLowerInvLine = sLine.ToLowerInvariant();
                    _ReportRT_RemoveTableStartTag = true;
                    _ReportRT_LastLineWasTableEnd = true;
                }
                else
                {
                    _ReportRT_LastLineWasTableEnd = false;
                }
            }

            // Disk items

            if (_ParsePosition == EReportPosition.AfterInfoBlock && Regex.IsMatch(sLine, "<br><a name=\"\\d+\"><h2>Partition .*</h2></a>", _RegExOptions))
            {
                _ParsePosition = EReportPosition.InInfoBlock;
                sLine = Regex.Replace(sLine, "<br><a name=\"(\\d+)\"><h2>Partition (.*)</h2></a>",
                    "<a name=\"$1\"></a><h3>Partition $2</h3>\r\n<table class=\"table_info\">", _RegExOptions);
                sLowerInvLine = sLine.ToLowerInvariant();
            }

            if (_ParsePosition >= EReportPosition.AfterContentLinks && Regex.IsMatch(sLine, "<br><a name=\"\\d+\"><h2>.*</h2></a>", _RegExOptions))
            {
                _ParsePosition = EReportPosition.InInfoBlock;

                string sNewPBC;
                if (Settings.Format.Report.PageBreaks && !_ReportRT_PageBreak)
                {
                    sNewPBC = _ReportRT_PageBreakCode;
                }
                else
                {
                    sNewPBC = "";
                }
                _ReportRT_PageBreak = false;

                sLine = Regex.Replace(sLine, "<br><a name=\"(\\d+)\"><h2>(.*)</h2></a>",
                    sNewPBC + "<a name=\"$1\"></a><h2>$2</h2>\r\n<table class=\"table_info\">", _RegExOptions);
                sLowerInvLine = sLine.ToLowerInvariant();
            }

            // The info-block and description handling matches the full report line for line,
            // including the sub-table and comment buffers.
            if (_ParsePosition == EReportPosition.InInfoBlock)
            {
                if (sLowerInvLine == "<br>")
                {
                    _ParsePosition = EReportPosition.AfterInfoBlock;

                    _ReportDI_Comments = _ReportDI_Comments.Trim().Replace("\r\n", "<br>\r\n");
                    if (_ReportDI_Comments != "")
                    {
                        _TW_Output.Write("<tr><th>Comments:</th><td>" + _ReportDI_Comments + "</td></tr>\r\n");
                        _ReportDI_Comments = "";
                    }

                    sLine = "</table>";
                    _TW_Output.Write(sLine + "\r\n");
                    if (_ReportDI_SubTables != "")
                    {
                        _TW_Output.Write(_ReportDI_SubTables + "\r\n");
                        _ReportDI_SubTables = "";
                    }
                    return true;
                }

                if (sLowerInvLine.StartsWith("<b>description</b>") | sLowerInvLine.StartsWith("<b>beschreibung</b>"))
                {
                    if (sLowerInvLine.StartsWith("<b>description</b>"))
                    {
                        sLine = sLine.Substring(18).Trim();
                    }
                    else if (sLowerInvLine.StartsWith("<b>beschreibung</b>"))
                    {
                        sLine = sLine.Substring(19).Trim();
                    }
                    sLowerInvLine = sLine.ToLowerInvariant();

                    Match m;
                    string sSec, sFSTLines;
                    string[] sFSTLinesArr;
                    bool bDiskSpace;
                    while (true)
                    {
                        m = Regex.Match(sLine, "<br><br>(Partition \\d+)<br>(.+?)<br><br>", _RegExOptions);
                        if (m.Success)
                        {
                            bDiskSpace = false;
                        }
                        else
                        {
                            bDiskSpace = true;
                            m = Regex.Match(sLine, "<br><br>(Unused inter\\-partition space|Unbenutzter Inter\\-Partitions\\-Speicher):<br>(.+?)<br><br>", _RegExOptions);
                            if (!(m.Success))
                            {
                                m = Regex.Match(sLine, "<br><br>(Unused inter\\-partition space|Unbenutzter Inter\\-Partitions\\-Speicher):<br>(.+?)<br>$", _RegExOptions);
                            }
                        }
                        if (!(m.Success) || m.Groups.Count != 3)
                        {
                            break;
                        }

                        sSec = "";
                        sFSTLines = m.Groups[2].Value;
                        sFSTLines = Fnc.StrReplaceNoCase(sFSTLines, "<br>", "\r\n").Trim();
                        sFSTLinesArr = sFSTLines.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                        sFSTLines = "";
                        for (int z = 0; z < sFSTLinesArr.Length; z++)
                        {
                            sFSTLinesArr[z] = sFSTLinesArr[z].Trim();
                            if (sFSTLinesArr[z].StartsWith("Sectors "))
                            {
                                sSec += sFSTLinesArr[z].Substring(8) + "<br>";
                            }
                            else if (sFSTLinesArr[z].StartsWith("Sektoren "))
                            {
                                sSec += sFSTLinesArr[z].Substring(9) + "<br>";
                            }
                            else
                            {
                                if (sSec != "")
                                {
                                    sFSTLines += "<tr><th>Sectors:</th><td>" + sSec + "</td></tr>\r\n";
                                    sSec = "";
                                }

                                if (z == sFSTLinesArr.Length - 1)
                                {
                                    if (bDiskSpace)
                                    {
                                        if (sFSTLinesArr[z].StartsWith("="))
                                        {
                                            sFSTLinesArr[z] = "<tr><th>Total size:</th><td>" + sFSTLinesArr[z].Substring(1).Trim() + "</td></tr>";
                                        }
                                    }
                                    else
                                    {
                                        sFSTLinesArr[z] = "<tr><th>File system:</th><td>" + sFSTLinesArr[z] + "</td></tr>";
                                    }
                                    sFSTLines += sFSTLinesArr[z] + "\r\n";
                                }
                                else
                                {
                                    sFSTLinesArr[z] = Regex.Replace(sFSTLinesArr[z], "(.+?): (.+)", "<tr><th>$1:</th><td>$2</td></tr>", _RegExOptions);
                                    if (!(sFSTLinesArr[z].StartsWith("<")))
                                    {
                                        sFSTLinesArr[z] = "<tr><td colspan=\"2\">" + sFSTLinesArr[z] + "</td></tr>";
                                    }
                                    sFSTLines += sFSTLinesArr[z] + "\r\n";
                                }
                            }
                        }
                        _ReportDI_SubTables += "<h4>" + m.Groups[1].Value + "</h4>\r\n<table>" + sFSTLines.Trim() + "</table>";
                        _ReportDI_SubTables = _ReportDI_SubTables.Trim();

                        sLine = sLine.Remove(m.Index, m.Length);
                        sLine = sLine.Insert(m.Index, "<br><br>");
                    }

                    sFSTLines = Fnc.StrReplaceNoCase(sLine, "<br>", "\r\n");
                    sFSTLinesArr = sFSTLines.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);

                    sLine = "";
                    for (int z = 0; z < sFSTLinesArr.Length; z++)
                    {
                        sFSTLinesArr[z] = sFSTLinesArr[z].Trim();
                        sFSTLinesArr[z] = Regex.Replace(sFSTLinesArr[z], "(.+?): (.+)", "<tr><th>$1:</th><td>$2</td></tr>", _RegExOptions);
                        if (!(sFSTLinesArr[z].StartsWith("<")))
                        {
                            sFSTLinesArr[z] = Regex.Replace(sFSTLinesArr[z], "^(.+) files$", "<tr><th>Files:</th><td>$1</td></tr>", _RegExOptions);
                            sFSTLinesArr[z] = Regex.Replace(sFSTLinesArr[z], "^(.+) chunks expected$", "<tr><th>Chunks expected:</th><td>$1</td></tr>", _RegExOptions);
                            sFSTLinesArr[z] = Regex.Replace(sFSTLinesArr[z], "^(.+) chunks actually referenced$", "<tr><th>Chunks actually referenced:</th><td>$1</td></tr>", _RegExOptions);
                        }
                        if (!(sFSTLinesArr[z].StartsWith("<")))
                        {
                            _ReportDI_Comments += sFSTLinesArr[z] + "\r\n";
                            sFSTLinesArr[z] = "";
                        }
                        if (sFSTLinesArr[z] != "")
                        {
                            if (!(sFSTLinesArr[z].StartsWith("<")))
                            {
                                sFSTLinesArr[z] = "<tr><td colspan=\"2\">" + sFSTLinesArr[z] + "</td></tr>";
                            }
                            sLine += sFSTLinesArr[z] + "\r\n";
                        }
                    }
                    sLine = sLine.Trim();
                }
                else
                {
                    sLine = Regex.Replace(sLine, "<b>Hash:</b> \\(([^\\)]*)\\) (.+)<br>", "<tr><th>Hash ($1):</th><td>$2</td></tr>", _RegExOptions);
                    sLine = Regex.Replace(sLine, "<b>(.+?):</b> (.+)<br>", "<tr><th>$1:</th><td>$2</td></tr>", _RegExOptions);
                    sLine = Regex.Replace(sLine, "<b>(.+?)</b> (.+)<br>", "<tr><th>$1:</th><td>$2</td></tr>", _RegExOptions);
                    sLowerInvLine = sLine.ToLowerInvariant();
                }
                _TW_Output.Write(sLine + "\r\n");
                return true;
            }

            // Log

            if (_ParsePosition < EReportPosition.InLog && sLowerInvLine == "<br><br><br><a name=\"log\"><h2>log</h2></a>")
            {
                _ParsePosition = EReportPosition.InLog;

                string sNewPBC;
                // The inserted break here depends on the flag forced on at the start of this line.
                if (Settings.Format.Report.PageBreaks && !_ReportRT_PageBreak)
                {
                    sNewPBC = _ReportRT_PageBreakCode;
                }
                else
                {
                    sNewPBC = "";
                }
                _ReportRT_PageBreak = false;

                sLine = sNewPBC + "<a name=\"Log\"></a><h2>Log</h2>";
                _TW_Output.Write(sLine + "\r\n");
                return true;
            }
            if (_ParsePosition == EReportPosition.InLog)
            {
                if (sLowerInvLine == "</table><br>")
                {
                    _ParsePosition = EReportPosition.AfterLog;
                    sLine = "</table>";
                    _TW_Output.Write(sLine + "\r\n");
                    return true;
                }

                if (sLowerInvLine == "<b>log</b> <br>")
                {
                    return true;
                }

                if (sLowerInvLine.StartsWith("<table"))
                {
                    sLine = Regex.Replace(sLine, "<table.*?>", "<table class=\"table_log\">", _RegExOptions);
                    sLowerInvLine = sLine.ToLowerInvariant();
                }

                sLine = Regex.Replace(sLine, "<td width=\"\\d+\"><i>Time</i></td><td width=\"\\d+\"><i>Description</i></td>", "<th>Time</th><th>Description</th>", _RegExOptions);

                sLine = Regex.Replace(sLine, "<td width=\"\\d+\" valign=\".+\">(.*)</td><td width=\"\\d+\">(.*)</td>", "<td class=\"cell_log_time\">$1</td><td class=\"cell_log_desc\">$2</td>", _RegExOptions);
            }
            if (_ParsePosition >= EReportPosition.AfterInfoBlock)
            {
                if (sLowerInvLine.Contains("<b>log time zone</b>"))
                {
                    if (_ParsePosition != EReportPosition.AfterLog)
                    {
                        _TW_Output.Write("<a name=\"log\"></a><h2>Log</h2>\r\n");
                        _TW_Output.Write("<p>No log entries available.</p>\r\n");
                    }
                    sLine = Regex.Replace(sLine, "<b>Log time zone</b> (.*)<br>", "<p><b>Log time zone:</b> $1</p>", _RegExOptions);
                    _ParsePosition = EReportPosition.AfterLog;
                }

                sLine = Regex.Replace(sLine, "<br><font size=\"1\">(.*)</font>", "<p class=\"small\">$1</p>", _RegExOptions);
            }

            // Common...

            if (sLowerInvLine.Contains("</body>"))
            {
                sLine = Fnc.StrReplaceNoCase(sLine, "</body>", "<div class=\"xwfrsinfo\">Report formatted by " + Application.ProductName + " " + Application.ProductVersion + " (<a href=\"http://www.author.example/\" target=\"_blank\">www.author.example</a>)</div>\r\n</body>", false);
                sLowerInvLine = sLine.ToLowerInvariant();
            }

            if (sLowerInvLine == "<br>")
            {
                return true;
            }
            else if (sLowerInvLine == "")
            {
                return true;
            }

            _TW_Output.Write(sLine + "\r\n");
            return true;

        }
        #endregion

        // Page headers

        static string _ReportRT_PageBreakCode = "<p style=\"page-break-after: always\"><!--break--></p>\r\n";

        // Report Tables

        static EReportPosition _ParsePosition = EReportPosition.Unknown; // Where are we in the file?

        /// <summary>
        /// Positions are listed in the order they occur in a report. The processors compare them
        /// with &lt;, &lt;= and &gt;=, so a new value must go in the right place or those ranges
        /// change meaning. Unknown is only the value before the first parse.
        /// </summary>
        enum EReportPosition
        {
            Unknown,
            InHeader,
            InBody,
            InCaseTable,
            AfterCaseTable,
            InContentLinks,
            AfterContentLinks,
            InReportTables,
            AfterReportTables,
            InInfoBlock,
            AfterInfoBlock,
            InLog,
            AfterLog
        }

        /// <summary>
        /// When true, the next heading gets no inserted break. Set by the report's own break
        /// marker, and forced on for each line by the partial processor. Cleared at table starts
        /// and after each info or log heading.
        /// </summary>
        static bool _ReportRT_PageBreak = false;                // Is it a new item (like a separate page)?
        /// <summary>
        /// Set when a table end was held back. It makes the next table's opening tag be dropped,
        /// and it is cleared when the pending &lt;/table&gt; is finally written.
        /// </summary>
        static bool _ReportRT_RemoveTableStartTag = false;      // First table opening tag has already been found previously
        /// <summary>
        /// True only for the line right after a held-back table end. That next line either
        /// continues the table or causes the pending &lt;/table&gt; to be written.
        /// </summary>
        static bool _ReportRT_LastLineWasTableEnd = false;      // Line with an </table> tag appeared previously
        /// <summary>
        /// True between a line ending in &lt;td&gt; and the next line starting with &lt;/td&gt;,
        /// while a nested table_rt_item is open.
        /// </summary>
        static bool _ReportRT_InItem = false;                   // Do we appear to be in a table?
        /// <summary>
        /// Text of item lines that did not yet end in &lt;br&gt;, each followed by one space. It is
        /// prefixed to the line that completes it, then cleared.
        /// </summary>
        static string _ReportRT_InItemLastLine = "";            // Combines line if partly in one line

        /// <summary>
        /// Filled while a description is parsed and written as a Comments row when the block's
        /// closing &lt;br&gt; arrives.
        /// </summary>
        static string _ReportDI_Comments = "";                  // Content of Description of a disk/partition to be listed under "comments"
        /// <summary>
        /// Filled while a description is parsed and written after the block's table closes.
        /// </summary>
        static string _ReportDI_SubTables = "";                 // Content of Description of a disk/partition will be added to this string to be displayed in a separate table

        #region " ExportHTML "
        /// <summary>
        /// Same setup as the report parser, but only the stylesheet state and the position are
        /// reset; the report-table and disk-item flags are not used by this processor.
        /// </summary>
        public static EParseResult Parse_ExportHTML(string sFileName, string sOutputFileName, string sStylesheetCode)
        {

            // Prepare

            if (_FileEncoding == null)
            {
                return EParseResult.Error;
            }

            try
            {
                FileStream FS = new FileStream(sOutputFileName, FileMode.Create, FileAccess.Write, FileShare.Read);
                _TW_Output = new StreamWriter(FS, _FileEncoding);
            }
            catch
            {
                return EParseResult.Error;
            }

            _IsRunning = true;
            _AbortProcessing = false;

            _Stylesheet_Code = sStylesheetCode;
            _Stylesheet_Removing = false;

            _ParsePosition = EReportPosition.InHeader;

            _LR.OpenFile(sFileName, Encoding.Default, true);
            LineReader.FileProcessorResult fpr = _LR.FileProcessor(Parse_ExportHTML_LineProcessor);

            _TW_Output.Flush();
            _TW_Output.Close();

            _IsRunning = false;

            if (fpr.ErrorCode == LineReader.EFileProcessorErrorCode.Okay)
            {
                return EParseResult.Success;
            }
            else if (fpr.ErrorCode == LineReader.EFileProcessorErrorCode.LineProcessorBreak && fpr.LineProcessorResult == LineReader.ELineProcessorResult.Abort)
            {
                return EParseResult.Abort;
            }
            else
            {
                return EParseResult.Error;
            }
        }
        /// <summary>
        /// Keeps the header handling of the report processors. In the body it only simplifies table
        /// tags and grey hit-text cells.
        /// </summary>
        static bool Parse_ExportHTML_LineProcessor(string sLine, Int64 iLineNumber,
            Int64 iReadPosition, LineReader.ELineBreakType lbtLineBreakType, ref LineReader.ELineProcessorResult lprResult)
        {

            // Abort processing if...

            if (_AbortProcessing)
            {
                lprResult = LineReader.ELineProcessorResult.Abort;
                return false;
            }

            // Show progress (every X lines)

            if (ParseFileProgress != null &&
                iLineNumber % 5000 == 0)
            {
                ParseFileProgress(iLineNumber, _LR.GetCurrentProcessPercent());
            }

            // Let's go ...

            sLine = sLine.Trim().Replace("&nbsp;", "");
            // Here &nbsp; is deleted rather than turned into a space.
            string sLowerInvLine = sLine.ToLowerInvariant();

            if (_ParsePosition == EReportPosition.InHeader)
            {
                if (sLowerInvLine.StartsWith("<meta name=\"generator\" content=\"x-ways forensics "))
                {
                    _TW_Output.Write(sLine + "\r\n");
                    _TW_Output.Write("<meta name=\"Formatter\" content=\"" + Application.ProductName + " " + Application.ProductVersion + " (www.author.example)\">\r\n");
                    return true;
                }

                if (_Stylesheet_Code != "")
                {
                    if (sLowerInvLine.Contains("<style"))
                    {
                        if (sLowerInvLine.Contains("</style>"))
                        {
                            _Stylesheet_Removing = false;
                            sLine = Regex.Replace(sLine, "<style.*?</style>", "");
                            sLowerInvLine = sLine.ToLowerInvariant();
                        }
                        else
                        {
                            _Stylesheet_Removing = true;
                            sLine = Regex.Replace(sLine, "<style.*$", "");
                            if (sLine != "")
                            {
                                _TW_Output.Write(sLine + "\r\n");
                            }
                            return true;
                        }
                    }
                    else if (_Stylesheet_Removing)
                    {
                        if (sLowerInvLine.Contains("</style>"))
                        {
                            _Stylesheet_Removing = false;
                            sLine = Regex.Replace(sLine, "^.*</style>", "");
                            sLowerInvLine = sLine.ToLowerInvariant();
                        }
                        else
                        {
                            return true;
                        }
                    }

                    if (sLowerInvLine.Contains("</head>"))
                    {
                        sLine = Fnc.StrReplaceNoCase(sLine, "</head>", "<style type=\"text/css\">\r\n" + _Stylesheet_Code + "\r\n</style>\r\n</head>");
                    }
                }

                if (sLowerInvLine.EndsWith("<body>"))
                {
                    _ParsePosition = EReportPosition.InBody;
                    _TW_Output.Write(sLine + "\r\n");
                    return true;
                }
            }

            if (_ParsePosition >= EReportPosition.InBody)
            {
                // Opening tags carrying only border, cellpadding and cellspacing become a bare
                // <table>, for example '<table border="1" cellpadding="2" cellspacing="0">'.
                if (sLowerInvLine.StartsWith("<table ") && Regex.IsMatch(sLine, "<table border=\"\\d*\" cellpadding=\"\\d*\" cellspacing=\"\\d*\">", _RegExOptions))
                {
                    sLine = Regex.Replace(sLine, "<table border=\"\\d*\" cellpadding=\"\\d*\" cellspacing=\"\\d*\">", "<table>", _RegExOptions);
                    sLowerInvLine = sLowerInvLine.ToLowerInvariant();
                }

                // A grey cell like '<td><font color="#808080">abc</font></td>' loses its font tags
                // and becomes '<td>abc</td>'. Substring(4) then drops '<td>' so the cell reopens
                // as '<td class="hittext">abc</td>'.
                if (sLowerInvLine.StartsWith("<td><font color=\"#808080\">") && sLowerInvLine.EndsWith("</font></td>"))
                {
                    sLine = Fnc.StrReplaceNoCase(sLine, "<font color=\"#808080\">", "");
                    sLine = Fnc.StrReplaceNoCase(sLine, "</font>", "");
                    sLine = "<td class=\"hittext\">" + sLine.Substring(4);
                    sLowerInvLine = sLowerInvLine.ToLowerInvariant();
                }
            }

            // Common...

            if (sLowerInvLine.Contains("</body>"))
            {
                sLine = Fnc.StrReplaceNoCase(sLine, "</body>", "<div class=\"xwfrsinfo\">Report formatted by " + Application.ProductName + " " + Application.ProductVersion + " (<a href=\"http://www.author.example/\" target=\"_blank\">www.author.example</a>)</div>\r\n</body>", false);
                sLowerInvLine = sLine.ToLowerInvariant();
            }

            // As in the report processors, lines that are bare <br> or empty are not written.
            if (sLowerInvLine == "<br>")
            {
                return true;
            }
            else if (sLowerInvLine == "")
            {
                return true;
            }

            _TW_Output.Write(sLine + "\r\n");
            return true;
        }
        #endregion

        #region " ExportXML "
        /// <summary>
        /// Bare file name of the XSL written beside the output; empty means no stylesheet reference
        /// is inserted.
        /// </summary>
        static string _Stylesheet_FileName = "";

        /// <summary>
        /// Instead of embedding CSS, writes sStylesheetCode as a separate .xsl file in the output's
        /// folder, named after the input file with an xsl extension, and links to it by bare name.
        /// A failed save returns Error before the output file is created.
        /// </summary>
        public static EParseResult Parse_ExportXML(string sFileName, string sOutputFileName, string sStylesheetCode)
        {

            // Prepare

            if (_FileEncoding == null)
            {
                return EParseResult.Error;
            }

            _Stylesheet_FileName = "";
            if (sStylesheetCode != "")
            {
                // The folder comes from the output path, and the name from the input path with its
                // extension replaced, so the XSL sits beside the output file.
                _Stylesheet_FileName = Fnc.GetFilePath(sOutputFileName) + Fnc.GetFileName(Fnc.ReplaceFileExt(sFileName, "xsl"));
                if (!(Fnc.SaveTextFile(_Stylesheet_FileName, sStylesheetCode)))
                {
                    return EParseResult.Error;
                }
                // Reduced to the file name so the href is relative to the output's folder.
                _Stylesheet_FileName = Fnc.GetFileName(_Stylesheet_FileName);
            }

            try
            {
                FileStream FS = new FileStream(sOutputFileName, FileMode.Create, FileAccess.Write, FileShare.Read);
                _TW_Output = new StreamWriter(FS, _FileEncoding);
            }
            catch
            {
                return EParseResult.Error;
            }

            _IsRunning = true;
            _AbortProcessing = false;

            _ParsePosition = EReportPosition.InHeader;

            _LR.OpenFile(sFileName, Encoding.Default, true);
            LineReader.FileProcessorResult fpr = _LR.FileProcessor(Parse_ExportXML_LineProcessor);

            _TW_Output.Flush();
            _TW_Output.Close();

            _IsRunning = false;

            if (fpr.ErrorCode == LineReader.EFileProcessorErrorCode.Okay)
            {
                return EParseResult.Success;
            }
            else if (fpr.ErrorCode == LineReader.EFileProcessorErrorCode.LineProcessorBreak && fpr.LineProcessorResult == LineReader.ELineProcessorResult.Abort)
            {
                return EParseResult.Abort;
            }
            else
            {
                return EParseResult.Error;
            }
        }
        static bool Parse_ExportXML_LineProcessor(string sLine, Int64 iLineNumber,
            Int64 iReadPosition, LineReader.ELineBreakType lbtLineBreakType, ref LineReader.ELineProcessorResult lprResult)
        {

            // Abort processing if...

            if (_AbortProcessing)
            {
                lprResult = LineReader.ELineProcessorResult.Abort;
                return false;
            }

            // Show progress (every X lines)

            if (ParseFileProgress != null &&
                iLineNumber % 5000 == 0)
            {
                ParseFileProgress(iLineNumber, _LR.GetCurrentProcessPercent());
            }

            // Let's go ...

            sLine = sLine.Trim().Replace("&nbsp;", "");
            string sLowerInvLine = sLine.ToLowerInvariant();

            if (_ParsePosition == EReportPosition.InHeader)
            {
                // The instruction is written before the root line itself, which is then written by
                // the common step below.
                if (_Stylesheet_FileName != "" && sLowerInvLine == "<xwfexport>")
                {
                    _TW_Output.Write("<?xml-stylesheet type=\"text/xsl\" href=\"" + _Stylesheet_FileName + "\" ?>\r\n");
                }
                // Seeing the root element ends the header state, so the instruction is inserted at
                // most once.
                if (sLowerInvLine == "<xwfexport>")
                {
                    _ParsePosition = EReportPosition.InBody;
                }
            }

            // Blank lines, including those left empty after trimming or &nbsp; removal, are
            // dropped.
            if (sLowerInvLine == "")
            {
                return true;
            }

            _TW_Output.Write(sLine + "\r\n");
            return true;

        }
        #endregion

        #region " ExportTSV "
        /// <summary>
        /// Builds a complete HTML page around the tab-separated rows. The page has a fixed head
        /// with the stylesheet embedded, one table filled by the line processor, and then the
        /// credit line. _FileEncoding still has to be set to pass the guard, even though it is not
        /// used for this output.
        /// </summary>
        public static EParseResult Parse_ExportTSV(string sFileName, string sOutputFileName, string sStylesheetCode)
        {

            // Prepare

            if (_FileEncoding == null)
            {
                return EParseResult.Error;
            }

            try
            {
                FileStream FS = new FileStream(sOutputFileName, FileMode.Create, FileAccess.Write, FileShare.Read);
                // UTF-8 without a byte order mark is used whatever the detected input encoding,
                // matching the charset meta tag written below.
                _TW_Output = new StreamWriter(FS, new UTF8Encoding(false));
            }
            catch
            {
                return EParseResult.Error;
            }

            _IsRunning = true;
            _AbortProcessing = false;

            // Make HTML header

            _TW_Output.WriteLine("<!DOCTYPE HTML>\r\n<html>\r\n<head>");
            _TW_Output.WriteLine("<meta http-equiv=\"content-type\" content=\"text/html; charset=utf-8\">");
            _TW_Output.WriteLine("<meta name=\"Generator\" content=\"" + Application.ProductName + " " + Application.ProductVersion + " (www.author.example)\">");
            _TW_Output.WriteLine("<meta name=\"Formatter\" content=\"" + Application.ProductName + " " + Application.ProductVersion + " (www.author.example)\">");
            // The style element is written even when sStylesheetCode is empty.
            _TW_Output.WriteLine("<style type=\"text/css\">\r\n" + sStylesheetCode + "\r\n</style>");
            _TW_Output.WriteLine("</head>\r\n<body>\r\n<table>");

            _LR.OpenFile(sFileName, Encoding.Default, true);
            LineReader.FileProcessorResult fpr = _LR.FileProcessor(Parse_ExportTSV_LineProcessor);

            // The closing markup is written after FileProcessor returns, whatever its result, so
            // an aborted conversion still ends with the table, body and html closed.
            _TW_Output.WriteLine("</table>");
            _TW_Output.WriteLine("<div class=\"xwfrsinfo\">Report formatted by " + Application.ProductName + " " + Application.ProductVersion + " (<a href=\"http://www.author.example/\" target=\"_blank\">www.author.example</a>)</div>");
            _TW_Output.WriteLine("</body>\r\n</html>");

            _TW_Output.Flush();
            _TW_Output.Close();

            _IsRunning = false;

            if (fpr.ErrorCode == LineReader.EFileProcessorErrorCode.Okay)
            {
                return EParseResult.Success;
            }
            else if (fpr.ErrorCode == LineReader.EFileProcessorErrorCode.LineProcessorBreak && fpr.LineProcessorResult == LineReader.ELineProcessorResult.Abort)
            {
                return EParseResult.Abort;
            }
            else
            {
                return EParseResult.Error;
            }
        }
        static bool Parse_ExportTSV_LineProcessor(string sLine, Int64 iLineNumber,
            Int64 iReadPosition, LineReader.ELineBreakType lbtLineBreakType, ref LineReader.ELineProcessorResult lprResult)
        {

            // Abort processing if...

            if (_AbortProcessing)
            {
                lprResult = LineReader.ELineProcessorResult.Abort;
                return false;
            }

            // Show progress (every X lines)

            if (ParseFileProgress != null &&
                iLineNumber % 5000 == 0)
            {
                ParseFileProgress(iLineNumber, _LR.GetCurrentProcessPercent());
            }

            // Let's go ...

            if (sLine == "")
            {
                // Empty lines write no row, but the numbering used for the header and striping
                // still comes from the reader.
                return true;
            }

            // & is escaped first; escaping it after < and > would turn the new &lt; and &gt; into
            // &amp;lt; and &amp;gt;.
            sLine = Fnc.StrReplaceNoCase(sLine, "&", "&amp;");
            sLine = Fnc.StrReplaceNoCase(sLine, "<", "&lt;");
            sLine = Fnc.StrReplaceNoCase(sLine, ">", "&gt;");
            if (iLineNumber == 1)
            {
                sLine = Fnc.StrReplaceNoCase(sLine, "\t", "</th><th>");
                sLine = "<tr><th>" + sLine + "</th></tr>";
            }
            else
            {
                sLine = Fnc.StrReplaceNoCase(sLine, "\t", "</td><td>");
                if (iLineNumber % 2 == 0)
                {
                    sLine = "<tr class=\"gr\"><td>" + sLine + "</td></tr>";
                }
                else
                {
                    sLine = "<tr><td>" + sLine + "</td></tr>";
                }
            }

            _TW_Output.Write(sLine + "\r\n");
            return true;

        }
        #endregion

    }
}
