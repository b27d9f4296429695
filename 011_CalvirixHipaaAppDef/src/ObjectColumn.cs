using System.Collections.Generic;

namespace Calvirix.Hipaa.App.Def
{
    /// <summary>
    /// One typed column: its name, header title, description, type, width and whether it is
    /// exported. A column with SplitColumns is written as those columns instead.
    /// </summary>
    public class ObjectColumn
    {
        public string Name { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public ObjectType ColumnType { get; set; }
        public bool Export { get; set; } = true;
        /// <summary>
        /// Writers refuse a width of 0; OtTable.SetColumnWidth fits it to the contents.
        /// </summary>
        public int WidthInChars { get; set; } = 15;
        public List<ObjectColumn> SplitColumns { get; set; }
    }

    /// <summary>
    /// The kind of a column's values. The names are stored as text in the output configuration.
    /// </summary>
    public enum ObjectType
    {
        String,
        Text,
        Date,
        Money,
        Currency,
        Number,
        Numeric,
        Decimal,
        Double,
        Float,
        Percent,
        Int,
        Integer,
        Int32,
    }
}
