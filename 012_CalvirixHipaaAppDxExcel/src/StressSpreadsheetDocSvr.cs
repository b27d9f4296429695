/*
 * Builds a load test: it fills the first worksheet of a new workbook with MaxRow by MaxCol text
 * cells, each naming its row and then its column, and saves it.
 */
using DevExpress.Spreadsheet;

namespace Calvirix.Hipaa.App.DxExcel
{
    public static class StressSpreadsheetDocSvr
    {
        public static void CreateSpreadSheet(string file, int MaxRow, int MaxCol)
        {
            Workbook wb = new Workbook();

            for (int r = 0; r < MaxRow; r++)
            {
                for (int c = 0; c < MaxCol; c++)
                {
                    wb.Worksheets[0].Cells[r, c].Value = "Hello World " + r.ToString() + ", " + c.ToString();
                }
            }
            wb.SaveDocument(file);
        }
    }
}
