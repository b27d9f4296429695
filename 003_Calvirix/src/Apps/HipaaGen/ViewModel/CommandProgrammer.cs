/*
 * Static handlers for the Developer menu commands; most only show a message box. InitFileCommand
 * generates an 837 file from a workbook path resolved against the current working directory into
 * the temp folder, and DefaultSvcLine calls ReadEdiControl before opening the SvcLineDefault
 * dialog modally.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using Calvirix.Apps.HipaaGen.Properties;

namespace Calvirix.Apps.HipaaGen.ViewModel
{
    class CommandProgrammer
    {
        public static void ExcelCommand(object param)
        {
            MessageBox.Show("Excel Cmd");
        }

        /// <summary>
        /// Testing purpose only
        /// </summary>
        /// <param name="param"></param>
        public static void InitFileCommand (object param)
        {
            // The ini text and its workbook ship with the app in input/ConfigText; the output goes
            // to the temp folder.
            string sExcelFile = System.IO.Path.Combine("input", "ConfigText", "H837Claims.xlsx");
            string sOut = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "Delete 837 P from Std file.txt");
            // The control number is read but not advanced here, so repeated test runs reuse it.
            int nControl = Settings.Default.ExchangeControlNo;
            MessageBox.Show("837 Generation from Ini file input, click OK to continue...");
            Command837Run.Execute(sExcelFile, sOut, nControl, false, true, true);
            MessageBox.Show("Done. 837 file: " + sOut);
        }

        public static void SqliteCommand (object param)
        {
            MessageBox.Show("Sqlite Cmd");
        }

        public static void AzureCommand (object param)
        {
            MessageBox.Show("Azure Cmd");
        }

        public static void DefaultSvcLine (object param)
        {
            MessageBox.Show("Set service line default value, TBD");
            Sqlite.Class1.ReadEdiControl();
            View.SvcLineDefault dlg = new View.SvcLineDefault();
            dlg.ShowDialog(); 
        }
    }
}
