using System;
using System.Collections.Generic;
using System.Linq;

namespace Calvirix.Hipaa.App.Def
{
    /// <summary>
    /// A table typed by ObjectColumns, built up from smaller tables placed beside, below or in
    /// front of each other. Rows match Columns by position.
    /// </summary>
    public class OtTable
    {
        public string Title { get; set; }
        public int FirstRow { get; set; }
        public int FirstColumn { get; set; }
        public List<ObjectColumn> Columns { get; set; }
        public List<ObjectRow> Rows { get; set; } = new List<ObjectRow>();

        /// <summary>
        /// The column list is copied, so joining tables never changes a shared column definition.
        /// </summary>
        public OtTable(List<ObjectColumn> columns)
        {
            Columns = new List<ObjectColumn>(columns);
        }

        public void AddRow(ObjectRow row)
        {
            Rows.Add(row);
        }

        /// <summary>
        /// Sets the cell of the named column (ignoring case) in the given row.
        /// </summary>
        public void WriteCell(string column, int row, object value)
        {
            int i = Columns.FindIndex(c => string.Equals(c.Name, column, StringComparison.OrdinalIgnoreCase));
            if (i < 0) throw new ArgumentException("Column not found: " + column);
            Pad(Rows[row], i + 1);
            Rows[row].Cells[i] = value;
        }

        /// <summary>
        /// Puts the other table's columns to the right of this one's, pairing rows by position; the
        /// shorter side is filled with empty cells. Changes and returns this table.
        /// </summary>
        public OtTable AddRight(OtTable other)
        {
            if (other == null) return this;
            int n = Math.Max(Rows.Count, other.Rows.Count);
            for (int i = 0; i < n; i++)
            {
                if (i == Rows.Count) Rows.Add(new ObjectRow(Columns.Count));
                Pad(Rows[i], Columns.Count);
                Rows[i].Cells.AddRange(i < other.Rows.Count ? other.Rows[i].Cells : new List<object>(new object[other.Columns.Count]));
                Pad(Rows[i], Columns.Count + other.Columns.Count);
            }
            Columns.AddRange(other.Columns);
            return this;
        }

        /// <summary>
        /// Appends copies of the other table's rows.
        /// </summary>
        public OtTable AddBelow(OtTable other)
        {
            Rows.AddRange(other.Duplicate().Rows);
            return this;
        }

        public OtTable Duplicate()
        {
            OtTable t = new OtTable(Columns) { Title = Title, FirstRow = FirstRow, FirstColumn = FirstColumn };
            foreach (ObjectRow r in Rows)
            {
                ObjectRow row = new ObjectRow() { Group = r.Group };
                row.Cells.AddRange(r.Cells);
                t.Rows.Add(row);
            }
            return t;
        }

        /// <summary>
        /// A new table: the first row of oneRow, then this table's cells, on each row. Without
        /// duplicate, the prefix cells stand only on the first row. An empty table still gives one
        /// row, holding the prefix.
        /// </summary>
        public OtTable PrefixTable(OtTable oneRow, bool duplicate)
        {
            OtTable t = new OtTable(oneRow.Columns) { Title = Title, FirstRow = FirstRow, FirstColumn = FirstColumn };
            t.Columns.AddRange(Columns);
            ObjectRow prefix = new ObjectRow();
            if (oneRow.Rows.Count > 0) prefix.AddRow(oneRow.Rows[0]);
            Pad(prefix, oneRow.Columns.Count);
            List<ObjectRow> rows = Rows.Count > 0 ? Rows : new List<ObjectRow> { new ObjectRow(Columns.Count) };
            for (int i = 0; i < rows.Count; i++)
            {
                ObjectRow row = new ObjectRow() { Group = rows[i].Group };
                row.Cells.AddRange(i == 0 || duplicate ? prefix.Cells : new List<object>(new object[prefix.Cells.Count]));
                row.Cells.AddRange(rows[i].Cells);
                t.Rows.Add(row);
            }
            return t;
        }

        /// <summary>
        /// Throws when a row's width differs from the column count.
        /// </summary>
        public void Validate()
        {
            int i = Rows.FindIndex(r => r.Cells.Count != Columns.Count);
            if (i >= 0)
                throw new Exception(string.Format("{0}: row {1} has {2} cells for {3} columns", Title, i + 1, Rows[i].Cells.Count, Columns.Count));
        }

        /// <summary>
        /// Sets each column's width to fit its title and its longest cell text, from 8 to 50
        /// characters.
        /// </summary>
        public void SetColumnWidth()
        {
            for (int i = 0; i < Columns.Count; i++)
            {
                int width = (Columns[i].Title ?? Columns[i].Name ?? "").Length;
                foreach (ObjectRow r in Rows)
                    if (i < r.Cells.Count && r.Cells[i] != null)
                        width = Math.Max(width, r.Cells[i].ToString().Length);
                Columns[i].WidthInChars = Math.Min(Math.Max(width + 2, 8), 50);
            }
        }

        private static void Pad(ObjectRow row, int width)
        {
            while (row.Cells.Count < width) row.Cells.Add(null);
        }
    }

    /// <summary>
    /// A block of rows that can be joined side by side and prefixed with a row.
    /// </summary>
    public class ObjectSquare
    {
        public List<ObjectRow> Rows { get; set; } = new List<ObjectRow>();

        public void AddRow(ObjectRow row)
        {
            Rows.Add(row);
        }

        private int Width()
        {
            return Rows.Count == 0 ? 0 : Rows.Max(r => r.Cells.Count);
        }

        /// <summary>
        /// Places the other square's rows to the right of these, pairing by position; the shorter
        /// side is filled with empty cells.
        /// </summary>
        public void AppendSquareRight(ObjectSquare other)
        {
            int width = Width(), otherWidth = other.Width();
            for (int i = 0; i < Math.Max(Rows.Count, other.Rows.Count); i++)
            {
                if (i == Rows.Count) Rows.Add(new ObjectRow());
                while (Rows[i].Cells.Count < width) Rows[i].Cells.Add(null);
                if (i < other.Rows.Count) Rows[i].AddRow(other.Rows[i]);
                while (Rows[i].Cells.Count < width + otherWidth) Rows[i].Cells.Add(null);
            }
        }

        /// <summary>
        /// Puts the row's cells in front of each row (only the first without duplicate, empty cells
        /// on the others). An empty square gets the row alone.
        /// </summary>
        public void PrefixSquareWithRow(ObjectRow row, bool duplicate)
        {
            if (Rows.Count == 0) Rows.Add(new ObjectRow());
            for (int i = 0; i < Rows.Count; i++)
                Rows[i].Cells.InsertRange(0, i == 0 || duplicate ? row.Cells : new List<object>(new object[row.Cells.Count]));
        }
    }
}
