/*
 * Flattens one 834 enrollment Member into rows for a 44-column layout. The layout has the same
 * subscriber, disability, coverage, provider and COB groups as the Calvirix layout, plus a
 * trailing IPA LPO value. Enrollment builds the subscriber block once and zips disability rows
 * with coverage rows by index, padding any short side with fixed-width null blocks. Coverage rows
 * are themselves providers zipped with COBs. Provider names get a prefix taken from the provider's
 * entity ID. ReportParticipatingEntity runs once per member, and its result is appended as the
 * last cell of every row.
 */
using Calvirix.Hipaa.App.Def;
using Calvirix.Hipaa.Data;
using Calvirix.Hipaa.Data.H834;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Calvirix.Hipaa.App.Hipaa834.Customers
{
    /// <summary>
    /// Customer layout over Base834; the Columns list and every row that Enrollment builds must
    /// stay in the same order and length.
    /// </summary>
    class C834Intercede:Base834
    {
        internal override List<string> Columns()
        {
            return columns;
        }

        /// <summary>
        /// 44 headers, the last of which, IPA LPO, is filled by ReportParticipatingEntity. The
        /// groups before it are 18, 5, 11, 3 and 6 wide, and the null pads in the row builders
        /// depend on those widths.
        /// </summary>
        List<string> columns = new List<string> {
        "Last Name",
        "First",
        "SSN (or ID)",
        "Subscriber #",
        "Sex", "DOB", "Address" , "Subscriber Indicator",
          "Relationship",
          "Maintenance Type",
          "M Reason",
          "Benefit Status",
            "Medicare Plan",
            "MC Eligibility",
            "COBRA Event",
            "Employment",
            "Student",
            "Handicap",

            "Disability Type",
            "Medical Code Qualifier",
            "Medical Code",
            "Start Date",
            "End Date",

            "Maintenance Code",
          "Insurance Line Code",
          "Coverage Level",
          "Late Enrollment",
          "Benefit Begin",
          "End Date",
          "Co-Insurace",
          "Co-Payment",
          "Deductible",
          "Premium",
          "Spend Down",
        "Line No", "Provider Name" ,  "Provider NPI",
        "COB Resp code",
          "COB Policy #",
          "COB code",
          "COB Service Type",
          "COB Begin",
          "COB End",
        "IPA LPO"

        };
        /// <summary>
        /// Row count is the larger of the disability row count and the coverage row count. If a
        /// member has neither, no rows are produced, and the IPA value is not written anywhere.
        /// </summary>
        internal override List<ObjectRow> Enrollment(Member mem, bool DuplicateRow)
        {
            ObjectRow rowsubscriber = new ObjectRow();

            rowsubscriber.Add(mem.Person.Name.Last);
            rowsubscriber.Add(mem.Person.Name.First);
            rowsubscriber.Add(SSNorID(mem.Person.Name));
            rowsubscriber.Add(mem.SubscriberNumber);

            rowsubscriber.Add(mem.Person.Gender);
            rowsubscriber.Add(mem.Person.DOB);

            if (mem.Person.Address != null)
            {
                rowsubscriber.Add(mem.Person.Address.ToString());
            }
            else
                rowsubscriber.Add(null);

            rowsubscriber.Add(mem.SubscriberIndicator);

            rowsubscriber.Add( mem.RelationshipCode);
            rowsubscriber.Add( mem.MaintenanceTypeCode);
            rowsubscriber.Add( mem.MaintenanceReasonCode);
            rowsubscriber.Add( mem.BenefitStatusCode);

            rowsubscriber.Add(mem.MedicarePlanCode);
            rowsubscriber.Add(mem.MedicareEligibilityReasonCode);
            rowsubscriber.Add(mem.COBRAEventCode);
            rowsubscriber.Add(mem.EmploymentStatusCode);
            rowsubscriber.Add(mem.StudentStatusCode);
            rowsubscriber.Add(mem.HandicapIndicator);

            var rowsDisability = getDisabilitiesColumns(mem);
            var rowsHealthCov = getHealthCoverageColumns(mem);
            int maxrow = Math.Max(rowsHealthCov.Count, rowsDisability.Count);
            List<ObjectRow> allrows = new List<ObjectRow>();
            // Looked up once before the loop because it depends only on the member, so every row
            // for this member carries the same IPA value, or null.
            string participatingEntity = ReportParticipatingEntity(mem);
            for (int i = 0; i < maxrow; i++)
            {
                var rowdis = i < rowsDisability.Count ? rowsDisability[i] : getDisabilityRow(null);
                var rowCoverage = i < rowsHealthCov.Count ? rowsHealthCov[i] : healthcoverageEmptyRow();
                ObjectRow row = new ObjectRow();
                row.AddRow(rowsubscriber);
                row.AddRow(rowdis);
                row.AddRow(rowCoverage);

                // Appended after the 43 grouped cells so it lands under the final IPA LPO header.
                // It only lines up if every earlier block has its full width, which is why short
                // blocks are padded with nulls.
                row.Add(participatingEntity);
                allrows.Add(row);
            }
            return allrows;
        }
        /// <summary>
        /// Each coverage gives at least one row. Providers and COBs are paired by index, so 1
        /// provider and 3 COBs give 3 rows, and rows two and three have null provider cells.
        /// </summary>
        private List<ObjectRow> getHealthCoverageColumns(Member mem)
        {
            List<ObjectRow> rows = new List<ObjectRow>();
            foreach (HealthCoverage hc in mem.HealthCoverages)
            {
                ObjectRow hcrow = healthcoverageRow(hc);
                List<ObjectRow> prows = getHcProviders(hc);
                List<ObjectRow> cobrows = getHcCOBs(hc);
                int maxrow = Math.Max(prows.Count, cobrows.Count);

                // Without this branch, a coverage lacking both providers and COBs would emit no
                // row at all.
                if (maxrow == 0)
                {
                    ObjectRow row = new ObjectRow();
                    row.AddRow(hcrow);
                    row.AddRow(providerRow(null));
                    row.AddRow(cobRow(null));
                    rows.Add(row);
                    continue;
                }
                for (int i = 0; i < maxrow; i++)
                {
                    var p = i < prows.Count ? prows[i] : providerRow(null);
                    var cob = i < cobrows.Count ? cobrows[i] : cobRow(null);
                    ObjectRow row = new ObjectRow();
                    row.AddRow(hcrow);
                    row.AddRow(p);
                    row.AddRow(cob);
                    rows.Add(row);
                }
            }
            return rows;
        }

        /// <summary>
        /// Supplies the 11 coverage, 3 provider and 6 COB cells of one coverage row, used when the
        /// member has more disabilities than coverage rows.
        /// </summary>
        private ObjectRow healthcoverageEmptyRow()
        {
            ObjectRow row = new ObjectRow();
            for (int i = 0; i < 20; i++)
            {
                row.Add(null);
            }
            return row;
        }
        private ObjectRow healthcoverageRow(HealthCoverage hc)
        {
            ObjectRow row = new ObjectRow();
            if (hc == null)
            {
                for (int i = 0; i < 11; i++)
                {
                    row.Add(null);
                }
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

        private List<ObjectRow> getHcProviders(HealthCoverage hc)
        {
            List<ObjectRow> allrows = new List<ObjectRow>();
            foreach (Provider834 provider in hc.Providers)
            {
                allrows.Add(providerRow(provider));
            }
            return allrows;
        }

        /// <summary>
        /// Null input yields three padding cells.
        /// </summary>
        ObjectRow providerRow(Provider834 p)
        {
            ObjectRow row = new ObjectRow();
            if (p == null)
            {
                for (int i = 0; i < 3; i++)
                    row.Add(null);
                return row;
            }

            row.Add(p.LineNumber);
            // The name is prefixed by entity ID. "P3" gives "PCP=" plus the name. Any other ID is
            // written as the ID, a colon and the name, so ID "1P" with name text N gives "1P:N". A
            // null EntityID leaves just a leading colon, since concatenating null adds nothing.
            string pname = p.Provider.Name.ToString();
            if (p.Provider.Name.EntityID == "P3")
            {
                pname = "PCP=" + pname;
            }
            else
            {
                pname = p.Provider.Name.EntityID + ":" + pname;
            }
            row.Add(pname);
            // Qualifier "XX" puts the bare code under the Provider NPI header; other qualifiers
            // put the IdCode's string form there instead.
            if (p.Provider.Name.IdCode.Qualifier == "XX")
            {
                row.Add(p.Provider.Name.IdCode.Code); //NPI
            }
            else
            {
                row.Add(p.Provider.Name.IdCode.ToString());
            }

            return row;
        }

        private List<ObjectRow> getHcCOBs(HealthCoverage hc)
        {
            List<ObjectRow> allrows = new List<ObjectRow>();
            foreach (COB cob in hc.COBs)
            {
                allrows.Add(cobRow(cob));
            }
            return allrows;
        }
        /// <summary>
        /// Six COB cells in header order; null input gives six nulls so the row keeps its width.
        /// </summary>
        ObjectRow cobRow(COB c)
        {
            ObjectRow row = new ObjectRow();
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
        private List<ObjectRow> getDisabilitiesColumns(Member mem)
        {
            List<ObjectRow> allrows = new List<ObjectRow>();
            foreach (Disability d in mem.Disabilities)
            {
                allrows.Add(getDisabilityRow(d));
            }
            return allrows;
        }

        /// <summary>
        /// Five disability cells, or five nulls when d is null; Enrollment passes null to pad rows
        /// beyond the member's disability count.
        /// </summary>
        private ObjectRow getDisabilityRow(Disability d)
        {
            ObjectRow row = new ObjectRow();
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

        /// <summary>
        /// Qualifier "34" gives the bare code and any other qualifier gives IdCode.ToString(). A
        /// null name or a null IdCode gives null.
        /// </summary>
        private string SSNorID(USName name)
        {
            string ssnid = null;
            if (name != null)
            {
                if (name.IdCode != null)
                {
                    if (name.IdCode.Qualifier == "34")
                    {
                        ssnid = (name.IdCode.Code);
                    }
                    else
                    {
                        ssnid = (name.IdCode.ToString());
                    }
                }


            }
            return ssnid;
        }
        /// <summary>
        /// Scans the report categories in order for one named "IPA ID" and returns the ID of its
        /// first REF. A matching category with a null or empty REFs list is skipped, and the scan
        /// goes on, so a later "IPA ID" category can still supply the value. With no match, or with
        /// null ReportCategories, the result is null.
        /// </summary>
        private string ReportParticipatingEntity(Member mem)
        {
            string v = null;
            if (mem.ReportCategories != null)
            {
                foreach (var cat in mem.ReportCategories)
                {
                    if (cat.Name == "IPA ID")
                    {
                        if (cat.REFs != null && cat.REFs.Count > 0)
                        {
                            v = cat.REFs[0].ID;
                            break;
                        }
                    }
                }
            }
            return v;
        }

    }
}
