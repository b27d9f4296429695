/*
 * Removes the columns of each table in a book that hold no value in any row. fineNonEmptyColumns
 * builds one flag per position from the row cells. The same flags then filter both the header list
 * and every row, so headers and cells stay aligned. Tables with no rows are skipped, and a row
 * whose length differs from the flag count stops the whole pass with an exception.
 */
using System;
using System.Collections.Generic;
using Calvirix.Hipaa.App.Def;
using Calvirix.Hipaa.App.ExportUtil;

namespace Calvirix.Edi.Export
{
    class TableCheck
    {
        internal static void RemoveEmptyColumns(HipaaBook book)
        {
            foreach (HipaaSheet sheet in book.WorkSheets)
            {
                foreach (HipaaTable table in sheet.Tables)
                {
                    // A table without rows keeps its header.
                    if (table.Rows.Count == 0)
                        continue;
                    // The flags are computed once, before either the header or the rows change,
                    // because both filters need the original positions.
                    bool[] HasValue = fineNonEmptyColumns(table.Rows);
                    table.Columns = removeColumnHeader(table.Columns, HasValue);
                    table.Rows = removeTableEmptyColumns(table.Rows, HasValue);
                }
            }
        }

        /// <summary>
        /// Cells that are not strings count as values even when zero; strings count only when not
        /// blank. The width comes from the first row, and a later row longer than the first would
        /// index past the flags.
        /// </summary>
        static bool[] fineNonEmptyColumns(List<ObjectRow> Rows)
        {
            int count = Rows[0].Cells.Count;
            bool[] HasValue = new bool[count];
            for (int i = 0; i < count; i++)
                HasValue[i] = false;

            foreach (ObjectRow row in Rows)
            {
                for (int i = 0; i < row.Cells.Count; i++)
                {
                    if (row.Cells[i] != null)
                        {
                            if (row.Cells[i].GetType() != typeof(string))
                                HasValue[i] = true;
                            else
                                if (row.Cells[i].ToString().Trim().Length > 0)
                                    HasValue[i] = true;
                        }
                }
            }
            return HasValue;
        }

        /// <summary>
        /// Headers are kept in their original order. Flags [true, false, true] over headers A, B, C
        /// leave A, C.
        /// </summary>
        static List<string> removeColumnHeader(List<string> columns, bool[] HasValue)
        {
            List<string> cols = new List<string>();
            for (int i = 0; i < columns.Count; i++)
            {
                if (HasValue[i])
                    cols.Add(columns[i]);
            }
            return cols;
        }

        /// <summary>
        /// Each row is copied into a new ObjectRow that holds only the flagged cells. For example,
        /// cells [a, null, c] with flags [true, false, true] become [a, c].
        /// </summary>
        static List<ObjectRow> removeTableEmptyColumns(List<ObjectRow> Rows, bool[] HasValue)
        {
            int n = HasValue.Length;
            List<ObjectRow> rows = new List<ObjectRow>();
            foreach (ObjectRow row in Rows)
            {
                if (row.Cells.Count != n)
                    throw new Exception("Invalid table row length");

                ObjectRow r = new ObjectRow();
                for (int i = 0; i < n; i++)
                {
                    if (HasValue[i])
                        r.Add(row.Cells[i]);
                }
                rows.Add(r);
            }
            return rows;
        }

    }
}
