using System;
using System.Collections.Generic;
using Calvirix.Hipaa.Data.H837;

namespace Calvirix.Hipaa.App.HipaaExport.CMS1500
{
    internal class C1500ServiceLines
    {
        internal static void Extract(CMS1500Claim cms, Dictionary<string, string> fields)
        {
            // With no service line list there is nothing to add, and the dictionary is left
            // untouched.
            if (cms.Claim.ServiceLines == null)
                return;

            for (int i = 0; i < cms.Claim.ServiceLines.Count; i++)
            {
                // Lines past index 5 are dropped, so a claim with more lines produces no keys for
                // them.
                if (i > 5) 
                    break;  // There are up to 6 service lines in CMS1500.

                ServiceLineP sl = cms.Claim.ServiceLines[i] as ServiceLineP;
                // i + 1 turns the zero-based index into the key suffix; for example, index 0 gives
                // suffix "1".
                PopulateSL(i + 1, cms, sl, fields);
            }
        }

        private static void PopulateSL(int nLine, CMS1500Claim cms, ServiceLineP Sl, Dictionary<string, string> fields)
        {
            ClaimP c = cms.Claim;
            
            string fieldName;
            string name = nLine.ToString();

            string M, D, Y;
            // The from-date keys are always written, while the to-date keys below are written only
            // when an end date is present, so a line without one has no 24aTo keys.
            C1500.ConvertDate(Sl.ServiceDate, out M, out D, out Y);
            fieldName = "24aFromMonth" + name;
            fields.Add(fieldName, M);
            fieldName = "24aFromDate" + name;
            fields.Add(fieldName, D);
            fieldName = "24aFromYear" + name;
            fields.Add(fieldName, Y);
            if (Sl.ServiceEndDate.HasValue)
            {
                C1500.ConvertDate(Sl.ServiceEndDate, out M, out D, out Y);
                fieldName = "24aToMonth" + name;
                fields.Add(fieldName, M);
                fieldName = "24aToDate" + name;
                fields.Add(fieldName, D);
                fieldName = "24aToYear" + name;
                fields.Add(fieldName, Y);
            }
            
            // Place of service
            fields.Add("24b" + name, C1500.Pos(c, Sl));
            // Emergency
            if (!string.IsNullOrEmpty(Sl.EMG))
                fields.Add("24c" + name, Sl.EMG);
            // Procedure code and modifiers
            fields.Add("24dCPT" + name, Sl.ProcedureCode.Code);
            // Each modifier key is added whatever value it holds, including null, so all four keys
            // exist for every populated line.
            fields.Add("24dMod1" + name, Sl.ProcedureCode.Modifier1);
            fields.Add("24dMod2" + name, Sl.ProcedureCode.Modifier2);
            fields.Add("24dMod3" + name, Sl.ProcedureCode.Modifier3);
            fields.Add("24dMod4" + name, Sl.ProcedureCode.Modifier4);
            // diagnosis pointers

            int offset = Convert.ToInt32('A') - 1;
            // offset is 64, so pointer 1 maps to 'A', 2 to 'B' and so on, and pointers 1 and 3
            // give "AC". In C#, appending null adds nothing and null plus null yields an empty
            // string, so a line with no pointers stores "".
            string pointers = null;
            pointers += Sl.DiagCodePointer1.HasValue ? Convert.ToChar(Sl.DiagCodePointer1.Value + offset).ToString() : null;
            pointers += Sl.DiagCodePointer2.HasValue ? Convert.ToChar(Sl.DiagCodePointer2.Value + offset).ToString() : null;
            pointers += Sl.DiagCodePointer3.HasValue ? Convert.ToChar(Sl.DiagCodePointer3.Value + offset).ToString() : null;
            pointers += Sl.DiagCodePointer4.HasValue ? Convert.ToChar(Sl.DiagCodePointer4.Value + offset).ToString() : null;
            fields.Add("24e" + name, pointers);

            // Charge
            if (Sl.Charged.HasValue)
            {
                string d, c1;
                // The charge is split into separate dollar and cent strings for the two form
                // boxes.
                C1500.ConvertMoney(Sl.Charged, out d, out c1);
                fields.Add("24fDollar" + name, d);
                fields.Add("24fCent" + name, c1);
            }
            // Unit
            if (Sl.Quantity.HasValue)
            {
                fields.Add("24g" + name, Sl.Quantity.Value.ToString());
            }
            // family plan
            if (!string.IsNullOrEmpty(Sl.FamilyPlan))
                fields.Add("24h" + name, Sl.FamilyPlan);

            // This key is always added, and its value can be null when neither the line nor the
            // claim has a rendering provider NPI.
            fields.Add("24jNPI" + name, RenderingNPI(c, Sl));
        }


        /// <summary>
        /// An empty line-level NPI is treated the same as a null one; the result can still be null
        /// or empty if the claim level has no NPI either.
        /// </summary>
        private static string RenderingNPI(ClaimP claim, ServiceLineP SL)
        {
            string nypi = null;
            nypi = SL.RenderingProvider?.NPI;
            if (String.IsNullOrEmpty(nypi))
            {
                nypi = claim.RenderingProvider?.NPI; // fall back to the claim's rendering provider NPI
            }
            return nypi ;
        }

    }
}
