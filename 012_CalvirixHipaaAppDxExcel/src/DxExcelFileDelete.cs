/*
 * Writes HipaaBook data, or a bare header row, to files through the DevExpress exporter, without
 * progress reporting or cancellation. Create builds an xlsx whose single sheet holds one row of
 * column titles. Write replaces the output file and lays out each HipaaSheet by stacking its
 * tables under 100-pixel columns. Header rows use the white-on-steel-blue style built in the
 * constructor.
 */
using System;
using System.IO;
using System.Collections.Generic;
using DevExpress.Export.Xl;
using DevExpress.Spreadsheet;
using System.Drawing;
using Calvirix.Hipaa.App.Def;

namespace Calvirix.Hipaa.App.DxExcel
{
	public class DxExcelFileDelete : IExcel
	{
		XlCellFormatting _cellFormatting, _headerRowFormatting;

		public DxExcelFileDelete()
		{
			_cellFormatting = new XlCellFormatting();
			_cellFormatting.Font = new XlFont();
			_cellFormatting.Font.Name = "Century Gothic";
			_cellFormatting.Font.SchemeStyle = XlFontSchemeStyles.None;

			_headerRowFormatting = new XlCellFormatting();
			_headerRowFormatting.CopyFrom(_cellFormatting);

			_headerRowFormatting.Font.Bold = true;
			_headerRowFormatting.Font.Color = System.Drawing.Color.White;
			_headerRowFormatting.Fill = XlFill.SolidFill(System.Drawing.Color.SteelBlue);
		}

		/// <summary>
		/// Replaces the file with an xlsx whose only sheet, Sheet1, has one column per title and a
		/// single unstyled row holding the titles in list order.
		/// </summary>
		public void Create(string file, IList<string> Columns)
		{
			if (File.Exists(file))
			{
				File.Delete(file);
			}

			var fileType = XlDocumentFormat.Xlsx;
			IXlExporter exporter = XlExport.CreateExporter(fileType);

			using (FileStream stream = new FileStream(file,
				FileMode.Create, FileAccess.ReadWrite))
			{
				using (IXlDocument document = exporter.CreateDocument(stream))
				{
					// Create a worksheet.
					using (IXlSheet sheet = document.CreateSheet())
					{
						sheet.Name = "Sheet1";

						for (int col = 0; col < Columns.Count; col++)
						{
							using (IXlColumn column = sheet.CreateColumn())
							{
								column.WidthInPixels = -1;
							}
						}

						// Create a row.
						using (IXlRow row = sheet.CreateRow())
						{
							foreach (var title in Columns)
							{
								using (IXlCell cell = row.CreateCell())
								{
									// Add the cell's value.
									cell.Value = title;
								}

							}
						}


					}
				}

			}
		}

		public List<string> WriteMultipleExcelFiles(HipaaBook book, string OutputExcelFile)
		{
			throw new NotImplementedException("WriteMultipleExcelFiles");
		}
		/// <summary>
		/// Only CSV maps to the CSV exporter; every other format, TabText included, produces xlsx
		/// with default exporter options.
		/// </summary>
		public void Write(HipaaBook book, string OutputExcelFile, ExcelOutputFormat format)
		{
			if (File.Exists(OutputExcelFile))
			{
				File.Delete(OutputExcelFile);
			}

			var fileType = format == ExcelOutputFormat.CSV ? XlDocumentFormat.Csv : XlDocumentFormat.Xlsx;
			IXlExporter exporter = XlExport.CreateExporter(fileType);

			using (FileStream stream = new FileStream(OutputExcelFile,
				FileMode.Create, FileAccess.ReadWrite))
			{
				using (IXlDocument document = exporter.CreateDocument(stream))
				{
					for (int i = 0; i < book.WorkSheets.Count; i++)
					{
						WriteWorkSheet(document, book.WorkSheets[i]);
					}
				}
			}
		}

		/// <summary>
		/// Every table needs a non-null Columns list, since both this width scan and WriteTable
		/// read it; the widest table sets how many 100-pixel columns are defined.
		/// </summary>
		void WriteWorkSheet(IXlDocument doc, HipaaSheet ws835)
		{
			int maxWidth = 0;
			foreach (HipaaTable table in ws835.Tables)
			{
				if (table.Columns.Count > maxWidth)
					maxWidth = table.Columns.Count;
			}

			// Create a worksheet.
			using (IXlSheet sheet = doc.CreateSheet())
			{
				// Provide the worksheet with the specified name in the 'Name' property. 
				sheet.Name = ws835.Name;

				// Specify column widths. 
				for (int col = 0; col < maxWidth; col++)
				{
					using (IXlColumn column = sheet.CreateColumn())
					{
						column.WidthInPixels = 100;
					}
				}
				foreach (HipaaTable table in ws835.Tables)
				{
					WriteTable(sheet, table);
				}
			}
		}
		/// <summary>
		/// Always writes a title row, even when Title is null or empty, then the header from
		/// Columns, the data rows and a blank separator row. No row shading or progress reporting
		/// happens here.
		/// </summary>
		void WriteTable(IXlSheet sheet, HipaaTable table)
		{
			using (IXlRow row = sheet.CreateRow())
			{
				row.ApplyFormatting(_headerRowFormatting);
				using (IXlCell cell = row.CreateCell())
				{
					cell.Value = table.Title;
				}
			}
			using (IXlRow row = sheet.CreateRow())
			{
				row.ApplyFormatting(_headerRowFormatting);
				foreach (string s in table.Columns)
				{
					using (IXlCell cell = row.CreateCell())
					{
						cell.Value = s;
					}
				}
			}
			foreach (ObjectRow cols in table.Rows)
			{
				using (IXlRow row = sheet.CreateRow())
				{
					for (int i = 0; i < cols.Cells.Count; i++)
					{
						using (IXlCell cell = row.CreateCell())
						{
							// Dates become MM/dd/yyyy text, and DateTime.MinValue or MaxValue
							// become null.
							if (cols.Cells[i] is DateTime)
							{
								cell.Value = FormatDate((DateTime)cols.Cells[i]);
							}
							else
							{
								cell.Value = XlVariantValue.FromObject(cols.Cells[i]);
							}
						}
					}
				}
			}
			using (IXlRow row = sheet.CreateRow())
			{
			}
		}
		/// <summary>
		/// The two extreme DateTime values give null; other dates give MM/dd/yyyy text.
		/// </summary>
		string FormatDate(DateTime d)
		{
			if (d == DateTime.MinValue || d == DateTime.MaxValue)
				return null;

			return d.ToString("MM/dd/yyyy");
		}
	}
}
