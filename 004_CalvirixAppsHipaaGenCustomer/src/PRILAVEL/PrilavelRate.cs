/*
 * Reads the rate sheet into a dictionary keyed by lower-cased concatenated code. Each entry holds
 * procedure code, modifier, place of service, flat-fee flag and expected rate.
 */
using Calvirix.Hipaa.App.Def;
using System;
using System.Collections.Generic;

namespace Calvirix.Apps.HipaaGen.Customer.PRILAVEL
{
    class PrilavelRate
    {
        public string ProcCodeKey { get; set; }
        public string ProcCode { get; set; }
        public string Modifier { get; set; }
        public string PoS { get; set; }
        public bool FlatFee { get; set; }
        public decimal Rate { get; set; }
        private PrilavelRate(ObjectRow r)
        {
            this.ProcCodeKey = r["concatenated code"];
            this.ProcCode = r["procedure code"];
            this.Modifier = r["modifier"];
            this.PoS = r["place of service"];
            this.FlatFee = false;
            var flatfee = r["flat fee?"];
            if (!string.IsNullOrEmpty(flatfee))
            {
                // Only "y", trimmed and in either case, sets a flat fee; any other text leaves it
                // false.
                this.FlatFee = flatfee.Trim().ToLower() == "y";
            }
            var rate = r.GetDecimal("fy21 dhs expected rate");
            // A missing or unreadable rate is stored as 0.
            this.Rate = rate != null ? rate.Value : 0;
        }

        public static Dictionary<string, PrilavelRate> ReadRates(HipaaTable table)
        {
            var result = new Dictionary<string, PrilavelRate>();
            foreach (var r in table.Rows)
            {
                var c = new PrilavelRate(r);
                // Keys are compared lower-cased, so codes differing only in letter case count as
                // duplicates.
                if (result.ContainsKey(c.ProcCodeKey.ToLower()))
                {
                    throw new Exception("duplicate rate " + c.ProcCodeKey + " defined in rate table sheet");
                }
                result.Add(c.ProcCodeKey.ToLower(), c);
            }
            return result;
        }
    }
}
