/*
 * Builds one service line from a spreadsheet row. It clones the default line, then sets HCPCS,
 * modifiers, charge, quantity, facility code, diagnosis pointers and service dates from the row.
 * The default unit of measure is kept unless the row gives one.
 */
using System;
using System.Collections.Generic;
using Calvirix.Apps.DataDef;

namespace Calvirix.Apps.HipaaGen.Customer.CalvirixDefault.IniTextImpl
{
    using System;
    using Calvirix.Hipaa.App.Def;

    using static ExUtil;

    internal class Text837ReaderSvcLine
    {
        public static C7SvcLine Read(ObjectRow row, C7SvcLine DefaultLineCharge)
        {

            // The shallow clone carries defaults such as EMR, EPSDT and the HCPCS qualifier into
            // every line.
            var line = DefaultLineCharge.ShallowClone();

            line.HCPCS = row["hcpcs"];

            line.Modifiers = ParseModifiers(row["modifiers"]);

            var DEcharge = row.GetDecimal("Charge");
            // A null charge becomes 0; quantity below gets the same treatment.
            line.Charge = DEcharge == null ? 0 : (decimal)DEcharge;

            var uom = row["unit code"];
            if(!string.IsNullOrEmpty(uom))
            {
                line.UnitOfMeasurement = uom;
            }

            DEcharge = row.GetDecimal("Quantity");
            line.Quantity = DEcharge == null ? 0 : (decimal)DEcharge;

            // This overwrites the cloned facility code even when the row's value is blank.
            line.FacilityCode = row["facility code"];

            line.DiagCodePointer = row["diag code pointers"];
            if (string.IsNullOrEmpty(line.DiagCodePointer))
            {
                line.DiagCodePointer = "1";  // use the first diagnostic code
            }

            // Runs after the '1' fallback, so a blank column always passes here; only supplied
            // pointers can fail.
            CheckDiagCodePointers(line.DiagCodePointer);

            line.ServiceDate = S2D(row["Service Date Begin"]);
            line.ServiceDateEnd = S2D(row["Service Date End"]);

            return line;
        }

        private static string GetFacilityCode(string hCPCS)
        {
            return "88";
        }

        private static List<string> ParseModifiers(string s)
        {
            var ls = new List<string>();

            if (!string.IsNullOrEmpty(s))
            {
                // Split keeps empty entries and trims spaces, so "GT, 59" yields "GT" and "59".
                var arr = s.Split(',');
                ls.AddRange(Array.ConvertAll(arr, m => m.Trim()));
            }

            return ls;
        }

        /// <summary>
        /// Accepts one to four comma-separated whole numbers, each from 1 to 12. For example, '1,3'
        /// passes, '1,2,3,4,5' fails the count check, '13' fails the range check, and '1, 3' passes
        /// because int.TryParse allows surrounding spaces.
        /// </summary>
        private static void CheckDiagCodePointers(string s)
        {
            if (string.IsNullOrEmpty(s))
            {
                throw new Exception("Diagnosis Code pointer is not present.");
            }

            var arr = s.Split(',');

            if (arr.Length > 4)
            {
                throw new Exception("Diagnosis Code pointers " + s + " has more than 4.");
            }

            foreach (var e in arr)
            {
                if (!int.TryParse(e, out var i))
                {
                    throw new Exception("Invalid Diagnosis Code pointers " + s + ".");
                }

                if (i < 1 || i > 12)
                {
                    throw new Exception("Invalid Diagnosis Code pointers " + s + ". It should be from 1 to 12");
                }
            }
        }
    }
}
