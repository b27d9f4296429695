/*
 * Reshapes table columns according to each table's ColFormats. FixBook removes every column whose
 * format has Export false, along with the matching cell in each row, and skips tables without
 * ColFormats. SplitColumn turns a column with more than one SplitColumns entry into that many
 * columns. It fills them by splitting the cell text that ExtMethod joined with its delimiter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Calvirix.Hipaa.App.Def;

namespace Calvirix.Hipaa.App.HipaaExport
{
    class HiTable
    {
        public static void FixBook(HipaaBook book, XlateParameter p)
        {
            foreach (HipaaSheet sheet in book.WorkSheets)
            {
                foreach (HipaaTable table in sheet.Tables)
                {
                    if (table.ColFormats == null)
                        continue;
                    DropColmun(table);
                }
            }
        }

        private static void DropColmun(HipaaTable table)
        {
            // Walking from the last index down keeps the indices still to visit valid after each
            // RemoveAt. Rows are assumed to hold a cell at every column index.
            for (int i = table.ColFormats.Count - 1; i >= 0; i--)
            {
                if (!table.ColFormats[i].Export)
                {
                    table.ColFormats.RemoveAt(i);
                    foreach (ObjectRow row in table.Rows)
                        row.Cells.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Tables with no column that has two or more split columns are returned unchanged before
        /// any list is rebuilt.
        /// </summary>
        private static void SplitColumn(HipaaTable table)
        {
            bool Any = false;
            foreach (ObjectColumn column in table.ColFormats)
            {
                if (column.SplitColumns != null && column.SplitColumns.Count > 1)
                {
                    Any = true;
                    break;
                }
            }
            if (!Any)
                return;

            // The old column list is kept because the existing rows' cells line up with it, not
            // with the expanded list.
            var oldcols = table.ColFormats;
            table.ColFormats = new List<ObjectColumn>();
            foreach (ObjectColumn column in oldcols)
            {
                if (column.SplitColumns != null && column.SplitColumns.Count > 1)
                {
                    table.ColFormats.AddRange(column.SplitColumns);
                }
                else
                    table.ColFormats.Add(column);
            }


            var oldrows = table.Rows;
            table.Rows = new List<ObjectRow>();
            foreach (ObjectRow row in oldrows)
            {
                ObjectRow newRow = new ObjectRow();
                for (int i = 0; i < oldcols.Count; i++)
                {
                    ObjectColumn column = oldcols[i];
                    if (column.SplitColumns != null && column.SplitColumns.Count > 1)
                    {
                        // For a cell "A:*:B" and 3 split columns, this yields "A", "B", null.
                        // Extra elements beyond the split count are dropped, and a non-string cell
                        // gives all nulls.
                        var elements = row.GetCompsiteCell(i);
                        for (int j = 0; j < column.SplitColumns.Count; j++)
                        {
                            if (elements == null)
                                newRow.Cells.Add(null);
                            else if (j < elements.Length)
                                newRow.Cells.Add(elements[j]);
                            else
                                newRow.Cells.Add(null);
                        }
                    }
                    else
                        newRow.Cells.Add(row.Cells[i]);
                }
                table.Rows.Add(newRow);
            }
        }
    }

    static class ExtMethod
    {
        /// <summary>
        /// The same delimiter joins and splits, so values containing it split into extra parts.
        /// </summary>
        private const string _delimiter = ":*:";

        public static void AddCompsiteCell(this ObjectRow row, string[] element)
        {
            string joined = string.Join(_delimiter, element);
            row.Add(joined);
        }

        public static string[] GetCompsiteCell(this ObjectRow row, int i)
        {
            // A null cell or one holding a non-string value yields null rather than an array.
            string cell = row.Cells[i] as string;
            if (cell == null)
                return null;
            // StringSplitOptions.None keeps empty parts, so "A:*::*:C" gives "A", "", "C" and
            // positions stay aligned with the split columns.
            return cell.Split(new string[] { _delimiter }, StringSplitOptions.None);
        }
    }
}
