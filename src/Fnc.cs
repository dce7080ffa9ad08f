/*
 * Static helpers with no shared state, grouped around command-line arguments, string slicing and
 * searching, file paths, text files and colors. The path helpers slice strings through StrLeft,
 * StrMid and StrRight. The case-insensitive replace finds each match with the private
 * IndexOfString overloads. The gray text color converts the background to hue, saturation and
 * luminance with RGBToHSL, shifts the luminance, and converts it back through HSLToRGB, which
 * calls ToRGB1 once per channel. Failing file reads and writes are caught and reported as an empty
 * string or false rather than an exception.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;

using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.IO;
using System.Net.Mail;
using System.Globalization;
using System.Web.Security;
using System.Text.RegularExpressions;

namespace ReportStyler
{
    /// <summary>
    /// Every member is static, so the class is only a namespace for helpers and is never
    /// instantiated by its own code.
    /// </summary>
    class Fnc
    {
        /// <summary>
        /// These Win32 imports read one pixel from the whole-screen device context that GetDC
        /// returns for a zero window handle.
        /// </summary>
        [DllImport("User32.dll")]
        extern static IntPtr GetDC(IntPtr hwnd);

        [DllImport("User32.dll")]
        extern static int ReleaseDC(IntPtr hwnd, IntPtr hdc);

        [DllImport("Gdi32.dll")]
        extern static uint GetPixel(IntPtr hdc, int nXPos, int nYPos);

        /// <summary>
        /// The screen DC is released right after the single GetPixel call, so no handle stays open
        /// between calls. GetPixel returns a COLORREF laid out as 0x00BBGGRR, with red in the
        /// lowest byte, which is why red is masked from the low byte and blue is shifted down from
        /// bits 16 to 23.
        /// </summary>
        public static Color GetPixelColor(int x, int y)
        {
            IntPtr pDC = GetDC(IntPtr.Zero);
            uint pixel = GetPixel(pDC, x, y);
            ReleaseDC(IntPtr.Zero, pDC);
            Color color = Color.FromArgb((int)(pixel & 0x000000FF),
                                   (int)(pixel & 0x0000FF00) >> 8,
                                   (int)(pixel & 0x00FF0000) >> 16);
            return color;
        }


        /// <summary>
        /// Arguments are kept in their original order unless they are empty or start with '/' or
        /// '-'. The result grows by one element per kept argument, so an input with no plain
        /// arguments returns an empty array, not null.
        /// </summary>
        public static string[] GetNonOptionArgs(string[] Args)
        {
            string[] sArr = new string[0];
            foreach (string s in Args)
            {
                if (s.Length >= 1)
                {
                    if (s[0] != '/' & s[0] != '-')
                    {
                        Array.Resize(ref sArr, sArr.Length + 1);
                        sArr[sArr.Length - 1] = s;
                    }
                }
            }
            return sArr;
        }

        /// <param name="sOption">Option Without preceding dash(es)</param>
        public static bool OptionExists(string[] Args, string sOption, bool bCaseSensitive)
        {
            if (sOption.Length == 0)
            {
                return false;
            }

            // check case sensitivity
            if (!bCaseSensitive)
            {
                sOption = sOption.ToLowerInvariant();
            }

            string sArg;

            for (int i = 0; i < Args.Length; i++)
            {
                // An argument must be at least one character longer than the option, so only a
                // prefixed form can match. For option "v", the argument "v" is skipped, while
                // "-v", "--v" and "/v" all reduce to "v". An argument such as "-vv" passes the
                // length check, but after stripping it is "vv" and does not match.
                if (Args[i].Length >= sOption.Length + 1)
                {
                    sArg = Args[i];

                    // remove preceding dash(es) or slash
                    if (sArg[0] == '-')
                    {
                        // Reading index 1 is in range because the length check above requires at
                        // least two characters.
                        if (sArg[1] == '-')
                        {
                            sArg = sArg.Substring(2);
                        }
                        else
                        {
                            sArg = sArg.Substring(1);
                        }
                    }
                    else if (sArg[0] == '/')
                    {
                        sArg = sArg.Substring(1);
                    }

                    // check aggain, in case of above preceding chars removal 
                    if (!bCaseSensitive)
                    {
                        sArg = sArg.ToLowerInvariant();
                    }

                    if (sArg == sOption)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Defaults to a case-insensitive comparison.
        /// </summary>
        public static bool OptionExists(string[] Args, string sOption)
        {
            const bool bCaseSensitive = false;
            return OptionExists(Args, sOption, bCaseSensitive);
        }

        /// <summary>
        /// Finds candidate positions of the first search character with IndexOf, then compares the
        /// remaining characters one by one. If a candidate runs past the end of the text, -1 is
        /// returned at once, because every later candidate starts further right and would also run
        /// out. A null or empty search, or a start at or beyond the text length, gives -1.
        /// </summary>
        private static Int32 IndexOfString(string sText, string sSearch, Int32 iStart)
        {
            if (sSearch == null)
            {
                return -1;
            }

            if (sSearch == "")
            {
                return -1;
            }

            if (iStart >= sText.Length)
            {
                return -1;
            }

            int inext, i;
            for (int ifirst = sText.IndexOf(sSearch[0], iStart); ifirst > -1; ifirst = sText.IndexOf(sSearch[0], ifirst + 1))
            {
                inext = ifirst + 1;
                for (i = 1; i < sSearch.Length; i++)
                {
                    if (inext >= sText.Length)
                    {
                        return -1;
                    }
                    if (sText[inext] != sSearch[i])
                    {
                        break;
                    }
                    inext++;
                }
                // The inner loop reaches the full search length only when every character matched;
                // a break leaves i smaller.
                if (i == sSearch.Length)
                {
                    return ifirst;
                }
            }

            return -1;
        }

        /// <summary>
        /// The case-insensitive path lowercases with the invariant culture.
        /// </summary>
        private static Int32 IndexOfString(string sText, string sSearch, Int32 iStart, Boolean bCaseSensitive)
        {
            if (bCaseSensitive)
            {
                return IndexOfString(sText, sSearch, iStart);
            }
            
            return IndexOfString(sText, sSearch, iStart, CultureInfo.InvariantCulture);
        }

        private static Int32 IndexOfString(string sText, string sSearch)
        {
            return IndexOfString(sText, sSearch, 0);
        }

        private static Int32 IndexOfString(string sText, string sSearch, Boolean bCaseSensitive)
        {
            if (bCaseSensitive)
            {
                return IndexOfString(sText, sSearch, 0);
            }
                        
            return IndexOfString(sText, sSearch, 0, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Same scan as the ordinal overload, except that both strings are first lowercased with
        /// the given culture. The returned index therefore refers to the lowercased text.
        /// </summary>
        private static Int32 IndexOfString(string sText, string sSearch, Int32 iStart, CultureInfo ciCulture)
        {
            if (sSearch == null)
            {
                return -1;
            }

            if (sSearch == "")
            {
                return -1;
            }

            if (iStart >= sText.Length)
            {
                return -1;
            }

            sText = sText.ToLower(ciCulture);
            sSearch = sSearch.ToLower(ciCulture);

            int inext, i;
            for (int ifirst = sText.IndexOf(sSearch[0], iStart); ifirst > -1; ifirst = sText.IndexOf(sSearch[0], ifirst + 1))
            {
                inext = ifirst + 1;
                for (i = 1; i < sSearch.Length; i++)
                {
                    if (inext >= sText.Length)
                    {
                        return -1;
                    }
                    if (sText[inext] != sSearch[i])
                    {
                        break;
                    }
                    inext++;
                }
                if (i == sSearch.Length)
                {
                    return ifirst;
                }
            }

            return -1;
        }

        
        /// <summary>
        /// Returns at most iLength leading characters. A null string or a negative length gives "",
        /// and a length past the end is clamped to the whole string.
        /// </summary>
        public static string StrLeft(string sString, int iLength)
        {
            if (sString == null)
            {
                return "";
            }
            
            if(iLength < 0)
            {
                return "";
            }
            if(iLength > sString.Length)
            {
                iLength = sString.Length;
            }
            return sString.Substring(0, iLength);
        }
        /// <summary>
        /// A length that would run past the end is clamped. For example, "abcdef" with start 4 and
        /// length 10 gives length 6 - 4 = 2, so the result is "ef". A start equal to the string
        /// length gives "".
        /// </summary>
        public static string StrMid(string sString, int iStart, int iLength)
        {
            if (sString == null)
            {
                return "";
            }
            
            if(sString == "")
            {
                return "";
            }
            if(iStart > sString.Length)
            {
                return "";
            }
            if(iLength < 0)
            {
                return "";
            }
            if(iStart + iLength > sString.Length)
            {
                iLength = sString.Length - iStart;
            }
            return sString.Substring(iStart, iLength);
        }
        /// <summary>
        /// Returns everything from iStart to the end, or "" when iStart is past the end.
        /// </summary>
        public static string StrMid(string sString, int iStart)
        {
            if (sString == null)
            {
                return "";
            }

            if (sString == "")
            {
                return "";
            }
            if (iStart > sString.Length)
            {
                return "";
            }
            return sString.Substring(iStart, sString.Length - iStart);
        }
        /// <summary>
        /// Takes the last iLength characters, clamped to the whole string, so "abc" with length 5
        /// gives "abc".
        /// </summary>
        public static string StrRight(string sString, int iLength)
        {
            if (sString == null)
            {
                return "";
            }
            
            if (iLength < 0)
            {
                return "";
            }
            if (iLength > sString.Length)
            {
                iLength = sString.Length;
            }
            return sString.Substring(sString.Length - iLength);
        }

        /// <summary>
        /// The file is opened with ReadWrite and Delete sharing, so it can be read while another
        /// process holds it open for writing. The encoding is taken from a byte-order mark when
        /// present, otherwise Encoding.Default is used. Any exception yields "", which cannot be
        /// told apart from an empty file.
        /// </summary>
        public static string LoadTextFile(string sFileName)
        {
            try
            {

                FileStream fsStream = new FileStream(sFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete);
                StreamReader srReader = new StreamReader(fsStream, Encoding.Default, true);
                string sText = srReader.ReadToEnd();
                srReader.Close();
                fsStream.Close();

                return sText;

            }
            catch 
            {
                return "";
            }
        }

        /// <summary>
        /// Overwrites any existing file rather than appending. Any exception is caught and reported
        /// as false.
        /// </summary>
        public static Boolean SaveTextFile(string sFileName, string sText, Encoding encEncoding)
        {
            try
            {
                StreamWriter swStreamWriter = new StreamWriter(sFileName, false, encEncoding);
                swStreamWriter.Write(sText);
                swStreamWriter.Close();
                return true;
            }
            catch
            {
                return false;
            }
        }

        public static Boolean SaveTextFile(string sFileName, string sText)
        {
            return SaveTextFile(sFileName, sText, Encoding.Default);
        }

        /// <summary>
        /// This function multi-replaces words/sentences respective to the Dictionary&lt;search, replace&gt;.
        /// </summary>
        /// <param name="sTarget">Target String</param>
        /// <param name="dictSearchReplace">Multiple search and replace pairs of strings. Example: string searched, string replace</param>
        public static string MultiReplace(string sTarget, Dictionary<string, string> dictSearchReplace)
        {
            // An empty dictionary returns the target unchanged; this also avoids building the
            // pattern "()", which would match the empty string everywhere.
            if (dictSearchReplace.Count == 0)
            {
                return sTarget;
            }

            string[] sPatterns = new string[0];
            Array.Resize(ref sPatterns, dictSearchReplace.Keys.Count);
            dictSearchReplace.Keys.CopyTo(sPatterns, 0);
            // Keys are escaped and joined into one alternation, so all pairs are applied in a
            // single pass and replaced text is never searched again. At a given position the regex
            // takes the first alternative that matches, in key order. With keys "ab" then "abc",
            // the input "abc" matches "ab". The matched text is one key's literal text, and it is
            // used to look up the replacement.
            return Regex.Replace(sTarget, "(" + string.Join("|", Array.ConvertAll(sPatterns, Regex.Escape)) + ")",
                m => dictSearchReplace[m.Value]);
        }

        /// <summary>
        /// Each match is removed and the replacement inserted at the same index. The next search
        /// starts after the inserted text, so a replacement that contains the search term is not
        /// matched again. For example, replacing "a" with "aa" in "xAx" gives "xaax" and then
        /// stops. Lowercasing uses the current culture.
        /// </summary>
        public static string StrReplaceNoCase(string sText, string sSearch, string sReplace, bool bReplaceAll)
        {
            Int32 iStart = IndexOfString(sText, sSearch, 0, CultureInfo.CurrentCulture);
            while (iStart >= 0)
            {
                sText = sText.Remove(iStart, sSearch.Length);
                sText = sText.Insert(iStart, sReplace);
                if (!bReplaceAll)
                {
                    break;
                }
                
                iStart = IndexOfString(sText, sSearch, iStart + sReplace.Length, CultureInfo.CurrentCulture);
            }
            return sText;
        }

        public static string StrReplaceNoCase(string sText, string sSearch, string sReplace)
        {
            return StrReplaceNoCase(sText, sSearch, sReplace, true);
        }

        /// <summary>
        /// Only a backslash counts as an existing trailing separator. Null or empty input gives ""
        /// rather than a lone separator.
        /// </summary>
        public static string AddPathSlash(string sPath)
        {
            if (string.IsNullOrEmpty(sPath))
            {
                return "";
            }

            if (StrRight(sPath, 1) != "\\")
            {
                return sPath + "\\";
            }
            else
            {
                return sPath;
            }
        }

        /// <summary>
        /// The last separator of either kind is kept, so "C:\dir\file.txt" gives "C:\dir\". A bare
        /// name with no separator gives "".
        /// </summary>
        public static string GetFilePath(string sFileName)
        {
            if (string.IsNullOrEmpty(sFileName))
            {
                return "";
            }

            int iLoc = sFileName.LastIndexOfAny(new char[] { '\\', '/' });
            if (iLoc < 0)
            {
                return "";
            }
            return StrLeft(sFileName, iLoc + 1);
        }
        /// <summary>
        /// Returns the part after the last '\' or '/', or the whole input when there is none.
        /// </summary>
        public static string GetFileName(string sFileName)
        {
            if (string.IsNullOrEmpty(sFileName))
            {
                return "";
            }

            int iLoc = sFileName.LastIndexOfAny(new char[] { '\\', '/' });
            if (iLoc < 0)
            {
                return sFileName;
            }
            return StrMid(sFileName, iLoc + 1);
        }   
        /// <summary>
        /// The extension is taken from the file name only, so a dot in a folder name is ignored.
        /// "C:\v1.2\readme" gives "". The result has no leading dot.
        /// </summary>
        public static string GetFileExt(string sFileName)
        {
            if (string.IsNullOrEmpty(sFileName))
            {
                return "";
            }

            sFileName = GetFileName(sFileName);
            int iLoc = sFileName.LastIndexOf('.');
            if (iLoc < 0)
            {
                return "";
            }
            return StrMid(sFileName, iLoc + 1);
        }
        /// <summary>
        /// Removes the extension and its dot from the file name. For "C:\a\b.txt" the file is
        /// "b.txt" and the extension is "txt", so the length is 5 - 3 - 1 = 1 and the result is
        /// "b". For "file." the extension is empty, so the length is 5 - 0 - 1 = 4 and the result
        /// is "file".
        /// </summary>
        public static string GetFileTitle(string sFileName)
        {
            string sFile = GetFileName(sFileName);
            string sExt = GetFileExt(sFileName);
            int i = sFile.Length - sExt.Length - 1;
            if (i < 0)
            {
                i = sFile.Length;
            }
            return sFile.Substring(0, i);
        }
        /// <summary>
        /// A leading dot on the new extension is dropped so that the dot is not doubled. Names
        /// without a dot get "." plus the new extension appended. Otherwise the old extension is
        /// cut off after its dot, so "report.htm" with "html" gives "report.html" and "report."
        /// with "txt" gives "report.txt".
        /// </summary>
        public static string ReplaceFileExt(string sFileName, string sNewExt)
        {
            if (sNewExt.StartsWith("."))
            {
                sNewExt = sNewExt.Substring(1);
            }

            string sExt = GetFileExt(sFileName);
            if (GetFileName(sFileName).IndexOf('.') < 0)
            {
                return sFileName + "." + sNewExt;
            }
            int iLength = sFileName.Length - sExt.Length;
            if (iLength < 0)
            {
                iLength = sFileName.Length;
            }
            return sFileName.Substring(0, iLength) + sNewExt;
        }

        /// <summary>
        /// Keeps the background hue but caps saturation at 10%, giving a near-gray color. The
        /// luminance is moved away from the background's luminance by fDifference, and the result
        /// is clamped to the range 0 to 1. A white background has luminance 1, so it drops to 0.65
        /// and gives gray 165, from 0.65 × 255 = 165.75 truncated. A black background rises to 0.35
        /// and gives 89.
        /// </summary>
        public static Color GetLumDiffGrayTextColor(Color clBackColor, float fDifference)
        {
            // Gray Text
            float fHue = 0, fSaturation = 0, fLuminance = 0;
            RGBToHSL(clBackColor, ref fHue, ref fSaturation, ref fLuminance);

            // allow maximum 10% saturation
            if (fSaturation > 0.1f)
            {
                fSaturation = 0.1f;
            }

            if (fLuminance < 0.5f)
            {
                fLuminance += fDifference;

                // don't overflow luminance
                if (fLuminance > 1.0f)
                {
                    fLuminance = 1.0f;
                }

                return HSLToRGB(fHue, fSaturation, fLuminance);
            }
            else
            {
                fLuminance -= fDifference;

                // don't underflow luminance
                if (fLuminance < 0f)
                {
                    fLuminance = 0f;
                }

                return HSLToRGB(fHue, fSaturation, fLuminance);
            }
        }

        /// <summary>
        /// Uses a default luminance difference of 0.35.
        /// </summary>
        public static Color GetLumDiffGrayTextColor(Color clBackColor)
        {
            return GetLumDiffGrayTextColor(clBackColor, 0.35f);
        }

        /// <summary>
        /// Outputs hue in degrees from 0 up to 360, and saturation and luminance from 0 to 1. Pure
        /// red (255, 0, 0) has Max 255, Min 0 and Delta 255. Luminance is 255 / 510 = 0.5 and
        /// saturation is 255 / 255 = 1. With rG = rB = 1, the hue is 60 × (6 + 1 - 1) = 360, which
        /// is then mapped to 0.
        /// </summary>
        public static void RGBToHSL(Color inColor, ref float Hue, ref float Saturation, ref float Luminance)
        {
            float Delta;
            float Max;
            float Min;
            float R, G, B;

            R = inColor.R;
            G = inColor.G;
            B = inColor.B;
            Min = R;
            if (G < Min)
            {
                Min = G;
            }
            if (B < Min)
            {
                Min = B;
            }
            Max = R;
            if (G > Max)
            {
                Max = G;
            }
            if (B > Max)
            {
                Max = B;
            }
            Delta = Max - Min;
            Luminance = (Max + Min) / (2.0f * 255.0f);
            Saturation = 0;
            Hue = 0;

            // Equal channels mean a gray with no hue. Returning here also avoids dividing by a
            // zero Delta below.
            if (Max == Min)
            {
                Saturation = 0;
                Hue = 0;
                return;
            }

            float rR, rG, rB;
            rR = (Max - R) / (Delta);
            rG = (Max - G) / (Delta);
            rB = (Max - B) / (Delta);
            if (Luminance <= 0.5f)
            {
                Saturation = Delta / (Max + Min);
            }
            else
            {
                Saturation = Delta / (2.0f * 255.0f - (Max + Min));
            }

            // These checks are not exclusive: when two channels share the maximum, the later
            // branch wins. For yellow (255, 255, 0), the red branch first gives 420, then the
            // green branch sets 60 × (2 + 0 - 1) = 60.
            if (R == Max)
            {
                Hue = 60.0f * (6.0f + rB - rG);
            }
            if (G == Max)
            {
                Hue = 60.0f * (2.0f + rR - rB);
            }
            if (B == Max)
            {
                Hue = 60.0f * (4.0f + rG - rR);
            }
            if (Hue > 360)
            {
                Hue = Hue - 360;
            }
            if (Hue == 360)
            {
                Hue = 0;
            }
        }

        /// <summary>
        /// With zero saturation, all three channels equal the luminance scaled to 255 and
        /// truncated, so 0.5 gives 127. Otherwise rm1 and rm2 are the lower and upper channel
        /// levels, and each channel samples them at hue offsets of +120, 0 and -120 degrees.
        /// </summary>
        public static Color HSLToRGB(float Hue, float Saturation, float Luminance)
        {
            int r = (int)(Luminance * 255.0f);
            int g = (int)(Luminance * 255.0f);
            int b = (int)(Luminance * 255.0f);
            if (Saturation != 0)
            {
                float rm1, rm2;
                if (Luminance <= 0.5f)
                {
                    rm2 = Luminance + Luminance * Saturation;
                }
                else
                {
                    rm2 = Luminance + Saturation - Luminance * Saturation;
                }
                rm1 = 2.0f * Luminance - rm2;
                r = Fnc.ToRGB1(rm1, rm2, Hue + 120.0f);
                g = Fnc.ToRGB1(rm1, rm2, Hue);
                b = Fnc.ToRGB1(rm1, rm2, Hue - 120.0f);
            }
            return Color.FromArgb(r, g, b);
        }

        /// <summary>
        /// Wraps the hue at most once into the 0 to 360 range. The output ramps up from rm1 below
        /// 60 degrees, holds at rm2 up to 180, and ramps back down up to 240. From 240 degrees on
        /// it stays at rm1. The final 0 to 1 level is scaled to a byte by truncation.
        /// </summary>
        private static byte ToRGB1(float rm1, float rm2, float rh)
        {
            if (rh > 360.0f)
            {
                rh -= 360.0f;
            }
            else if (rh < 0.0f)
            {
                rh += 360.0f;
            }

            if (rh < 60.0f)
            {
                rm1 = rm1 + (rm2 - rm1) * rh / 60.0f;
            }
            else if (rh < 180.0f)
            {
                rm1 = rm2;
            }
            else if (rh < 240.0f)
            {
                rm1 = rm1 + (rm2 - rm1) * (240.0f - rh) / 60.0f;
            }

            return (byte)(rm1 * 255);
        }
    }
}
