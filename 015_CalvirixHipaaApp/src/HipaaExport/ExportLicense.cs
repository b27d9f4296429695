/*
 * Trims a finished workbook in place when the file's transaction type is not sublicensed in
 * XlateParameter. Tables on the first sheet keep a sample of up to 10 rows. A second sheet whose
 * name contains "header" keeps up to 5, and any other second sheet is emptied. Every later sheet
 * is emptied. Standards outside the switch, such as 277 replies, leave Licensed false and are
 * always trimmed.
 */
using Calvirix.Edi.Bin;
using Calvirix.Hipaa.App.Def;
using Calvirix.Hipaa.App.Hipaa834;
using Calvirix.Hipaa.App.Hipaa835;
using Calvirix.Hipaa.App.Hipaa837;
using Calvirix.Hipaa.App.HipaaExport.Config;
using System;

namespace Calvirix.Hipaa.App.HipaaExport
{
    class ExportLicense
    {
        public static void Check(CEdiFile edi, HipaaBook book, XlateParameter p)
        {
            bool Licensed = false;
            switch(edi.HipaaStd)
            {
                case HIPAA_STD.X4010_834:
                case HIPAA_STD.X5010_834:
                    Licensed = p.H834SubLicensed;
                    break;
                case HIPAA_STD.X4010_835:
                case HIPAA_STD.X5010_835:
                    Licensed = p.H835SubLicensed;
                    break;
                case HIPAA_STD.X4010_837P:
                case HIPAA_STD.X5010_837P:
                    Licensed = p.H837PSubLicensed;
                    break;
                case HIPAA_STD.X4010_837I:
                case HIPAA_STD.X5010_837I:
                    Licensed = p.H837ISubLicensed;
                    break;
                case HIPAA_STD.X5010_271:
                    Licensed = p.H271SubLicensed;
                    break;
            }
            if (Licensed)
                return;
            if (book == null || book.WorkSheets == null)
                return;
            // Sheets are handled by position, so the rule a sheet gets depends on its index in
            // WorkSheets.
            for (int i = 0; i < book.WorkSheets.Count; i++)
            {
                HipaaSheet sheet = book.WorkSheets[i];
                if (i == 0)
                {
                    foreach (HipaaTable table in sheet.Tables)
                        CleanTable(table, 10);
                }
                else if (i == 1)
                {
                    // The name test ignores case, so "Header" and "ClaimHeaders" both match.
                    if (sheet.Name.ToLower().IndexOf("header") >= 0)
                    {
                        foreach (HipaaTable table in sheet.Tables)
                            CleanTable(table, 5);
                    }
                    else
                    {
                        foreach (HipaaTable table in sheet.Tables)
                            table.Rows.Clear();
                    }
                }
                else
                {
                    foreach (HipaaTable table in sheet.Tables)
                        table.Rows.Clear();
                }
            }
        }

        /// <summary>
        /// Keeps the last half of the rows, capped at MaxRow, then appends a marker row. With 25
        /// rows and MaxRow 10, half is 12 and is capped to 10, so the first 15 rows go and 11
        /// remain. With 3 rows, integer division keeps 1. Tables with 0 or 1 rows are left
        /// untouched.
        /// </summary>
        private static void CleanTable(HipaaTable table, int MaxRow)
        {
            if (table != null && table.Rows != null && table.Rows.Count > 1)
            {
                int i = System.Convert.ToInt32(table.Rows.Count / 2);
                if (i > MaxRow)
                    i = MaxRow;
                table.Rows.RemoveRange(0, table.Rows.Count - i);
                // The width comes from the first kept row, and the marker is padded with nulls to
                // match it. If there are fewer than 2 columns, the marker still has its 2 text
                // cells.
                int colCount = table.Rows[0].Cells.Count;
                var newRow = new ObjectRow();
                newRow.Add("Trial Version");
                newRow.Add("Records are removed");
                for (int k = 0; k < colCount - 2; k++)
                    newRow.Add(null);
                table.Rows.Add(newRow);
            }
        }
    }
}
