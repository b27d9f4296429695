/*
 * Writes one row of 33 cells for each service line of a claim. The cells are a 1-based line
 * number, the procedure code qualifier, code and four modifiers, the charge, revenue code, units,
 * line control number and service dates, then two status blocks of 10 cells. A claim with no lines
 * still gets one placeholder row numbered 0.
 */
namespace Calvirix.Hipaa.Xlate.H277CA
{
    using App.Def;
    using Data;
    using Data.NJ277CA;
    using System;
    using System.Collections.Generic;

    internal class ExportSvcLineStatus
    {
        // ******************************************************************
        public static List<ObjectRow> Execute(
            dynamic claim)
        {
            // One row per service-line status, numbered from 1.
            List<ObjectRow> rows = new List<ObjectRow>();
            // lineCount numbers rows 1, 2, 3 in the enumeration order of SvcLineStatus.
            int lineCount = 0;
            if (claim.SvcLineStatus.Count == 0)
            {
                ObjectRow row = new ObjectRow();
                // The placeholder row has the 33 line cells of the header: "0" plus 32 nulls.
                row.Add("0");
                for(int i = 0; i < 32; i++)
                {
                    row.Add(null);
                }
                rows.Add(row);
            }
            else
            {
                foreach (var line in claim.SvcLineStatus)
                {
                    lineCount++;
                    ObjectRow row = new ObjectRow();
                    row.Add(lineCount.ToString());
                    row.Add(line.ProcCode.Qualifier);
                    row.Add(line.ProcCode.Code);
                    row.Add(line.ProcCode.Modifier1);
                    row.Add(line.ProcCode.Modifier2);
                    row.Add(line.ProcCode.Modifier3);
                    row.Add(line.ProcCode.Modifier4);

                    // C and d use the current culture; the begin date is formatted directly, while
                    // the end date may be null.
                    row.Add(line.ChargedAmount.ToString("C"));
                    row.Add(line.NUBC);
                    row.Add(line.UOS.ToString());
                    // QuoteNumber keeps a numeric control number as text when it is shown in a
                    // spreadsheet.
                    row.Add(HipaaUtil.QuoteNumber(line.LineControlNo));
                    row.Add(line.SvcLineBeginDate.ToString("d"));
                    row.Add(line.SvcLineEndDate?.ToString("d"));

                    Data.H277STC STC =
                        line.Status.Count > 0 ? line.Status[0] : null;
                    // Only two line STCs are written; any more are dropped, and a missing one
                    // becomes ten nulls.
                    LineStatusExport(row, STC);
                    STC = line.Status.Count > 1 ? line.Status[1] : null;
                    LineStatusExport(row, STC);

                    rows.Add(row);
                }
            }

            return rows;
        }

        // ******************************************************************
        static void LineStatusExport(
            ObjectRow row, Data.H277STC STC)
        {
            if (STC == null)
            {
                // The ten nulls stand for the Action plus three status triples.
                for (int i = 0; i < 10; i++) { row.Add(null); }
            }
            else
            {
                // Line blocks leave out the Effective and Charged cells of claim blocks, so they
                // take 10 cells instead of 12.
                row.Add(STC.Action);
                HCClaimStatus HCStatus =
                    STC.ClaimStatus.Count > 0 ? STC.ClaimStatus[0] : null;
                Export.HCClaimStatusExport(row, HCStatus);

                HCStatus = (STC.ClaimStatus.Count > 1) ? STC.ClaimStatus[1] : null;
                Export.HCClaimStatusExport(row, HCStatus);
                HCStatus = STC.ClaimStatus.Count > 2 ? STC.ClaimStatus[2] : null;
                Export.HCClaimStatusExport(row, HCStatus);
            }
        }
    }
}
