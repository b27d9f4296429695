/*
 * Flattens one 834 enrollment member into spreadsheet rows whose cells line up with the 45 headers
 * in columns. Enrollment builds the member's own cells once. It then pairs the member's disability
 * rows with the health-coverage rows by index and prefixes each pair with those member cells. Each
 * health-coverage row is itself built by pairing that coverage's provider rows with its COB rows
 * by index. The row builders for each section output a fixed count of nulls when given null, so
 * that padded rows keep every later cell under its own header.
 */
using Calvirix.Hipaa.Data;
using System;
using System.Collections.Generic;
using Calvirix.Hipaa.App.Def;
using Calvirix.Hipaa.Data.H834;

namespace Calvirix.Hipaa.App.Hipaa834.Customers
{
    class C834BraroTra : Base834
    {
        #region Columns @D2Txt ooo---------
        /// <summary>
        /// Callers read the header list from here, so its order and count must match the cells
        /// Enrollment writes.
        /// </summary>
        internal override List<string> Columns()
        {
            return columns;
        }
        #endregion

        #region Enrollment @834 proc ---------
        /// <summary>
        /// Returns one row per index up to the larger of the disability count and the expanded
        /// health-coverage count, each row being 20 member cells, then 5 disability cells, then 20
        /// coverage cells.
        /// </summary>
        internal override List<ObjectRow> Enrollment(Data.H834.Member mem, bool DuplicateRow)
        {
            // Holds the 20 member-level cells, which are added again at the front of every row
            // returned.
            ObjectRow row1 = new ObjectRow();

            row1.Add(mem.Person.Name.Last);
            row1.Add(mem.Person.Name.First);
            row1.Add(SSNorID(mem.Person.Name));
            row1.Add(mem.SubscriberNumber);
            row1.Add(mem.Person.Gender);
            row1.Add(mem.Person.DOB);
            // A null cell stands in for a missing address so that Telephone and the later cells do
            // not move one column left.
            if (mem.Person.Address != null)
                row1.Add(mem.Person.Address.ToString());
            else row1.Add(null);

            string tel, email;
            // Both outputs stay null when no matching contact codes are found, and the cells are
            // still added.
            this.TelEmail(mem, out tel, out email);
            row1.Add(tel);
            row1.Add(email);

            row1.Add(mem.SubscriberIndicator);
            row1.Add(mem.RelationshipCode);
            row1.Add(mem.MaintenanceTypeCode);
            row1.Add(mem.MaintenanceReasonCode);
            row1.Add(mem.BenefitStatusCode);
            row1.Add(mem.MedicarePlanCode);
            row1.Add(mem.MedicareEligibilityReasonCode);
            row1.Add(mem.COBRAEventCode);
            row1.Add(mem.EmploymentStatusCode);
            row1.Add(mem.StudentStatusCode);
            row1.Add(mem.HandicapIndicator);

            // One 5-cell row per disability, in the member's list order.
            var dclst = this.getDisabilitiesColumns(mem);
          
            // Already expanded: one coverage can contribute several rows, one per provider/COB
            // pair.
            var clst = this.getHealthCoverageColumns(mem);
            // With 2 disabilities and 3 coverage rows, len is 3 and the third row gets blank
            // disability cells. When both lists are empty, len is 0 and the member yields no rows
            // at all.
            int len = Math.Max(clst.Count, dclst.Count);
            var rlst = new List<ObjectRow>();

            for(int i = 0; i < len; i++)
            {
                // Indexes past the end of a shorter list are padded with an all-null block of the
                // same width, so the cells in each row stay aligned.
                var drow = (i < dclst.Count) ? dclst[i] : this.getDisabilityRow(null);
                var hcrow = (i < clst.Count) ? clst[i] : healthcoverageEmptyRow();
                var r2 = new ObjectRow();
                r2.AddRow(row1);
                r2.AddRow(drow);
                r2.AddRow(hcrow);
                rlst.Add(r2);
            }

            return rlst;
        }

        #region Health Coverage section
        /// <summary>
        /// For each coverage, pairs provider i with COB i and repeats the coverage's 11 cells on
        /// each pair. A coverage with 2 providers and 1 COB gives 2 rows, the second with blank COB
        /// cells.
        /// </summary>
        List<ObjectRow> getHealthCoverageColumns(Data.H834.Member mem)
        {
            var cols = new List<ObjectRow>();
            
            foreach (var c in mem.HealthCoverages)
            {
                var hc = this.healthcoverageRow(c);
                var lst1 = this.getHcProviders(c);
                var lst2 = this.getHcCOBs(c);
                int len = Math.Max(lst1.Count, lst2.Count);
                // A coverage with neither providers nor COBs still produces one row, with blank
                // provider and COB cells, so it is not dropped.
                if(len==0)
                {
                    var row = new ObjectRow();
                    row.AddRow(hc);
                    row.AddRow(this.providerRow(null));
                    row.AddRow(this.cobRow(null));
                    cols.Add(row);
                }
                else
                {
                    for (int i = 0; i < len; i++)
                    {
                        var p = (i < lst1.Count)? lst1[i]: this.providerRow(null);
                        var cob = (i < lst2.Count) ? lst2[i] : this.cobRow(null);
                        var row = new ObjectRow();
                        row.AddRow(hc);
                        row.AddRow(p);
                        row.AddRow(cob);
                        cols.Add(row);
                    }
                }
            }
            return cols;
        }

        /// <summary>
        /// 20 nulls, the width of one coverage row: 11 coverage cells plus 3 provider cells plus 6
        /// COB cells. Used where the disability list is longer than the coverage list.
        /// </summary>
        ObjectRow healthcoverageEmptyRow()
        {
            var row = new ObjectRow();
            for (int i = 0; i < 20; i++)
                row.Add(null);
            return row;
        }
        ObjectRow healthcoverageRow(HealthCoverage hc)
        {
            var row = new ObjectRow();
            // 11 nulls, matching the 11 coverage fields written below.
            if (hc == null)
            {
                for (int i = 0; i < 11; i++)
                    row.Add(null);
                return row;
            }
            row.Add(hc.MaintenanceCode);
            row.Add(hc.InsuranceLineCode);
            row.Add(hc.CoverageLevelCode);
            row.Add(hc.LateEnrollmentIndicator);
            row.Add(hc.BenefitBeginDate);
            row.Add(hc.BenefitEndDate);
            row.Add(hc.CoInsuranceAmt);
            row.Add(hc.CoPaymentAmt);
            row.Add(hc.DeductibleAmt);
            row.Add(hc.PremiumAmt);
            row.Add(hc.SpendDownAmt);
            return row;
        }
        List<ObjectRow> getHcProviders(HealthCoverage hc)
        {
            var rows = new List<ObjectRow>();
            foreach(var p in hc.Providers)
            {
                rows.Add(this.providerRow(p));
            }
            return rows;
        }
        /// <summary>
        /// Line number, provider name text and identifier: 3 cells, the same count as the null
        /// branch.
        /// </summary>
        ObjectRow providerRow(Provider834 p)
        {
            var row = new ObjectRow();
            if (p == null)
            {
                for (int i = 0; i < 3; i++)
                    row.Add(null);
                return row;
            }
            row.Add(p.LineNumber);
            row.Add((p.Provider.Name).ToString());
            // For qualifier "XX" only the bare code goes in the NPI column. Any other identifier
            // is written as the IdCode's full string form.
            if(p.Provider.Name.IdCode.Qualifier=="XX")
                row.Add(p.Provider.Name.IdCode.Code);
            else row.Add((p.Provider.Name.IdCode).ToString());
            return row;
        }
        List<ObjectRow> getHcCOBs(HealthCoverage hc)
        {
            var cols = new List<ObjectRow>();
            foreach (var c in hc.COBs)
            {
                cols.Add(this.cobRow(c));
            }
            return cols;
        }
        /// <summary>
        /// Six COB cells. A null COB gives six nulls so the padded rows keep their width.
        /// </summary>
        ObjectRow cobRow(COB c)
        {
            var row = new ObjectRow();
            if (c == null)
            {
                for (int i = 0; i < 6; i++)
                    row.Add(null);
                return row;
            }

            row.Add(c.PayerResponsibilityCode);
            row.Add(c.PolicyNumber);
            row.Add(c.CobCode);
            row.Add(c.CobServiceTypeCode);
            row.Add(c.CobBeginDate);
            row.Add(c.CobEndDate);
            return row;
        }
        #endregion

        #region Disabilities Section V060117
        /// <summary>
        /// Builds one disability row per entry. An empty list yields none, and Enrollment then pads
        /// those rows.
        /// </summary>
        List<ObjectRow> getDisabilitiesColumns(Data.H834.Member mem)
        {
            var cols = new List<ObjectRow>();
            foreach (var d in mem.Disabilities)
            {
                cols.Add(this.getDisabilityRow(d));
            }
            return cols;
        }
        /// <summary>
        /// Five cells in header order: type, medical code qualifier, medical code, start date and
        /// end date.
        /// </summary>
        ObjectRow getDisabilityRow(Disability d)
        {
            var row = new ObjectRow();
            if (d == null)
            {
                for (int i = 0; i < 5; i++)
                    row.Add(null);
                return row;
            }
            row.Add(d.TypeCode);
            row.Add(d.MedicalCodeQualifier);
            row.Add(d.MedicalCode);
            row.Add(d.StartDate);
            row.Add(d.EndDate);
            return row;
        }
        #endregion

        /// <summary>
        /// Returns null when the name or its IdCode is missing. With qualifier "34" it returns the
        /// bare code, and otherwise the IdCode's full string form.
        /// </summary>
        string SSNorID(USName name)
        {
            string id = null;
            if(name!=null && name.IdCode!=null)
            {
                if (name.IdCode.Qualifier == "34")
                    id = name.IdCode.Code;
                else
                    id = (name.IdCode).ToString();
            }
            return id;
        }

        /// <summary>
        /// Scans only contact persons with function code "IP" that have contact methods. A later
        /// code with the same qualifier overwrites an earlier one, and the last "EM" code becomes
        /// the email.
        /// </summary>
        void TelEmail(Data.H834.Member mem, out string Tel, out string Email)
        {
            Tel = null;
            Email = null;
            string tel = null;
            string work_tel = null;
            string home_tel = null;
            string voice_ph = null;
            string health_ph = null;
            string ext = null;

            if(mem.Contacts != null && mem.Contacts.ContactPersons!=null)
            {
                foreach(var p in mem.Contacts.ContactPersons)
                {
                    if(p.ContactMethods!=null && p.FunctionCode=="IP")
                    {
                        foreach(var q in p.ContactMethods.Codes)
                        {
                            switch(q.Qualifier)
                            {
                                case "AP": voice_ph = q.Code; break;
                                case "CP": home_tel = q.Code; break;
                                case "EM": Email = q.Code; break;
                                case "EX": ext = q.Code; break;
                                case "HP": health_ph = q.Code; break;
                                case "TE": tel = q.Code; break;
                                case "WP": work_tel = q.Code; break;
                            }
                        }
                    }
                }
            }
            // Phone priority is TE, then CP, then WP, then HP, then AP. If only WP and HP are
            // present, the WP number is used.
            if (tel != null) Tel = tel;
            else if (home_tel != null) Tel = home_tel;
            else if (work_tel != null) Tel = work_tel;
            else if (health_ph != null) Tel = health_ph;
            else if (voice_ph != null) Tel = voice_ph;
            // The extension is appended even when no phone was found. C# concatenates a null Tel
            // as empty, so the result then starts with " ext: ".
            if (ext != null)
                Tel = Tel + " ext: " + ext;
        }
        #endregion

        #region Columns ooo--------------
        /// <summary>
        /// 45 headers: 20 member, 5 disability, 11 coverage, 3 provider and 6 COB. The order must
        /// match the cell order that Enrollment and the row builders produce.
        /// </summary>
        List<string> columns = new List<string>()
            {
                "Last Name",    //PersonOrEntity1
                "First",        //PersonOrEntity1
                "SSN (or ID)",  //PersonOrEntity1
                "Subscriber #", //PersonOrEntity1
                "Sex",          //PersonOrEntity1
                "DOB",          //PersonOrEntity1
                "Address",      //PersonOrEntity1
                "Telephone",    //PersonOrEntity1
                "Email",        //PersonOrEntity1
                "Subscriber Indicator", //PersonOrEntity1
                "Relationship", //PersonOrEntity1
                "Maintenance Type", //PersonOrEntity1
                "M Reason",         //PersonOrEntity1
                "Benefit Status",   //PersonOrEntity1
                "Medicare Plan",    //PersonOrEntity1
                "MC Eligibility",   //PersonOrEntity1
                "COBRA Event",      //PersonOrEntity1
                "Employment",       //PersonOrEntity1
                "Student",          //PersonOrEntity1
                "Handicap",         //PersonOrEntity1

                "Disability Type", //Disability[0]
                "Medical Code Qualifier",  //Disability[1]
                "Medical Code", //Disability[2]
                "Start Date",    //Disability[3]
                "End Date",   //Disability[4]

                "Maintenance Code", //Member.HealthCoverage[x].INS01
                "Insurance Line Code",//Member.HealthCoverage[x].INS05
                "Coverage Level",   //Member.HealthCoverage[x].INS07
                "Late Enrollment", //Member.HealthCoverage[x].INS08
                "Benefit Begin",     //Member.HealthCoverage[x].DTP[035].DT03
                "End Date",        //Member.HealthCoverage[x].DTP[006].DT03
                "Co-Insurace",      //Member.HealthCoverage.HealthCoverageDetail[x].AMT02
                "Co-Payment",      //Member.HealthCoverage.HealthCoverageDetail[x].AMT02
                "Deductible",      //Member.HealthCoverage.HealthCoverageDetail[x].AMT02
                "Premium",      //Member.HealthCoverage.HealthCoverageDetail[x].AMT02
                "Spend Down",      //Member.HealthCoverage.HealthCoverageDetail[x].AMT02
                
                "Line No", //Member.HealthCoverage.Provider[x][n].LUI02
                "Provider Name", //Member.HealthCoverage.Provider[x][n].N102
                "Provider NPI",  //Member.HealthCoverage.Provider[10].N104
                "COB Resp code",
                "COB Policy #",
                "COB code",
                "COB Service Type",
                "COB Begin",
                "COB End"

           };
        #endregion
    }
}
