/*
 * Holds one cell edit as a row index, a column index and its text value.
 */
using DevExpress.Spreadsheet;
using DevExpress.Export;
using DevExpress.Export.Xl;

namespace Calvirix.Hipaa.App.DxExcel
{
    public class DxExcelUpdateRecord
    {
        public int Row { get; set; }
        public int Column { get; set; }
        public string Value { get; set; }
    }
}
