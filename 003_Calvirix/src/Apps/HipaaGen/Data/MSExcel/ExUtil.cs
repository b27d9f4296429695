/*
 * Small helpers for reading workbook data: finding a sheet by title, parsing a date cell and
 * reading a code column with a fallback.
 */
using Calvirix.Hipaa.App.Def;
using System;
using System.Collections.Generic;
using System.Text;

namespace Calvirix.Apps.HipaaGen.Data.MSExcel
{
    static class ExUtil
    {
        /// <summary>
        /// Matches titles case-insensitively and returns the first match. If no title matches, it
        /// throws with the requested name.
        /// </summary>
        public static OtTable GetSheet(List<OtTable> tables, string Name)
        {
            OtTable table = null;
            string nameLower = Name.ToLower();
            foreach (OtTable t in tables)
            {
                if (t.Title.ToLower() != nameLower) { continue; };
                table = t;
                break;
            }
            if (table == null) throw new Exception("Excel file does not have a work sheet named: " + Name);
            return table;
        }
        /// <summary>
        /// Uses DateTime.TryParse with the current culture, so blank or unparsable text gives null
        /// instead of throwing.
        /// </summary>
        public static DateTime? S2D(string s)
        {
            DateTime? date = null;
            if (!string.IsNullOrEmpty(s))
            {
                DateTime d;
                if (DateTime.TryParse(s, out d))
                {
                    date = d;
                }
            }
            return date;
        }
        /// <summary>
        /// A blank cell takes the default, which must itself be non-blank. The result is
        /// lowercased, so a blank cell with default Default yields default.
        /// </summary>
        public static string GetCode(this ObjectRow row, string columnName, string defaultvalue)
        {
            string s = row.GetString(columnName);
            if (string.IsNullOrEmpty(s))
            {
                if (string.IsNullOrEmpty(defaultvalue)) { throw new Exception("a default value for code can not be null or blank"); }
                s = defaultvalue;
            }
            return s.ToLower();
        }
    }
}
