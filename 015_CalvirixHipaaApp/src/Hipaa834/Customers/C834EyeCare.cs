/*
 * Turns one 834 member into 15 member cells followed by 4 cells per health coverage, under the 19
 * headers in columns. The relationship code is mapped to a letter. The phone number and department
 * number are taken from the first matching contact code and reference. The member cells and the
 * list of coverage rows are passed with the DuplicateRow flag to AppendChildRows, which produces
 * the returned rows.
 */
using Calvirix.Hipaa.Data;
using Calvirix.Hipaa.Data.H834;
using System.Collections.Generic;
using Calvirix.Hipaa.App.Def;
using Calvirix.Hipaa.Data.Segment;

namespace Calvirix.Hipaa.App.Hipaa834.Customers
{
    class C834EyeCare : Base834
    {
        #region Columns @D2Txt ooo---------
        internal override List<string> Columns()
        {
            return columns;
        }
        #endregion

        #region Enrollment @834 proc ---------
        internal override List<ObjectRow> Enrollment(Data.H834.Member mem, bool DuplicateRow = true)
        {
            var row = new ObjectRow();
            string mapped;
            
            // Codes 18, 01 and 19 become P, S and D. Any other code, null included, is written
            // unchanged.
            switch(mem.RelationshipCode)
            {
                case "18":
                    mapped = "P"; break;
                case "01":
                    mapped = "S"; break;
                case "19":
                    mapped = "D"; break;
                default:
                    mapped = mem.RelationshipCode; break;
            }
            // The subscriber number goes in the first column, whose header is "SSN".
            row.Add(mem.SubscriberNumber);
            row.Add(mapped);
            row.Add(mem.Person.Name.Last);
            row.Add(mem.Person.Name.First);
            row.Add(mem.Person.Name.Middle);
            row.Add(mem.Person.Name.Suffix);
            row.Add(mem.Person.DOB);
            row.Add(mem.Person.Gender);
            row.Add(mem.Person.Address.Address);
            row.Add(mem.Person.Address.Address2);
            row.Add(mem.Person.Address.City);
            row.Add(mem.Person.Address.State);
            row.Add(mem.Person.Address.Zip);
            row.Add(this.ContactTelNo(mem));
            row.Add(this.DepartmentNo(mem));

            // One 4-cell row per coverage, in list order, with no provider or COB expansion.
            var clst = this.getHealthCoverageColumns(mem);

            // DuplicateRow defaults to true here when a caller omits it.
            return row.AppendChildRows(clst, DuplicateRow);
        }

        #region Health Coverage section
        List<ObjectRow> getHealthCoverageColumns(Data.H834.Member mem)
        {
            var cols = new List<ObjectRow>();

            foreach (var c in mem.HealthCoverages)
            {
                var hc = this.healthcoverageRow(c);
                cols.Add(hc);                
            }
            return cols;
        }
        
        ObjectRow healthcoverageRow(HealthCoverage hc)
        {
            var row = new ObjectRow();
            // The null branch fills four empty strings rather than nulls.
            if (hc == null)
            {
                for (int i = 0; i < 4; i++)
                    row.Add("");
                return row;
            }
            row.Add(hc.CoverageDescription);
            row.Add(hc.CoverageLevelCode);
            // The start column falls back to BenefitChangeEffectiveDate when no begin date is
            // present, and is null when neither date is present.
            if (hc.BenefitBeginDate.HasValue)
                row.Add(hc.BenefitBeginDate);
            else if (hc.BenefitChangeEffectiveDate.HasValue)
                row.Add(hc.BenefitChangeEffectiveDate);
            else row.Add(null);
            row.Add(hc.BenefitEndDate);
            return row;
        }
        #endregion

        /// <summary>
        /// Returns the first HP or TE code across all contact persons, whatever their function
        /// code, in list order. Returns an empty string when none is found.
        /// </summary>
        string ContactTelNo(Data.H834.Member mem)
        {
            foreach(var c in mem.Contacts.ContactPersons)
            {
                foreach(var q in c.ContactMethods.Codes)
                {
                    if (q.Qualifier == "HP" || q.Qualifier == "TE")
                        return q.Code;
                }
            }
            return "";
        }

        /// <summary>
        /// Returns the ID of the first reference with qualifier "DX", or an empty string when none
        /// is found.
        /// </summary>
        string DepartmentNo(Data.H834.Member mem)
        {
            foreach(var r in mem.REFs)
            {
                if (r.IDQualifier == "DX")
                    return r.ID;
            }
            return "";
        }
        #endregion

        #region Columns ooo--------------
        /// <summary>
        /// 19 headers: 15 member cells then 4 coverage cells, in the order Enrollment and
        /// healthcoverageRow write them.
        /// </summary>
        List<string> columns = new List<string>()
            {
                "SSN", //Member.SubscriberNumber
                "Relationship", // map from Member.RelationshipCode
                "Last Name", //Member.Person.Name.Last
                "First", //Member.Person.Name.First
                "Initial", //Member.Person.Name.Middle
                "Suffix", //Member.Person.Name.Suffix
                "DOB", //Member.Person.DOB
                "Gender", //Member.Person.Gender
                "Addr1", //Member.Person.Address.Address
                "Addr2", //Member.Person.Address.Address2
                "City", //Member.Person.Address.City
                "St", //Member.Person.Address.State
                "Zip", //Member.Person.Address.Zip
                "Telephone", //Contact Telephone 34-25.1
                "Dept/Agency #", //REF2U

                "Plan Code", //Member.HealthCoerages[x].CoverageDesignation310-324.1
                "Plan Tier", //Member.HealthCoerages[x].CoverageLevelCode0731-36.1
                "Plan Start", //Member.HealthCoerages[x].DTP[035].DT631-09.1
                "Plan Term" //Member.HealthCoerages[x].DTP[006].DT631-09.1
           };
        #endregion
    }
}
