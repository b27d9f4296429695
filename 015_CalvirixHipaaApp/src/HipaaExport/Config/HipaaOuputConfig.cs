/*
 * Holds the HIPAA export options: the constructor copies them from Settings.Default, and Write
 * saves them back. FromConfig builds the XlateParameter used for translation straight from the
 * stored settings, not from an instance, so edits made on an instance reach it only after Write.
 * The format flag chooses the X12 revision set and decides whether the stored CombineSTs and
 * DuplicateRow values apply.
 */
using Calvirix.Hipaa.App.Def;
using Calvirix.Hipaa.App.HipaaExport.Properties;
using System.Collections.Generic;

namespace Calvirix.Hipaa.App.HipaaExport.Config
{
    public class HipaaOuputConfig
    {
        /// <summary>
        /// The constructor's Read call overwrites these initializers, so the stored settings win.
        /// </summary>
        public bool OutputExcelFile { get; set; } = true;

        public bool UseR2Format { get; set; }

        public bool CombineSTs { get; set; } = true;

        public bool DuplicateRow { get; set; } = true;

        /// <summary>
        /// Stored as an integer character code, which FromConfig casts to char, so 44 becomes ','.
        /// </summary>
        public int CsvDelimiter { get; set; }

        public bool CsvAddNL2EOF { get; set; }

        public bool Export835Header { get; set; }

        public string Title { get; set; }

        public List<ObjectColumn> DefaultColumns { get; set; }
        public List<ObjectColumn> UserColumns { get; set; }


        /// <summary>
        /// Reads the stored setting on each access, not this instance's value.
        /// </summary>
        public static bool TheOutputExcelFile => Settings.Default.OutputExcelFile;

        public static XlateParameter FromConfig()
        {

            XlateParameter resultConfig = new XlateParameter()
            {
                OutputFormat = Settings.Default.OutputExcelFile ? ExcelOutputFormat.Xlsx : ExcelOutputFormat.CSV,

                CsvDelimiter = (char)Settings.Default.CsvDelimiter,
                CsvAddNL2EOF = Settings.Default.CsvAddNL2EOF,
                Export835Header = Settings.Default.H835ExportHeader,

            };

            // Only this branch uses the stored CombineSTs and DuplicateRow; the other branch sets
            // both to true.
            if (Settings.Default.UseR2Format)
            {
                resultConfig.H834Rev = H834Format.V5010_X220;
                resultConfig.H835Rev = H835Format.V5010_X221;
                resultConfig.H837PRev = H837PFormat.V5010_X222;
                resultConfig.H837IRev = H837IFormat.V5010_X223A2;
                resultConfig.CombineSTs = Settings.Default.CombineSTs;
                resultConfig.DuplicateRow = Settings.Default.DuplicateRow;
            }
            else
            {
                // The default branch picks the later revisions, for example X223A3 for 837I
                // instead of X223A2.
                resultConfig.H834Rev = H834Format.V5010_X220A1;
                resultConfig.H835Rev = H835Format.V5010_X221A1;
                resultConfig.H837PRev = H837PFormat.V5010_X222A1;
                resultConfig.H837IRev = H837IFormat.V5010_X223A3;
                resultConfig.CombineSTs = true;
                resultConfig.DuplicateRow = true;
            }

            return resultConfig;
        }

        public HipaaOuputConfig()
        {
            Read();
        }

        //
        // Read and Write of base configuration
        //
        private void Read()
        {
            OutputExcelFile = Settings.Default.OutputExcelFile;
            UseR2Format = Settings.Default.UseR2Format;
            CombineSTs = Settings.Default.CombineSTs;
            DuplicateRow = Settings.Default.DuplicateRow;

            CsvDelimiter = Settings.Default.CsvDelimiter;
            CsvAddNL2EOF = Settings.Default.CsvAddNL2EOF;

            // Maps to the setting named H835ExportHeader.
            Export835Header = Settings.Default.H835ExportHeader;
        }

        public void Write()
        {
            Settings.Default.OutputExcelFile = OutputExcelFile; 
            Settings.Default.UseR2Format = UseR2Format;
            Settings.Default.CombineSTs = CombineSTs;
            Settings.Default.DuplicateRow = DuplicateRow;

            Settings.Default.CsvDelimiter = CsvDelimiter;
            Settings.Default.CsvAddNL2EOF = CsvAddNL2EOF;

            Settings.Default.H835ExportHeader = Export835Header;

            // Without Save, the assigned values stay in memory for this process only.
            Settings.Default.Save();
        }
    }
}
