/*
 * Writes the claim-level cells of a 277 claim row, 32 cells in all. These are the trace number
 * split into a base number and up to three error parts, the patient control number, three claim
 * dates and two status blocks of 12 cells. The service-line rows from ExportSvcLineStatus are then
 * passed with this row to AppendChildRows.
 */
namespace Calvirix.Hipaa.Xlate.H277CA
{
    using App.Def;
    using Data;
    using Data.NJ277CA;
    using System;
    using System.Collections.Generic;

    internal class ExportClaimStatus
    {
        private const int UpToFour = 4;

        // ******************************************************************
        public static List<ObjectRow> Execute(
            dynamic source, dynamic receiver,
            dynamic provider,
            dynamic patient,
            dynamic claim)
        {
            var row = new ObjectRow();

            SplitTraceNumber(claim.TxnTraceNo,
                out string e0, out string e1, out string e2, out string e3);
            // QuoteNumber writes numeric parts as a text formula, so values with leading zeros
            // keep them in a spreadsheet.
            row.Add(HipaaUtil.QuoteNumber(e0));
            row.Add(HipaaUtil.QuoteNumber(e1));
            row.Add(HipaaUtil.QuoteNumber(e2));
            row.Add(HipaaUtil.QuoteNumber(e3));

            row.Add(HipaaUtil.QuoteNumber(claim.PatientControlNo));
            // ?. leaves the cell null when a claim date is absent; d is the current culture's
            // short date format.
            row.Add(claim.ClaimSvcBeginDate?.ToString("d"));
            row.Add(claim.ClaimSvcEndDate?.ToString("d"));
            row.Add(claim.H837ReceiptDate?.ToString("d"));

            // loading max 2 stc
            Data.H277STC STC =
                claim.Status.Count > 0 ? claim.Status[0] : null;
            // Only the first two claim STCs are exported; any later ones are dropped, and a
            // missing one becomes 12 nulls.
            ClaimStatusExport(row, STC);
            STC = claim.Status.Count > 1 ? claim.Status[1] : null;
            ClaimStatusExport(row, STC);

            var lines = ExportSvcLineStatus.Execute(claim);
            return row.AppendChildRows(lines, true);
        }

        // ******************************************************************
        static void SplitTraceNumber(
            string s,
            out string TraceNo,
            out string e1, out string e2, out string e3)
        {
            TraceNo = s;
            e1 = null; e2 = null; e3 = null;
            // Splits only when a hyphen appears after the first character and the string holds
            // exactly one; otherwise the whole string stays the trace number. 12345-ABCDEFGHIJ
            // gives 12345, ABCD, EFGH and IJ, and 123-AB gives 123 and AB. s must be non-null.
            if (s.IndexOf('-') > 0)
            {
                var tokens = s.Split('-');
                if (tokens.Length == 2)
                {

                    TraceNo = tokens[0];
                    // error 1,2,3
                    s = tokens[1];
                    if (s.Length <= UpToFour)
                    {
                        e1 = s;
                    }
                    else
                    {
                        e1 = s.Substring(0, UpToFour);
                        s = s.Substring(UpToFour, s.Length - UpToFour);
                        if (s.Length <= UpToFour)
                        {
                            e2 = s;
                        }
                        else
                        {
                            e2 = s.Substring(0, UpToFour);
                            // e3 takes everything after the eighth character, so it can be longer
                            // than four characters.
                            e3 = s.Substring(UpToFour, s.Length - UpToFour);
                        }
                    }
                }
            }
        }

        // ******************************************************************
        static void ClaimStatusExport(
            ObjectRow row, Data.H277STC STC)
        {
            if (STC == null)
            {
                // The 12 nulls match the Action, Effective and Charged cells and the nine code
                // columns of one block.
                for (int i = 0; i < 12; i++) { row.Add(null); }
            }
            else
            {
                row.Add(STC.Action);
                // C formats the amount in the current culture's currency, and a missing amount
                // leaves the cell null.
                row.Add(STC.EffectiveDate.ToString("d"));
                row.Add(
                    STC.ClaimAmount.HasValue ?
                        STC.ClaimAmount.Value.ToString("C") : null);
                HCClaimStatus HCStatus;
                // Up to three status triples per STC are written, nine cells; missing ones become
                // nulls in HCClaimStatusExport.
                HCStatus = STC.ClaimStatus.Count > 0 ? STC.ClaimStatus[0] : null;
                Export.HCClaimStatusExport(row, HCStatus);
                HCStatus = (STC.ClaimStatus.Count > 1) ? STC.ClaimStatus[1] : null;
                Export.HCClaimStatusExport(row, HCStatus);
                HCStatus = STC.ClaimStatus.Count > 2 ? STC.ClaimStatus[2] : null;
                Export.HCClaimStatusExport(row, HCStatus);
            }
        }
    }
}
