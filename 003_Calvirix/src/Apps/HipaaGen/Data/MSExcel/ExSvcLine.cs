/*
 * Reads one service line from a spreadsheet row onto a shallow copy of the default line. A missing
 * charge or quantity becomes zero, and a blank unit code keeps the default's value. The diagnosis
 * pointers default to "1" and are validated, and the service dates are converted by ExUtil.S2D.
 */
using Calvirix.Apps.DataDef;
using Calvirix.Hipaa.App.Def;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Calvirix.Apps.HipaaGen.Data.MSExcel
{
    class ExSvcLine
    {
        public static C7SvcLine Read(ObjectRow row, C7SvcLine DefaultLineCharge)
        {
            C7SvcLine svcLine = DefaultLineCharge.ShallowClone();

            svcLine.HCPCS = row["hcpcs"];
            // An empty cell gives an empty list, never null.
            svcLine.Modifiers = ParseModifiers(row["modifiers"]);
            decimal? charge = row.GetDecimal("Charge");
            // A missing or unreadable charge becomes 0 instead of staying null.
            svcLine.Charge = charge.HasValue ? (decimal)charge : 0m;
            string uom = row["unit code"];
            // Only a non-empty unit code overwrites the unit copied from the default line.
            if (!string.IsNullOrEmpty(uom))
            {
                svcLine.UnitOfMeasurement = uom;
            }
            // The charge variable is reused to hold the quantity.
            charge = row.GetDecimal("Quantity");
            svcLine.Quantity = charge.HasValue ? (decimal)charge : 0.0m;
            svcLine.FacilityCode = row["facility code"];
            svcLine.DiagCodePointer = row["diag code pointers"];
            // Blank pointers default to the first diagnosis code.
            if (string.IsNullOrEmpty(svcLine.DiagCodePointer))
            {
                svcLine.DiagCodePointer = "1";
            }
            // Throws on bad pointers, so one bad row stops the whole read.
            CheckDiagCodePointers(svcLine.DiagCodePointer);
            svcLine.ServiceDate = ExUtil.S2D(row["Service Date Begin"]);
            svcLine.ServiceDateEnd = ExUtil.S2D(row["Service Date End"]);
            return svcLine;
        }

        private static string GetFacilityCode(string hCPCS)
        {
            // Returns "88" for any input.
            return "88";
        }

        private static List<string> ParseModifiers(string s)
        {
            List<string> modifiers = new List<string>();
            if (!string.IsNullOrEmpty(s))
            {
                // Splits on commas and trims, so "25, 59" gives "25" and "59".
                string[] mf = s.Split(new char[] { ',' });
                modifiers.AddRange(Array.ConvertAll(mf, m => m.Trim()));
            }
            return modifiers;
        }

        private static void CheckDiagCodePointers(string s)
        {
            if (string.IsNullOrEmpty(s))
            {
                throw new Exception("Diagnosis Code pointer is not present.");
            }
            // A pointer list must have at most four comma-separated entries, each a whole number
            // from 1 to 12. "1,3" passes, and "1, 2" passes because int.TryParse accepts
            // surrounding spaces. "1,2,3,4,5" throws on count, "0" or "13" throws on range, and
            // "1,,2" throws because the empty entry does not parse.
            string[] cc = s.Split(new char[] { ',' });
            if (cc.Length > 4)
            {
                throw new Exception("Diagnosis Code pointers " + s + " has more than 4.");
            }
            foreach (string n in cc)
            {
                if (!int.TryParse(n, out int num))
                {
                    throw new Exception("Invalid Diagnosis Code pointers " + s + ".");
                }
                if (num < 1 || num > 12)
                {
                    throw new Exception("Invalid Diagnosis Code pointers " + s + ". It should be from 1 to 12");
                }
            }
        }
    }
}
