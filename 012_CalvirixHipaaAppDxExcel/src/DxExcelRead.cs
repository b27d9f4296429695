/*
 * Loads workbooks with the DevExpress Spreadsheet API and turns each sheet's block of cells into
 * tables of strings. Each reader takes the block's first row as column headers, stopping at the
 * first empty cell or after 1000. It then reads rows below until a row reports empty or a row cap
 * is hit. ReadHipaaBook keeps header text as is, while both Read overloads lowercase column names.
 */
using System;
using System.Collections.Generic;
using Calvirix.Hipaa.App.Def;
using DevExpress.Spreadsheet;

namespace Calvirix.Hipaa.App.DxExcel
{
	public class DxExcelRead : IExcelImport
	{
		/// <summary>
		/// Builds one HipaaSheet per worksheet, each holding one table titled with the sheet name.
		/// An empty A1 on any sheet means no headers, which throws. Data stops at the first empty
		/// row or after 1,000,000 rows.
		/// </summary>
		public static HipaaBook ReadHipaaBook(string file)
		{
			var book = new HipaaBook();
			int nRow = 0, nCol = 0;
			using (Workbook wb = new Workbook())
			{
				wb.LoadDocument(file);
				if (wb.Worksheets.Count == 0)
				{
					throw new Exception("No worksheet in the file.");
				}
				foreach (var worksheet in wb.Worksheets)
				{
					List<string> Titles = new List<string>();
					for (int i = 0; i < 1000; i++)
					{
						var title = worksheet[nRow, nCol + i].Value.ToString();
						if (string.IsNullOrEmpty(title))
						{
							break;
						}
						Titles.Add(title);
					}
					if (Titles.Count == 0)
					{
						throw new Exception(file + " has no column defined.");
					}
					HipaaTable table = new HipaaTable(Titles);
					table.Title = worksheet.Name; // This is used to identify sheet.
					for (int i = 0; i < 1000000; i++)
					{
						ObjectRow row = new ObjectRow(table, false);
						for (int j = 0; j < table.Columns.Count; j++)
						{
							// Data starts one row below the header, and every cell is stored as
							// the string from Value.ToString(), so numbers and dates are not kept
							// as typed values.
							string def = worksheet[nRow + i + 1, nCol + j].Value.ToString();
							row.Cells.Add(def);
						}
						if (row.Empty())
						{
							break;
						}
						table.Rows.Add(row);
					}
					var ws835 = new HipaaSheet { Name = worksheet.Name };
					ws835.Tables.Add(table);
					book.WorkSheets.Add(ws835);
				}
			}

			return book;
		}

		/// <summary>
		/// Reads only the first worksheet, with the header at zero-based row nRow and column nCol:
		/// nRow 2 and nCol 1 read headers from B3 rightward and data from B4 down. At most 100,000
		/// data rows are read.
		/// </summary>
		public OtTable Read(string file, int nRow = 0, int nCol = 0)
		{
			OtTable table = null;
			using (Workbook wb = new Workbook())
			{
				wb.LoadDocument(file);
				if (wb.Worksheets.Count == 0)
				{
					throw new Exception("No worksheet in the file.");
				}
				var worksheet = wb.Worksheets[0];

				List<ObjectColumn> Columns = new List<ObjectColumn>();
				for (int i = 0; i < 1000; i++)
				{
					var name = worksheet[nRow, nCol + i].Value.ToString();
					if (string.IsNullOrEmpty(name))
					{
						break;
					}
					Columns.Add(new ObjectColumn { Name = name.ToLower() });
				}

				table = new OtTable(Columns);
				for (int i = 0; i < 100000; i++)
				{
					ObjectRow row = new ObjectRow(table);
					for (int j = 0; j < table.Columns.Count; j++)
					{
						string def = worksheet[nRow + i + 1, nCol + j].Value.ToString();
						row.Cells.Add(def);
					}
					if (row.Empty())
					{
						break;
					}
					table.Rows.Add(row);
				}
			}

			return table;
		}
		/// <summary>
		/// Reads every worksheet from A1 into one OtTable per sheet, titled with the sheet name,
		/// with the same lowercase headers and 100,000-row cap as the single-sheet overload.
		/// </summary>
		public List<OtTable> Read(string file)
		{
			List<OtTable> Tables = new List<OtTable>();
			int nRow = 0, nCol = 0;
			using (Workbook wb = new Workbook())
			{
				wb.LoadDocument(file);
				if (wb.Worksheets.Count == 0)
				{
					throw new Exception("No worksheet in the file.");
				}
				foreach (var worksheet in wb.Worksheets)
				{
					List<ObjectColumn> Columns = new List<ObjectColumn>();
					for (int i = 0; i < 1000; i++)
					{
						var name = worksheet[nRow, nCol + i].Value.ToString();
						if (string.IsNullOrEmpty(name))
						{
							break;
						}
						Columns.Add(new ObjectColumn() { Name = name.ToLower() });
					}

					OtTable table = new OtTable(Columns);
					table.Title = worksheet.Name; // This is used to identify sheet.
					for (int i = 0; i < 100000; i++)
					{
						ObjectRow row = new ObjectRow(table);
						for (int j = 0; j < table.Columns.Count; j++)
						{
							string def = worksheet[nRow + i + 1, nCol + j].Value.ToString();
							row.Cells.Add(def);
						}
						if (row.Empty())
						{
							break;
						}
						table.Rows.Add(row);
					}
					Tables.Add(table);
				}
			}

			return Tables;
		}
	}
}
