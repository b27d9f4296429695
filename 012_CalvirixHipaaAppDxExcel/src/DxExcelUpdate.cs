/*
 * Edits an existing workbook in place: each method loads the file, changes one worksheet and saves
 * back over the same path.
 */
using System;
using System.Collections.Generic;
using Calvirix.Hipaa.App.Def;
using DevExpress.Spreadsheet;

namespace Calvirix.Hipaa.App.DxExcel
{
	public class DxExcelUpdate
	{
		/// <summary>
		/// Records apply in list order, so a later record for the same Row and Column overwrites an
		/// earlier one; nSheet is zero-based.
		/// </summary>
		public static void Update(string ExcelFile, List<DxExcelUpdateRecord> Updates, int nSheet = 0)
		{
			using (Workbook wb = new Workbook())
			{
				wb.LoadDocument(ExcelFile);
				if (wb.Worksheets.Count == 0)
				{
					throw new Exception("No worksheet in the file.");
				}
				var worksheet = wb.Worksheets[nSheet];
				foreach (var update in Updates)
				{
					worksheet[update.Row, update.Column].Value = update.Value;
				}
				// Save the document to the disk.
				wb.SaveDocument(ExcelFile);
			}
		}
		/// <summary>
		/// C0 and R0 are the left column and top row, C1 and R1 the right column and bottom row,
		/// passed to FromLTRB in that order.
		/// </summary>
		public static void DeleteCells(string ExcelFile, int C0, int R0, int C1, int R1, int nSheet = 0)
		{
			using (Workbook wb = new Workbook())
			{
				wb.LoadDocument(ExcelFile);
				if (wb.Worksheets.Count == 0)
				{
					throw new Exception("No worksheet in the file.");
				}
				var ws = wb.Worksheets[nSheet];
				var range = ws.Range.FromLTRB(C0, R0, C1, R1);
				ws.DeleteCells(range);
				wb.SaveDocument(ExcelFile);
			}
		}
	}
}
