/*
 * Keeps the program's settings in static fields grouped by nested classes and moves them to and
 * from Settings.xml through XmlAppSettings. Initialize must run first: it works out the program
 * folder, which gives Load and Save their file path and gives Load its stylesheet folders, and it
 * reads the command-line flag that Main stored. Load reads each key with a default and replaces
 * out-of-range values, while Save writes the same keys into a new document. All three report
 * failure by returning false instead of throwing.
 */
using System.IO;
using System.Reflection;
using System.Diagnostics;

namespace ReportStyler
{
    public static class Settings
    {
        #region Methode Initialize

        public static bool Initialize()
        {
            try
            {
                Config.AppExeFile = Assembly.GetExecutingAssembly().Location;
                FileInfo file = new FileInfo(Config.AppExeFile);
                FileVersionInfo version = System.Diagnostics.FileVersionInfo.GetVersionInfo(Config.AppExeFile);

                // Prefers the current directory when the name Fnc.GetFileName derives from the exe
                // path exists there; otherwise it uses the exe's own folder. Both paths end in a
                // backslash, so file names are appended directly.
                if (File.Exists(Directory.GetCurrentDirectory() + @"\" + Fnc.GetFileName(Config.AppExeFile)))
                {
                    Config.AppPath = Directory.GetCurrentDirectory() + @"\";
                }
                else
                {
                    Config.AppPath = file.DirectoryName + @"\";
                }
                
                Config.AppVersion = version.ProductVersion;
                // The user data path equals the program path, so Settings.xml sits beside the
                // program.
                Config.UserDataPath = Config.AppPath;

                // Depends on Main having stored the arguments in HlpMain.CmdLineArgs before this
                // runs.
                CommandLine.OpenOptions = Fnc.OptionExists(HlpMain.CmdLineArgs, "O");
            }
            catch
            {
                // Any exception leaves the Config fields not yet assigned unset and reports false.
                return false;
            }

            return true;
        }

        #endregion

        #region Methode Load

        /// <summary>
        /// Load still returns true when Settings.xml is missing or unreadable, because LoadFromFile
        /// then returns false without throwing. The root node stays null and every getter returns
        /// its default.
        /// </summary>
        public static bool Load()
        {
            try
            {
                XmlAppSettings xmlConfig = new XmlAppSettings();
                xmlConfig.LoadFromFile(Config.UserDataPath + @"Settings.xml");

                // window
                Window.State = xmlConfig.GetValueInt("Window.State", 0);
                // When no position is stored, -1 is used for both Top and Left.
                Window.Top = xmlConfig.GetValueInt("Window.Top", -1);
                Window.Left = xmlConfig.GetValueInt("Window.Left", -1);

                Window.Width = xmlConfig.GetValueInt("Window.Width", 600);
                // Widths below 300 fall back to 600; for example 250 becomes 600, while 300 is
                // kept.
                if (Window.Width < 300) Window.Width = 600;

                // general
                General.Viewer = xmlConfig.GetValueString("General.Viewer", @"""%1""");

                int iPostprocAction = xmlConfig.GetValueInt("General.PostProcessingAction", (int)EPostProcessingAction.StartViewer);
                // Only 0 to 3 match the enum values; for example a stored 7 or -1 becomes
                // StartViewer.
                if (iPostprocAction < 0 || iPostprocAction > 3) iPostprocAction = (int)EPostProcessingAction.StartViewer;
                General.PostProcessingAction = (EPostProcessingAction)iPostprocAction;

                General.PostProcessingActionManual = xmlConfig.GetValueBool("General.PostProcessingActionManual", false);
                General.PostProcessingActionUnknown = xmlConfig.GetValueBool("General.PostProcessingActionUnknown", false);
                General.StylesheetSet = xmlConfig.GetValueString("General.StylesheetSet", "Default");
                // A named set is kept only if its folder exists under AppPath\Stylesheets. For
                // example, "Blue" without Stylesheets\Blue becomes "Default"; "Default" itself is
                // never checked.
                if (General.StylesheetSet != "Default" && !Directory.Exists(Config.AppPath + @"Stylesheets\" + General.StylesheetSet)) General.StylesheetSet = "Default";
                General.ReplaceOriginal = xmlConfig.GetValueBool("General.ReplaceOriginal", false);
                General.AutoClose = xmlConfig.GetValueBool("General.AutoClose", false);

                // format
                Format.Report.BreakUpPath = xmlConfig.GetValueBool("Format.Report.BreakUpPath", false);
                Format.Report.PageBreaks = xmlConfig.GetValueBool("Format.Report.PageBreaks", true);

                

                return true;
            }
            catch
            {
                return false;
            }
        }

        #endregion

        #region Methode Save

        /// <summary>
        /// Starts from an empty document, so the file is rewritten and holds only the keys written
        /// here. Dotted keys become nested elements, so "Window.Top" is stored as
        /// &lt;Window&gt;&lt;Top&gt; under &lt;Settings&gt;. The key names must match the ones Load
        /// reads.
        /// </summary>
        public static bool Save()
        {
            try
            {
                XmlAppSettings xmlConfig = new XmlAppSettings();

                xmlConfig.CreateRootNode("Settings");

                // window
                xmlConfig.SetValue("Window.State", Window.State);
                xmlConfig.SetValue("Window.Top", Window.Top);
                xmlConfig.SetValue("Window.Left", Window.Left);

                xmlConfig.SetValue("Window.Width", Window.Width);

                // general
                xmlConfig.SetValue("General.Viewer", General.Viewer);
                // The enum is stored as its number, and Load checks that it lies in 0 to 3.
                xmlConfig.SetValue("General.PostProcessingAction", (int)General.PostProcessingAction);
                xmlConfig.SetValue("General.PostProcessingActionManual", General.PostProcessingActionManual);
                xmlConfig.SetValue("General.PostProcessingActionUnknown", General.PostProcessingActionUnknown);
                xmlConfig.SetValue("General.StylesheetSet", General.StylesheetSet);
                xmlConfig.SetValue("General.ReplaceOriginal", General.ReplaceOriginal);
                xmlConfig.SetValue("General.AutoClose", General.AutoClose);

                // format
                xmlConfig.SetValue("Format.Report.BreakUpPath", Format.Report.BreakUpPath);
                xmlConfig.SetValue("Format.Report.PageBreaks", Format.Report.PageBreaks);


                // Returns SaveToFile's result, which is false when the file cannot be written.
                return xmlConfig.SaveToFile(Config.UserDataPath + @"Settings.xml");
            }
            catch
            {
                return false;
            }
        }

        #endregion


        #region NESTED TYPE :

        #region NESTED TYPE : EPostProcessingAction

        /// <summary>
        /// Saved files hold these numbers, so changing a value changes the meaning of existing
        /// settings files.
        /// </summary>
        public enum EPostProcessingAction
        {
            Noting = 0,
            Print = 1,
            OpenDefault = 2,
            StartViewer = 3
        }

        #endregion


        #region NESTED CLASS : Window

        /// <summary>
        /// Top and Left are -1 when no saved position exists.
        /// </summary>
        public static class Window
        {
            public static int State;
            public static int Top;
            public static int Left;
            public static int Height;
            public static int Width;
        }

        #endregion

        #region NESTED CLASS : Config

        /// <summary>
        /// Filled by Initialize at run time and never written to Settings.xml.
        /// </summary>
        public static class Config
        {
			public static string AppExeFile;
            public static string AppPath;
            public static string AppVersion;
            public static string UserDataPath;
            public static string Language;
        }

        #endregion

        #region NESTED CLASS : CommandLine

        /// <summary>
        /// Set by Initialize from the command-line arguments; it is not persisted.
        /// </summary>
        public static class CommandLine
        {
            public static bool OpenOptions;
        }

        #endregion

        #region NESTED CLASS : General

        /// <summary>
        /// Persisted under the General.* keys by Load and Save.
        /// </summary>
        public static class General
        {
            public static string Viewer;
            public static EPostProcessingAction PostProcessingAction;
            public static bool PostProcessingActionManual;
            public static bool PostProcessingActionUnknown;
            public static string StylesheetSet;
            public static bool ReplaceOriginal;
            public static bool AutoClose;
        }
        #endregion

        #region NESTED CLASS : Format

        public static class Format
        {
            #region NESTED CLASS : Report

            /// <summary>
            /// Persisted under the Format.Report.* keys.
            /// </summary>
            public static class Report
            {
                public static bool BreakUpPath;
                public static bool PageBreaks;
            }

            #endregion
        }

        #endregion

        #endregion
    }
} // namespace ReportStyler
