/*
 * Reads a text file, optionally GZip-compressed, and hands it line by line to a caller-supplied
 * delegate. OpenFile sniffs the GZip magic bytes and a byte order mark, then builds a StreamReader
 * positioned after the mark. FileProcessor splits the decoded characters on CR, LF, CRLF or a
 * length cap and calls the delegate per line. FileProcessor closes the file when it finishes, so
 * each later call reopens it from the stored filename and settings. GetFirstLineBreakType runs
 * FileProcessor with its own delegate and a temporary length cap.
 */
using System;
using System.Text;
using System.IO;
using System.IO.Compression;

public class LineReader
{

	public enum EFileFormat
	{
		Text,
		GZip
	}

	public EFileFormat FileFormat
	{
		get { return _FileFormat; }
	}

	public Encoding FileEncoding
	{
		get { return _FileEncoding; }
	}

	public long FileSize
	{
		get { return _FS.Length; }
	}

	public bool OpenSuccess
	{
		get { return _OpenSuccess; }
	}

	private FileStream _FS;
	private GZipStream _GZ;
	private StreamReader _SR;

	private EFileFormat _FileFormat;

	private Encoding _FileEncoding = Encoding.Default;
	private bool _OpenSuccess;

	private int _BufferSize = 4096;

	public int BufferSize
	{
		get { return _BufferSize; }
		// Values below 1 fall back to 4096, so setting 0 yields 4096.
		set
		{
			_BufferSize = value;
			if (_BufferSize < 1)
			{
				_BufferSize = 4096;
			}
		}
	}

	private int _MaxLineLength = 1048576;

	public int MaxLineLength
	{
		get { return _MaxLineLength; }
		// Values below 1 fall back to 1048576; FileProcessor also uses this as the StringBuilder
		// capacity limit.
		set
		{
			_MaxLineLength = value;
			if (_MaxLineLength < 1)
			{
				_MaxLineLength = 1048576;
			}
		}
	}

	private int _FileBOMLength = 0;
	public int FileBOMLength
	{
		get { return _FileBOMLength; }
	}

	private byte[] _FileBOM = new byte[0];

	public byte[] FileBOM
	{
		get { return _FileBOM; }
	}

	/// <summary>
	/// Differs from _FileEncoding only for UTF-7, where lines are read as ASCII and converted
	/// afterwards.
	/// </summary>
	private Encoding _ReadEncoding = Encoding.Default;

	/// <summary>
	/// These remembered arguments let FileProcessor reopen the file after a previous run closed it.
	/// </summary>
	private string _OpenFilename = "";
	private Encoding _OpenDefaultEncoding = Encoding.Default;
	private bool _OpenDetectFileEncoding = true;

	public LineReader(string sFilename, Encoding encDefaultFileEncoding, bool bDetectFileEncoding)
	{
		if (! OpenFile(sFilename, encDefaultFileEncoding, bDetectFileEncoding)) 
			throw new InvalidOperationException("File cannot be open.");
	}

	public LineReader(string sFilename)
	{
		if (! OpenFile(sFilename, Encoding.Default, true)) 
			throw new InvalidOperationException("File cannot be open.");
	}

	public LineReader()
	{
	}

	/// <summary>
	/// Clearing _OpenSuccess is what makes the next FileProcessor call reopen the file.
	/// </summary>
	private void CloseFile()
	{
		if (_SR != null) _SR.Close();
		if (_GZ != null) _GZ.Close();
		if (_FS != null) _FS.Close();
		_OpenSuccess = false;
	}

	public bool OpenFile(string sFilename, Encoding encDefaultFileEncoding, bool bDetectFileEncoding)
	{
		byte[] aBytesBOM;
		int iBytesReadBOM = 1;

		CloseFile();
		try
		{
			_FS = System.IO.File.Open(sFilename, FileMode.Open, FileAccess.Read, FileShare.Read);
		}
		catch { return false; }
		try
		{
			//Detect Gzip-Format
			_FileFormat = EFileFormat.Text;
			aBytesBOM = new byte[2];
			// Bytes 31 and 139 are the GZip header; shorter files stay Text.
			if (_FS.Read(aBytesBOM, 0, 2) == 2) 
			{
				//Check Magic Number
				if (aBytesBOM[0] == 31 && aBytesBOM[1] == 139) 
				{
					_FileFormat = EFileFormat.GZip;
				}
			}
			_FS.Position = 0;

			//Detect the FileEncoding by the File's BOM
			_FileEncoding = encDefaultFileEncoding;
			if (bDetectFileEncoding)
			{
				aBytesBOM = new byte[4];
				if (_FileFormat == EFileFormat.GZip)
				{
					// The mark is read from decompressed data; leaveOpen keeps _FS usable after
					// this probe stream is closed.
					_GZ = new GZipStream(_FS, CompressionMode.Decompress, true);
					iBytesReadBOM = _GZ.Read(aBytesBOM, 0, 4);
					_GZ.Close();
				}
				else
				{
					iBytesReadBOM = _FS.Read(aBytesBOM, 0, 4);
				}
				_FS.Position = 0;

				_FileBOMLength = 0;
				if (iBytesReadBOM >= 2)
				{
					//2 bytes
					if ((aBytesBOM[0] == 0xFF) && (aBytesBOM[1] == 0xFE))
					{
						_FileEncoding = Encoding.Unicode;
						_FileBOMLength = 2;
					}

					if ((aBytesBOM[0] == 0xFE) && (aBytesBOM[1] == 0xFF))
					{
						_FileEncoding = Encoding.BigEndianUnicode;
						_FileBOMLength = 2;
					}
				}

				//3 bytes
				if ((iBytesReadBOM >= 3) && (aBytesBOM[0] == 0xEF) && (aBytesBOM[1] == 0xBB) && (aBytesBOM[2] == 0xBF))
				{
					_FileEncoding = Encoding.UTF8;
					_FileBOMLength = 3;
				}

				//4 bytes
				if (iBytesReadBOM == 4)
				{
					if ((aBytesBOM[0] == 0x2B) && (aBytesBOM[1] == 0x2F) && (aBytesBOM[2] == 0x76))
					{
						if ((aBytesBOM[3] == 0x38) || (aBytesBOM[3] == 0x39) || (aBytesBOM[3] == 0x2B) || (aBytesBOM[3] == 0x2F))
						{
							_FileEncoding = Encoding.UTF7;
							_FileBOMLength = 4;
						}
					}

					if ((aBytesBOM[0] == 0xFF) && (aBytesBOM[1] == 0xFE) && (aBytesBOM[2] == 0x00) && (aBytesBOM[3] == 0x00))
					{
						_FileEncoding = Encoding.UTF32;
						_FileBOMLength = 4;
					}
				}

				// When detection is off, the previous mark and length are kept, not reset.
				_FileBOM = new byte[_FileBOMLength];
				Array.Copy(aBytesBOM, _FileBOM, _FileBOMLength);
			}

			// Encoding.UTF7 is not Stateless, so use ASCII instead and convert the Encoding later
			if (_FileEncoding == Encoding.UTF7)
			{
				_ReadEncoding = Encoding.ASCII;
			}
			else
			{
				_ReadEncoding = _FileEncoding;
			}

			if (_FileFormat == EFileFormat.GZip)
			{
				_GZ = new GZipStream(_FS, CompressionMode.Decompress, true);
				aBytesBOM = new byte[_FileBOMLength];
				// The decompressed mark is consumed by a read here because a GZip stream cannot be
				// repositioned; the StreamReader is told not to detect marks itself.
				_GZ.Read(aBytesBOM, 0, _FileBOMLength);
				_SR = new StreamReader(_GZ, _ReadEncoding, false);
			}
			else
			{
				// Plain files skip the mark by seeking, e.g. to position 3 after a UTF-8 mark.
				_FS.Position = _FileBOMLength;
				_SR = new StreamReader(_FS, _ReadEncoding, false);
			}

			_OpenFilename = sFilename;
			_OpenDefaultEncoding = encDefaultFileEncoding;
			_OpenDetectFileEncoding = bDetectFileEncoding;
			_OpenSuccess = true;
			return true;
		}
		catch { CloseFile(); return false; }
	}

	public enum EFileProcessorErrorCode
	{
		Okay,
		FileNotReady,
		ReadOrDecompress,
		Processing,
		LineProcessorBreak
	}

	public class FileProcessorResult
	{
		public EFileProcessorErrorCode ErrorCode;
		public long LinesProcessed = 0;
		public ELineProcessorResult LineProcessorResult;
	}

	public enum ELineBreakType
	{
		None,
		LF,
		CR,
		CRLF,
		MaxLineLength
	}

	public enum ELineProcessorResult
	{
		Undefined,
		Done,
		Abort,
		MaxLines
	}

	/// <summary>
	/// Returning false stops processing; lprResult lets the delegate report why through
	/// FileProcessorResult.
	/// </summary>
	public delegate bool LineProcessorDelegate(string sLine, long iLineNumber, long iReadPosition, ELineBreakType lbtLineBreakType, ref ELineProcessorResult lprResult);

	private bool _FileProcessorWorking = false;
	/// <summary>
	/// Returns Processing if called while a run is active, for example from inside the delegate.
	/// </summary>
	public FileProcessorResult FileProcessor(LineProcessorDelegate lpdLineProcessor)
	{
		FileProcessorResult fprPocessorResult = new FileProcessorResult();
		fprPocessorResult.LinesProcessed = 0;

		if (_FileProcessorWorking)
		{
			fprPocessorResult.ErrorCode = EFileProcessorErrorCode.Processing;
			return fprPocessorResult;
		}

		try
		{
			_FileProcessorWorking = true;

			if (!_OpenSuccess && _OpenFilename != "")
			{
				_OpenSuccess = OpenFile(_OpenFilename, _OpenDefaultEncoding, _OpenDetectFileEncoding);
			}

			if (!_OpenSuccess)
			{
				fprPocessorResult.ErrorCode = EFileProcessorErrorCode.FileNotReady;
				return fprPocessorResult;
			}

			// Lines are assembled here from slices of Buffer; StartIndex and Counter mark the
			// pending slice in the current block.
			StringBuilder LineBuilder = new StringBuilder(0, _MaxLineLength);

			ELineBreakType LastLBT = ELineBreakType.None;

			char[] Buffer = new char[_BufferSize];
			string sResult = "";

			int b;
			int StartIndex = 0;
			int Counter;
			char LF = '\n';
			char CR = '\r';
			bool TestedLF = false;
			bool ProcessLine = false;
			int i = 0;

			while (true)
			{
				b = _SR.ReadBlock(Buffer, 0, _BufferSize);
				if (b == 0)
					break;

				i = 0;
				StartIndex = 0;
				Counter = 0;
				while (i < b)
				{
					// A completed line is emitted only when the next character arrives, so the
					// break type can be settled first, e.g. CR followed by LF becomes CRLF.
					if (ProcessLine)
					{
						sResult = LineBuilder.ToString();
						LineBuilder.Length = 0;

						fprPocessorResult.LinesProcessed++;

						if (_ReadEncoding != _FileEncoding)
						{
							// For UTF-7 the ASCII-read text is turned back into bytes and decoded
							// per line.
							sResult = _FileEncoding.GetString(_ReadEncoding.GetBytes(sResult));
						}

						// The position passed is that of the raw file stream, which includes bytes
						// read ahead by the reader and, for GZip, counts compressed bytes.
						if (!lpdLineProcessor(sResult, fprPocessorResult.LinesProcessed, _FS.Position, LastLBT, ref fprPocessorResult.LineProcessorResult))
						{
							fprPocessorResult.ErrorCode = EFileProcessorErrorCode.LineProcessorBreak;
							return fprPocessorResult;
						}
						ProcessLine = false;
						TestedLF = false;
						LastLBT = ELineBreakType.None;
					}

					if (Buffer[i] == CR)
					{
						// A second CR ends the pending line; continue leaves i unchanged so this
						// CR is handled again as the start of the next break.
						if (LastLBT == ELineBreakType.CR)
						{
							ProcessLine = true;
							continue;
						}
						LineBuilder.Append(Buffer, StartIndex, Counter);

						TestedLF = true;

						StartIndex = i + 1;
						Counter = 0;

						TestedLF = true;
						LastLBT = ELineBreakType.CR;
					}
					else if (Buffer[i] == LF)
					{
						if (LastLBT == ELineBreakType.CR)
						{
							LastLBT = ELineBreakType.CRLF;
						}
						else
						{
							LineBuilder.Append(Buffer, StartIndex, Counter);
							LastLBT = ELineBreakType.LF;
						}
						StartIndex = i + 1;
						Counter = 0;
						TestedLF = true;
						ProcessLine = true;
					}
					else
					{
						if (TestedLF)
						{
							// Any ordinary character after a break flushes the pending line and is
							// then reprocessed without advancing i.
							ProcessLine = true;
							continue;
						}
						else
						{
							// When the cap is reached the text so far is stored and the current
							// character stays at StartIndex, so it begins the next line.
							if (!TestedLF && LineBuilder.Length + Counter >= _MaxLineLength)
							{
								LineBuilder.Append(Buffer, StartIndex, Counter);

								TestedLF = true;

								StartIndex = i;
								Counter = 0;

								TestedLF = true;
								LastLBT = ELineBreakType.MaxLineLength;
								continue;
							}

							Counter++;
						}
					}

					i++;
				}

				// Text still unfinished at the end of a block is carried over, since Counter and
				// StartIndex restart for every block.
				if (!TestedLF)
				{
					LineBuilder.Append(Buffer, StartIndex, Counter);
					StartIndex = 0;
					Counter = 0;
				}
			}

			// The last line is always delivered, so an empty file produces one empty line with
			// break type None, while "a\n" yields just "a" with LF.
			sResult = LineBuilder.ToString();
			LineBuilder.Length = 0;

			fprPocessorResult.LinesProcessed++;

			if (_ReadEncoding != _FileEncoding)
			{
				sResult = _FileEncoding.GetString(_ReadEncoding.GetBytes(sResult));
			}

			if (!lpdLineProcessor(sResult, fprPocessorResult.LinesProcessed, _FS.Position, LastLBT, ref fprPocessorResult.LineProcessorResult))
			{
				fprPocessorResult.ErrorCode = EFileProcessorErrorCode.LineProcessorBreak;
				return fprPocessorResult;
			}
			LastLBT = ELineBreakType.None;

			fprPocessorResult.ErrorCode = EFileProcessorErrorCode.Okay;
			return fprPocessorResult;
		}
		catch
		{
			fprPocessorResult.ErrorCode = EFileProcessorErrorCode.ReadOrDecompress;
			return fprPocessorResult;
		}
		finally
		{
			// Closing here runs on every exit path, including delegate breaks and errors.
			CloseFile();
			_FileProcessorWorking = false;
		}
	}

	/// <summary>
	/// Returns None immediately if a run is active; the line limit is swapped in only for this run
	/// and restored afterwards.
	/// </summary>
	public ELineBreakType GetFirstLineBreakType(int iMaxLineCount, int iMaxLineLength)
	{
		if (_FileProcessorWorking) return ELineBreakType.None;

		_GetFirstLineBreakType = ELineBreakType.None;

		int iLastMaxLineLength = _MaxLineLength;
		_MaxLineLength = iMaxLineLength;

		_GetFirstLineBreakType_MaxLineCount = iMaxLineCount;

		try
		{
			// The delegate usually stops after the first line, so the run normally ends with
			// LineProcessorBreak, which this method does not inspect.
			FileProcessor(GetFirstLineBreakType_LineProcessor);
			return _GetFirstLineBreakType;
		}
		finally
		{
			_MaxLineLength = iLastMaxLineLength;
		}

	}

	public ELineBreakType GetFirstLineBreakType()
	{
		return GetFirstLineBreakType(1, 1048576);
	}

	private ELineBreakType _GetFirstLineBreakType = ELineBreakType.None;
	private int _GetFirstLineBreakType_MaxLineCount = 5;
	private bool GetFirstLineBreakType_LineProcessor(string sLine, long iLineNumber, long iReadPosition, ELineBreakType lbtLineBreakType, ref ELineProcessorResult lprResult)
	{
		_GetFirstLineBreakType = lbtLineBreakType;

		// Lines split only by length do not show a real break, so reading continues until
		// iMaxLineCount such pieces; with a count of 1 the first split ends the run and
		// MaxLineLength is returned.
		if (_GetFirstLineBreakType == ELineBreakType.MaxLineLength)
		{
			if (iLineNumber >= _GetFirstLineBreakType_MaxLineCount)
			{
				lprResult = ELineProcessorResult.MaxLines;
				return false;
			}
			return true;
		}

		lprResult = ELineProcessorResult.Done;
		return false;
	}

	public double GetCurrentProcessPercent()
	{
		if (!_OpenSuccess) return 0;

		// Example: length 2000 and position 500 give 25; both return 0 once FileProcessor has
		// closed the file.
		return (100.0 / _FS.Length) * _FS.Position;
	}

	public static double GetCurrentProcessPercent(long iPosition, long iFileSize)
	{
		// A zero file size makes the division infinite, giving NaN at position 0.
		return (100.0 / iFileSize) * iPosition;
	}

}
