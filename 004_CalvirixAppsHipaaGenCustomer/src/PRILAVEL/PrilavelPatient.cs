/*
 * Reads client rows into a dictionary keyed by trimmed client ID, keeping name, gender, birth date
 * and address fields. Rows whose ID is empty or does not start with "A" are skipped. A repeated ID
 * throws.
 */
using Calvirix.Hipaa.App.Def;
using System;
using System.Collections.Generic;

namespace Calvirix.Apps.HipaaGen.Customer.PRILAVEL
{
    class PrilavelPatient
    {
        public string AHCCCCID { get; set; }
        public string FullName { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Gender { get; set; }
        public DateTime DoB { get; set; }
        public string Address1 { get; set; }

        public string Address2 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Zip { get; set; }

        private PrilavelPatient(ObjectRow r)
        {
            this.AHCCCCID = r["client ahcccs id"];
            this.LastName = r["client last name"];
            this.FirstName = r["client first name"];
            this.Gender = r["client gender"];
            var d = r.GetDateTime("client dob");
            // A missing birth date becomes DateTime.MinValue instead of failing.
            this.DoB = d != null ? d.Value : DateTime.MinValue;
            this.Address1 = r["client address"];
            // Address2 is always left null.
            this.Address2 = null;
            this.City = r["client city"];
            this.State = r["client state"];
            this.Zip = r["client zip"];
            // Addresses shorter than three characters after trimming, e.g. "NA", are treated as
            // missing.
            if ((this.Address1 != null) && (this.Address1.Trim().Length < 3))
            {
                this.Address1 = null;
            }
        }

        static public Dictionary<string, PrilavelPatient> ReadPatients(HipaaTable table)
        {
            var result = new Dictionary<string, PrilavelPatient>();
            foreach (var r in table.Rows)
            {
                // Every row is built before filtering. The constructor does not throw on missing
                // cells, so blank rows are simply skipped below.
                var p = new PrilavelPatient(r);
                if (string.IsNullOrEmpty(p.AHCCCCID))
                    continue;
                // Trimmed as the claims' IDs are, so both keys match.
                p.AHCCCCID = p.AHCCCCID.Trim();
                if (p.AHCCCCID.Length == 0 || p.AHCCCCID.Substring(0, 1) != "A")
                    continue;
                // The check uses the trimmed ID, so " A123" and "A123" count as duplicates.
                if (result.ContainsKey(p.AHCCCCID))
                {
                    throw new Exception("duplicate clients ID:" + p.AHCCCCID + " name: " + p.FullName
                        + " in Excel Clients sheet.");
                }
                result.Add(p.AHCCCCID, p);
            }
            return result;
        }
    }
}
