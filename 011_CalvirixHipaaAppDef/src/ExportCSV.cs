/*
 * Writes a HipaaBook's worksheets out as CSV text files. Write writes nothing for an empty book,
 * writes a single sheet to the given path, and otherwise gives each sheet its own derived path.
 * writeSheet builds each file in memory, table by table: an optional escaped title, a header row
 * of column names, the data rows, and a separator line when the sheet has several tables.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;

namespace Calvirix.Hipaa.App.Def
{
    public class ExportCSV
    {
        public static void Write(HipaaBook book, string OutputCSVFile, bool IncludeTableTitle = true)
        {
            if (book.WorkSheets.Count == 0)
            {
                return;
            }
            else if (book.WorkSheets.Count == 1)
            {
                writeSheet(book.WorkSheets[0], OutputCSVFile, IncludeTableTitle);
            }
            else
            {
                foreach (HipaaSheet sheet in book.WorkSheets)
                {
                    // For example, "C:\out\report.csv" with sheet "Jan" becomes "C:\out\report -
                    // Jan.csv".
                    string filename = SheetFileName(OutputCSVFile, sheet);
                    writeSheet(sheet, filename, IncludeTableTitle);
                }
            }
        }

        private static void writeSheet(HipaaSheet sheet, string filename, bool IncludeTableTitle = true)
        {
            StringBuilder sb = new StringBuilder();
            foreach (HipaaTable data in sheet.Tables)
            {
                if (IncludeTableTitle)
                {
                    sb.Append(Csv.Escape(data.Title) + System.Environment.NewLine);
                }
                ObjectRow row = new ObjectRow();
                foreach (String column in data.Columns)
                {
                    row.Add(column);
                }
                sb.Append(row.ToCSV());
                foreach (ObjectRow r in data.Rows)
                {
                    sb.Append(r.ToCSV());
                }
                // The separator is appended after every table, the last one included.
                if (sheet.Tables.Count > 1)
                {
                    sb.Append(Csv.Escape("-----") + System.Environment.NewLine);
                }
            }
            // Any existing file at this path is overwritten.
            System.IO.File.WriteAllText(filename, sb.ToString());
        }

        private static string SheetFileName(string csvFile, HipaaSheet sheet)
        {
            string one = Path.GetFileNameWithoutExtension(csvFile);
            one = Path.Combine(Path.GetDirectoryName(csvFile), one);
            one = one + " - " + sheet.Name + ".csv";
            return one;
        }
    }
}
