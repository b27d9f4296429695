using System;
using System.Collections.Generic;
using System.Text;

namespace Calvirix.Hipaa.App.Def
{
    /// <summary>
    /// One table row of raw cell objects; writers treat each cell by its runtime type. A row made
    /// for a table can be read and written by column name, ignoring case.
    /// </summary>
    public class ObjectRow
    {
        private readonly HipaaTable _table;
        private readonly OtTable _otTable;

        public List<object> Cells { get; set; } = new List<object>();

        /// <summary>
        /// Rows of one group share a number; writers shade the odd groups.
        /// </summary>
        public int Group { get; set; }

        public ObjectRow() { }

        /// <summary>
        /// A row of n empty cells.
        /// </summary>
        public ObjectRow(int n)
        {
            Cells.AddRange(new object[n]);
        }

        /// <summary>
        /// A row of the table (not yet added to it); with presize, it starts with one empty cell
        /// per column.
        /// </summary>
        public ObjectRow(HipaaTable table, bool presize)
        {
            _table = table;
            if (presize && table.Columns != null) Cells.AddRange(new object[table.Columns.Count]);
        }

        public ObjectRow(OtTable table)
        {
            _otTable = table;
        }

        public void Add(object v = null)
        {
            Cells.Add(v);
        }

        public void AddRange(IEnumerable<object> values)
        {
            Cells.AddRange(values);
        }

        /// <summary>
        /// Appends the other row's cells.
        /// </summary>
        public void AddRow(ObjectRow row)
        {
            Cells.AddRange(row.Cells);
        }

        /// <summary>
        /// True when every cell is null or empty text.
        /// </summary>
        public bool Empty()
        {
            return Cells.TrueForAll(c => c == null || c.ToString().Length == 0);
        }

        /// <summary>
        /// One CSV line ending in a newline; a null cell or unset date is empty, other dates use the
        /// short date pattern. A row with no cells gives an empty string.
        /// </summary>
        public string ToCSV()
        {
            StringBuilder sb = new StringBuilder(512);
            for (int i = 0; i < Cells.Count; i++)
            {
                object cell = Cells[i];
                string value = cell == null ? "" : cell is DateTime d ? (d == default(DateTime) ? "" : d.ToString("d")) : cell.ToString();
                sb.Append(Csv.Escape(value));
                sb.Append(i == Cells.Count - 1 ? Environment.NewLine : ",");
            }
            return sb.ToString();
        }

        /// <summary>
        /// The text of the cell under the table's column of that name, ignoring case; a cell past
        /// the row's end reads as null.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                int i = ColumnIndex(columnName);
                return i < Cells.Count ? Cells[i]?.ToString() : null;
            }
            set
            {
                int i = ColumnIndex(columnName);
                while (Cells.Count <= i) Cells.Add(null);
                Cells[i] = value;
            }
        }

        private int ColumnIndex(string columnName)
        {
            List<string> names = _table != null ? _table.Columns : _otTable?.Columns.ConvertAll(c => c.Name);
            int i = names == null ? -1 : names.FindIndex(n => string.Equals(n, columnName, StringComparison.OrdinalIgnoreCase));
            if (i < 0) throw new ArgumentException("Column not found: " + columnName);
            return i;
        }

        /// <summary>
        /// The text of the n-th cell; past the row's end, null.
        /// </summary>
        public string this[int n]
        {
            get { return n < Cells.Count ? Cells[n]?.ToString() : null; }
        }

        public string GetString(string columnName)
        {
            return this[columnName]?.ToString();
        }

        /// <summary>
        /// Empty or unparsable text gives null.
        /// </summary>
        public decimal? GetDecimal(string columnName)
        {
            object v = this[columnName];
            if (v is decimal m) return m;
            return decimal.TryParse(v?.ToString(), out m) ? m : (decimal?)null;
        }

        public int? GetInt(string columnName)
        {
            object v = this[columnName];
            if (v is int n) return n;
            return int.TryParse(v?.ToString(), out n) ? n : (int?)null;
        }

        public DateTime? GetDateTime(string columnName)
        {
            object v = this[columnName];
            if (v is DateTime d) return d;
            return DateTime.TryParse(v?.ToString(), out d) ? d : (DateTime?)null;
        }

        /// <summary>
        /// One row per child: this row's cells followed by the child's, keeping the child's group.
        /// Without duplicateRow only the first child row repeats this row's cells and the others
        /// leave them empty. With no children, this row alone.
        /// </summary>
        public List<ObjectRow> AppendChildRows(List<ObjectRow> children, bool duplicateRow)
        {
            List<ObjectRow> rows = new List<ObjectRow>();
            if (children == null || children.Count == 0)
            {
                rows.Add(this);
                return rows;
            }
            for (int i = 0; i < children.Count; i++)
            {
                ObjectRow row = new ObjectRow() { Group = children[i].Group };
                row.Cells.AddRange(i == 0 || duplicateRow ? Cells : new List<object>(new object[Cells.Count]));
                row.Cells.AddRange(children[i].Cells);
                rows.Add(row);
            }
            return rows;
        }

        /// <summary>
        /// As above, with every resulting row in the given group.
        /// </summary>
        public List<ObjectRow> AppendChildRows(List<ObjectRow> children, int group, bool duplicateRow)
        {
            List<ObjectRow> rows = AppendChildRows(children, duplicateRow);
            rows.ForEach(r => r.Group = group);
            return rows;
        }
    }
}
