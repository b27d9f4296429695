// Stand-in for the DevExpress Spreadsheet document model (namespace DevExpress.Spreadsheet), which no
// registry here serves. Only the members that 012 calls. XLSX files are loaded and saved through
// EPPlus 4.5.3.3; row and column indexes are zero-based, as the callers use them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using OfficeOpenXml;

namespace DevExpress.Spreadsheet
{
	public enum DocumentFormat { Xlsx }

	public class Workbook : IDisposable
	{
		ExcelPackage package = new ExcelPackage();

		public WorksheetCollection Worksheets { get { return new WorksheetCollection(package.Workbook.Worksheets); } }

		public void LoadDocument(string file)
		{
			package.Dispose();
			package = new ExcelPackage(new MemoryStream(File.ReadAllBytes(file)));
		}
		public void SaveDocument(string file) { File.WriteAllBytes(file, package.GetAsByteArray()); }
		public void SaveDocument(string file, DocumentFormat format) { SaveDocument(file); }
		public void Dispose() { package.Dispose(); }
	}

	public class WorksheetCollection : IEnumerable<Worksheet>
	{
		readonly ExcelWorksheets sheets;
		internal WorksheetCollection(ExcelWorksheets sheets) { this.sheets = sheets; }
		public int Count { get { return sheets.Count; } }
		public Worksheet this[int index] { get { return new Worksheet(sheets[index + 1]); } }
		public IEnumerator<Worksheet> GetEnumerator()
		{
			foreach (ExcelWorksheet ws in sheets)
				yield return new Worksheet(ws);
		}
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}

	public class Worksheet
	{
		readonly ExcelWorksheet ws;
		internal Worksheet(ExcelWorksheet ws) { this.ws = ws; }

		public string Name { get { return ws.Name; } set { ws.Name = value; } }
		public Cell this[int row, int column] { get { return new Cell(ws.Cells[row + 1, column + 1]); } }
		public RangeProvider Range { get { return new RangeProvider(); } }
		public ColumnCollection Columns { get { return new ColumnCollection(ws); } }
		public RowCollection Rows { get { return new RowCollection(ws); } }

		/// <summary>Cells below the range move up to fill it.</summary>
		public void DeleteCells(CellRange range)
		{
			int height = range.Bottom - range.Top + 1;
			int last = ws.Dimension == null ? 0 : ws.Dimension.End.Row;
			for (int c = range.Left + 1; c <= range.Right + 1; c++)
			{
				for (int r = range.Top + 1; r <= last; r++)
				{
					if (r + height <= last)
						ws.Cells[r + height, c].Copy(ws.Cells[r, c]);
					else
					{
						ws.Cells[r, c].Value = null;
						ws.Cells[r, c].StyleID = 0;
					}
				}
			}
		}
	}

	public class RangeProvider
	{
		public CellRange FromLTRB(int left, int top, int right, int bottom)
		{
			return new CellRange { Left = left, Top = top, Right = right, Bottom = bottom };
		}
	}

	public class CellRange
	{
		public int Left, Top, Right, Bottom;
	}

	public class ColumnCollection
	{
		readonly ExcelWorksheet ws;
		internal ColumnCollection(ExcelWorksheet ws) { this.ws = ws; }
		public int LastUsedIndex { get { return ws.Dimension == null ? -1 : ws.Dimension.End.Column - 1; } }
		public Column this[int index] { get { return new Column(ws, index + 1); } }
	}

	public class Column
	{
		readonly ExcelWorksheet ws;
		readonly int index;
		internal Column(ExcelWorksheet ws, int index) { this.ws = ws; this.index = index; }

		/// <summary>Set on the column and on the cells already in it.</summary>
		public string NumberFormat
		{
			get { return ws.Column(index).Style.Numberformat.Format; }
			set
			{
				ws.Column(index).Style.Numberformat.Format = value;
				if (ws.Dimension != null)
					ws.Cells[1, index, ws.Dimension.End.Row, index].Style.Numberformat.Format = value;
			}
		}
	}

	public class RowCollection
	{
		readonly ExcelWorksheet ws;
		internal RowCollection(ExcelWorksheet ws) { this.ws = ws; }
		public Row this[int index] { get { return new Row(ws, index + 1); } }
	}

	public class Row
	{
		readonly ExcelWorksheet ws;
		readonly int index;
		internal Row(ExcelWorksheet ws, int index) { this.ws = ws; this.index = index; }
		public Cell this[int column] { get { return new Cell(ws.Cells[index, column + 1]); } }
	}

	public class Cell
	{
		readonly ExcelRange range;
		internal Cell(ExcelRange range) { this.range = range; }

		public CellValue Value
		{
			get { return new CellValue(range.Value, IsDate ? range.Text : null); }
			set { range.Value = value == null ? null : value.Raw; }
		}
		public string DisplayText { get { return range.Text; } }

		/// <summary>Text that reads as a number is stored as a number, anything else as text.</summary>
		public void SetValueFromText(string text)
		{
			if (double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out double number))
				range.Value = number;
			else
				range.Value = text;
		}

		/// <summary>XLSX stores dates as numbers; a number shown through a day or year format is a date.</summary>
		bool IsDate
		{
			get
			{
				if (!(range.Value is double))
					return false;
				string format = Regex.Replace(range.Style.Numberformat.Format ?? "", "\\[[^\\]]*\\]|\"[^\"]*\"", "");
				return Regex.IsMatch(format, "[dDyY]");
			}
		}
	}

	public class CellValue
	{
		internal readonly object Raw;
		readonly string dateText;
		internal CellValue(object raw, string dateText) { Raw = raw; this.dateText = dateText; }
		public static implicit operator CellValue(string text) { return new CellValue(text, null); }

		/// <summary>A date as the cell shows it, anything else as its plain text; an empty cell gives "".</summary>
		public override string ToString()
		{
			return dateText ?? Convert.ToString(Raw, CultureInfo.InvariantCulture) ?? "";
		}
	}
}
