/*
 * Writes tabular data into .xlsx workbooks through EPPlus, along two independent paths. ExcelFile
 * takes a HipaaBook and lays out every sheet's tables at their own positions, each with a merged
 * title, a shaded header, number formats and a "NO DATA" marker when empty; it can also split a
 * multi-sheet book into one file per sheet. ExportExcel writes one list of rows as a single sheet
 * that starts at cell A1, and can paint extra fill rectangles over it. Both paths infer each
 * column's CellFormat from the runtime types of the cell values, then use that format to choose
 * Excel number formats.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using OfficeOpenXml;
using ExcelStyle = OfficeOpenXml.Style;
using System.Drawing;
using Calvirix.Hipaa.App.Def;
using Calvirix.Util;

namespace Calvirix.Hipaa.App.Excel
{
    class Definition
    {
    }
    /// <summary>
    /// Pairs a header text with the CellFormat inferred for that column; both writers build these
    /// before formatting the header and data cells.
    /// </summary>
    public class ExlColumn
    {
        public string  Name { get; set; }
        public CellFormat Format { get; set; }
        public ExlColumn(string n, CellFormat f)
        {
            Name = n;
            Format = f;
        }
    }
    /// <summary>
    /// Every member is static, so no state is shared between calls; each Write builds, saves and
    /// disposes its own package.
    /// </summary>
    public class ExcelFile
    {
        /// <summary>
        /// Returns the paths actually written, in sheet order, so callers can find the files. With
        /// zero sheets nothing is written and the list is empty.
        /// </summary>
        public static List<string> WriteMultipleExcelFile (HipaaBook book, string OutputExcelFile)
        {
            List<string> outList = new List<string>();

            if (book.WorkSheets.Count > 0)
            {
                // A single-sheet book keeps the requested path unchanged, and only multi-sheet
                // books get per-index names.
                if (book.WorkSheets.Count == 1)
                {
                    Write(book, OutputExcelFile);
                    outList.Add(OutputExcelFile);
                }
                else
                {
                    // The index is 1-based for the file name and shifted by one for the list. For
                    // example, three sheets give NthFileName(path, 1..3), and each of those files
                    // holds one worksheet.
                    for (int i = 1; i <= book.WorkSheets.Count; i++)
                    {
                        String fileName = DiskIO.NthFileName(OutputExcelFile, i);
                        // Each split file gets a fresh book whose title and company come from this
                        // constructor, not from the source book, so its document properties differ
                        // from the original.
                        HipaaBook wb = new HipaaBook(fileName, "835 output", "");
                        wb.WorkSheets.Add(book.WorkSheets[i - 1]);
                        Write(wb, fileName);
                        outList.Add(fileName);
                    }
                }
            }

            return outList;
        
        }
        /// <summary>
        /// Produces a complete workbook: each sheet in book order, then document properties, then
        /// one save.
        /// </summary>
        public static void Write (HipaaBook book, string OutputExcelFile)
        {
            // When given an existing file, ExcelPackage opens and edits it. Deleting the file
            // first means the workbook always starts empty and re-adding a sheet name cannot
            // clash.
            if (File.Exists(OutputExcelFile))
            {
                File.Delete(OutputExcelFile);
            }
            FileInfo newFile = new FileInfo(OutputExcelFile);
            
            using (ExcelPackage package = new ExcelPackage(newFile))
            {
                for (int i = 0; i < book.WorkSheets.Count; i++)
                {
                    writeWorkSheet(package, book.WorkSheets[i]);
                }
                // The properties are set after the sheets and before Save, which is the only point
                // where the package is written to disk.
                setPackageProperties(package, book);
                package.Save();
            }
        }
        /// <summary>
        /// Each table is placed at its own FirstRow and FirstColumn, and takes three kinds of row:
        /// a title row, a header row below it, and then the data. For example, FirstRow 5,
        /// FirstColumn 2, three columns and four rows give a title in B5:D5, a header in B6:D6 and
        /// data in rows 7 to 10.
        /// </summary>
        private static void writeWorkSheet (ExcelPackage package, HipaaSheet ws835)
        {
            ExcelWorksheet ws = package.Workbook.Worksheets.Add(ws835.Name);
            // The sheet title always merges 20 columns from A1, so it spans A1:T1 whatever the
            // tables' widths are.
            formatWorkSheetTitle(ws, 1, 1, ws835.Title, 20);
            foreach (HipaaTable table in ws835.Tables)
            {
                // The column count comes from the table's column names, not from the row cells.
                // Every merge and formatting width uses this count.
                List<ExlColumn> columns = CreateColumnDef(table.Columns, table.Rows);
                formatTitle(ws, table.FirstRow, table.FirstColumn, table.Title, columns.Count);
                formatHeader(ws, table.FirstRow + 1, table.FirstColumn, columns);

                int ndx = table.FirstRow + 2;
                int dataRows = table.Rows.Count;
                int dataColumns = columns.Count;
                // An empty table gets a marker in the first data row, and no number formats are
                // applied.
                if (table.Rows.Count == 0)
                {
                    ws.Cells[(table.FirstRow + 2), table.FirstColumn].Value = "NO DATA";
                }
                else
                {
                    // Formats are applied before the values are written, using the count of rows
                    // that are about to be filled.
                    formatDataRows(ws, ndx, table.FirstColumn, dataRows, columns);
                    foreach (ObjectRow row in table.Rows)
                    {
                        int col = table.FirstColumn;
                        for (int j = 0; j < row.Cells.Count; j++)
                        {
                            ws.Cells[ndx, col++].Value = row.Cells[j];
                        }
                        ndx++;
                    }
                }

                // The right alignment covers the header and data rows but not the title. When a
                // table has no rows, dataRows is 0, so only the header row is aligned.
                ws.Cells[(table.FirstRow + 1), table.FirstColumn, table.FirstRow + 1 + dataRows, table.FirstColumn + dataColumns - 1].Style.HorizontalAlignment = ExcelStyle.ExcelHorizontalAlignment.Right;
            }
            // The used range spans all tables, so one auto-fit sizes every column to the widest
            // content in any table.
            ws.Cells[ws.Dimension.Address].AutoFitColumns();
        }
        /// <summary>
        /// A column's format comes from the first row whose cell at that index is non-null. For
        /// example, values null, 3.5m and "x" give Money, and the later string is ignored. If every
        /// value is null or missing, the column stays None. Any type other than the five listed,
        /// such as Int64 or Double, throws.
        /// </summary>
        private static List<ExlColumn> CreateColumnDef(List<string> columnNames, List<ObjectRow> rows)
        {
            List<ExlColumn> outputColumns = new List<ExlColumn>();
            for (int i = 0; i < columnNames.Count; i++)
            {
                CellFormat f = CellFormat.None;
                foreach (ObjectRow row in rows)
                {
                    if (i < row.Cells.Count && row.Cells[i] != null)
                    {
                        Type typ = row.Cells[i].GetType();
                        switch (typ.Name)
                        {
                            case "String":
                            case "string":
                                f = CellFormat.String;
                                break;
                            case "Int32":
                                f = CellFormat.Integer;
                                break;
                            case "Decimal":
                                f = CellFormat.Money;
                                break;
                            case "Single":
                                f = CellFormat.Float;
                                break;
                            case "DateTime":
                                f = CellFormat.Date;
                                break;
                            default:
                                throw new Exception("undefined Excel type for: " + typ.Name);
                        }
                        // This leaves the row loop after the first typed value, so later rows are
                        // never inspected.
                        break;
                    }
                }
                outputColumns.Add(new ExlColumn(columnNames[i], f));
            }
            return outputColumns;
        }
        /// <summary>
        /// The range ends at col + colCount - 1, so colCount is a width. A width of 1 merges only
        /// the single cell.
        /// </summary>
        private static void formatWorkSheetTitle(ExcelWorksheet sheet, int row, int col, string title, int colCount)
        {
            sheet.Cells[row, col].Value = title;
            sheet.Cells[row, col].Style.Font.Bold = true; 
            var titleCells = sheet.Cells[row, col, row, col + colCount - 1];
            titleCells.Merge = true;
            var border = titleCells.Style.Border;
            border.Top.Style = border.Bottom.Style = ExcelStyle.ExcelBorderStyle.Medium;
        }
        /// <summary>
        /// This matches the sheet title apart from the light blue fill, and it spans exactly the
        /// table's column count.
        /// </summary>
        private static void formatTitle(ExcelWorksheet sheet, int row, int col, string title, int colCount) 
        {
            sheet.Cells[row, col].Value = title;
            sheet.Cells[row, col].Style.Font.Bold = true;
            var titleCells = sheet.Cells[row, col, row, col + colCount-1];
            titleCells.Merge = true;
            setBackColor(titleCells, Color.LightBlue);
            var border = titleCells.Style.Border;
            border.Top.Style = border.Bottom.Style = ExcelStyle.ExcelBorderStyle.Medium;
        }
        /// <summary>
        /// Only the top and bottom borders are drawn, which gives one band across the header rather
        /// than a box around each cell.
        /// </summary>
        private static void formatHeader(ExcelWorksheet sheet, int row, int col, List<ExlColumn> columnNames)
        {
            int i;
            for (i = 0; i < columnNames.Count; i++)
            {
                sheet.Cells[row, col + i].Value = columnNames[i].Name;
            }
            var columnHeader = sheet.Cells[row, col, row, col + columnNames.Count - 1];
            setBackColor(columnHeader, Color.LightBlue);
            var border = columnHeader.Style.Border;
            border.Top.Style  = border.Bottom.Style = ExcelStyle.ExcelBorderStyle.Medium;
        }
        /// <summary>
        /// Only Money and Date columns get a number format. String, Integer, Float and None keep
        /// Excel's general format.
        /// </summary>
        private static void formatDataRows (ExcelWorksheet sheet, int firstDataRow, int firstColumn, int rowCount, List<ExlColumn> columns)
        {
            for (int i = 0; i < columns.Count; i++)
            {
                int col = firstColumn + i;
                switch (columns[i].Format)
                {
                    case CellFormat.String :
                        break;
                    case CellFormat.Money :
                        // The four sections handle positive, negative (in red), zero and text
                        // values in that order, so a text value in a money column shows with an
                        // "Error:" prefix.
                        sheet.Cells[firstDataRow, col, firstDataRow + rowCount - 1, col].Style.Numberformat.Format = "$0.00;[Red] $-0.00;0.00;\"Error:\"@";
                        break;
                    case CellFormat.Date :
                        sheet.Cells[firstDataRow, col, firstDataRow + rowCount - 1, col].Style.Numberformat.Format = "MM/dd/yyyy";
                        break;
                    case CellFormat.Integer:
                        break;
                    default :
                        break;
                }
            }
        }
        /// <summary>
        /// The background color only shows once the pattern is Solid, so the pattern is set before
        /// the color.
        /// </summary>
        private static void setBackColor (ExcelRange range, Color color)
        {
            ExcelStyle.ExcelFill fill = range.Style.Fill; 
            fill.PatternType = ExcelStyle.ExcelFillStyle.Solid;
            fill.BackgroundColor.SetColor(color);
        }

        /// <summary>
        /// The book's title fills both Title and Subject, and the book's company fills every
        /// author-like field.
        /// </summary>
        private static void setPackageProperties (ExcelPackage package, HipaaBook book)
        {
            string title = book.Title;
            package.Workbook.Properties.Title = title;
            package.Workbook.Properties.Subject = title;
            package.Workbook.Properties.Author = book.Company;
            package.Workbook.Properties.Comments = title + " by " + book.Company;
            package.Workbook.Properties.Company = book.Company;
            package.Workbook.Properties.LastModifiedBy = book.Company;
            package.Workbook.Properties.Keywords = "HIPAA, 835";
       }


    }
    /// <summary>
    /// None marks a column where no non-null value was seen. Float, Integer and String are tracked
    /// but get no special number format.
    /// </summary>
    public enum CellFormat { None, String, Money, Date, Integer, Float }
    #region Export Excel
    /// <summary>
    /// Describes one rectangle to fill, using 1-based inclusive sheet coordinates from Row1,Col1 to
    /// Row2,Col2, in the color BColor.
    /// </summary>
    public class ExportExcelOption
    {
        public int Row1 { get; set; }
        public int Col1 { get; set; }
        public int Row2 { get; set; }
        public int Col2 { get; set; }
        public Color BColor { get; set; }
    }
    #endregion
    /// <summary>
    /// This is a fixed layout with no positioning from the caller: the title is in row 1, the
    /// header in row 2 and the data from row 3, all starting at column A.
    /// </summary>
    public class ExportExcel
    {
        /// <summary>
        /// Column types are inferred before the old file is deleted, so an unsupported cell type
        /// throws while any existing file is still intact.
        /// </summary>
        public static void Write (string file, string title, List<string> ColumnNames, List<ObjectRow> rows, List<ExportExcelOption> options = null)
        {
            List<ExlColumn> columns = CreateColumnDef(ColumnNames, rows);
            if (File.Exists(file))
            {
                File.Delete(file);
            }
            FileInfo newFile = new FileInfo(file);
            using (ExcelPackage package = new ExcelPackage(newFile))
            {
                ExcelWorksheet ws = package.Workbook.Worksheets.Add(title);
                // The title text adds the output path, for example "Claims : out.xlsx", and it is
                // merged across the data columns.
                formatTitle(ws, 1, 1, columns.Count, title + " : " +file);
                formatHeader(ws, 2, 1, columns);

                // Row 3 is the first data row, directly under the header written to row 2.
                int ndx = 3;
                int dataRows = rows.Count;
                int dataColumns = columns.Count;
                formatDataRows(ws, ndx, dataRows, columns);
                foreach (ObjectRow row in rows)
                {
                    int col = 1;
                    for (int j = 0; j < row.Cells.Count; j++)
                     {
                        ws.Cells[ndx, col++].Value = row.Cells[j];
                    }
                    ndx++;
                }
                // The fit and alignment range starts at row 2. For five rows of four columns it is
                // A2:D7, so the merged title in row 1 is left out.
                ws.Cells[2, 1, 2 + dataRows, dataColumns].AutoFitColumns();
                ws.Cells[2, 1, 2 + dataRows, dataColumns].Style.HorizontalAlignment = ExcelStyle.ExcelHorizontalAlignment.Right;
                // The options are applied last, so their fills override the header's light blue.
                // Their coordinates are absolute: Row1=3, Row2=3, Col1=1, Col2=4 highlights the
                // first data row across four columns.
                if (options != null)
                {
                    foreach (ExportExcelOption option in options)
                    {
                        ws.Cells[option.Row1, option.Col1, option.Row2, option.Col2].Style.Fill.PatternType = ExcelStyle.ExcelFillStyle.Solid;
                        ws.Cells[option.Row1, option.Col1, option.Row2, option.Col2].Style.Fill.BackgroundColor.SetColor(option.BColor);
                    }
	            }
                setPackageProperties(package, title);
                package.Save();
            }
        }


        /// <summary>
        /// This is public, so callers can preview the inferred formats. It follows the same
        /// first-non-null-value rule, and throws for the same unsupported types, as the private
        /// copy in ExcelFile.
        /// </summary>
        public static List<ExlColumn> CreateColumnDef(List<string> columnNames, List<ObjectRow> rows)
        {
            List<ExlColumn> outputColumns = new List<ExlColumn>();
            for (int i = 0; i < columnNames.Count; i++)
            {
                CellFormat f = CellFormat.None;
                foreach (ObjectRow row in rows)
                {
                    if (i < row.Cells.Count && row.Cells[i] != null)
                    {
                        Type typ = row.Cells[i].GetType();
                        switch (typ.Name)
                        {
                            case "String":
                            case "string":
                                f = CellFormat.String;
                                break;
                            case "Int32":
                                f = CellFormat.Integer;
                                break;
                            case "Decimal":
                                f = CellFormat.Money;
                                break;
                            case "Single" :
                                f = CellFormat.Float;
                                break;
                            case "DateTime":
                                f = CellFormat.Date;
                                break;
                            default:
                                throw new Exception("undefined Excel type for: " + typ.Name);
                        }
                        break;
                    }
                }
                outputColumns.Add(new ExlColumn(columnNames[i], f));
            }
            return outputColumns;
        }
        /// <summary>
        /// This version adds no fill or borders; only the header below it is shaded.
        /// </summary>
        private static void formatTitle(ExcelWorksheet sheet, int row, int col, int colCount, string title)
        {
            sheet.Cells[row, col].Value = title;
            sheet.Cells[row, col].Style.Font.Bold = true;
            var titleCells = sheet.Cells[row, col, row, col + colCount - 1];
            titleCells.Merge = true;
        }
        private static void formatHeader(ExcelWorksheet sheet, int row, int col, List<ExlColumn> columnNames)
        {
            int i;
            for (i = 0; i < columnNames.Count; i++)
            {
                sheet.Cells[row, col + i].Value = columnNames[i].Name;
            }
            var columnHeader = sheet.Cells[row, col, row, col + columnNames.Count - 1];
            columnHeader.Style.Fill.PatternType = ExcelStyle.ExcelFillStyle.Solid;
            columnHeader.Style.Fill.BackgroundColor.SetColor(Color.LightBlue);
            // draws a line around a ExcelRange
            var border = columnHeader.Style.Border;
            // Right and Left are set as well as Top and Bottom, unlike the ExcelFile header, which
            // sets only Top and Bottom.
            border.Top.Style = border.Right.Style = border.Bottom.Style = border.Left.Style = ExcelStyle.ExcelBorderStyle.Medium;
        }
        /// <summary>
        /// Columns are numbered from 1 because this layout always starts at column A.
        /// </summary>
        private static void formatDataRows (ExcelWorksheet sheet, int firstDataRow, int rowCount, List<ExlColumn> columns)
        {
            for (int i = 0; i < columns.Count; i++)
            {
                int col = i + 1;
                switch (columns[i].Format)
                {
                    case CellFormat.String :
                        break;
                    case CellFormat.Money :
                        sheet.Cells[firstDataRow, col, firstDataRow + rowCount - 1, col].Style.Numberformat.Format = "$0.00;[Red] $-0.00;0.00;\"Error:\"@";
                        break;
                    case CellFormat.Date :
                        sheet.Cells[firstDataRow, col, firstDataRow + rowCount - 1, col].Style.Numberformat.Format = "MM/dd/yyyy";
                        break;
                    case CellFormat.Integer:
                        break;
                    default :
                        break;
                }
            }
        }

        /// <summary>
        /// Author and Company are fixed strings here, while Comments takes its company text from
        /// _company.
        /// </summary>
        private static void setPackageProperties (ExcelPackage package, string title)
        {
            package.Workbook.Properties.Title = title;
            package.Workbook.Properties.Author = "CALVIRIX Computing";
            package.Workbook.Properties.Comments = title + " by " + _company;
            package.Workbook.Properties.Company = "CALVIRIX Computing Inc.";
       }
       private static string _company = "CALVIRIX Computing, Inc.";

    }
}
