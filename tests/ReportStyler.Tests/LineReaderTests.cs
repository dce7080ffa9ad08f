/*
 * Feeds raw bytes through LineReader by way of a temporary file and records every line together
 * with the line-break type that ended it. The tests cover LF, CRLF and CR splitting, UTF-16
 * detection through a byte-order mark, and gzip input that is decompressed while it is read.
 * ReadLines either builds a new reader on the file or reopens a reader it is given with OpenFile.
 * This lets the gzip test check that a reused reader switches its format back for a plain file.
 */
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;
using Xunit;

namespace ReportStyler.Tests
{
    public class LineReaderTests
    {
        /// <summary>
        /// lr is passed by ref so the caller can read FileEncoding and FileFormat from a reader
        /// created here and then pass the same reader back in.
        /// </summary>
        static List<string> ReadLines(byte[] aBytes, ref LineReader lr)
        {
            string sFile = Path.GetTempFileName();
            File.WriteAllBytes(sFile, aBytes);
            List<string> lsLines = new List<string>();
            try
            {
                if (lr == null)
                {
                    lr = new LineReader(sFile);
                }
                else
                {
                    // Reuse path: OpenFile must report success before any lines are processed.
                    Assert.True(lr.OpenFile(sFile, Encoding.Default, true));
                }
                // Each callback records the line and its ELineBreakType joined by "|", for example
                // "a|LF".
                LineReader.FileProcessorResult fpr = lr.FileProcessor((string sLine, long iLineNumber, long iReadPosition, LineReader.ELineBreakType lbt, ref LineReader.ELineProcessorResult lprResult) =>
                {
                    lsLines.Add(sLine + "|" + lbt);
                    return true;
                });
                Assert.Equal(LineReader.EFileProcessorErrorCode.Okay, fpr.ErrorCode);
            }
            finally
            {
                // The temp file is deleted even when the error-code assertion fails.
                File.Delete(sFile);
            }
            return lsLines;
        }

        [Theory]
        [InlineData("\n", "LF")]
        [InlineData("\r\n", "CRLF")]
        [InlineData("\r", "CR")]
        public void SplitsAtEachLineEnd(string sBreak, string sType)
        {
            LineReader lr = null;
            // Two breaks in a row give an empty middle line, and the final "b" has no break, so it
            // reports None; for "\r\n" the three expected lines show that CR and LF count as one
            // break.
            List<string> lsLines = ReadLines(Encoding.ASCII.GetBytes("a" + sBreak + sBreak + "b"), ref lr);

            Assert.Equal(new string[] { "a|" + sType, "|" + sType, "b|None" }, lsLines);
        }

        [Fact]
        public void ByteOrderMarkSetsTheEncoding()
        {
            LineReader lr = null;
            // Encoding.GetBytes writes no byte-order mark, so FF FE (UTF-16 little-endian) is
            // prepended by hand; the non-ASCII letters would come out wrong under any other
            // decoding.
            byte[] aText = Encoding.Unicode.GetBytes("\u00e4\n\u00f6");
            byte[] aBytes = new byte[aText.Length + 2];
            aBytes[0] = 0xFF;
            aBytes[1] = 0xFE;
            aText.CopyTo(aBytes, 2);

            Assert.Equal(new string[] { "\u00e4|LF", "\u00f6|None" }, ReadLines(aBytes, ref lr));
            Assert.Equal(Encoding.Unicode, lr.FileEncoding);
        }

        [Fact]
        public void GZipFileIsDecompressed()
        {
            LineReader lr = null;
            MemoryStream ms = new MemoryStream();
            // The GZipStream must be disposed before ms.ToArray so that the compressed data is
            // complete; MemoryStream.ToArray still works after the stream is closed.
            using (GZipStream gz = new GZipStream(ms, CompressionMode.Compress))
            {
                byte[] aText = Encoding.ASCII.GetBytes("x\ny");
                gz.Write(aText, 0, aText.Length);
            }

            Assert.Equal(new string[] { "x|LF", "y|None" }, ReadLines(ms.ToArray(), ref lr));
            Assert.Equal(LineReader.EFileFormat.GZip, lr.FileFormat);

            // The same reader then reads a plain file as text.
            Assert.Equal(new string[] { "p|LF", "q|None" }, ReadLines(Encoding.ASCII.GetBytes("p\nq"), ref lr));
            // The format goes back to Text, so OpenFile does not carry the previous file's GZip
            // state over.
            Assert.Equal(LineReader.EFileFormat.Text, lr.FileFormat);
        }
    }
}
