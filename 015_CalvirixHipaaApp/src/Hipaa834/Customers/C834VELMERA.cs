/*
 * Builds spreadsheet rows from one 834 member: 18 member cells, then for each health coverage 7
 * coverage cells, each followed by 7 provider cells. Each coverage's cells are combined with its
 * provider rows through AppendChildRows with duplication on, and the results are flattened in
 * coverage order. The member cells are then combined with that list using the caller's
 * duplicateRow flag. PhoneNumbers serves both the member's contacts and each provider's contact.
 * HICNumbers and ContractCode each take the first reference with a given qualifier.
 */
using Calvirix.Hipaa.Data;
using Calvirix.Hipaa.Data.H834;
using System;
using System.Collections.Generic;
using Calvirix.Hipaa.App.Def;
using Calvirix.Hipaa.Data.Segment;

namespace Calvirix.Hipaa.App.Hipaa834.Customers
{
    class C834VELMERA : Base834
    {
        #region Columns @D2Txt ooo---------
        internal override List<string> Columns()
        {
            return columns;
        }
        #endregion

        #region Enrollment @834 proc ---------
        internal override List<ObjectRow> Enrollment(Data.H834.Member mem, bool duplicateRow)
        {
            var row = new ObjectRow();
            row.Add(mem.Person.Name.Last);
            row.Add(mem.Person.Name.First);
            // Address lines are joined with a comma only when Address2 is non-empty. For example,
            // "12 Main St" and "Apt 4" become "12 Main St,Apt 4".
            string address = mem.Person.Address.Address;
            if (!string.IsNullOrEmpty(mem.Person.Address.Address2))
                address = address + "," + mem.Person.Address.Address2;
            row.Add(address);
            row.Add(mem.Person.Address.City);
            row.Add(mem.Person.Address.State);
            row.Add(mem.Person.Address.Zip);
            // The DOB is written as short-date text ("d", current culture), or as an empty string
            // when it is absent.
            string dt = (!mem.Person.DOB.HasValue) ? "" : mem.Person.DOB.Value.ToString("d");
            row.Add(dt);            
            row.Add(mem.Person.Gender);                        
            // All matching phone codes joined into one comma-separated cell.
            row.Add(this.PhoneNumbers(mem.Contacts));
                        
            row.Add(mem.SubscriberNumber);
            row.Add(mem.PolicyNumber);
            // The first reference with qualifier "F6", or an empty string.
            row.Add(this.HICNumbers(mem.REFs));
            
            row.Add(mem.SubscriberIndicator);
            row.Add(mem.RelationshipCode);
            row.Add(mem.MaintenanceTypeCode);
            row.Add(mem.BenefitStatusCode);
            row.Add(mem.MedicarePlanCode);
            row.Add(mem.EmploymentStatusCode);

            var clst = this.getHealthCoverageColumns(mem);
            
            // The caller's duplicateRow flag is passed on here. Coverage-to-provider combining
            // always passes true.
            return row.AppendChildRows(clst,duplicateRow);
        }

        #region Health Coverage section
        /// <summary>
        /// Each coverage's 7 cells are combined with its provider rows, and AddRange flattens the
        /// results so the coverages stay in their original order.
        /// </summary>
        List<ObjectRow> getHealthCoverageColumns(Data.H834.Member mem)
        {
            var cols = new List<ObjectRow>();

            foreach (var c in mem.HealthCoverages)
            {
                var hc = this.healthcoverageRow(c);
                var lst = this.getHcProviders(c);
                var row = hc.AppendChildRows(lst, true);
                cols.AddRange(row);
            }
            return cols;
        }
        ObjectRow healthcoverageRow(HealthCoverage hc)
        {
            var row = new ObjectRow();
            if (hc == null)
            {
                for (int i = 0; i < 6; i++)
                    row.Add(null);
                return row;
            }
            row.Add(hc.MaintenanceCode);
            row.Add(hc.InsuranceLineCode);
            row.Add(hc.CoverageDescription);
            row.Add(hc.CoverageLevelCode);
            row.Add(hc.BenefitBeginDate);
            row.Add(hc.BenefitEndDate);
            // The seventh cell is the ID of the coverage's first "CE" reference, shown under
            // "Benefit Plan ID".
            row.Add(ContractCode(hc));
            return row;
        }
        List<ObjectRow> getHcProviders(HealthCoverage hc)
        {
            var rows = new List<ObjectRow>();
            foreach (var p in hc.Providers)
            {
                rows.Add(this.providerRow(p));
            }
            return rows;
        }
        /// <summary>
        /// Seven cells: line number, entity ID, name, identifier, raw element, address and phones.
        /// The null branch pads with the same count.
        /// </summary>
        ObjectRow providerRow(Provider834 p)
        {
            var row = new ObjectRow();
            if (p == null)
            {
                for (int i = 0; i < 7; i++)
                    row.Add(null);
                return row;
            }
            row.Add(p.LineNumber);
            row.Add(p.Provider.Name.EntityID);
            row.Add((p.Provider.Name).ToString());
            // For qualifier "XX" only the bare code is written. Any other identifier is written as
            // the IdCode's full string form.
            string id = "?";
            if (p.Provider.Name.IdCode.Qualifier == "XX")
                id = p.Provider.Name.IdCode.Code;
            else id = (p.Provider.Name.IdCode).ToString();
            row.Add(id);
            // Element index 10 of the raw name segment is read only when the element list has more
            // than 10 entries, and otherwise an empty string is written.
            string establishDate = (p.Provider.Name.RawSegment.DataElement.Count > 10) ? p.Provider.Name.RawSegment.DataElement[10] : "";
            row.Add(establishDate);
            row.Add((p.Provider.Address).ToString());
            row.Add(this.PhoneNumbers(p.Provider.Contact));
            return row;
        }
        #endregion
        /// <summary>
        /// Goes through every contact person and method code and collects the codes whose qualifier
        /// is AP, CP, HP, WP or TP. Other qualifiers are ignored.
        /// </summary>
        string PhoneNumbers(USContact contact)
        {
            string s = "";
            foreach (var p in contact.ContactPersons)
            {
                foreach (var q in p.ContactMethods.Codes)
                {
                    switch (q.Qualifier)
                    {
                        case "AP":
                        case "CP":
                        case "HP":
                        case "WP":
                        case "TP":
                            // Each match is written in the code's own string form followed by a
                            // comma. Two matches give "a,b," before the trim below.
                            s = s + q.ToString() + ",";
                            break;
                    }
                }
            }
            // Removes only the final trailing comma. With no matches the string stays empty.
            if (s.Length > 0)
                s = s.Substring(0, s.Length - 1);
            return s;
        }

        /// <summary>
        /// Stops at the first "F6" reference, so any later ones are ignored.
        /// </summary>
        string HICNumbers(List<REF> REFs)
        {
            string s = "";
            foreach (var q in REFs)
            {
                if(q.IDQualifier=="F6")
                {
                    s = q.ID;
                    break;
                }
            }
            return s;
        }

        /// <summary>
        /// Same first-match rule as HICNumbers, but over the coverage's own references with
        /// qualifier "CE".
        /// </summary>
        string ContractCode(HealthCoverage hc)
        {
            string s = "";
            foreach (var q in hc.REFs)
            {
                if (q.IDQualifier == "CE")
                {
                    s = q.ID;
                    break;
                }
            }
            return s;
        }
        #endregion

        #region Columns ooo--------------
        /// <summary>
        /// 32 headers: 18 member cells, 7 coverage cells, then 7 provider cells starting at "Line
        /// #". The order must follow the cells written by Enrollment, healthcoverageRow and
        /// providerRow.
        /// </summary>
        List<string> columns = new List<string>()
            {
                "Last Name", //PersonOrEntity1
                "First", //PersonOrEntity1
                "Address", //PersonOrEntity1
                "City", //PersonOrEntity1
                "State", //PersonOrEntity1
                "Zip", //PersonOrEntity1
                "DOB", //PersonOrEntity1
                "Sex", //PersonOrEntity1                                
                "Phone", //PersonOrEntity1.PersonContact1 (BUSINESS) PersonContact1.PERPhone01Qualifier="TE" -> Phone
                "Subscriber #", //Subscriber
                "Policy #", //Subscriber                
                "HIC #", //Subscriber
                "Subscriber Indicator", //Subscriber
                "Relationship", //Subscriber
                "Maintenance Type", //Subscriber
                "Benefit Status", //Subscriber
                "Medicare Plan", //Subscriber
                "Employment", //Subscriber
                
                "HC Maintenance Code", //Member.ReferenceID.Code
                "Ins Line Code", //Member.ReferenceID.Code (section 8.4.1) with HealthCoverage.INS5
                "Coverage Description",
                "Coverage Level", //Member.ReferenceID.Code (section 8.4.1) with HealthCoverage.INS7
                "Benefit Begin", //DTP2
                "End Date",         //DTP6                
                "Benefit Plan ID", //Member.ReferenceID.Code HealthCoverage.REF0CE
                "Line #", //Member.HealthCoverage.Provider1.LUI02

                "Provider ID", //HealthCoverage.Provider1.N4TAX
                "Name", //HealthCoverage.Provider1.N2LastName
                "NPI", //HealthCoverage.Provider1.N2AdditionalID
                "Existing Patient", //HealthCoverage.Provider1.N2EstablishDate
                "Address", //HealthCoverage.Provider1.N3,N4
                "Phone" //HealthCoverage.Provider1.PrimaryCarPhysicianNameaComTel
                           
           };
        #endregion

    }
}
