/*
 * Turns the members of parsed 834 enrollment transactions into one flat table inside a
 * single-sheet workbook, with one or more rows per member. Create gathers the members of every
 * transaction set that carries 834 data. Enrollments then builds each member's block through
 * Enrollment and tags all rows of that block with a shared group number. Enrollment assembles the
 * block from smaller tables: one member row, coverage rows joined with their provider and COB
 * rows, disability rows and report category rows, each built against one of the static column
 * lists. Cells are positional, so each row builder must add its values in exactly the order of its
 * column list.
 */
using Calvirix.Edi.Bin;
using Calvirix.Hipaa.App.Def;
using Calvirix.Hipaa.Data;
using Calvirix.Hipaa.Data.H834;
using Calvirix.Hipaa.Data.Segment;
using System;
using System.Collections.Generic;

namespace Calvirix.Hipaa.App.HipaaExport.R3
{
    class H834
    {
        /// <summary>
        /// Builds a new list on each call, so adding or removing entries never alters the static
        /// lists. The groups come in the order member, coverage, provider, COB, disability, report,
        /// which is the same sequence of groups that Enrollment combines for each member.
        /// </summary>
        public static List<ObjectColumn> AllColumns()
        {
            var all = new List<ObjectColumn>();
            all.AddRange(_ColumnMember);
            all.AddRange(_ColumnHeathCoverage);
            all.AddRange(_ColumnProvider);
            all.AddRange(_ColumnCOB);
            all.AddRange(_ColumnDisabilities);
            all.AddRange(_ColumnReport);
            return all;
        }

        /// <summary>
        /// Six columns. getDisabilitiesColumns adds its six row values in this order. The first
        /// column is a counter that starts at 1 for each member, not a value read from the file.
        /// </summary>
        static List<ObjectColumn> _ColumnDisabilities = new List<ObjectColumn>()
        {
            new ObjectColumn() {  Name = "Disability #", ColumnType = ObjectType.Int, Description = "2200; Auto generated sequence number" },
            new ObjectColumn() {  Name = "D Type",       ColumnType = ObjectType.String, Description = "2200, DSB-01; Disability type code" },
            new ObjectColumn() {  Name = "Medical Code Qualifier", ColumnType = ObjectType.String, Description = "2200, DSB-07; Disability Mediccal Qualifier" },
            new ObjectColumn() {  Name = "Medical Code", ColumnType = ObjectType.String, Description = "2200, DSB-08; Disability Mecial Code" },
            new ObjectColumn() {  Name = "DI Start Date",        ColumnType = ObjectType.Date, Description = "2200, DTP Q-360; Disability Start Date" },
            new ObjectColumn() {  Name = "DI End Date",          ColumnType = ObjectType.Date, Description = "2200, DTP Q-361; Disability End Date" },
        };

        /// <summary>
        /// Seventeen columns, and healthcoverageRow fills them by position. Its null-coverage
        /// branch pads by this list's Count minus one, so adding or removing a column here changes
        /// how many empty cells that branch writes.
        /// </summary>
        static List<ObjectColumn> _ColumnHeathCoverage = new List<ObjectColumn>()
        {
            new ObjectColumn() {  Name = "HC #", ColumnType = ObjectType.Int, Description = "2300; Auto generated Sequence number by program" },
            new ObjectColumn() {  Name = "Maintenance Code",     ColumnType = ObjectType.String, Description = "2300, HD-01; Maintenance code" },
            new ObjectColumn() {  Name = "Insurance Line Code",  ColumnType = ObjectType.String, Description = "2300, HD-03; Insurance line code" },
            new ObjectColumn() {  Name = "Plan Description",  ColumnType = ObjectType.String, Description = "2300, HD-04; Plan Coverage Description" },
            new ObjectColumn() {  Name = "Coverage Level",  ColumnType = ObjectType.String, Description = "2300, HD-05; Coverage Level code" },
            new ObjectColumn() {  Name = "Late Enrollment",       ColumnType = ObjectType.String, Description = "2300, HD-09; Late Enrollment Indicator" },
            new ObjectColumn() {  Name = "Benefit Begin",        ColumnType = ObjectType.Date, Description = "2300, DTP Q-348; Benefit Begin Date" },
            new ObjectColumn() {  Name = "Benefit End",          ColumnType = ObjectType.Date, Description = "2300, DTP Q-349; Benefit End Date" },
            new ObjectColumn() {  Name = "Co-Insurace",          ColumnType = ObjectType.Decimal, Description = "2300, AMT Q-B9; Co-Insurance amount" },
            new ObjectColumn() {  Name = "Co-Payment",           ColumnType = ObjectType.Decimal, Description = "2300, AMT Q-C1; Co-Payment amount" },
            new ObjectColumn() {  Name = "Deductible",           ColumnType = ObjectType.Decimal, Description = "2300, AMT Q-D2; Deductible amount" },
            new ObjectColumn() {  Name = "Premium",           ColumnType = ObjectType.Decimal, Description = "2300, AMT Q-P3; Premium amount" },
            new ObjectColumn() {  Name = "Spend Down",           ColumnType = ObjectType.Decimal, Description = "2300, AMT Q-R; Spend down amount" },
            new ObjectColumn() {  Name = "Expected Expenditure", ColumnType = ObjectType.Decimal, Description = "2300, AMT Q-EBA; Expected Expenditure Amount", Export=false},
            new ObjectColumn() {  Name = "Unlisted Amount",      ColumnType = ObjectType.Decimal, Description = "2300, AMT Q-FK; Other Unlisted Amount", Export=false},
            new ObjectColumn() {  Name = "HC Level Group or Policy No",      ColumnType = ObjectType.String, Description = "2300, REF Q-1L; Group or Policy Number", Export=false},
            new ObjectColumn() {  Name = "HC REFs",              ColumnType = ObjectType.String, Description = "2300, REF; All REFs value in loop 2300", Export=false},
        };

        /// <summary>
        /// The "Provider #" column takes the provider's own LineNumber from the data, unlike the
        /// disability and COB counters, which the program generates.
        /// </summary>
        static List<ObjectColumn> _ColumnProvider = new List<ObjectColumn>()
        {
            new ObjectColumn() {  Name = "Provider #", ColumnType = ObjectType.Int, Description = "2310, LX; Provider Line number" },
            new ObjectColumn() {  Name = "Provider Name",     ColumnType = ObjectType.String, Description = "2310, NM1; Provider Name" },
            new ObjectColumn() {  Name = "Provider NPI",  ColumnType = ObjectType.String, Description = "2310, NM1; Provider NPI" },
        };

        /// <summary>
        /// Seven columns, filled in this order by getHcCOBs. The first column is a per-coverage
        /// counter that starts at 1.
        /// </summary>
        static List<ObjectColumn> _ColumnCOB = new List<ObjectColumn>()
        {
            new ObjectColumn() {  Name = "COB #", ColumnType = ObjectType.Int, Description = "2320; Auto generated sequence number by program" },
            new ObjectColumn() {  Name = "COB Resp code",  ColumnType = ObjectType.String, Description = "2320, COB-01; Payer Responsible sequence code" },
            new ObjectColumn() {  Name = "COB Policy #",   ColumnType = ObjectType.String, Description = "2320, COB-02; Policy number" },
            new ObjectColumn() {  Name = "COB code",       ColumnType = ObjectType.String, Description = "2320, COB-03; COB code" },
            new ObjectColumn() {  Name = "COB Service Type", ColumnType = ObjectType.String, Description = "2320, COB-04; Service type code" },
            new ObjectColumn() {  Name = "COB Begin", ColumnType = ObjectType.Date, Description = "2320, DTP Q-344; COB Begin Date" },
            new ObjectColumn() {  Name = "COB End",   ColumnType = ObjectType.Date, Description = "2320, DTP Q-345; COB End Date" },
        };

        /// <summary>
        /// Thirty-seven columns, filled by position in GetMember. The full name and the full
        /// address each sit next to their split parts, so one value appears in two forms in the
        /// same row.
        /// </summary>
        static List<ObjectColumn> _ColumnMember = new List<ObjectColumn>()
        {
            new ObjectColumn() {  Name = "Master Policy",         ColumnType = ObjectType.String, Description = "834, REF-02; Master Policy Number" },
            new ObjectColumn() {  Name = "Member Name",           ColumnType = ObjectType.String, Description = "2100A, NM1; Insured member FULL name" },
            new ObjectColumn() {  Name = "M Last",                ColumnType = ObjectType.String, Description = "2100A, NM1; Insured member last name", Export=false },
            new ObjectColumn() {  Name = "M First",               ColumnType = ObjectType.String, Description = "2100A, NM1; Insured member first name", Export=false },
            new ObjectColumn() {  Name = "M Middle",              ColumnType = ObjectType.String, Description = "2100A, NM1; Insured member middle name", Export=false },
            new ObjectColumn() {  Name = "M Suffix",              ColumnType = ObjectType.String, Description = "2100A, NM1; Insured member name suffix", Export=false },
            new ObjectColumn() {  Name = "SSN (or ID)",           ColumnType = ObjectType.String, Description = "2100A, NM1-06; Member SSN or ID" },
            new ObjectColumn() {  Name = "Subscriber No",         ColumnType = ObjectType.String, Description = "2000, REF Q-0F; Subscriber Number"} ,
            new ObjectColumn() {  Name = "Policy No",             ColumnType = ObjectType.String, Description = "2000, REF Q-IL; Member Level Group or Policy Number"} ,
            new ObjectColumn() {  Name = "Supplemental IDs",      ColumnType = ObjectType.String, Description = "2000, REFs; Member Supplemental IDs" },
            new ObjectColumn() {  Name = "Sex",                   ColumnType = ObjectType.String, Description = "2100A, DMG; Member Gender" },
            new ObjectColumn() {  Name = "DOB",                   ColumnType = ObjectType.Date, Description = "2100A, DMG; Member Date of Birth" },

            new ObjectColumn() {  Name = "M Phone",               ColumnType = ObjectType.String, Description = "2100A, PER-04; Insured member Phone Number", Export=false },
            new ObjectColumn() {  Name = "M Email",               ColumnType = ObjectType.String, Description = "2100A, PER-06; Insured member Eamil", Export=false },
            new ObjectColumn() {  Name = "Address",               ColumnType = ObjectType.String, Description = "2100A, N3 N4; Insured member FULL address" },
            new ObjectColumn() {  Name = "M Address1",            ColumnType = ObjectType.String, Description = "2100A, N3; Insured member address line 1", Export=false },
            new ObjectColumn() {  Name = "M Address2",            ColumnType = ObjectType.String, Description = "2100A, N3; Insured member address line 2", Export=false },
            new ObjectColumn() {  Name = "M City",                ColumnType = ObjectType.String, Description = "2100A, N4; Insured member address city", Export=false },
            new ObjectColumn() {  Name = "M State",               ColumnType = ObjectType.String, Description = "2100A, N4; Insured member address state", Export=false },
            new ObjectColumn() {  Name = "M Zip",                 ColumnType = ObjectType.String, Description = "2100A, N4; Insured member address zip", Export=false },
            new ObjectColumn() {  Name = "Subscriber Indicator",  ColumnType = ObjectType.String, Description = "2000, INS-01; Subscriber Indicator" },
            new ObjectColumn() {  Name = "Relationship",          ColumnType = ObjectType.String, Description = "2000, INS-02; Relationship code" },
            new ObjectColumn() {  Name = "Maintenance Type",      ColumnType = ObjectType.String, Description = "2000, INS-03; Maintenance type code" },
            new ObjectColumn() {  Name = "M Reason",              ColumnType = ObjectType.String, Description = "2000, INS-04; Maintenance reason code" },
            new ObjectColumn() {  Name = "Benefit Status",        ColumnType = ObjectType.String, Description = "2000, INS-05; Benefit Status code" },
            new ObjectColumn() {  Name = "Medicare Plan",         ColumnType = ObjectType.String, Description = "2000, INS-06-1; Medicare Plan" },
            new ObjectColumn() {  Name = "MC Eligibility",        ColumnType = ObjectType.String, Description = "2000, INS-06-2; Medicare eligibility reason code" },
            new ObjectColumn() {  Name = "COBRA Event",           ColumnType = ObjectType.String, Description = "2000, INS-07; COBRA event code" },
            new ObjectColumn() {  Name = "Employment",            ColumnType = ObjectType.String, Description = "2000, INS-08; Employment code" },
            new ObjectColumn() {  Name = "Student",               ColumnType = ObjectType.String, Description = "2000, INS-09; Stutent code" },
            new ObjectColumn() {  Name = "Handicap",              ColumnType = ObjectType.String, Description = "2000, INS-10; Handicap Indicator" },
            new ObjectColumn() {  Name = "Employment Begin",      ColumnType = ObjectType.Date, Description = "2000, DTP Q-336; Employment Begin Date" },
            new ObjectColumn() {  Name = "Employment End",        ColumnType = ObjectType.Date, Description = "2000, DTP Q-337; Employment End Date" },
            new ObjectColumn() {  Name = "COBRA Begin",           ColumnType = ObjectType.Date, Description = "2000, DTP Q-340; COBRA Begin Date" },
            new ObjectColumn() {  Name = "COBRA End",             ColumnType = ObjectType.Date, Description = "2000, DTP Q-341; COBRA End Date " },
            new ObjectColumn() {  Name = "Eligibility Begin",     ColumnType = ObjectType.Date, Description = "2000, DTP Q-356; Eligibility Begin Date" },
            new ObjectColumn() {  Name = "Eligibility End",       ColumnType = ObjectType.Date, Description = "2000, DTP Q-357; Eligibility End Date" },
        };

        /// <summary>
        /// "RC Date" is typed as String because ReportCategories writes the effective date as
        /// formatted text, not as a date value.
        /// </summary>
        static List<ObjectColumn> _ColumnReport = new List<ObjectColumn>()
        {
            new ObjectColumn() {  Name = "Report Category #",        ColumnType = ObjectType.Int, Description = "2700 LX; Report line number", Export=false },
            new ObjectColumn() {  Name = "RC Name",          ColumnType = ObjectType.String, Description = "2750 N1; Reporting Category Name", Export=false },
            new ObjectColumn() {  Name = "RC Reference",     ColumnType = ObjectType.String, Description = "2750 REF; Reporting Category Reference ID and Qualifier", Export=false },
            new ObjectColumn() {  Name = "RC Date",           ColumnType = ObjectType.String, Description = "2750 DTP; Reporting Category Effective Date", Export=false },
        };
        #region Create

        /// <summary>
        /// Holds the translation parameters passed to Create. It is set once, in the constructor.
        /// </summary>
        private XlateParameter _xp;

        /// <summary>
        /// Create HipaaBook structure
        /// </summary>
        public static HipaaBook Create(CEdiFile edi, XlateParameter p)
        {
            HipaaBook book = new HipaaBook();
            HipaaSheet sheet = new HipaaSheet() { Name = "HIPAA 834", Title = "HIPAA 834 Data" };
            book.WorkSheets.Add(sheet);

            // The instance holds only the parameters. Member data is passed into each table
            // builder as an argument rather than stored on the instance.
            var h = new H834(p);
            // Members from all transaction sets in the file are merged into one list, so the sheet
            // gets a single table for the whole file rather than one table per transaction.
            var mems = GetMembers(edi);

            HipaaTable table;
            table = h.Enrollments(mems);
            sheet.Tables.Add(table);

            return book;
        }

        private static List<Member> GetMembers(CEdiFile edi)
        {
            var mems = new List<Member>();
            // The members keep the order of the transaction sets and, within each set, the order
            // of its Members list. Grouping later follows this order.
            var sts = edi.GetSTs();
            foreach (var st in sts)
            {
                // The "as" cast yields null for transaction sets whose HipaaData is not C834, or
                // that carry none. Those sets are skipped without error.
                var hipaa = st.HipaaData as C834;
                if (hipaa != null)
                {
                    foreach (var mem in hipaa.Members)
                    {
                        mems.Add(mem);
                    }
                }
            }

            return mems;
        }

        /// <summary>
        /// The constructor is private, so instances come only from Create.
        /// </summary>
        private H834(XlateParameter p)
        {
            _xp = p;
        }

        #region Table

        /// <summary>
        /// For every member, the rows of its block get the same Group value. The counter advances
        /// only for blocks that have rows. Example: if members A, B and C produce 3, 0 and 2 rows,
        /// A's rows get group 0, B adds nothing, and C's rows get group 1.
        /// </summary>
        private HipaaTable Enrollments(List<Member> members)
        {
            //easy table, 1 loop
            HipaaTable t = new HipaaTable(2, 1, "834 Members");
            // Runs from 0 across the whole file, not per transaction set.
            int grouptag = 0;

            foreach (var member in members)
            {
                var tbmem = this.Enrollment(member);
                if (tbmem.Rows != null && tbmem.Rows.Count > 0) //allow 0 count
                {
                    for (int i = 0; i < tbmem.Rows.Count; i++)
                    {
                        tbmem.Rows[i].Group = grouptag;
                    }
                    grouptag++;
                }

                // A block with no rows adds nothing here, but the loop still runs the ColFormats
                // assignment below for that member.
                t.Rows.AddRange(tbmem.Rows);
                // This is overwritten on every iteration, so the table keeps the column list of
                // the last member's block. With an empty member list it is never assigned.
                t.ColFormats = tbmem.Columns;
            }

            return t;
        }

        /// <summary>
        /// Builds one member's block from four tables. The member table holds a single row, while
        /// the others can hold any number of rows, including none.
        /// </summary>
        private OtTable Enrollment(Member mem)
        {
            var tbMember = this.GetMember(mem);

            var tbHealthcCoverges = this.getHealthCoverageColumns(mem);

            var tbDisability = this.getDisabilitiesColumns(mem);

            var tbReports = this.ReportCategories(mem);

            // The order of this chain fixes the column order. Coverage, provider and COB columns
            // come first, then disability and report category columns are added to the right, and
            // the member table is joined last through PrefixTable. That gives the same group
            // sequence as AllColumns.
            var tb = tbHealthcCoverges.Duplicate()
                .AddRight(tbDisability)
                .AddRight(tbReports)
                .PrefixTable(tbMember, true);

            return tb;
        }

        /// <summary>
        /// Null entries are skipped without using a number. Example: a Disabilities list of [d1,
        /// null, d2] gives rows numbered 1 and 2.
        /// </summary>
        private OtTable getDisabilitiesColumns(Member mem)
        {
            var tb = new OtTable(_ColumnDisabilities);

            int nLine = 1;
            foreach (Disability dsb in mem.Disabilities)
            {
                if (dsb != null)
                {
                    var row = new ObjectRow();
                    row.Add(nLine++);
                    row.Add(dsb.TypeCode);
                    row.Add(dsb.MedicalCodeQualifier);
                    row.Add(dsb.MedicalCode);
                    row.Add(dsb.StartDate);
                    row.Add(dsb.EndDate);

                    tb.AddRow(row);
                }
            }

            return tb;
        }

        private OtTable getHealthCoverageColumns(Member mem)
        {
            OtTable tb = null;
            // A member with no coverage still gets a table with the combined coverage, provider
            // and COB columns, only without rows. This keeps the column layout of every member's
            // block the same for the joins in Enrollment.
            if (mem.HealthCoverages.Count == 0)
            {
                List<ObjectColumn> cs = new List<ObjectColumn>();
                cs.AddRange(_ColumnHeathCoverage);
                cs.AddRange(_ColumnProvider);
                cs.AddRange(_ColumnCOB);
                tb = new OtTable(cs);
            }
            else
            {
                int nLine = 1;
                // Each coverage becomes its own sub-block: its single coverage row joined with
                // that coverage's provider and COB tables. The sub-blocks are then stacked one
                // under another.
                foreach (HealthCoverage hc in mem.HealthCoverages)
                {
                    // Coverages are numbered 1, 2, 3 in list order. The number is passed in rather
                    // than counted inside healthcoverageRow.
                    var hcTable = this.healthcoverageRow(hc, nLine++);

                    var tbPvd = getHcProviders(hc);
                    var tbCob = getHcCOBs(hc);

                    // Provider columns come before COB columns, matching the order used in the
                    // empty-coverage case above.
                    var tbPvdCob = tbPvd.AddRight(tbCob);

                    // Putting the coverage row in front makes each provider/COB combination carry
                    // the coverage it belongs to.
                    tbPvdCob = tbPvdCob.PrefixTable(hcTable, true);
                    // The first sub-block starts the result table through Duplicate, and later
                    // sub-blocks are added below it with AddBelow.
                    if (tb == null)
                        tb = tbPvdCob.Duplicate();
                    else
                    {
                        tb.AddBelow(tbPvdCob);
                    }
                }
            }
            return tb;
        }

        /// <summary>
        /// Always returns a one-row table with seventeen cells. Example for a null coverage: the
        /// row gets nLine, then 17 - 1 = 16 nulls, so its width still matches _ColumnHeathCoverage.
        /// </summary>
        private OtTable healthcoverageRow(HealthCoverage hc, int nLine)
        {
            var r = new ObjectRow();
            r.Add(nLine);

            if (hc == null)
            {
                int count = _ColumnHeathCoverage.Count - 1;
                for (int i = 0; i < count; i++)
                {
                    r.Add(null);
                }
            }
            else
            {
                // These sixteen values must follow the column list from "Maintenance Code" through
                // "HC REFs". Inserting a value anywhere would shift every later cell into the
                // wrong column.
                r.Add(hc.MaintenanceCode);
                r.Add(hc.InsuranceLineCode);
                r.Add(hc.CoverageDescription);
                r.Add(hc.CoverageLevelCode);
                r.Add(hc.LateEnrollmentIndicator);
                r.Add(hc.BenefitBeginDate);
                r.Add(hc.BenefitEndDate);
                r.Add(hc.CoInsuranceAmt);
                r.Add(hc.CoPaymentAmt);
                r.Add(hc.DeductibleAmt);
                r.Add(hc.PremiumAmt);
                r.Add(hc.SpendDownAmt);
                r.Add(hc.ExpectedExpenditureAmt);
                r.Add(hc.UnlistedAmt);
                r.Add(hc.PolicyNumber);
                r.Add(REFs2String(hc.REFs));
            }

            var tb = new OtTable(_ColumnHeathCoverage);
            tb.Rows.Add(r);
            return tb;
        }

        /// <summary>
        /// Joins the REF texts with ", ". Example: two REFs give "a, b". A null or empty list
        /// returns null rather than an empty string, so the cell stays empty.
        /// </summary>
        private string REFs2String(List<REF> REFs)
        {
            string val = null;
            if (REFs != null)
            {
                foreach (var w in REFs)
                {
                    // The separator is added only once val holds something, which prevents a
                    // leading ", " before the first REF.
                    if (val != null)
                        val += ", ";
                    val += w.ToString();
                }
            }
            return val;
        }

        private OtTable getHcProviders(HealthCoverage hc)
        {
            var tb = new OtTable(_ColumnProvider);

            // Null providers are skipped. Because the line number comes from the data, skipped
            // entries leave no gap in any counter.
            foreach (var pvd in hc.Providers)
            {
                if (pvd != null)
                {
                    var r = new ObjectRow();
                    r.Add(pvd.LineNumber); // #
                    r.Add(pvd.Provider.Name.ToString()); //Name
                    // XX is the X12 identification qualifier for a National Provider Identifier.
                    // In that case only the bare code is written. Any other qualifier writes the
                    // text of the whole IdCode instead.
                    if (pvd.Provider.Name.IdCode.Qualifier == "XX")
                        r.Add(pvd.Provider.Name.IdCode.Code);
                    else
                        r.Add(pvd.Provider.Name.IdCode.ToString());  //NPI
                    tb.AddRow(r);
                }
            }

            return tb;
        }

        private OtTable getHcCOBs(HealthCoverage hc)
        {
            var tb = new OtTable(_ColumnCOB);

            // The counter restarts at 1 for each coverage and advances only for non-null COB
            // entries.
            int nLine = 1;
            foreach (var cob in hc.COBs)
            {
                if (cob != null)
                {
                    var r = new ObjectRow();
                    r.Add(nLine++); // CBO #
                    r.Add(cob.PayerResponsibilityCode);
                    r.Add(cob.PolicyNumber);
                    r.Add(cob.CobCode);
                    r.Add(cob.CobServiceTypeCode);
                    r.Add(cob.CobBeginDate);
                    r.Add(cob.CobEndDate);
                    tb.AddRow(r);
                }
            }

            return tb;
        }

        /// <summary>
        /// Builds one row of thirty-seven values, added in the exact order of _ColumnMember. Each
        /// value written before the contact fields is one cell. The contact branch always writes
        /// exactly two cells, either the contact values or two nulls.
        /// </summary>
        private OtTable GetMember(Member mem)
        {
            var tb = new OtTable(_ColumnMember);
            var r = new ObjectRow();
            // The master policy number is read from the C834 object the member points to through
            // MyC834. Every member linked to the same C834 therefore repeats the same value.
            r.Add(mem.MyC834.MasterPolicyNumber);
            r.Add(mem.Person?.Name?.ToString("N"));
            r.Add(mem.Person?.Name?.Last);
            r.Add(mem.Person?.Name?.First);
            r.Add(mem.Person?.Name?.Middle);
            r.Add(mem.Person?.Name?.Suffix);
            r.Add(mem.Person?.Name?.SSNorID()); //tricky! a member may have HI02-number: SSN or ID
            r.Add(mem.SubscriberNumber);
            r.Add(mem.PolicyNumber);
            r.Add(mem.SupplementalIDs);

            r.Add(mem.Person.Gender);
            r.Add(mem.Person.DOB);

            // Only the first contact person is used. The "?." on Contacts makes the Count
            // comparison false when Contacts is null, so that case falls into the branch that
            // writes two nulls.
            if (mem.Contacts?.ContactPersons != null && mem.Contacts?.ContactPersons.Count > 0)
            {
                var wms = mem.Contacts.ContactPersons[0];
                r.Add(wms.ContactPhone());
                r.Add(wms.ContactEamil());
            }
            else
            {
                // These two nulls stand in for phone and email, keeping every later cell in its
                // own column.
                r.Add(null);
                r.Add(null);
            }

            // The full address text and its five parts are written side by side. They fill the
            // "Address" column and the five split address columns.
            r.Add(mem.Person?.Address?.ToString()); 
            r.Add(mem.Person?.Address?.Address);
            r.Add(mem.Person?.Address?.Address2);
            r.Add(mem.Person?.Address?.City);
            r.Add(mem.Person?.Address?.State);
            r.Add(mem.Person?.Address?.Zip);

            r.Add(mem.SubscriberIndicator);        //SubscriberIndicator;
            r.Add(mem.RelationshipCode);           // RelationshipCode;
            r.Add(mem.MaintenanceTypeCode);        // MaintenanceType;
            r.Add(mem.MaintenanceReasonCode);      // Reason;
            r.Add(mem.BenefitStatusCode);          // BenefitStatus;
            r.Add(mem.MedicarePlanCode);           // MedicarePlan;
            r.Add(mem.MedicareEligibilityReasonCode);   // MedicareEligibilityReason;
            r.Add(mem.COBRAEventCode);             // COBRAEvent;
            r.Add(mem.EmploymentStatusCode);       // Employment;
            r.Add(mem.StudentStatusCode);          // StudentCode;
            r.Add(mem.HandicapIndicator);          // HandicapIndicator;
            r.Add(mem.EmployBeginDate);            // EmploymentBegin;
            r.Add(mem.EmployEndDate);              // EmploymentEnd;
            r.Add(mem.COBRABeginDate);             // COBRABegin;
            r.Add(mem.COBRAEndDate);               // COBRAEnd;
            r.Add(mem.EligibilityBeginDate);       // EligibilityBegin;
            r.Add(mem.EligibilityEndDate);         // EligibilityEnd;

            tb.AddRow(r);

            return tb;
        }

        /// <summary>
        /// Writes one row per non-null report category. The line number comes from AssignNumber in
        /// the data rather than from a counter.
        /// </summary>
        private OtTable ReportCategories(Member mem)
        {
            var tb = new OtTable(_ColumnReport);

            foreach (var rc in mem.ReportCategories)
            {
                if (rc != null)
                {
                    var r = new ObjectRow();
                    r.Add(rc.AssignNumber);
                    r.Add(rc.Name);
                    // Only the first REF of a category is written. Any further REFs of that
                    // category do not appear in the table.
                    if (rc.REFs != null && rc.REFs.Count > 0)
                        r.Add(rc.REFs[0].ToString()); //like "DMR;19090909"
                    else
                        r.Add(null);
                    // The "D" format turns the date into text, which is why the column is typed
                    // String. A missing date gives null through "?.".
                    r.Add(rc.EffectiveDate?.ToString("D"));
                    tb.AddRow(r);
                }
            }

            return tb;
        }
        #endregion
        #endregion
    }
}
