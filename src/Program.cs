/*
 * Entry point: stores the raw command-line arguments for later option checks, enables visual
 * styles, then runs the main window until it closes.
 */
using System;
using System.Windows.Forms;

namespace ReportStyler
{
    static class Program
    {
        /// <summary>
        /// Der Haupteinstiegspunkt für die Anwendung.
        /// </summary>
        [STAThread]
        static void Main(string[] sCmdLineArgs)
        {
            HlpMain.CmdLineArgs = sCmdLineArgs;
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new formMain());
        }



    }
} // namespace ReportStyler
