/*
 * Writes a HipaaBook to an Xlsx workbook or a delimited text file through the DevExpress exporter,
 * with one output sheet per book worksheet. The public WriteAsync opens the file and the document,
 * applies CSV or tab options, then passes each worksheet to WriteWorkSheet. WriteWorkSheet sends a
 * lone table that has column formats to WriteOneTable and everything else to WriteTable. Both
 * table writers emit an optional title row, a header row and one row per data row, and they shade
 * rows whose group number is odd. The progress sink and cancellation token given to the
 * constructor are shared by every table that one instance writes.
 */
using DevExpress.Export.Xl;
using Calvirix.Hipaa.App.Def;
using System;
using System.Drawing;
using System.IO;
using System.Threading;

namespace Calvirix.DxExcelExport
{
	public class ExcelExport
	{
		/// <summary>
		/// These static alignment presets are shared by every instance, and WriteOneTable assigns
		/// them as whole-column formatting according to each column's type.
		/// </summary>
		static XlCellFormatting leftAdjusted = new XlCellFormatting()
		{
			Alignment = new XlCellAlignment() { VerticalAlignment = XlVerticalAlignment.Top, HorizontalAlignment = XlHorizontalAlignment.Left }
		};
		static XlCellFormatting rightAdjusted = new XlCellFormatting()
		{
			Alignment = new XlCellAlignment() { VerticalAlignment = XlVerticalAlignment.Top, HorizontalAlignment = XlHorizontalAlignment.Right }
		};
		static XlCellFormatting wrapFormat = new XlCellFormatting()
		{
			Alignment = new XlCellAlignment() { VerticalAlignment = XlVerticalAlignment.Top, HorizontalAlignment = XlHorizontalAlignment.Left, WrapText = true }
		};
        /// <summary>
        /// WriteOneTable uses this format for Date columns, so real DateTime values display as
        /// month/day/year and are right-aligned.
        /// </summary>
        XlCellFormatting dateFormat = new XlCellFormatting()
        {
            IsDateTimeFormatString = true,
            // Specify the Excel Date format
            NetFormatString = "MM/dd/yyyy",
            Alignment = new XlCellAlignment() { VerticalAlignment = XlVerticalAlignment.Top, HorizontalAlignment = XlHorizontalAlignment.Right }
        };
		/// <summary>
		/// WriteOneTable uses this format for Money columns: right-aligned, with the Number2 number
		/// format.
		/// </summary>
		XlCellFormatting moneyFormat = new XlCellFormatting()
		{
			Alignment = new XlCellAlignment() { VerticalAlignment = XlVerticalAlignment.Top, HorizontalAlignment = XlHorizontalAlignment.Right },
			NumberFormat = XlNumberFormat.Number2
		};

		/// <summary>
		/// Holds only a font setting and serves as the base that the header formatting copies in
		/// the constructor.
		/// </summary>
		XlCellFormatting _cellFormatting;
		XlCellFormatting _headerRowFormatting;
		/// <summary>
		/// Both table writers set this to null for any table under 200 rows, and from then on this
		/// instance reports no progress for later tables either.
		/// </summary>
		IProgress<Int32> _UiProgrss;
		CancellationToken _CancellationToken;

		/// <summary>
		/// Both parameters are optional, and a default token is never cancelled. The header style
		/// starts from the base font through CopyFrom, then adds bold white text on a steel-blue
		/// fill.
		/// </summary>
		public ExcelExport(IProgress<Int32> UiProgrss = null, CancellationToken Token = default(CancellationToken))
		{
            _UiProgrss = UiProgrss;
			_CancellationToken = Token;

            _cellFormatting = new XlCellFormatting();
			_cellFormatting.Font = new XlFont();
			_cellFormatting.Font.Name = "Century Gothic";
			_cellFormatting.Font.SchemeStyle = XlFontSchemeStyles.None;

			_headerRowFormatting = new XlCellFormatting();
			_headerRowFormatting.CopyFrom(_cellFormatting);
			
			_headerRowFormatting.Font.Bold = true;
			_headerRowFormatting.Font.Color = Color.White;
			_headerRowFormatting.Fill = XlFill.SolidFill(Color.SteelBlue);
		}

		void WriteAsync(HipaaBook book, String OutputExcelFile, ExcelOutputFormat format)
		{
			if (File.Exists(OutputExcelFile))
			{
				File.Delete(OutputExcelFile);
			}

			IXlExporter exporter = XlExport.CreateExporter((format != ExcelOutputFormat.CSV ? XlDocumentFormat.Xlsx : XlDocumentFormat.Csv));
			using (var stream = new FileStream(OutputExcelFile, FileMode.Create, FileAccess.ReadWrite))
			using (var doc = exporter.CreateDocument(stream))
			{
				for (int i = 0; i < book.WorkSheets.Count; i++)
				{
					WriteWorkSheet(doc, book.WorkSheets[i]);
				}
			}
		}

        /// <summary>
        /// Runs synchronously on the calling thread and deletes any existing file first. The nested
        /// usings dispose the document before the stream it writes to.
        /// </summary>
        public void WriteAsync(HipaaBook book, String OutputExcelFile, XlateParameter xp)
        {
			if (File.Exists(OutputExcelFile))
			{
				File.Delete(OutputExcelFile);
			}

			// Any format other than CSV and TabText is written as Xlsx.
			IXlExporter exporter = XlExport.CreateExporter((xp.OutputFormat != ExcelOutputFormat.CSV && xp.OutputFormat != ExcelOutputFormat.TabText ? XlDocumentFormat.Xlsx : XlDocumentFormat.Csv));
			using (var stream = new FileStream(OutputExcelFile, FileMode.Create, FileAccess.ReadWrite))
			using (var doc = exporter.CreateDocument(stream))
			{
				// Separator options are applied before any sheet is created.
				SetOutputOption(doc, xp);
				for (int i = 0; i < book.WorkSheets.Count; i++)
				{
					WriteWorkSheet(doc, book.WorkSheets[i]);
				}
			}
		}

        /// <summary>
        /// For TabText, a missing CSV options object is tolerated and the tab separator is simply
        /// not set. For CSV, a missing options object throws, and the delimiter and the trailing
        /// newline come from xp. Any other format leaves the options untouched.
        /// </summary>
        static void SetOutputOption(IXlDocument doc, XlateParameter xp)
        {
            switch (xp.OutputFormat)
            {
                case ExcelOutputFormat.TabText:
					DevExpress.XtraExport.Csv.CsvDataAwareExporterOptions tabOpt = doc.Options as DevExpress.XtraExport.Csv.CsvDataAwareExporterOptions;
					if (tabOpt != null)
					{
						tabOpt.ValueSeparator = '\t';
					}
					break;

				case ExcelOutputFormat.CSV:
					DevExpress.XtraExport.Csv.CsvDataAwareExporterOptions opt = doc.Options as DevExpress.XtraExport.Csv.CsvDataAwareExporterOptions;
					if (opt == null)
					{
						throw new Exception("Software Internal Error. Please contact support@vendor.example");
					}
					opt.ValueSeparator = xp.CsvDelimiter;
					opt.NewlineAfterLastRow = xp.CsvAddNL2EOF;
					break;
			}
        }
		/// <summary>
		/// A sheet that holds exactly one table with ColFormats gets typed per-column widths
		/// through WriteOneTable. Every other sheet gets uniform 100-pixel columns, and its tables
		/// are stacked top to bottom by WriteTable.
		/// </summary>
		void WriteWorkSheet(IXlDocument doc, HipaaSheet wkSheet)
		{
			using (IXlSheet sheet = doc.CreateSheet())
			{
				sheet.Name = wkSheet.Name;

				if (wkSheet.Tables.Count == 1)
				{
					if (wkSheet.Tables[0].ColFormats != null)
					{
						HipaaTable table = wkSheet.Tables[0];
						WriteOneTable(sheet, table);
						return;
					}
				}

                int colCount = 0;
				foreach (HipaaTable table in wkSheet.Tables)
				{
					// The count prefers Columns and falls back to ColFormats, which must then be
					// non-null. For example, tables of 3 and 5 columns create 5 sheet columns.
					var tc = (table.Columns != null ? table.Columns.Count : table.ColFormats.Count);
					if (tc > colCount)
					{
						colCount = tc;
					}
				}

				for (int i = 0; i < colCount; i++)
				{
					using (IXlColumn column = sheet.CreateColumn())
					{
						column.WidthInPixels = 100;
					}
				}

				foreach (HipaaTable table in wkSheet.Tables)
				{
					WriteTable(sheet, table);
				}
			}
		}

		/// <summary>
		/// Header text comes from the Columns strings when any are present, and otherwise from
		/// every ColFormats name, ignoring the Export flags.
		/// </summary>
		void WriteTable(IXlSheet sheet, HipaaTable table)
		{
			// Title Row
			if (!String.IsNullOrEmpty(table.Title))
			{
				using (IXlRow tr = sheet.CreateRow())
				{
					tr.ApplyFormatting(_headerRowFormatting);
					using (IXlCell tc = tr.CreateCell())
					{
						tc.Value = table.Title;
					}
				}
			}

			// Column header row
			using (IXlRow headerRow = sheet.CreateRow())
			{
				headerRow.ApplyFormatting(_headerRowFormatting);

				if (table.Columns != null && table.Columns.Count > 0)
				{
					foreach (String column in table.Columns)
					{
						using (IXlCell headerCell = headerRow.CreateCell())
						{
							headerCell.Value = column;
						}
					}
				}
				else
				{
					foreach (ObjectColumn col in table.ColFormats)
					{
						using (IXlCell headerCell = headerRow.CreateCell())
						{
							headerCell.Value = col.Name;
						}
					}
				}
			}

			int itemCount = 0;
			int interval = 0;
			int dotCount = 0;
			int dotStep = 0;

			// Progress is set up only for 200 or more rows. With 1000 rows, interval is 10, so a
			// tick falls on every 10th row.
			if (table.Rows.Count < 200)
			{
				_UiProgrss = null;
			}
			else
            {
				itemCount = table.Rows.Count;
				interval = itemCount / 100;
				dotCount = interval;
				dotStep = 0;
            }

			// Create for each row and cell.
			foreach (ObjectRow objectRow in table.Rows)
			{
				// Tracing 1000 rows: every 10th row checks for cancellation and reports steps 1
				// through 99, and the last row reports 100. With 250 rows, interval is 2 and there
				// would be 125 ticks, so the dotStep < 100 check caps reports at 99. Cancellation
				// is checked only on a tick.
				if (_UiProgrss != null)
				{
					itemCount--;
					if (itemCount == 0)
					{
						_UiProgrss.Report(100);
					}
					else
					{
						if(interval > 1)
                        {
							dotCount--;
							if(dotCount == 0)
                            {
								_CancellationToken.ThrowIfCancellationRequested();
								dotStep++;
								if (dotStep < 100)
								{
									_UiProgrss.Report(dotStep);
								}
								dotCount = interval;
                            }
                        }
					}
				}

				// Odd Group values shade the row light blue, so alternating group numbers produce
				// bands. A negative odd Group gives a remainder of -1 and stays unshaded.
				bool shaded = (objectRow.Group % 2) == 1;
				using (IXlRow dataRow = sheet.CreateRow())
				{
					for(int i=0; i<objectRow.Cells.Count; i++)
					{
                        using (IXlCell dataCell = dataRow.CreateCell())
                        {
							// DateTime values are written as text through FormatDate, not as Excel
							// dates. All other values go through FromObject.
							if (objectRow.Cells[i] is DateTime)
							{
								dataCell.Value = FormatDate((DateTime)objectRow.Cells[i]);
							}
							else
                            {
								dataCell.Value = XlVariantValue.FromObject(objectRow.Cells[i]);
							}
							if (shaded)
							{
								dataCell.ApplyFormatting(XlFill.SolidFill(System.Drawing.Color.LightBlue));
							}
						}
					}
				}
			}

			// Empty line to separate from table after it.
            using (IXlRow dataRow = sheet.CreateRow())
			{
			}
		}

		/// <summary>
		/// Creates one sheet column for each exported ColFormats entry, in order, so the nth sheet
		/// column matches the nth exported entry. A zero width or an unlisted column type throws
		/// before any row is written.
		/// </summary>
		void WriteOneTable(IXlSheet sheet, HipaaTable table)
		{
			for (int i = 0; i < table.ColFormats.Count; i++)
			{
				ObjectColumn column = table.ColFormats[i];
				if (column.Export)
				{
					using (IXlColumn xlColumn = sheet.CreateColumn())
					{
						if (column.WidthInChars == 0)
						{
							throw new Exception("Column with is 0: " + column.Name);
						}
						xlColumn.WidthInCharacters = (float)column.WidthInChars;

                        switch (column.ColumnType)
						{
							case ObjectType.AlphaNumeric:
							case ObjectType.String:
								xlColumn.Formatting = leftAdjusted;
								break;

							case ObjectType.MultiLines:
								xlColumn.Formatting = wrapFormat;
								break;

							case ObjectType.Date:
								xlColumn.Formatting = dateFormat;
								break;

							case ObjectType.FormatedNumbers:
							case ObjectType.Counter:
							case ObjectType.Digits:
								xlColumn.Formatting = rightAdjusted;
								break;

							case ObjectType.Money:
								xlColumn.Formatting = moneyFormat;
								break;

							default:
								throw new Exception("Invalid format kind:" + column.ColumnType.ToString());
						}
					}
				}
			}

			// Title Row
			if (!String.IsNullOrEmpty(table.Title))
			{
				using (IXlRow tr = sheet.CreateRow())
				{
					tr.ApplyFormatting(_headerRowFormatting);
					using (IXlCell tc = tr.CreateCell())
					{
						tc.Value = table.Title;
					}
				}
			}
			// Column header row
			using (IXlRow headerRow = sheet.CreateRow())
			{
				headerRow.ApplyFormatting(_headerRowFormatting);

				for (int i = 0; i < table.ColFormats.Count; i++)
				{
					if (table.ColFormats[i].Export)
					{
						using (IXlCell headerCell = headerRow.CreateCell())
						{
							ObjectColumn column = table.ColFormats[i];

							// A non-empty Title takes precedence over Name.
							if (String.IsNullOrEmpty(column.Title))
							{
								headerCell.Value = column.Name;
							}
							else
							{
								headerCell.Value = column.Title;
							}
						}
					}
				}
			}

			int itemCount = 0;
			int interval = 0;
			int dotCount = 0;
			int dotStep = 0;

			if (table.Rows.Count < 200)
			{
				_UiProgrss = null;
			}
			else
			{
				itemCount = table.Rows.Count;
				interval = itemCount / 100;
				dotCount = interval;
				dotStep = 0;
			}

			// The progress and cancellation stepping is the same as in WriteTable.
			for (int i = 0; i < table.Rows.Count; i++)
			{
				if (_UiProgrss != null)
                {
					itemCount--;
					if (itemCount == 0)
					{
						_UiProgrss.Report(100);
					}
					else
					{
						if (interval > 1)
						{
							dotCount--;
							if (dotCount == 0)
							{
								_CancellationToken.ThrowIfCancellationRequested();
								dotStep++;
								if (dotStep < 100)
								{
									_UiProgrss.Report(dotStep);
								}
								dotCount = interval;
							}
						}
					}
				}

				// Create for each row and cell.
				ObjectRow objectRow = table.Rows[i];
				using (IXlRow dataRow = sheet.CreateRow())
				{
					for(int k=0; k<objectRow.Cells.Count; k++)
					{
						// Cell k is paired with ColFormats[k], so a row must not have more cells
						// than ColFormats has entries. Entries that are not exported create no
						// cell, which keeps the cells aligned with the exported columns. Values go
						// in unconverted, so dates rely on the column's date format.
						if (table.ColFormats[k].Export)
						{
							using (IXlCell dataCell = dataRow.CreateCell())
							{
								dataCell.Value = XlVariantValue.FromObject(objectRow.Cells[k]);

								if (objectRow.Group % 2 == 1)
								{
									dataCell.ApplyFormatting(XlFill.SolidFill(Color.LightBlue));
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// DateTime.MinValue and DateTime.MaxValue count as "no date" and return null. Any other
		/// value becomes a month/day/year string; for example, day 5 of month 3 gives 03/05
		/// followed by the four-digit year.
		/// </summary>
		string FormatDate(DateTime d)
		{
			if (d == DateTime.MinValue || d == DateTime.MaxValue)
			{
				return null;
			}
			return d.ToString("MM/dd/yyyy");
		}
	}
}
