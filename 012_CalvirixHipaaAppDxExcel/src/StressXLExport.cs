/*
 * Writes Xlsx files through the DevExpress streaming exporter, where each document, sheet, column,
 * row and cell is created in turn and written out when disposed. CreateLargeExportXL fills a
 * MaxRow by MaxCol grid of text cells as a load test. CreateDemo builds a small formatted sales
 * table with a header, eight data rows, an autofilter and a subtotal row, then opens the file.
 * Both methods overwrite the target file, because the stream uses FileMode.Create.
 */
using DevExpress.Export;
using DevExpress.Export.Xl;
using System.Diagnostics;
using System.Drawing;
using System.IO;

namespace Calvirix.Hipaa.App.DxExcel
{
    public static class StressXLExport
    {
        /// <summary>
        /// A MaxRow or MaxCol of zero still produces a file, with an empty sheet named "Sales
        /// report".
        /// </summary>
        public static void CreateLargeExportXL(string file, int MaxRow, int MaxCol)
        {
            IXlExporter exporter = XlExport.CreateExporter(XlDocumentFormat.Xlsx);
            using (FileStream stream = new FileStream(file, FileMode.Create, FileAccess.ReadWrite))
            {
                using (IXlDocument document = exporter.CreateDocument(stream))
                {
                    using (IXlSheet sheet = document.CreateSheet())
                    {
                        sheet.Name = "Sales report";
                        // Column widths are defined before the first row is created, following the
                        // sheet's top-to-bottom write order.
                        for (int j = 0; j < MaxCol; j++)
                            using (IXlColumn column = sheet.CreateColumn())
                            {
                                column.WidthInPixels = 100;
                            }

                        for (int i = 0; i < MaxRow; i++)
                        {
                            using (IXlRow row = sheet.CreateRow())
                            {
                                for (int j = 0; j < MaxCol; j++)
                                    using (IXlCell cell = row.CreateCell())
                                    {
                                        // The text puts the column before the row, so row 2,
                                        // column 5 reads "Hello World: 5, 2". This is the reverse
                                        // of the order used by the workbook-based stress
                                        // generator.
                                        cell.Value = "Hello World: " + j.ToString() + ", " + i.ToString(); ;
                                    }
                            }
                        }

                    }
                }
            }
        }

        public static void CreateDemo()
        {
            IXlExporter exporter = XlExport.CreateExporter(XlDocumentFormat.Xlsx);
            // Output always goes to this fixed path on drive D, which Process.Start later opens.
            string file = @"d:\DevExpress XL Test.xlsx";
            using (FileStream stream = new FileStream(file, FileMode.Create, FileAccess.ReadWrite))
            {
                using (IXlDocument document = exporter.CreateDocument(stream))
                {
                    using (IXlSheet sheet = document.CreateSheet())
                    {
                        sheet.Name = "Sales report";
                        using (IXlColumn column = sheet.CreateColumn())
                        {
                            column.WidthInPixels = 100;
                        }
                        using (IXlColumn column = sheet.CreateColumn())
                        {
                            column.WidthInPixels = 250;
                        }
                        using (IXlColumn column = sheet.CreateColumn())
                        {
                            column.WidthInPixels = 100;
                            // Only the third column, which holds the sales figures, gets this
                            // number format; the first two columns get only a width.
                            column.Formatting = new XlCellFormatting();
                            column.Formatting.NumberFormat = @"_([$$-409]* #,##0.00_);_([$$-409]* \(#,##0.00\);_([$$-409]* ""-""??_);_(@_)";
                        }

                        XlCellFormatting dataFormatting = new XlCellFormatting();
                        dataFormatting.Font = new XlFont();
                        dataFormatting.Font.Name = "Century Gothic";
                        dataFormatting.Font.SchemeStyle = XlFontSchemeStyles.None;

                        XlCellFormatting headerFormatting = new XlCellFormatting();
                        // The header formatting starts as a copy of the data formatting, so both
                        // use Century Gothic, and then adds bold text, a theme font colour and a
                        // theme fill.
                        headerFormatting.CopyFrom(dataFormatting);
                        headerFormatting.Font.Bold = true;
                        headerFormatting.Font.Color = XlColor.FromTheme(XlThemeColor.Dark1, 0d);
                        headerFormatting.Fill = XlFill.SolidFill(XlColor.FromTheme(XlThemeColor.Accent2, 0d));

                        using (IXlRow row = sheet.CreateRow())
                        {
                            using (IXlCell cell = row.CreateCell())
                            {
                                cell.Value = "Region";
                                cell.ApplyFormatting(headerFormatting);
                            }
                            using (IXlCell cell = row.CreateCell())
                            {
                                cell.Value = "Product";
                                cell.ApplyFormatting(headerFormatting);
                            }
                            using (IXlCell cell = row.CreateCell())
                            {
                                cell.Value = "Sales";
                                cell.ApplyFormatting(headerFormatting);
                            }
                        }
                        // data rows
                        string[] items = new string[] {
                        "Camembert Pierrot",
                        "Gorgonzola Telino",
                        "Mascarpone Fabioli",
                        "Mozzarella di Giovanni"
                    };
                        int[] values = new int[] { 6750, 4500, 3550, 4250, 5500, 6250, 5325, 4235 };
                        // Eight rows with indices 0 to 7 land in sheet rows 1 to 8, below the
                        // header. Indices 0 to 3 are East and 4 to 7 are West, and i % 4 repeats
                        // the four products for each region. For example, i = 5 gives West,
                        // Gorgonzola Telino, 6250.
                        for (int i = 0; i < 8; i++)
                        {
                            using (IXlRow row = sheet.CreateRow())
                            {
                                using (IXlCell cell = row.CreateCell())
                                {
                                    cell.Value = i < 4 ? "East" : "West";
                                    cell.ApplyFormatting(dataFormatting);
                                }
                                using (IXlCell cell = row.CreateCell())
                                {
                                    cell.Value = items[i % 4];
                                    cell.ApplyFormatting(dataFormatting);
                                }
                                using (IXlCell cell = row.CreateCell())
                                {
                                    cell.Value = values[i];
                                    cell.ApplyFormatting(dataFormatting);
                                }
                            }
                        }
                        // totals
                        sheet.AutoFilterRange = sheet.DataRange;

                        XlCellFormatting totalFormatting = new XlCellFormatting();
                        totalFormatting.CopyFrom(dataFormatting);
                        totalFormatting.Font.Bold = true;
                        totalFormatting.Fill = XlFill.SolidFill(XlColor.FromTheme(XlThemeColor.Accent5, 0.6));
                        using (IXlRow row = sheet.CreateRow())
                        {
                            using (IXlCell cell = row.CreateCell())
                            {
                                cell.ApplyFormatting(totalFormatting);
                            }
                            using (IXlCell cell = row.CreateCell())
                            {
                                cell.Value = "Total amount";
                                cell.ApplyFormatting(totalFormatting);
                                // A second formatting call right-aligns the label on top of the
                                // total formatting.
                                cell.ApplyFormatting(XlCellAlignment.FromHV(XlHorizontalAlignment.Right, XlVerticalAlignment.Bottom));
                            }
                            using (IXlCell cell = row.CreateCell())
                            {
                                // FromLTRB(2, 1, 2, 8) is the zero-based third column across rows
                                // 1 to 8, which is exactly the eight Sales values, summed by a
                                // SUBTOTAL formula. These bounds must change if the number of data
                                // rows changes.
                                cell.SetFormula(XlFunc.Subtotal(XlCellRange.FromLTRB(2, 1, 2, 8), XlSummary.Sum, true));
                                cell.ApplyFormatting(totalFormatting);
                            }
                        }
                    }
                }
            }
            // open document
            Process.Start(file);
        }
    }
}
