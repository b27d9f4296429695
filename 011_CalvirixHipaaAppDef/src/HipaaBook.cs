using System;
using System.Collections.Generic;

namespace Calvirix.Hipaa.App.Def
{
    /// <summary>
    /// A workbook: an ordered list of sheets plus the document properties the writers set.
    /// </summary>
    public class HipaaBook
    {
        public string InputHipaaFile { get; set; }
        public string Company { get; set; }
        public string Title { get; set; }
        public string Keywords { get; set; }
        public List<HipaaSheet> WorkSheets { get; set; } = new List<HipaaSheet>();

        public HipaaBook() { }

        public HipaaBook(string inFile, string title, string keywords = "")
        {
            InputHipaaFile = inFile;
            Title = title;
            Keywords = keywords;
        }

        /// <summary>
        /// The sheet of that name, ignoring case; null when there is none.
        /// </summary>
        public HipaaSheet this[string sheetName]
        {
            get { return WorkSheets.Find(s => string.Equals(s.Name, sheetName, StringComparison.OrdinalIgnoreCase)); }
        }
    }

    /// <summary>
    /// One worksheet holding one or more tables stacked vertically.
    /// </summary>
    public class HipaaSheet
    {
        public string Name { get; set; }
        public string Title { get; set; }
        public List<HipaaTable> Tables { get; set; } = new List<HipaaTable>();
    }

    /// <summary>
    /// A titled table: header names in Columns (R2), or typed column formats in ColFormats (R3).
    /// </summary>
    public class HipaaTable
    {
        public int FirstRow { get; set; }
        public int FirstColumn { get; set; }
        public string Title { get; set; }
        public List<string> Columns { get; set; }
        public List<ObjectColumn> ColFormats { get; set; }
        public List<HippaFormat> Formats { get; set; } = new List<HippaFormat>();
        public List<ObjectRow> Rows { get; set; } = new List<ObjectRow>();

        public HipaaTable(int firstRow, int firstColumn, string title)
        {
            FirstRow = firstRow;
            FirstColumn = firstColumn;
            Title = title;
        }

        public HipaaTable(List<string> columnTitles)
        {
            Columns = columnTitles;
        }

        public HipaaTable(List<string> columns, List<ObjectRow> rows)
        {
            Columns = columns;
            Rows = rows ?? new List<ObjectRow>();
        }

        /// <summary>
        /// Keeps the columns named in names, in that order (ignoring case; an unknown name gives an
        /// empty column), and sets the header to titles. The passed lists are not changed. A typed
        /// table (ColFormats) gets copies of its formats, titled, so shared format lists stay as they are.
        /// </summary>
        public void Reshape(List<string> names, List<string> titles)
        {
            if (ColFormats != null)
            {
                List<ObjectColumn> formats = new List<ObjectColumn>();
                for (int k = 0; k < names.Count; k++)
                {
                    ObjectColumn c = ColFormats.Find(f => string.Equals(f.Name, names[k], StringComparison.OrdinalIgnoreCase)) ?? new ObjectColumn() { Name = names[k] };
                    formats.Add(new ObjectColumn() { Name = c.Name, Title = titles[k], Description = c.Description, ColumnType = c.ColumnType, Export = c.Export, WidthInChars = c.WidthInChars, SplitColumns = c.SplitColumns });
                }
                Reorder(ColFormats.ConvertAll(f => f.Name), names);
                ColFormats = formats;
                return;
            }
            Reorder(Columns ?? new List<string>(), names);
            Columns = new List<string>(titles);
        }

        private void Reorder(List<string> old, List<string> names)
        {
            List<int> index = names.ConvertAll(n => old.FindIndex(c => string.Equals(c, n, StringComparison.OrdinalIgnoreCase)));
            foreach (ObjectRow row in Rows)
            {
                List<object> cells = index.ConvertAll(i => i >= 0 && i < row.Cells.Count ? row.Cells[i] : null);
                row.Cells.Clear();
                row.Cells.AddRange(cells);
            }
        }
    }
}
