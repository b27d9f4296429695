/*
 * Flattens parsed 834 enrollment members into one table of rows for export. Enrollments walks the
 * members in order, and for each one Enrollment builds a single member row and joins it with
 * tables for health coverages, disabilities and report categories. Each coverage contributes its
 * own block, built from the coverage row, its providers and its COB entries. Rows from one member
 * share a group number so they can be tied back together later. The column lists held in fields
 * fix the layout of every sub-table, so each row builder must add values in the same order and
 * count as its column list.
 */
using System.Collections.Generic;
using Calvirix.Hipaa.App.Def;

namespace Calvirix.Hipaa.App.Hipaa834R3.Customers
{
    /// <summary>
    /// The only instance state is the column lists below, which are passed to each new OtTable.
    /// </summary>
    internal class C834Calvirix : IExport834R3
    {
        /// <summary>
        /// Returns a HipaaTable holding every member's rows, in member order. The group counter
        /// advances only for a member that produced rows: for members with 2, 0 and 1 rows, the
        /// first member's two rows get group 0, the second adds nothing, and the third member's row
        /// gets group 1.
        /// </summary>
        public HipaaTable Enrollments(List<Data.H834.Member> members)
        {
            HipaaTable t = new HipaaTable(2, 1, "834 Members");
            int nGroup = 0;
            foreach (var m in members)
            {
                var x = Enrollment(m);
                //// Set group id to each table rows, to preserve crosstab relation
                //// due combine member and health coverages tables resulting several rows of members.
                if (x.Rows != null && x.Rows.Count > 0)
                {
                    for (int i = 0; i < x.Rows.Count; i++)
                    {
                        x.Rows[i].Group = nGroup;
                    }
                    nGroup++;
                }

                t.Rows.AddRange(x.Rows);       //// for now, OK to overwrite header col, will be combined later
                // Reassigned for every member, so after the loop ColFormats holds the last
                // member's column list; with an empty member list it is never assigned here.
                t.ColFormats = x.Columns;

            }
            return t;
        }

        /// <summary>
        /// Builds one member's block from a one-row member table of 19 values in _ColumnMember
        /// order, then joins the coverage, disability and report tables behind it.
        /// </summary>
        private OtTable Enrollment(Data.H834.Member mem)
        {
            OtTable t = new OtTable(_ColumnMember);

            ObjectRow r = new ObjectRow();
            r.Add(mem.Person.Name.Last);
            r.Add(mem.Person.Name.First);
            r.Add(SSNorID(mem.Person.Name));
            r.Add(mem.SubscriberNumber);
            r.Add(mem.PolicyNumber);
            r.Add(mem.Person.Gender);
            r.Add(mem.Person.DOB);
            // A missing address is stored as null rather than calling ToString on it.
            r.Add(mem.Person.Address == null ? null : mem.Person.Address.ToString());
            r.Add(mem.SubscriberIndicator);
            r.Add(mem.RelationshipCode);
            r.Add(mem.MaintenanceTypeCode);
            r.Add(mem.MaintenanceReasonCode);
            r.Add(mem.BenefitStatusCode);
            r.Add(mem.MedicarePlanCode);
            r.Add(mem.MedicareEligibilityReasonCode);
            r.Add(mem.COBRAEventCode);
            r.Add(mem.EmploymentStatusCode);
            r.Add(mem.StudentStatusCode);
            r.Add(mem.HandicapIndicator);

            t.AddRow(r);

            // Null when the member has no health coverages, because getHealthCoverageColumns
            // creates its table only inside its loop.
            var tt = getHealthCoverageColumns(mem);
            var ttDisabilities = getDisabilitiesColumns(mem);
            var tt2 = ReportCategories(mem);
            // With no coverages, an empty table with the coverage columns stands in so those
            // columns still appear; otherwise a duplicate of the coverage table is used.
            // Disabilities and report categories are joined through AddRight, and the member row
            // is put in front through PrefixTable.
            return (tt == null ? new OtTable(_ColumnHeathCoverage) : tt.Duplicate()).AddRight(ttDisabilities).AddRight(tt2).PrefixTable(t, true); 
        }

        /// <summary>
        /// Stacks one block per health coverage: the coverage row prefixed to its providers joined
        /// with its COB entries.
        /// </summary>
        private OtTable getHealthCoverageColumns(Data.H834.Member mem)
        {
            OtTable t1 = null;

            int nHCLine = 1;  // Health Covergae Line 
            foreach (var hc in mem.HealthCoverages)
            {
                var tt = healthcoverageRow(hc, nHCLine++);
                var tp = getHcProviders(hc);
                var tb = getHcCOBs(hc);

                var ttr = tp.AddRight(tb);
                ttr = ttr.PrefixTable(tt, true);

                // The first block is duplicated to start the result, and each later block is
                // appended below it with AddBelow.
                if (t1 == null)
                    t1 = ttr.Duplicate();
                else
                    t1.AddBelow(ttr);
            }

            return t1;      
        }

        /// <summary>
        /// Produces a one-row table whose first value is the line number and whose remaining values
        /// follow _ColumnHeathCoverage.
        /// </summary>
        private OtTable healthcoverageRow(Data.H834.HealthCoverage hc, int nLine)
        {
            OtTable t = new OtTable(_ColumnHeathCoverage);

            ObjectRow r = new ObjectRow();
            r.Add(nLine);
            if (hc == null)
            {
                // Pads with Count - 1 nulls because the line number already fills the first
                // column: 12 columns give one number plus 11 nulls.
                for (int i = 0; i < _ColumnHeathCoverage.Count - 1; i++)
                {
                    r.Add(null);
                }
            }
            else
            {
                r.Add(hc.MaintenanceCode);
                r.Add(hc.InsuranceLineCode);
                r.Add(hc.CoverageLevelCode);
                r.Add(hc.LateEnrollmentIndicator);
                r.Add(hc.BenefitBeginDate);
                r.Add(hc.BenefitEndDate);
                r.Add(hc.CoInsuranceAmt);
                r.Add(hc.CoPaymentAmt);
                r.Add(hc.DeductibleAmt);
                r.Add(hc.PremiumAmt);
                r.Add(hc.SpendDownAmt);
            }
            t.Rows.Add(r);
            return t;
        }

        /// <summary>
        /// Builds one row per non-null provider entry, holding its line number, name text and
        /// identifier; null entries are skipped.
        /// </summary>
        private OtTable getHcProviders(Data.H834.HealthCoverage hc)
        {
            OtTable t = new OtTable(_ColumnProvider);
            foreach (var pr in hc.Providers)
            {
                if (pr != null)
                {
                    ObjectRow r = new ObjectRow();
                    r.Add(pr.LineNumber);
                    r.Add(pr.Provider.Name.ToString());
                    // When the identifier qualifier is "XX", only the bare code is written; any
                    // other qualifier writes the identifier's full ToString text.
                    if (pr.Provider.Name.IdCode.Qualifier == "XX")
                        r.Add(pr.Provider.Name.IdCode.Code);
                    else
                        r.Add(pr.Provider.Name.IdCode.ToString());

                    t.AddRow(r);
                }
            }
            return t;
        }

        /// <summary>
        /// Builds one row per non-null COB entry, with seven values matching _ColumnCOB.
        /// </summary>
        private OtTable getHcCOBs(Data.H834.HealthCoverage hc)
        {
            OtTable t = new OtTable(_ColumnCOB);
            // Unlike the coverage counter, this one advances only for non-null entries, so numbers
            // stay consecutive when nulls are skipped: entries a, null, b get 1 and 2.
            int nCobLine = 1;
            foreach (var cob in hc.COBs)
            {
                if (cob != null)
                {
                    ObjectRow r = new ObjectRow();
                    r.Add(nCobLine++);
                    r.Add(cob.PayerResponsibilityCode);
                    r.Add(cob.PolicyNumber);
                    r.Add(cob.CobCode);
                    r.Add(cob.CobServiceTypeCode);
                    r.Add(cob.CobBeginDate);
                    r.Add(cob.CobEndDate);

                    t.AddRow(r);
                }
            }
            return t;
        }

        /// <summary>
        /// Follows the same pattern for disabilities, with six values per non-null entry matching
        /// _ColumnDisabilities.
        /// </summary>
        private OtTable getDisabilitiesColumns(Data.H834.Member mem)
        {
            var t = new OtTable(_ColumnDisabilities);
            // Counts only non-null disabilities, like the COB counter.
            int nDis = 1;
            foreach (var dis in mem.Disabilities)
            {
                if (dis != null)
                {
                    var r = new ObjectRow();
                    r.Add(nDis++);
                    r.Add(dis.TypeCode);
                    r.Add(dis.MedicalCodeQualifier);
                    r.Add(dis.MedicalCode);
                    r.Add(dis.StartDate);
                    r.Add(dis.EndDate);

                    t.AddRow(r);
                }
            }

            return t;
        }

        /// <summary>
        /// Turns each non-null report category into a numbered row holding its ToString text.
        /// </summary>
        private OtTable ReportCategories(Data.H834.Member mem)
        {
            var t = new OtTable(_ColumnReport);
            int nrep = 1;
            foreach (var rep in mem.ReportCategories)
            {
                if (rep != null)
                {
                    var r = new ObjectRow();
                    r.Add(nrep++);
                    r.Add(rep.ToString());

                    t.AddRow(r);
                }
            }

            return t;
        }







        /// <summary>
        /// Returns null when the name or its IdCode is missing. Qualifier "34" yields the bare
        /// code, and any other qualifier yields the full IdCode text.
        /// </summary>
        private string SSNorID(Data.USName name)
        {
            string ssnId = null;
            if (name != null && name.IdCode != null)
            {
                if (name.IdCode.Qualifier == "34")      //// SSN
                    ssnId = name.IdCode.Code;
                else
                    ssnId = name.IdCode.ToString();
            }
            return ssnId;
        }

        /// <summary>
        /// The column order here must match the r.Add order in Enrollment; a value added out of
        /// step lands under the wrong heading and type.
        /// </summary>
        List<ObjectColumn> _ColumnMember = new List<ObjectColumn>() {
            new ObjectColumn() { Name = "Last Name", ColumnType = ObjectType.String },
            new ObjectColumn() { Name = "First", ColumnType = ObjectType.String },
            new ObjectColumn() { Name = "SSN (or ID)", ColumnType = ObjectType.String },
            new ObjectColumn() { Name = "Subscriber No", ColumnType = ObjectType.String },
            new ObjectColumn() { Name = "Policy No", ColumnType = ObjectType.String },
            new ObjectColumn() { Name = "Sex", ColumnType = ObjectType.String },
            new ObjectColumn() { Name = "DOB", ColumnType = ObjectType.Date },
            new ObjectColumn() { Name = "Address", ColumnType = ObjectType.String },
            new ObjectColumn() { Name = "Subscriber Indicator", ColumnType = ObjectType.String },
            new ObjectColumn() { Name = "Relationship", ColumnType = ObjectType.String },
            new ObjectColumn() { Name = "Maintenance Type", ColumnType = ObjectType.String },
            new ObjectColumn() { Name = "M Reason", ColumnType = ObjectType.String },
            new ObjectColumn() { Name = "Benefit Status", ColumnType = ObjectType.String },
            new ObjectColumn() { Name = "Medicare Plan", ColumnType = ObjectType.String },
            new ObjectColumn() { Name = "MC Eligibility", ColumnType = ObjectType.String },
            new ObjectColumn() { Name = "COBRA Event", ColumnType = ObjectType.String },
            new ObjectColumn() { Name = "Employment", ColumnType = ObjectType.String },
            new ObjectColumn() { Name = "Student", ColumnType = ObjectType.String },
            new ObjectColumn() { Name = "Handicap", ColumnType = ObjectType.String }
            };

        /// <summary>
        /// Has twelve columns, and healthcoverageRow relies on this count for its null padding.
        /// </summary>
        List<ObjectColumn> _ColumnHeathCoverage = new List<ObjectColumn>() {
            new ObjectColumn() { Name = "HC #", ColumnType = ObjectType.Integer},
            new ObjectColumn() { Name = "Maintenance Code", ColumnType = ObjectType.String },
            new ObjectColumn() { Name = "Insurance Line Code", ColumnType = ObjectType.String },
            new ObjectColumn() { Name = "Coverage Level", ColumnType = ObjectType.String },
            new ObjectColumn() { Name = "Late Enrollment", ColumnType = ObjectType.String },
            new ObjectColumn() { Name = "Benefit Begin", ColumnType = ObjectType.Date },
            new ObjectColumn() { Name = "Benefit End", ColumnType = ObjectType.Date },
            new ObjectColumn() { Name = "Co-Insurace", ColumnType = ObjectType.Numeric },
            new ObjectColumn() { Name = "Co-Payment",  ColumnType = ObjectType.Numeric  },
            new ObjectColumn() { Name = "Deductible",  ColumnType = ObjectType.Numeric }, 
            new ObjectColumn() { Name = "Premium", ColumnType = ObjectType.Numeric },
            new ObjectColumn() { Name = "Spend Down", ColumnType = ObjectType.Numeric }
            };

        List<ObjectColumn> _ColumnProvider = new List<ObjectColumn>() {
            new ObjectColumn() { Name = "Provider #", ColumnType = ObjectType.Integer},
            new ObjectColumn() { Name = "Provider Name", ColumnType = ObjectType.String },
            new ObjectColumn() { Name = "Provider NPI", ColumnType = ObjectType.String }
            };

        List<ObjectColumn> _ColumnCOB = new List<ObjectColumn>() {
            new ObjectColumn() { Name = "COB #", ColumnType = ObjectType.Integer},
            new ObjectColumn() { Name = "COB Resp code", ColumnType = ObjectType.String },
            new ObjectColumn() { Name = "COB Policy #", ColumnType = ObjectType.String },
            new ObjectColumn() { Name = "COB code", ColumnType = ObjectType.String },
            new ObjectColumn() { Name = "COB Service Type", ColumnType = ObjectType.String },
            new ObjectColumn() { Name = "COB Begin", ColumnType = ObjectType.Date },
            new ObjectColumn() { Name = "COB End", ColumnType = ObjectType.Date }
            };

        List<ObjectColumn> _ColumnDisabilities = new List<ObjectColumn>() {
            new ObjectColumn() { Name = "Disability #", ColumnType = ObjectType.Integer},
            new ObjectColumn() { Name = "D Type", ColumnType = ObjectType.String },
            new ObjectColumn() { Name = "Medical Code Qualifier", ColumnType = ObjectType.String },
            new ObjectColumn() { Name = "Medical Code", ColumnType = ObjectType.String },
            new ObjectColumn() { Name = "Start Date", ColumnType = ObjectType.Date },
            new ObjectColumn() { Name = "End Date", ColumnType = ObjectType.Date }
        };

        List<ObjectColumn> _ColumnReport = new List<ObjectColumn>() {
            new ObjectColumn() { Name = "Report #", ColumnType = ObjectType.Integer},
            new ObjectColumn() { Name = "Report Categories", ColumnType = ObjectType.String }
        };


    }
}
