/*
 * Turns one 834 member into rows that match the 47 headers in columns. Each row holds 21 member
 * cells, a 5-cell disability block and a 21-cell coverage block made of 12 coverage, 3 provider
 * and 6 COB cells. Enrollment pairs disability rows with coverage rows by index and pads the
 * shorter side with nulls, and getHealthCoverageColumns does the same for each coverage's
 * providers and COBs. The member block includes a telephone value taken from contact codes and a
 * Group value taken from a DX REF.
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
    class C834ValriTia : Base834 {

        /// <summary>
        /// Header order must follow the Add order: 21 member, 5 disability, 12 coverage, 3 provider
        /// and 6 COB headers. The Group header holds the DepartmentNo value.
        /// </summary>
        List<string> columns = new List<string>() {"Last Name", "First", "SSN (or ID)", "Subscriber #", 
            "Sex", "DOB", "Address", "Tel #", "Policy #", "Group",
            "Subscriber Indicator", "Relationship",
            "Maintenance Type", "M Reason", "Benefit Status", "Medicare Plan",
            "MC Eligibility", "COBRA Event", "Employment", "Student", "Handicap",

            "Disability Type", "Medical Code Qualifier", "Medical Code", "Start Date", "End Date",
            "Maintenance Code", "Insurance Line Code", "Plan Coverage", "Coverage Level", "Late Enrollment", "Benefit Begin", "End Date",
            "Co-Insurace", "Co-Payment", "Deductible", "Premium", "Spend Down", 

            "Line No", "Provider Name", "Provider NPI", 

            "COB Resp code", "COB Policy #", "COB code", "COB Service Type", "COB Begin", "COB End"
        };

        /// <summary>
        /// Returns the field's list reference itself rather than a new list.
        /// </summary>
        override internal List<string> Columns() {
            return this.columns;
        }

        /// <summary>
        /// Output has as many rows as the larger of the disability count and the coverage-row
        /// count. A member with neither gives an empty list.
        /// </summary>
        internal override List<ObjectRow> Enrollment(Member mem, bool DuplicateRow) {

            ObjectRow memCols = new ObjectRow();
            memCols.Add(mem.Person.Name.Last);
            memCols.Add(mem.Person.Name.First);
            memCols.Add(this.SSNorID(mem.Person.Name));
            memCols.Add(mem.SubscriberNumber);
            memCols.Add(mem.Person.Gender);
            memCols.Add(mem.Person.DOB);
            // A null address still adds a null cell to keep the column position.
            if (mem.Person.Address != null) {
                memCols.Add(mem.Person.Address.ToString());
            } else {
                memCols.Add(null);
            }
            // The Tel # cell may be null when no contact code matches.
            memCols.Add(this.TelNo(mem));
            memCols.Add(mem.PolicyNumber);

            memCols.Add(this.DepartmentNo(mem));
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

            // Example: 1 disability and 4 coverage rows give iRows = 4, so rows 1 to 3 get the
            // five-null disability block from getDisabilityRow(null).
            List<ObjectRow> disRows = this.getDisabilitiesColumns(mem);
            List<ObjectRow> HCrows = this.getHealthCoverageColumns(mem);
            int iRows = Math.Max(HCrows.Count, disRows.Count);

            List<ObjectRow> rows = new List<ObjectRow>();
            for (int i = 0; i < iRows; i++) {
                ObjectRow disRow = i < disRows.Count ? disRows[i] : this.getDisabilityRow(null);
                // healthcoverageEmptyRow supplies 21 nulls, the full width of one combined
                // coverage, provider and COB row.
                ObjectRow hcRow = i < HCrows.Count ? HCrows[i] : this.healthcoverageEmptyRow();

                ObjectRow tempRow = new ObjectRow();
                tempRow.AddRow(memCols);
                tempRow.AddRow(disRow);
                tempRow.AddRow(hcRow);

                rows.Add(tempRow);
            }

            return rows;
        }

        /// <summary>
        /// Gives one row for a coverage with no providers or COBs. Otherwise it gives one row per
        /// index up to the larger child count, each repeating the coverage cells.
        /// </summary>
        private List<ObjectRow> getHealthCoverageColumns(Member mem) {

            List<ObjectRow> hcCols = new List<ObjectRow>();

            foreach (HealthCoverage hc in mem.HealthCoverages) {
                ObjectRow hcRow = this.healthcoverageRow(hc);

                List<ObjectRow> providerRows = this.getHcProviders(hc);
                List<ObjectRow> cobRows = this.getHcCOBs(hc);
                // Example: 3 providers and 1 COB give iRows = 3, with null COB blocks in rows 1
                // and 2.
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
        /// 21 = 12 coverage + 3 provider + 6 COB cells; Enrollment uses this block when
        /// disabilities outnumber coverage rows.
        /// </summary>
        private ObjectRow healthcoverageEmptyRow() {
            ObjectRow row = new ObjectRow();
            for (int i = 0; i < 21; i++) {
                row.Add(null);
            }
            return row;
        }

        private ObjectRow healthcoverageRow(HealthCoverage hc) {
            ObjectRow row = new ObjectRow();
            if (hc == null) {
                for (int i = 0; i < 11; i++) {
                    row.Add(null);
                }
            } else {
                // The twelve cells follow header order, from Maintenance Code (under "Plan
                // Coverage" for the description) to Spend Down.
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
        /// Writes three cells: the line number, the name text, and the bare code under qualifier XX
        /// or IdCode.ToString() for any other qualifier. A null provider gives three nulls as
        /// padding.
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
        /// Writes six cells in COB header order; a null COB gives six nulls as padding.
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
        /// Writes five cells; the null branch is the disability padding block used by Enrollment.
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
        /// Qualifier 34 writes only the bare code and other qualifiers write IdCode.ToString(); a
        /// null name or IdCode leaves the cell null.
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
        /// Returns the ID of the first REF with qualifier DX, or null when none matches.
        /// </summary>
        private string DepartmentNo(Member mem) {
            string deptNo = null;
            foreach (REF r in mem.REFs) {
                if (r.IDQualifier == "DX") {
                    deptNo = r.ID;
                    break;
                }
            }
            return deptNo;
        }

        /// <summary>
        /// Takes the bare Code of a contact code with qualifier TE, HP, CP or WP. The break leaves
        /// only the inner loop, so each contact person with a match overwrites phoneNo and the last
        /// such person's first match wins. Example: person 1 has HP h1 and person 2 has WP w2 then
        /// TE t2, so the result is w2.
        /// </summary>
        private string TelNo(Member mem) {
            string phoneNo = null;
            foreach (USContactPerson p in mem.Contacts.ContactPersons) {
                foreach (QuoteCode qc in p.ContactMethods.Codes) {
                    if (qc.Qualifier == "TE" || qc.Qualifier == "HP" || qc.Qualifier == "CP"|| qc.Qualifier =="WP") {
                        phoneNo = qc.Code;
                        break;
                    }
                }
            }
            return phoneNo;
        }
    }
}
