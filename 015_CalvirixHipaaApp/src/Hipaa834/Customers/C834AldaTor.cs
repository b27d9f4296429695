/*
 * Turns one 834 enrollment member into spreadsheet-style rows whose cells line up by position with
 * the 47 headers in columns. Enrollment builds the 21 member cells once. It then pairs the
 * member's disability rows with its health-coverage rows by index, padding the shorter list with
 * null blocks so every row keeps the same width. Each health-coverage row is itself the coverage
 * cells joined with one provider block and one COB block, paired the same way. The order of Add
 * calls in every builder must therefore match the header order exactly.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;

using Calvirix.Hipaa.Data;
using Calvirix.Hipaa.Data.H834;
using Calvirix.Hipaa.Data.Segment;
using Calvirix.Hipaa.App.Def;

namespace Calvirix.Hipaa.App.Hipaa834.Customers {
    class C834AldaTor : Base834 {

        /// <summary>
        /// Header order is the contract with the row builders: 21 member headers, 5 disability, 12
        /// coverage, 3 provider and 6 COB, for 47 in all. Adding or moving a header means changing
        /// the matching builder and the null-padding counts below.
        /// </summary>
        List<string> columns = new List<string>() {"Last Name", "First", "SSN (or ID)", "Subscriber #", "Policy #", "Client #", "Participants", "Sex", "DOB", "Address", "Subscriber Indicator",
            "Relationship",
            "Maintenance Type", "M Reason", "Benefit Status", "Medicare Plan",
            "MC Eligibility", "COBRA Event", "Employment", "Student", "Handicap",

            "Disability Type", "Medical Code Qualifier", "Medical Code", "Start Date", "End Date",
            "Maintenance Code", "Insurance Line Code", "Coverage Desc", "Coverage Level","Late Enrollment",  "Benefit Begin", "End Date",
            "Co-Insurace", "Co-Payment", "Deductible", "Premium", "Spend Down", 

            "Line No", "Provider Name", "Provider NPI", 

            "COB Resp code", "COB Policy #", "COB code", "COB Service Type", "COB Begin", "COB End"
        };

        /// <summary>
        /// Returns the field's list reference itself, so a caller that changes the list changes
        /// this instance's headers.
        /// </summary>
        override internal List<string> Columns() {
            return this.columns;
        }

        /// <summary>
        /// Returns one row per index up to the larger of the disability count and the coverage-row
        /// count. A member with no disabilities and no coverages yields an empty list and so
        /// produces no output rows at all.
        /// </summary>
        internal override List<ObjectRow> Enrollment(Member mem, bool DuplicateRow) {

            // Member cells are built once, and the same memCols object is passed to AddRow for
            // every output row below.
            ObjectRow memCols = new ObjectRow();
            memCols.Add(mem.Person.Name.Last);
            memCols.Add(mem.Person.Name.First);
            memCols.Add(this.SSNorID(mem.Person.Name));
            memCols.Add(mem.SubscriberNumber);
            memCols.Add(mem.PolicyNumber);
            memCols.Add(this.clientNumber(mem.REFs));
            memCols.Add(this.participants(mem.ReportCategories));
            memCols.Add(mem.Person.Gender);
            memCols.Add(mem.Person.DOB);
            // A missing address still adds a null cell so that every later cell stays under its
            // own header.
            if (mem.Person.Address != null) {
                memCols.Add(mem.Person.Address.ToString());
            } else {
                memCols.Add(null);
            }

            memCols.Add(mem.SubscriberIndicator);
            memCols.Add(mem.RelationshipCode);
            memCols.Add(mem.MaintenanceTypeCode);
            memCols.Add(mem.MaintenanceReasonCode);
            memCols.Add(mem.BenefitStatusCode);

            memCols.Add(mem.MedicarePlanCode);
            memCols.Add(mem.MedicareEligibilityReasonCode);
            memCols.Add(mem.COBRAEventCode);
            memCols.Add(mem.EmploymentStatusCode);
            memCols.Add(mem.StudentStatusCode);

            memCols.Add(mem.HandicapIndicator);

            // Example: 2 disabilities and 3 coverage rows give iRows = 3. Rows 0 and 1 take an
            // entry from both lists, and row 2 gets a five-null disability block beside the third
            // coverage row.
            List<ObjectRow> disRows = this.getDisabilitiesColumns(mem);
            List<ObjectRow> HCrows = this.getHealthCoverageColumns(mem);
            int iRows = Math.Max(HCrows.Count, disRows.Count);
                        
            List<ObjectRow> rows = new List<ObjectRow>();
            for (int i = 0; i < iRows; i++) {
                // Padding blocks must be as wide as real blocks (5 disability cells, 21 coverage
                // cells), or the later columns would shift left.
                ObjectRow disRow = i < disRows.Count ? disRows[i] : this.getDisabilityRow(null);
                ObjectRow hcRow = i < HCrows.Count ? HCrows[i] : this.healthcoverageEmptyRow();

                // The three AddRow calls follow header order: member cells, then disability, then
                // coverage.
                ObjectRow tempRow = new ObjectRow();
                tempRow.AddRow(memCols);
                tempRow.AddRow(disRow);
                tempRow.AddRow(hcRow);

                rows.Add(tempRow);                
            }

            return rows;
        }

        /// <summary>
        /// Produces one row per coverage for each child index, repeating the coverage cells on each
        /// of its rows. Example: 2 providers and 1 COB give 2 rows, and the second row holds a null
        /// COB block.
        /// </summary>
        private List<ObjectRow> getHealthCoverageColumns(Member mem) {

            List<ObjectRow> hcCols = new List<ObjectRow>();

            foreach (HealthCoverage hc in mem.HealthCoverages) {
                ObjectRow hcRow = this.healthcoverageRow(hc);

                List<ObjectRow> providerRows = this.getHcProviders(hc);
                List<ObjectRow> cobRows = this.getHcCOBs(hc);
                // Without the zero check below, a coverage with neither providers nor COBs would
                // add no row and vanish from the output.
                int iRows = Math.Max(providerRows.Count, cobRows.Count);

                if (iRows == 0) {   // we're adding just the healthcoverage and empty versions of the children columns
                    ObjectRow tempRow = new ObjectRow();
                    tempRow.AddRow(hcRow);
                    tempRow.AddRow(this.providerRow(null));
                    tempRow.AddRow(this.cobRow(null));
                    hcCols.Add(tempRow);
                } else {
                    for (int i = 0; i < iRows; i++) {
                        ObjectRow providerRow = i < providerRows.Count ? providerRows[i] : this.providerRow(null);
                        ObjectRow cobRow = i < cobRows.Count ? cobRows[i] : this.cobRow(null);

                        ObjectRow tempRow = new ObjectRow();
                        tempRow.AddRow(hcRow);
                        tempRow.AddRow(providerRow);
                        tempRow.AddRow(cobRow);

                        hcCols.Add(tempRow);
                    }
                }
            }

            return hcCols;
        }

        /// <summary>
        /// The 21 nulls equal 12 coverage + 3 provider + 6 COB cells, the width of one combined row
        /// from getHealthCoverageColumns. Enrollment uses this block when a member has more
        /// disabilities than coverage rows.
        /// </summary>
        private ObjectRow healthcoverageEmptyRow() {
            ObjectRow row = new ObjectRow();
            for (int i = 0; i < 21; i++) {
                row.Add(null);
            }
            return row;
        }

        /// <summary>
        /// Writes twelve cells in header order, from Maintenance Code through Spend Down. The null
        /// branch pads with the same count.
        /// </summary>
        private ObjectRow healthcoverageRow(HealthCoverage hc) {
            ObjectRow row = new ObjectRow();
            if (hc == null) {
                for (int i = 0; i < 12; i++) {
                    row.Add(null);
                }
            } else {
                row.Add(hc.MaintenanceCode);
                row.Add(hc.InsuranceLineCode);
                row.Add(hc.CoverageDescription);
                row.Add(hc.CoverageLevelCode);
                row.Add(hc.LateEnrollmentIndicator);

                row.Add(hc.BenefitBeginDate);
                row.Add(hc.BenefitEndDate);
                row.Add(hc.CoInsuranceAmt);
                row.Add(hc.CoPaymentAmt);
                row.Add(hc.DeductibleAmt);

                row.Add(hc.PremiumAmt);
                row.Add(hc.SpendDownAmt);
            }
            return row;
        }

        private List<ObjectRow> getHcProviders(HealthCoverage hc) {
            List<ObjectRow> providers = new List<ObjectRow>();
            foreach (Provider834 p in hc.Providers) {
                providers.Add(this.providerRow(p));
            }
            return providers;
        }

        /// <summary>
        /// Writes three cells: the line number, the provider name text and the ID. Under qualifier
        /// XX only the bare code is written; any other qualifier writes IdCode.ToString() instead.
        /// </summary>
        private ObjectRow providerRow(Provider834 p) {
            ObjectRow row = new ObjectRow();
            if (p == null) {
                for (int i = 0; i < 3; i++) {
                    row.Add(null);
                }
            } else {
                row.Add(p.LineNumber);
                row.Add(p.Provider.Name.ToString());
                if (p.Provider.Name.IdCode.Qualifier == "XX") {
                    row.Add(p.Provider.Name.IdCode.Code);
                } else {
                    row.Add(p.Provider.Name.IdCode.ToString());
                }
            }
            return row;
        }

        private List<ObjectRow> getHcCOBs(HealthCoverage hc) {
            List<ObjectRow> cobs = new List<ObjectRow>();
            foreach (COB c in hc.COBs) {
                cobs.Add(this.cobRow(c));
            }
            return cobs;
        }

        /// <summary>
        /// Writes six cells in COB header order; a null COB gives six nulls, which is the padding
        /// block used when a coverage has more providers than COBs.
        /// </summary>
        private ObjectRow cobRow(COB c) {
            ObjectRow row = new ObjectRow();
            if (c == null) {
                for (int i = 0; i < 6; i++) {
                    row.Add(null);
                }
            } else {
                row.Add(c.PayerResponsibilityCode);
                row.Add(c.PolicyNumber);
                row.Add(c.CobCode);
                row.Add(c.CobServiceTypeCode);
                row.Add(c.CobBeginDate);
                row.Add(c.CobEndDate);
            }
            return row;
        }

        private List<ObjectRow> getDisabilitiesColumns(Member mem) {
            List<ObjectRow> columns = new List<ObjectRow>();
            foreach (Disability d in mem.Disabilities) {
                columns.Add(this.getDisabilityRow(d));
            }
            return columns;
        }

        /// <summary>
        /// Writes five cells. The null branch also serves as the disability padding block in
        /// Enrollment.
        /// </summary>
        private ObjectRow getDisabilityRow(Disability d) {
            ObjectRow row = new ObjectRow();
            if (d == null) {
                for (int i = 0; i < 5; i++) {
                    row.Add(null);
                }
            } else {
                row.Add(d.TypeCode);
                row.Add(d.MedicalCodeQualifier);
                row.Add(d.MedicalCode);
                row.Add(d.StartDate);
                row.Add(d.EndDate);
            }
            return row;
        }


        /// <summary>
        /// Qualifier 34 writes only the bare ID code, and other qualifiers write IdCode.ToString().
        /// A null name or a null IdCode leaves the cell null.
        /// </summary>
        private string SSNorID(USName name) {
            string ssnOrID = null;
            if (name != null && name.IdCode != null) {
                if (name.IdCode.Qualifier == "34") {
                    ssnOrID = name.IdCode.Code;
                } else {
                    ssnOrID = name.IdCode.ToString();
                }
            }
            return ssnOrID;
        }

        /// <summary>
        /// Takes the ID of the first REF with qualifier 23 and ignores later matches. A null list
        /// or no match gives null.
        /// </summary>
        private string clientNumber(List<REF> Refs) {
            string clientNo = null;
            if (Refs != null) {
                foreach (REF r in Refs) {
                    if (r.IDQualifier == "23") {
                        clientNo = r.ID;
                        break;
                    }
                }
            }

            return clientNo;
        }

        /// <summary>
        /// Joins the names of all report categories with qualifier 75, separated by spaces.
        /// Example: names A and B build " A B", which Trim turns into "A B". No match yields an
        /// empty string rather than null.
        /// </summary>
        private string participants(List<ReportCategory> RCs) {
            string partices = "";
            foreach (ReportCategory rc in RCs) {
                if (rc.ReportQualifier == "75") {
                    partices += " " + rc.Name;
                }
            }
            return partices.Trim();
        }
    }
}
