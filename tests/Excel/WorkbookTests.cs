/*
 * Exercises the two spreadsheet writers and the reader that loads their output back. Small helpers
 * build rows, sheets and books in memory. The DxExcelFileAsync tests write a book and then check
 * one of three things: what DxExcelRead reads back, the raw CSV text, or the progress and
 * cancellation behaviour. The last test covers ExcelFile.WriteMultipleExcelFile, which splits a
 * book into one file per sheet, and opens the result with EPPlus to check cell text and formats.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Calvirix.Hipaa.App.Def;
using Calvirix.Hipaa.App.DxExcel;
using OfficeOpenXml;
using Xunit;

namespace Calvirix.Tests.Excel
{
    public class WorkbookTests
    {
        static string TempFile(string name)
        {
            // Each call makes its own GUID-named folder, so tests running in parallel or repeated
            // runs never reuse a path; only the folder is created, not the file.
            string dir = Path.Combine(Path.GetTempPath(), "xl-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return Path.Combine(dir, name);
        }

        static ObjectRow Row(params object[] cells)
        {
            var row = new ObjectRow();
            row.AddRange(cells);
            return row;
        }

        static HipaaBook Book(params HipaaSheet[] sheets)
        {
            var book = new HipaaBook();
            book.WorkSheets.AddRange(sheets);
            return book;
        }

        static HipaaSheet Sheet(string name, HipaaTable table)
        {
            return new HipaaSheet { Name = name, Tables = { table } };
        }

        [Fact]
        public void XlsxWrittenByTheWriterReadsBackWithSheetsTitlesAndValues()
        {
            // Columns is null here, so the headers come from ColFormats: Title where one is set,
            // Name otherwise, which gives "Date of Service" for the second column.
            var typed = new HipaaTable(null, new List<ObjectRow> { Row("C1", new DateTime(2019, 12, 1), 12.5m, 3), Row("C2", new DateTime(2020, 1, 2), 7m, 10) })
            {
                Columns = null,
                ColFormats = new List<ObjectColumn>
                {
                    new ObjectColumn { Name = "Claim", ColumnType = ObjectType.String },
                    new ObjectColumn { Name = "Service Date", Title = "Date of Service", ColumnType = ObjectType.Date },
                    new ObjectColumn { Name = "Paid", ColumnType = ObjectType.Money },
                    new ObjectColumn { Name = "Units", ColumnType = ObjectType.Integer },
                }
            };
            // The second row is put in group 1, and the reader is still expected to return it with
            // the same values as an ungrouped row.
            typed.Rows[1].Group = 1;
            // "A,1" holds a comma, so the xlsx round trip must keep it as a single cell.
            var plain = new HipaaTable(new List<string> { "Code", "When" }, new List<ObjectRow> { Row("A,1", new DateTime(2021, 3, 4)) });
            string file = TempFile("book.xlsx");

            new DxExcelFileAsync().WriteAsync(Book(Sheet("Claims", typed), Sheet("Notes", plain)), file, ExcelOutputFormat.Xlsx);
            HipaaBook back = DxExcelRead.ReadHipaaBook(file);

            // The typed table has no Title set, yet its read-back title equals its sheet name.
            Assert.Equal(new[] { "Claims", "Notes" }, back.WorkSheets.Select(s => s.Name));
            HipaaTable claims = back.WorkSheets[0].Tables[0];
            Assert.Equal("Claims", claims.Title);
            Assert.Equal(new[] { "Claim", "Date of Service", "Paid", "Units" }, claims.Columns);
            // Values come back as text: dates as MM/dd/yyyy, 12.5m as "12.5", 7m as "7" with no
            // decimals.
            Assert.Equal(new object[] { "C1", "12/01/2019", "12.5", "3" }, claims.Rows[0].Cells);
            Assert.Equal(new object[] { "C2", "01/02/2020", "7", "10" }, claims.Rows[1].Cells);
            HipaaTable notes = back.WorkSheets[1].Tables[0];
            Assert.Equal(new[] { "Code", "When" }, notes.Columns);
            Assert.Equal(new object[] { "A,1", "03/04/2021" }, Assert.Single(notes.Rows).Cells);
        }

        [Fact]
        public void CsvHonoursSeparatorAndTrailingNewline()
        {
            // The cell "x;y" checks quoting: it contains no comma, so it stays bare with the
            // default delimiter, but it must be quoted once ';' is the separator.
            var table = new HipaaTable(new List<string> { "a", "b" }, new List<ObjectRow> { Row("x;y", 1.5m) }) { Title = "T" };
            var book = Book(Sheet("S", table));
            string plainFile = TempFile("plain.csv"), optionFile = TempFile("option.csv");

            new DxExcelFileAsync().WriteAsync(book, plainFile, ExcelOutputFormat.CSV);
            new DxExcelFileAsync().WriteAsync(book, optionFile, new XlateParameter { OutputFormat = ExcelOutputFormat.CSV, CsvDelimiter = ';', CsvAddNL2EOF = true });

            // Both files have the title line, then the header, then the data, each ending in CRLF;
            // CsvAddNL2EOF adds one more CRLF at the end.
            Assert.Equal("T\r\na,b\r\nx;y,1.5\r\n", File.ReadAllText(plainFile));
            Assert.Equal("T\r\na;b\r\n\"x;y\";1.5\r\n\r\n", File.ReadAllText(optionFile));
        }

        /// <summary>
        /// Keeps every reported value so the test can look at the last one.
        /// </summary>
        class Reports : IProgress<int>
        {
            public readonly List<int> Values = new List<int>();
            public void Report(int value) { Values.Add(value); }
        }

        [Fact]
        public void ProgressReachesHundredForALargeTableAfterASmallOne()
        {
            var small = new HipaaTable(new List<string> { "n" }, new List<ObjectRow> { Row(1) });
            // After a one-row sheet, the 300-row sheet must still bring the final report to
            // exactly 100.
            var large = new HipaaTable(new List<string> { "n" }, Enumerable.Range(0, 300).Select(i => Row(i)).ToList());
            var progress = new Reports();

            new DxExcelFileAsync(progress).WriteAsync(Book(Sheet("Small", small), Sheet("Large", large)), TempFile("p.xlsx"), ExcelOutputFormat.Xlsx);

            Assert.Equal(100, progress.Values.Last());
        }

        [Fact]
        public void CancelledTokenWithoutProgressStopsTheExport()
        {
            var table = new HipaaTable(new List<string> { "n" }, Enumerable.Range(0, 300).Select(i => Row(i)).ToList());
            // Uses the same rows, but typed through ColFormats, so that cancellation is checked
            // for both the plain-column table and the formatted table.
            var formatted = new HipaaTable(0, 0, "") { ColFormats = new List<ObjectColumn> { new ObjectColumn { Name = "n", ColumnType = ObjectType.Int, WidthInChars = 5 } }, Rows = table.Rows };
            // The token is already cancelled and no progress sink is given, so each export must
            // throw OperationCanceledException.
            var writer = new DxExcelFileAsync(null, new System.Threading.CancellationToken(true));

            foreach (var t in new[] { table, formatted })
                Assert.Throws<OperationCanceledException>(() => writer.WriteAsync(Book(Sheet("Rows", t)), TempFile("c.xlsx"), ExcelOutputFormat.Xlsx));
        }

        [Fact]
        public void EPPlusWriterWritesEachSheetToANumberedFileWithDateAndMoneyColumns()
        {
            HipaaSheet PaymentSheet(string name)
            {
                var table = new HipaaTable(3, 2, "Payments") { Columns = new List<string> { "Payee", "Date", "Amount" } };
                table.Rows.Add(Row("Acme", new DateTime(2019, 12, 1), 12.5m));
                return Sheet(name, table);
            }
            string file = TempFile("out.xlsx");

            // One file is written per sheet, in the target's folder, named as the base name plus "
            // -- n" and the original extension.
            List<string> files = Calvirix.Hipaa.App.Excel.ExcelFile.WriteMultipleExcelFile(Book(PaymentSheet("One"), PaymentSheet("Two")), file);

            string dir = Path.GetDirectoryName(file);
            Assert.Equal(new[] { Path.Combine(dir, "out -- 1.xlsx"), Path.Combine(dir, "out -- 2.xlsx") }, files);
            // In the second file the worksheet carries the sheet name; the header is found at row
            // 4, column 2 and the data row at row 5, with the date shown as MM/dd/yyyy and the
            // amount in currency format.
            using (var package = new ExcelPackage(new FileInfo(files[1])))
            {
                ExcelWorksheet ws = package.Workbook.Worksheets["Two"];
                Assert.Equal("Payee", ws.Cells[4, 2].Text);
                Assert.Equal("12/01/2019", ws.Cells[5, 3].Text);
                Assert.Equal("$12.50", ws.Cells[5, 4].Text);
            }
        }
    }
}
