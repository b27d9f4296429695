namespace Calvirix.Hipaa.App.Def
{
    /// <summary>
    /// Conversion options and the subscription flags of each transaction.
    /// </summary>
    public class XlateParameter
    {
        public ExcelOutputFormat OutputFormat { get; set; }
        public char CsvDelimiter { get; set; } = ',';
        public bool CsvAddNL2EOF { get; set; }
        public bool Export835Header { get; set; }
        public bool CombineSTs { get; set; } = true;
        public bool DuplicateRow { get; set; } = true;
        public H834Format H834Rev { get; set; }
        public H835Format H835Rev { get; set; }
        public H837PFormat H837PRev { get; set; }
        public H837IFormat H837IRev { get; set; }
        public H837Format H837Rev { get; set; }
        public bool H834SubLicensed { get; set; }
        public bool H835SubLicensed { get; set; }
        public bool H837PSubLicensed { get; set; }
        public bool H837ISubLicensed { get; set; }
        public bool H271SubLicensed { get; set; }
    }

    /// <summary>
    /// Any format other than CSV and TabText is written as an xlsx workbook.
    /// </summary>
    public enum ExcelOutputFormat
    {
        CSV,
        Xlsx,
        TabText,
        Std,
        Table,
    }

    /// <summary>
    /// Normalized is the R2 layout (the X220 revision), R3 the typed one (X220A1).
    /// </summary>
    public enum H834Format
    {
        V5010_X220,
        V5010_X220A1,
        Normalized = V5010_X220,
        R3 = V5010_X220A1,
        New = V5010_X220A1,
    }

    public enum H835Format
    {
        V5010_X221,
        V5010_X221A1,
        Normalized = V5010_X221,
        R3 = V5010_X221A1,
    }

    public enum H837PFormat
    {
        V5010_X222,
        V5010_X222A1,
        Normalized = V5010_X222,
        R3 = V5010_X222A1,
    }

    public enum H837IFormat
    {
        V5010_X223A2,
        V5010_X223A3,
        Normalized = V5010_X223A2,
        R3 = V5010_X223A3,
    }
}
