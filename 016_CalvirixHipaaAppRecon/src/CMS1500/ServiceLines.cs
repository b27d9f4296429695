/*
 * Fills the box 24 form fields of a CMS-1500 claim from its service lines. Each key is a field
 * name followed by the line's 1-based number. Populate walks the lines, stopping after six, and
 * passes each one to PopulateSL. PopulateSL writes the dates, place of service, procedure code and
 * modifiers, diagnosis pointer letters, charge, quantity and rendering NPI into the shared
 * dictionary. Entries go in with Add, so the dictionary must not already hold any of these keys.
 */
using Calvirix.Hipaa.App.HipaaExport.CMS1500;
using Calvirix.Hipaa.Data.H837;

using System;
using System.Collections.Generic;

namespace Calvirix.Hipaa.App.Recon.CMS1500
{
    class ServiceLines
    {
        /// <summary>
        /// Does nothing when the claim has no service line list; otherwise it adds entries straight
        /// into the caller's dictionary.
        /// </summary>
        public static void Populate(CMS1500Claim cms, Dictionary<string, string> fields)
        {
            //service line
            if (cms.Claim.ServiceLines == null)
                return;

            for (int i = 0; i < cms.Claim.ServiceLines.Count; i++)
            {
                // Index 5 is the sixth line, so lines beyond the sixth get no fields.
                if (i > 5)      // 6 lines max
                    break;

                var sl = cms.Claim.ServiceLines[i] as
                    ServiceLineP;

                // Numbering from 1 makes the first line's keys end in "1", as in "24aFromMonth1".
                PopulateSL(i + 1, cms, sl, fields);
            }

        }

        private static void PopulateSL(
            int nLine,
            CMS1500Claim cms,
            ServiceLineP Sl,
            Dictionary<string, string> fields
            )
        {
             var claim = cms.Claim;

            string key;
            string line = nLine.ToString();

            string month, day, year;
            C1500.ConvertDate(Sl.ServiceDate, out month, out day, out year);

            key = "24aFromMonth" + line;
            fields.Add(key, month);

            key = "24aFromDate" + line;
            fields.Add(key, day);

            key = "24aFromYear" + line;
            fields.Add(key, year);

            // Without an end date the To fields are left out rather than filled with blanks.
            if (Sl.ServiceEndDate != null)
            {
                C1500.ConvertDate(Sl.ServiceEndDate, out month, out day, out year);

                key = "24aToMonth" + line;
                fields.Add(key, month);

                key = "24aToDate" + line;
                fields.Add(key, day);

                key = "24aToYear" + line;
                fields.Add(key, year);
            }


            fields.Add("24b" + line,
                C1500.Pos(claim, Sl));

            if (!string.IsNullOrEmpty(Sl.EMG))
                fields.Add("24c" + line, Sl.EMG);

            fields.Add("24dCPT" + line, Sl.ProcedureCode.Code);
            fields.Add("24dMod1" + line, Sl.ProcedureCode.Modifier1);
            fields.Add("24dMod2" + line, Sl.ProcedureCode.Modifier2);
            fields.Add("24dMod3" + line, Sl.ProcedureCode.Modifier3);
            fields.Add("24dMod4" + line, Sl.ProcedureCode.Modifier4);

            // 'A' is 65, so the offset is 64 and pointer n maps to the nth letter: 1 gives 'A' and
            // 4 gives 'D'.
            int aOffset =
                Convert.ToInt32('A') - 1;

            // Null pointers add nothing, so pointers 1 and 3 with 2 and 4 null give "AC", with the
            // letters in pointer order.
            string pointer =
                (Sl.DiagCodePointer1 == null) ? null
                : Convert.ToChar((int)Sl.DiagCodePointer1 + aOffset).ToString();
            pointer +=
                (Sl.DiagCodePointer2 == null) ? null
                : Convert.ToChar((int)Sl.DiagCodePointer2 + aOffset).ToString();
            pointer +=
                (Sl.DiagCodePointer3 == null) ? null
                : Convert.ToChar((int)Sl.DiagCodePointer3 + aOffset).ToString();
            pointer +=
                (Sl.DiagCodePointer4 == null) ? null
                : Convert.ToChar((int)Sl.DiagCodePointer4 + aOffset).ToString();

            fields.Add("24e" + line, pointer);

            if (Sl.Charged != null)
            {
                string dollar, cent;
                C1500.ConvertMoney(Sl.Charged, out dollar, out cent);
                fields.Add("24fDollar" + line, dollar);
                fields.Add("24fCent" + line, cent);
            }

            if (Sl.Quantity != null)
            {
                fields.Add("24g" + line, Sl.Quantity.Value.ToString());
            }

            if (!string.IsNullOrEmpty(Sl.FamilyPlan))
            {
                fields.Add("24h" + line, Sl.FamilyPlan);
            }

            // This field is added even when neither the line nor the claim has an NPI.
            fields.Add("24jNPI" + line,
                RenderingNPI(claim, Sl));
        }

        /// <summary>
        /// Prefers the line's rendering provider NPI and falls back to the claim's when that is
        /// null or empty; it can return null.
        /// </summary>
        private static string RenderingNPI(ClaimP claim, ServiceLineP SL)
        {
            string Result = null;
            Result = SL.RenderingProvider?.NPI;
            if (string.IsNullOrEmpty(Result))
            {
                Result = claim.RenderingProvider?.NPI;
            }

            return Result;
        }
    }
}
