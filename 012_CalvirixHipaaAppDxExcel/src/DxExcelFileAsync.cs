/*
 * Writes a HipaaBook to an xlsx or delimited-text file through the DevExpress streaming exporter,
 * one sheet per HipaaSheet, while reporting up to 100 progress steps and honoring a cancellation
 * token. Both WriteAsync overloads replace the output file, open an exporter document on it and
 * hand each sheet to WriteWorkSheet. WriteWorkSheet sends a lone table with column formats to
 * WriteOneTable and every other layout to WriteTable. The progress sink, token and formatting
 * objects set in the constructor are shared by every sheet and table one instance writes. Work
 * runs on the calling thread and returns once the document and stream are disposed.
 */
using System;
using System.IO;
using System.Collections.Generic;
using DevExpress.Export.Xl;
using DevExpress.Spreadsheet;
using System.Drawing;
using Calvirix.Hipaa.App.Def;
using System.Threading;
using DevExpress.XtraExport.Csv;

namespace Calvirix.Hipaa.App.DxExcel
{
	/// <summary>
	/// Holds the progress sink, cancellation token and cell formats used by every write; the header
	/// style is built once in the constructor and reused for every title and header row.
	/// </summary>
	public class DxExcelFileAsync
	{
		IProgress<int> _UiProgrss;
		CancellationToken _CancellationToken;
		/// <summary>
		/// Both arguments are optional: a null sink turns progress off, and the default token can
		/// never be cancelled. The formats are built here because dateFormat and moneyFormat are
		/// instance fields.
		/// </summary>
		public DxExcelFileAsync(IProgress<int> UiProgrss = null, CancellationToken Token = new CancellationToken())
		{
			dateFormat = new XlCellFormatting() { IsDateTimeFormatString = true, NetFormatString = "MM/dd/yyyy"
			, Alignment = new XlCellAlignment() { VerticalAlignment = XlVerticalAlignment.Bottom, HorizontalAlignment = XlHorizontalAlignment.Right }
			};
			moneyFormat = new XlCellFormatting() { Alignment = new XlCellAlignment() { VerticalAlignment = XlVerticalAlignment.Bottom, HorizontalAlignment = XlHorizontalAlignment.Right }
				, NumberFormat = XlNumberFormat.Number2
			};
			_UiProgrss = UiProgrss;
			_CancellationToken = Token;
			_cellFormatting = new XlCellFormatting();
			_cellFormatting.Font = new XlFont();
			_cellFormatting.Font.Name = "Century Gothic";
			_cellFormatting.Font.SchemeStyle = XlFontSchemeStyles.None;

			// Header rows take the base Century Gothic settings, then bold white text on a steel
			// blue fill.
			_headerRowFormatting = new XlCellFormatting();
			_headerRowFormatting.CopyFrom(_cellFormatting);
			_headerRowFormatting.Font.Bold = true;
			_headerRowFormatting.Font.Color = System.Drawing.Color.White;
			_headerRowFormatting.Fill = XlFill.SolidFill(System.Drawing.Color.SteelBlue);

		}

		public List<string> WriteMultipleExcelFiles(HipaaBook book, string OutputExcelFile)
		{
			throw new NotImplementedException("WriteMultipleExcelFiles");
		}

		/// <summary>
		/// Static formats shared by all instances; WriteOneTable gives text columns leftAdjusted
		/// and numeric columns rightAdjusted.
		/// </summary>
		static XlCellFormatting leftAdjusted = new XlCellFormatting()
		{
			Alignment = new XlCellAlignment()
			{
				VerticalAlignment = XlVerticalAlignment.Bottom,
				HorizontalAlignment = XlHorizontalAlignment.Left
			}
		};
		static XlCellFormatting rightAdjusted = new XlCellFormatting()
		{
			Alignment = new XlCellAlignment()
			{
				VerticalAlignment = XlVerticalAlignment.Bottom,
				HorizontalAlignment = XlHorizontalAlignment.Right
			}
		};
		static XlCellFormatting wrapFormat = new XlCellFormatting()
		{
			Alignment = new XlCellAlignment()
			{
				VerticalAlignment = XlVerticalAlignment.Bottom,
				HorizontalAlignment = XlHorizontalAlignment.Left,
				WrapText = true
			}
		};
		/// <summary>
		/// Set in the constructor and read only by WriteOneTable: dateFormat shows MM/dd/yyyy and
		/// moneyFormat uses the two-decimal number format, both right-aligned.
		/// </summary>
		XlCellFormatting dateFormat, moneyFormat;

		/// <summary>
		/// Only ExcelOutputFormat.CSV selects the CSV exporter; every other value, TabText
		/// included, yields xlsx, and no separator options are set, so the exporter's defaults
		/// apply.
		/// </summary>
		public void WriteAsync(HipaaBook book, string OutputExcelFile, ExcelOutputFormat format)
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
		/// Unlike the overload above, both CSV and TabText use the CSV exporter, and
		/// SetOutputOption sets the separator from xp before any sheet is written.
		/// </summary>
		public void WriteAsync(HipaaBook book, string OutputExcelFile, XlateParameter xp)
		{
			if (File.Exists(OutputExcelFile))
			{
				File.Delete(OutputExcelFile);
			}

			var fileType = xp.OutputFormat == ExcelOutputFormat.CSV || xp.OutputFormat == ExcelOutputFormat.TabText ? XlDocumentFormat.Csv : XlDocumentFormat.Xlsx;
			IXlExporter exporter = XlExport.CreateExporter(fileType);

			using (FileStream stream = new FileStream(OutputExcelFile,
				FileMode.Create, FileAccess.ReadWrite))
			{
				using (IXlDocument document = exporter.CreateDocument(stream))
				{
					SetOutputOption(document, xp);

					for (int i = 0; i < book.WorkSheets.Count; i++)
					{
						WriteWorkSheet(document, book.WorkSheets[i]);
					}
				}
			}
		}
		/// <summary>
		/// Only CSV and TabText change options; any other format leaves the document as created.
		/// TabText forces a tab separator and quietly does nothing when the options are not CSV
		/// options. CSV takes the delimiter and trailing-newline flag from xp and throws when the
		/// options are missing.
		/// </summary>
		static void SetOutputOption(IXlDocument doc, XlateParameter xp)
		{
			switch (xp.OutputFormat)
			{
				case ExcelOutputFormat.TabText:
					var tabOptions = doc.Options as CsvDataAwareExporterOptions;
					if (tabOptions != null)
						tabOptions.ValueSeparator = '\t';
					break;
				case ExcelOutputFormat.CSV:
					var options = doc.Options as CsvDataAwareExporterOptions;
					if (options == null)
						throw new Exception("Software Internal Error. Please contact support@vendor.example");
					options.ValueSeparator = xp.CsvDelimiter;
					options.NewlineAfterLastRow = xp.CsvAddNL2EOF;

					break;
			}
		}
		/// <summary>
		/// A sheet holding exactly one table with ColFormats is laid out by WriteOneTable with
		/// per-column widths and formats. Otherwise every column up to the widest table gets 100
		/// pixels and the tables are stacked by WriteTable.
		/// </summary>
		void WriteWorkSheet(IXlDocument doc, HipaaSheet wkSheet)
		{
			// Create a worksheet.
			using (IXlSheet sheet = doc.CreateSheet())
			{
				// Provide the worksheet with the specified name in the 'Name' property. 
				sheet.Name = wkSheet.Name;

				if (wkSheet.Tables.Count == 1 && wkSheet.Tables[0].ColFormats != null)
				{
					HipaaTable table = wkSheet.Tables[0];
					WriteOneTable(sheet, table);
					return;
				}

				int maxcol = 0;
				foreach (HipaaTable table in wkSheet.Tables)
				{
					// Width counts Columns when present, else ColFormats; tables of 3 and 5
					// columns give 5 columns of 100 pixels.
					var cols = table.Columns != null ? table.Columns.Count : table.ColFormats.Count;
					if (cols > maxcol)
						maxcol = cols;
				}

				// Specify column widths. 
				for (int col = 0; col < maxcol; col++)
				{
					using (IXlColumn column = sheet.CreateColumn())
					{
						column.WidthInPixels = 100;
					}
				}
				// Tables go one below another in list order, each followed by the blank row
				// WriteTable adds.
				foreach (HipaaTable table in wkSheet.Tables)
				{
					WriteTable(sheet, table);
				}
			}
		}
		/// <summary>
		/// Emits an optional title row, a header row, one row per ObjectRow and a blank separator
		/// row. Cells are written in order with no column skipping, unlike WriteOneTable.
		/// </summary>
		void WriteTable(IXlSheet sheet, HipaaTable table)
		{
			if (!string.IsNullOrEmpty(table.Title))
			{
				using (IXlRow row = sheet.CreateRow())
				{
					row.ApplyFormatting(_headerRowFormatting);
					using (IXlCell cell = row.CreateCell())
					{
						cell.Value = table.Title;
					}
				}
			}

			using (IXlRow row = sheet.CreateRow())
			{
				row.ApplyFormatting(_headerRowFormatting);

				// Header text comes from Columns when present, otherwise from the titles (or
				// names) in ColFormats.
				if ((table.Columns != null) && table.Columns.Count > 0)
				{
					foreach (string s in table.Columns)
					{
						using (IXlCell cell = row.CreateCell())
						{
							cell.Value = s;
						}
					}
				}
				else
				{
					foreach (var objcol in table.ColFormats)
					{
						using (IXlCell cell = row.CreateCell())
						{
							cell.Value = string.IsNullOrEmpty(objcol.Title) ? objcol.Name : objcol.Title;
						}
					}

				}
			}

			// UpdCount counts down the rows left, NextUpdate counts down to the next report, and
			// Counter is the last percentage reached.
			int UpdCount = 0;
			var Step = 0;
			var NextUpdate = 0;
			var Counter = 0;
			// Tables under 200 rows report no progress.
			IProgress<int> progress = _UiProgrss;
			if (table.Rows.Count < 200)
			{
				progress = null; // this will make it to skip the UI update.
			}
			else
			{
				// Step is at least 2 here because of the 200-row floor. With 250 rows Step is 2,
				// so rows 2, 4 … 198 report 1 through 99. Later counter values are not reported,
				// and the last row reports 100.
				UpdCount = table.Rows.Count;
				Step = UpdCount / 100;		// We update UI only 100 times
				NextUpdate = Step;
				Counter = 0;
			}

			foreach (ObjectRow cols in table.Rows)
			{
				// Cancellation is checked on every row, with or without a progress sink.
				_CancellationToken.ThrowIfCancellationRequested();
				/* This section is to update progress bar on the UI */
				if (progress != null)
				{
					// The last row reports 100 whatever Counter has reached.
					if (--UpdCount == 0)
					{
						progress.Report(100);
					}
					else if (Step > 1)
					{
						NextUpdate--;
						if (NextUpdate == 0)
						{
							Counter++;
							if (Counter < 100)
							{
								progress.Report(Counter);   // Update the Progress bar
							}
							NextUpdate = Step;
						}
					}
				}

				// Rows whose Group is odd get a light blue fill on every cell, so groups with
				// consecutive numbers alternate between shaded and plain.
				bool DoFormat = (cols.Group % 2) == 1;

				using (IXlRow row = sheet.CreateRow())
				{
					for (int i = 0; i < cols.Cells.Count; i++)
					{
						using (IXlCell cell = row.CreateCell())
						{
							// DateTime cells are written as MM/dd/yyyy text from FormatDate rather
							// than as date values; DateTime.MinValue and MaxValue become null.
							if (cols.Cells[i] is DateTime)
							{
								cell.Value = FormatDate((DateTime)cols.Cells[i]);
							}
							else
							{
								cell.Value = XlVariantValue.FromObject(cols.Cells[i]);
							}
							if (DoFormat)
							{
								cell.ApplyFormatting(XlFill.SolidFill(Color.LightBlue));
							}
						}
					}
				}
			}
			// The blank row separates this table from the next one on the sheet.
			using (var row = sheet.CreateRow())   // Write an empty line
			{
			}
		}

		/// <summary>
		/// Columns whose Export flag is false get no column definition, header cell or data cells,
		/// so the remaining columns stay aligned. A zero width or an unlisted ColumnType throws
		/// before any row is written.
		/// </summary>
		void WriteOneTable(IXlSheet sheet, HipaaTable table)
		{
			for (int j = 0; j < table.ColFormats.Count; j++)
			{
				ObjectColumn col = table.ColFormats[j];
				if (!col.Export)
					continue;
				using (IXlColumn column = sheet.CreateColumn())
				{
					if (col.WidthInChars == 0)
					{
						throw new Exception("Column with is 0: " + col.Name);
					}
					column.WidthInCharacters = col.WidthInChars;
					// Text types are left-aligned, Date uses MM/dd/yyyy, numeric types are
					// right-aligned, and Money and Currency show two decimals.
					switch (col.ColumnType)
					{
						case ObjectType.String:
						case ObjectType.Text:
							column.Formatting = leftAdjusted;
							break;
						case ObjectType.Date:
							column.Formatting = dateFormat;
							break;
						case ObjectType.Number:
						case ObjectType.Numeric:
						case ObjectType.Decimal:
						case ObjectType.Double:
						case ObjectType.Float:
						case ObjectType.Percent:
						case ObjectType.Int:
						case ObjectType.Integer:
						case ObjectType.Int32:
							column.Formatting = rightAdjusted;
							break;
						case ObjectType.Money:
						case ObjectType.Currency:
							column.Formatting = moneyFormat;
							break;
						default:
							throw new Exception("Invalid format kind:" + col.ColumnType.ToString());
					}
				}
			}
			if (!string.IsNullOrEmpty(table.Title))
			{
				using (IXlRow row = sheet.CreateRow())
				{
					row.ApplyFormatting(_headerRowFormatting);
					using (IXlCell cell = row.CreateCell())
					{
						cell.Value = table.Title;
					}
				}
			}
			using (IXlRow row = sheet.CreateRow())
			{
				row.ApplyFormatting(_headerRowFormatting);

				for (int j = 0; j < table.ColFormats.Count; j++)
				{
					if (!table.ColFormats[j].Export)
						continue;
					using (IXlCell cell = row.CreateCell())
					{
						cell.Value = string.IsNullOrEmpty(table.ColFormats[j].Title) ? table.ColFormats[j].Name : table.ColFormats[j].Title;
					}
				}
			}
			int UpdCount = 0;
			var Step = 0;
			var NextUpdate = 0;
			var Counter = 0;
			IProgress<int> progress = _UiProgrss;
			if (table.Rows.Count < 200)
			{
				progress = null; // this will make it to skip the UI update.
			}
			else
			{
				UpdCount = table.Rows.Count;
				Step = UpdCount / 100;     // We Update UI only 100 times
				NextUpdate = Step;
				Counter = 0;
			}

			for (int i = 0; i < table.Rows.Count; i++)
			{
				_CancellationToken.ThrowIfCancellationRequested();
				/* This section is to update progress bar on the UI */
				if (progress != null)
				{
					if (--UpdCount == 0)
					{
						progress.Report(100);
					}
					else if (Step > 1)
					{
						NextUpdate--;
						if (NextUpdate == 0)
						{
							Counter++;
							if (Counter < 100)
							{
								progress.Report(Counter); // Update the progress bar
							}
							NextUpdate = Step;
						}
					}
				}

				ObjectRow row835 = table.Rows[i];
				using (IXlRow row = sheet.CreateRow())
				{
					// Cells are matched to ColFormats by index j, so a row must have no more cells
					// than ColFormats has entries.
					for (int j = 0; j < row835.Cells.Count; j++)
					{
						if (!table.ColFormats[j].Export)
							continue;

						using (IXlCell cell = row.CreateCell())
						{
							// Values, dates included, go in as typed values; for Date columns the
							// column's dateFormat handles display, unlike WriteTable's text
							// conversion.
							cell.Value = XlVariantValue.FromObject(row835.Cells[j]);
							if (row835.Group % 2 == 1)
							{
								cell.ApplyFormatting(XlFill.SolidFill(Color.LightBlue));
							}
						}
					}
				}
			}
		}

		XlCellFormatting _cellFormatting, _headerRowFormatting;
		/// <summary>
		/// DateTime.MinValue and MaxValue yield null; any other date becomes MM/dd/yyyy text.
		/// </summary>
		string FormatDate(DateTime d)
		{
			if (d == DateTime.MinValue || d == DateTime.MaxValue)
				return null;

			return d.ToString("MM/dd/yyyy");
		}
	}
}
