/*
 * Edits the first worksheet of existing spreadsheet files through the DevExpress workbook API.
 * Each method loads the whole workbook, changes one thing on its first sheet and saves the result,
 * either back over the source or to a new Xlsx file.
 */
using System;
using DevExpress.Spreadsheet;

namespace Calvirix.Hipaa.App.DxExcel
{
    public class DxExcelUtil
    {
        /// <summary>
        /// Returns silently if the file is missing. A column past the last used one is left
        /// unformatted, but the workbook is still saved over the same path.
        /// </summary>
        public static void SetFormula4GarveTro(string file, int nCol, string NumberFormat)
        {
            if (System.IO.File.Exists(file) == false)
            {
                return;
            }
            Workbook book = new Workbook();
            book.LoadDocument(file);

            if (book.Worksheets.Count > 0)
            {
                Worksheet sheet = book.Worksheets[0];
                if (sheet.Columns.LastUsedIndex >= nCol)
                {
                    sheet.Columns[nCol].NumberFormat = NumberFormat;
                }
            }

            book.SaveDocument(file);
        }

        public static void ResetSheetColumn(int nCount, string infile, string outfile)
        {
            Workbook book = new Workbook();
            book.LoadDocument(infile);

            if (book.Worksheets.Count > 0)
            {
                Row firstRow = book.Worksheets[0].Rows[0];
                int n = 1;
                // Only the first nCount header cells are checked. Blank cells and cells reading
                // "ignore" in any case or padding get numbered labels, so headers "Ignore", "",
                // "Name" become "ignore 1", "ignore 2", "Name". Whitespace-only text is neither
                // empty nor "ignore", so it is left unchanged.
                for (int i = 0; i < nCount; i++)
                {
                    DevExpress.Spreadsheet.Cell cell = firstRow[i];
                    string text = cell.DisplayText;
                    if (string.IsNullOrEmpty(text))
                    {
                        cell.SetValueFromText(string.Format("ignore {0}", n++));
                    }
                    else if(text.Trim().ToLower() == "ignore")
                    {
                        cell.SetValueFromText(string.Format("ignore {0}", n++));
                    }
                }
            }

            book.SaveDocument(outfile, DocumentFormat.Xlsx);
        }
    }
}
