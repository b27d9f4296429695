// Stand-in for DevExpress XL Export (namespace DevExpress.Export.Xl) and the CSV options class of
// DevExpress.XtraExport.Csv, which no registry here serves. Only the members that 012 calls.
// XLSX is written through EPPlus 4.5.3.3; CSV is written as text. A CSV document takes the rows of
// all its sheets one after another.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using OfficeOpenXml;
using OfficeOpenXml.Style;
using DevExpress.XtraExport.Csv;

namespace DevExpress.XtraExport.Csv
{
	/// <summary>
	/// This stub backs the DevExpress XL Export interfaces with EPPlus for XLSX and with plain text
	/// lines for CSV, and the exporter's format decides which one a document uses. A row writes
	/// nothing until it is disposed. On Dispose it merges column, row and cell formatting, and set
	/// parts of the later layer win. A DateTime that has no format code gets MM/dd/yyyy. In XLSX,
	/// identical merged formatting reuses one style id through a cache shared by the whole
	/// document. In CSV, a field is quoted, with its quotes doubled, only when it holds the
	/// separator, a quote, CR or LF. The lines are then joined with CRLF and written as UTF-8
	/// without a byte order mark, with a final CRLF only when NewlineAfterLastRow is set.
	/// </summary>
	public class CsvDataAwareExporterOptions : DevExpress.Export.Xl.IXlDocumentOptions
	{
		public char ValueSeparator { get; set; } = ',';
		public bool NewlineAfterLastRow { get; set; }
	}
}

namespace DevExpress.Export.Xl
{
	public enum XlDocumentFormat { Xlsx, Csv }
	public enum XlHorizontalAlignment { General, Left, Center, Right }
	public enum XlVerticalAlignment { Bottom, Center, Top }
	public enum XlFontSchemeStyles { None, Major, Minor }

	public interface IXlDocumentOptions { }
	public interface IXlExporter { IXlDocument CreateDocument(Stream stream); }
	public interface IXlDocument : IDisposable { IXlDocumentOptions Options { get; } IXlSheet CreateSheet(); }
	public interface IXlSheet : IDisposable { string Name { get; set; } IXlColumn CreateColumn(); IXlRow CreateRow(); }
	public interface IXlColumn : IDisposable { int WidthInPixels { get; set; } float WidthInCharacters { get; set; } XlCellFormatting Formatting { get; set; } }
	public interface IXlRow : IDisposable { IXlCell CreateCell(); void ApplyFormatting(XlCellFormatting formatting); }
	public interface IXlCell : IDisposable { XlVariantValue Value { get; set; } void ApplyFormatting(XlCellFormatting formatting); }

	public static class XlExport
	{
		public static IXlExporter CreateExporter(XlDocumentFormat format) { return new XlExporter(format); }
	}

	public struct XlVariantValue
	{
		internal object Value;
		public static XlVariantValue FromObject(object value) { return new XlVariantValue { Value = value }; }
		public static implicit operator XlVariantValue(string value) { return FromObject(value); }
		public static implicit operator XlVariantValue(int value) { return FromObject(value); }

		internal string Text(XlCellFormatting f)
		{
			if (Value is DateTime d)
				return d.ToString(f.FormatCode ?? XlCellFormatting.DefaultDateFormat, CultureInfo.InvariantCulture);
			if (Value is IFormattable n && f.FormatCode != null)
				return n.ToString(f.FormatCode, CultureInfo.InvariantCulture);
			return Convert.ToString(Value, CultureInfo.InvariantCulture) ?? "";
		}
	}

	public class XlColor
	{
		internal Color Color;
		public static implicit operator XlColor(Color color) { return new XlColor { Color = color }; }
	}

	public class XlFill
	{
		internal XlColor BackColor;
		public static XlFill SolidFill(XlColor color) { return new XlFill { BackColor = color }; }
	}

	public class XlFont
	{
		public string Name { get; set; }
		public XlFontSchemeStyles SchemeStyle { get; set; }
		public bool Bold { get; set; }
		public XlColor Color { get; set; }
		internal XlFont Clone() { return (XlFont)MemberwiseClone(); }
	}

	public class XlCellAlignment
	{
		public XlHorizontalAlignment HorizontalAlignment { get; set; }
		public XlVerticalAlignment VerticalAlignment { get; set; }
		public bool WrapText { get; set; }
		internal XlCellAlignment Clone() { return (XlCellAlignment)MemberwiseClone(); }
	}

	public class XlNumberFormat
	{
		readonly string code;
		XlNumberFormat(string code) { this.code = code; }
		public static XlNumberFormat Number2 { get { return "0.00"; } }
		public static implicit operator XlNumberFormat(string code) { return new XlNumberFormat(code); }
		public override string ToString() { return code; }
	}

	public class XlCellFormatting
	{
		internal const string DefaultDateFormat = "MM/dd/yyyy";
		public XlCellAlignment Alignment { get; set; }
		public XlFont Font { get; set; }
		public XlFill Fill { get; set; }
		public XlNumberFormat NumberFormat { get; set; }
		public bool IsDateTimeFormatString { get; set; }
		public string NetFormatString { get; set; }

		public static implicit operator XlCellFormatting(XlFill fill) { return new XlCellFormatting { Fill = fill }; }

		public void CopyFrom(XlCellFormatting f)
		{
			Alignment = f.Alignment == null ? null : f.Alignment.Clone();
			Font = f.Font == null ? null : f.Font.Clone();
			Fill = f.Fill;
			NumberFormat = f.NumberFormat;
			IsDateTimeFormatString = f.IsDateTimeFormatString;
			NetFormatString = f.NetFormatString;
		}

		internal string FormatCode { get { return IsDateTimeFormatString ? NetFormatString : NumberFormat?.ToString(); } }

		/// <summary>Column, then row, then cell formatting: each set part of a later one wins.</summary>
		internal static XlCellFormatting Merge(params XlCellFormatting[] layers)
		{
			var m = new XlCellFormatting();
			foreach (var f in layers)
			{
				if (f == null) continue;
				m.Alignment = f.Alignment ?? m.Alignment;
				m.Font = f.Font ?? m.Font;
				m.Fill = f.Fill ?? m.Fill;
				if (f.FormatCode != null)
				{
					m.NumberFormat = f.NumberFormat;
					m.IsDateTimeFormatString = f.IsDateTimeFormatString;
					m.NetFormatString = f.NetFormatString;
				}
			}
			return m;
		}

		internal string Key
		{
			get
			{
				return string.Join("|", Font?.Name, Font?.Bold, Font?.Color?.Color.ToArgb(), Fill?.BackColor?.Color.ToArgb(),
					Alignment?.HorizontalAlignment, Alignment?.VerticalAlignment, Alignment?.WrapText, FormatCode);
			}
		}

		internal void ApplyTo(ExcelStyle s)
		{
			if (Font != null)
			{
				if (Font.Name != null) s.Font.Name = Font.Name;
				s.Font.Bold = Font.Bold;
				if (Font.Color != null) s.Font.Color.SetColor(Font.Color.Color);
			}
			if (Fill?.BackColor != null)
			{
				s.Fill.PatternType = ExcelFillStyle.Solid;
				s.Fill.BackgroundColor.SetColor(Fill.BackColor.Color);
			}
			if (Alignment != null)
			{
				s.HorizontalAlignment = (ExcelHorizontalAlignment)Enum.Parse(typeof(ExcelHorizontalAlignment), Alignment.HorizontalAlignment.ToString());
				s.VerticalAlignment = (ExcelVerticalAlignment)Enum.Parse(typeof(ExcelVerticalAlignment), Alignment.VerticalAlignment.ToString());
				s.WrapText = Alignment.WrapText;
			}
			if (FormatCode != null) s.Numberformat.Format = FormatCode;
		}
	}

	class XlExporter : IXlExporter
	{
		readonly XlDocumentFormat format;
		internal XlExporter(XlDocumentFormat format) { this.format = format; }
		public IXlDocument CreateDocument(Stream stream) { return new XlDocument(stream, format); }
	}

	/// <summary>XLSX: an EPPlus package saved to the stream on Dispose. CSV: lines kept as text until Dispose.</summary>
	class XlDocument : IXlDocument
	{
		readonly Stream stream;
		internal readonly ExcelPackage Package;
		internal readonly List<string> CsvLines;
		internal readonly Dictionary<string, int> StyleIds = new Dictionary<string, int>();

		internal XlDocument(Stream stream, XlDocumentFormat format)
		{
			this.stream = stream;
			if (format == XlDocumentFormat.Csv)
			{
				CsvLines = new List<string>();
				Options = new CsvDataAwareExporterOptions();
			}
			else
				Package = new ExcelPackage();
		}
		public IXlDocumentOptions Options { get; }
		internal CsvDataAwareExporterOptions Csv { get { return (CsvDataAwareExporterOptions)Options; } }

		public IXlSheet CreateSheet()
		{
			ExcelWorksheet ws = Package?.Workbook.Worksheets.Add("Sheet" + (Package.Workbook.Worksheets.Count + 1));
			return new XlSheet(this, ws);
		}

		public void Dispose()
		{
			if (Package != null)
			{
				Package.SaveAs(stream);
				Package.Dispose();
				return;
			}
			string text = string.Join("\r\n", CsvLines);
			if (Csv.NewlineAfterLastRow && CsvLines.Count > 0)
				text += "\r\n";
			byte[] bytes = new UTF8Encoding(false).GetBytes(text);
			stream.Write(bytes, 0, bytes.Length);
		}
	}

	class XlSheet : IXlSheet
	{
		internal readonly XlDocument Doc;
		internal readonly ExcelWorksheet Ws;
		internal readonly List<XlColumn> Columns = new List<XlColumn>();
		internal int RowCount;
		string name;

		internal XlSheet(XlDocument doc, ExcelWorksheet ws) { Doc = doc; Ws = ws; }
		public string Name
		{
			get { return name; }
			set { name = value; if (Ws != null) Ws.Name = value; }
		}
		public IXlColumn CreateColumn()
		{
			var column = new XlColumn(this, Columns.Count + 1);
			Columns.Add(column);
			return column;
		}
		public IXlRow CreateRow() { return new XlRow(this, ++RowCount); }
		public void Dispose() { }
	}

	class XlColumn : IXlColumn
	{
		readonly XlSheet sheet;
		readonly int index;
		int pixels;
		float chars;
		internal XlColumn(XlSheet sheet, int index) { this.sheet = sheet; this.index = index; }

		/// <summary>About 7 pixels a character in the default font; -1 leaves the default width.</summary>
		public int WidthInPixels
		{
			get { return pixels; }
			set { pixels = value; if (sheet.Ws != null && value > 0) sheet.Ws.Column(index).Width = value / 7.0; }
		}
		public float WidthInCharacters
		{
			get { return chars; }
			set { chars = value; if (sheet.Ws != null) sheet.Ws.Column(index).Width = value; }
		}
		public XlCellFormatting Formatting { get; set; }
		public void Dispose() { }
	}

	/// <summary>The row's cells are written when the row is disposed.</summary>
	class XlRow : IXlRow
	{
		readonly XlSheet sheet;
		readonly int index;
		readonly List<XlCell> cells = new List<XlCell>();
		XlCellFormatting formatting;
		internal XlRow(XlSheet sheet, int index) { this.sheet = sheet; this.index = index; }

		public IXlCell CreateCell()
		{
			var cell = new XlCell();
			cells.Add(cell);
			return cell;
		}
		public void ApplyFormatting(XlCellFormatting f) { formatting = XlCellFormatting.Merge(formatting, f); }

		public void Dispose()
		{
			var texts = new List<string>();
			for (int i = 0; i < cells.Count; i++)
			{
				XlCellFormatting column = i < sheet.Columns.Count ? sheet.Columns[i].Formatting : null;
				XlCellFormatting f = XlCellFormatting.Merge(column, formatting, cells[i].Formatting);
				object value = cells[i].Value.Value;
				if (value is DateTime && f.FormatCode == null)
					f.NumberFormat = XlCellFormatting.DefaultDateFormat;
				if (sheet.Ws == null)
				{
					texts.Add(CsvField(cells[i].Value.Text(f), sheet.Doc.Csv.ValueSeparator));
					continue;
				}
				ExcelRange r = sheet.Ws.Cells[index, i + 1];
				if (value != null)
					r.Value = value;
				string key = f.Key;
				if (sheet.Doc.StyleIds.TryGetValue(key, out int id))
					r.StyleID = id;
				else
				{
					f.ApplyTo(r.Style);
					sheet.Doc.StyleIds[key] = r.StyleID;
				}
			}
			if (sheet.Ws == null)
				sheet.Doc.CsvLines.Add(string.Join(sheet.Doc.Csv.ValueSeparator.ToString(), texts));
		}

		static string CsvField(string text, char separator)
		{
			if (text.IndexOfAny(new[] { separator, '"', '\r', '\n' }) < 0)
				return text;
			return "\"" + text.Replace("\"", "\"\"") + "\"";
		}
	}

	class XlCell : IXlCell
	{
		internal XlCellFormatting Formatting;
		public XlVariantValue Value { get; set; }
		public void ApplyFormatting(XlCellFormatting f) { Formatting = XlCellFormatting.Merge(Formatting, f); }
		public void Dispose() { }
	}
}
