/*
 * Builds claim rows from an attendance table, one claim per client row. Procedure codes are chosen
 * by marking columns with "x". ReadClaims must run first, because it fills the static
 * column-header list that the constructor reads.
 */
using Calvirix.Hipaa.App.Def;
using System;
using System.Collections.Generic;

namespace Calvirix.Apps.HipaaGen.Customer.PRILAVEL
{
    class PrilavelClaim
    {
        /// <summary>
        /// Procedure columns are the 16 columns at indexes 22 to 37.
        /// </summary>
        private const int nPCodeFirst = 22;
        private const int nPCodeCount = 16;

        public string AHCCCCID { get; set; }
        public string DiagCode1 { get; set; }
        public string DiagCode2 { get; set; }
        public DateTime DoS { get; set; }
        public decimal Unit { get; set; }
        public List<string> ProcCodes { get; set; } = new List<string>();

        private PrilavelClaim(ObjectRow r)
        {
            this.AHCCCCID = r["client ahcccs id"];
            this.DiagCode1 = r["client diagnosis code 1"];
            this.DiagCode2 = r["client diagnosis code 2"];
            var day = r.GetDateTime("activity date");
            if (!day.HasValue)
            {
                throw new Exception("Client " + this.AHCCCCID + " does not have activity date.");
            }
            this.DoS = day.Value;
            // A cell containing "x" in either case selects that column's header as a procedure
            // code, in column order.
            for (int n = 0; n < nPCodeCount; n++)
            {
                var key = r[nPCodeFirst + n];
                if ((!string.IsNullOrEmpty(key)) && (key.ToLower() == "x"))
                {
                    this.ProcCodes.Add(_Codes[n]);
                }
            }
            this.CleanProcCodes(this.ProcCodes);
            // A row with no activity units throws, because Value is read from an empty nullable.
            this.Unit = r.GetDecimal("activity units").Value;
        }

        internal static List<PrilavelClaim> ReadClaims(HipaaTable table)
        {
            List<PrilavelClaim> claims = new List<PrilavelClaim>();
            // _Codes is static and shared by all claims, so it is rebuilt from the headers of the
            // table being read.
            PrilavelClaim._Codes.Clear();
            for (int n = 0; n < nPCodeCount; n++)
            {
                PrilavelClaim._Codes.Add(table.Columns[nPCodeFirst + n]);
            }
            // Rows are skipped, not rejected, when the ID is empty, does not start with "A" after
            // trimming, or has neither diagnosis code.
            // The checks run on the row before the claim is built, so a skipped (blank or
            // trailing) row does not throw for its missing activity date or units.
            foreach (var r in table.Rows)
            {
                var id = r["client ahcccs id"];
                if (string.IsNullOrEmpty(id))
                    continue;
                id = id.Trim();
                if (id.Length == 0 || id.Substring(0, 1) != "A")
                    continue;
                if (string.IsNullOrEmpty(r["client diagnosis code 1"]) && string.IsNullOrEmpty(r["client diagnosis code 2"]))
                    continue;
                var claim = new PrilavelClaim(r);
                // Replaces the raw ID with its trimmed form so it matches the patient dictionary
                // keys.
                claim.AHCCCCID = id;
                claims.Add(claim);
            }
            return claims;
        }

        void CleanProcCodes(List<string> procCodes)
        {
            for (int n = 0; n < this.ProcCodes.Count; n++)
            {
                var procCode = this.ProcCodes[n];
                if (string.IsNullOrEmpty(procCode))
                {
                    throw new Exception("a NULL procedure code detected in Claims (attendance)");
                }
                // Drops the last seven characters of each header, e.g. a 12-character header keeps
                // its first 5. A header shorter than seven characters makes Substring throw.
                this.ProcCodes[n] = procCode.Substring(0, procCode.Length - 7);
            }
        }

        static List<string> _Codes = new List<string>();
    }
}
