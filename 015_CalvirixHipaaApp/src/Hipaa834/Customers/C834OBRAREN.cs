/*
 * Turns one 834 member into rows that match the 31 headers in columns: 18 member cells, then 6
 * coverage cells and 7 provider cells. Enrollment builds the member cells.
 * getHealthCoverageColumns expands each coverage with its providers through AppendChildRows, and
 * the resulting coverage rows are then appended to the member cells the same way. COBs and
 * disabilities are not written, and the phone and HIC values come from contact codes and REF
 * segments.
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
    class C834OBRAREN : Base834 {

        /// <summary>
        /// Positions must match the Add order: 18 member headers, 6 coverage headers and 7 provider
        /// headers.
        /// </summary>
        List<string> columns = new List<string>() {"Last Name", "First", "Address", "City", "State", "Zip", 
            "DOB", "Sex", "Phone", "Subscriber #", "Policy #","HIC #", "Subscriber Indicator", "Relationship",
            "Maintenance Type", "Benefit Status", "Medicare Plan", "Employment",            

            "HC Maintenance Code", "Ins Line Code", "Coverage Description", "Coverage Level", "Benefit Begin", "End Date",            
            "Line #", "Provider ID", "Name", "NPI", "Existing Patient", "Address", "Phone"
        };

        override internal List<string> Columns() {
            return this.columns;
        }

        /// <summary>
        /// The caller's duplicateRow flag is passed to AppendChildRows only at the member level.
        /// </summary>
        internal override List<ObjectRow> Enrollment(Member mem, bool duplicateRow) {

            ObjectRow memCols = new ObjectRow();
            memCols.Add(mem.Person.Name.Last);
            memCols.Add(mem.Person.Name.First);

            // Address is read with no null check, so this layout needs every member to carry an
            // address. Example: Address "A" with Address2 "B" gives "A,B"; an empty Address2 adds
            // nothing.
            string streetAddress = mem.Person.Address.Address;
            if (!string.IsNullOrEmpty(mem.Person.Address.Address2)) {
                streetAddress += "," + mem.Person.Address.Address2;
            }
            memCols.Add(streetAddress);
            memCols.Add(mem.Person.Address.City);
            memCols.Add(mem.Person.Address.State);
            memCols.Add(mem.Person.Address.Zip);

            // A null DOB becomes an empty string; otherwise the value is formatted with the
            // current culture's short date pattern "d".
            string dob = (mem.Person.DOB == null) ? "" : mem.Person.DOB.Value.ToString("d");
            memCols.Add(dob);
            memCols.Add(mem.Person.Gender);

            memCols.Add(this.PhoneNumbers(mem.Contacts));

            memCols.Add(mem.SubscriberNumber);
            memCols.Add(mem.PolicyNumber);
            memCols.Add(this.HICNumbers(mem.REFs));

            memCols.Add(mem.SubscriberIndicator);
            memCols.Add(mem.RelationshipCode);
            memCols.Add(mem.MaintenanceTypeCode);
            memCols.Add(mem.BenefitStatusCode);
            memCols.Add(mem.MedicarePlanCode);
            memCols.Add(mem.EmploymentStatusCode);

            List<ObjectRow> hcRows = this.getHealthCoverageColumns(mem);

            return memCols.AppendChildRows(hcRows, duplicateRow);
        }

        private List<ObjectRow> getHealthCoverageColumns(Member mem) {

            List<ObjectRow> rows = new List<ObjectRow>();

            foreach (HealthCoverage hc in mem.HealthCoverages) {
                ObjectRow hcCol = this.healthcoverageRow(hc);

                List<ObjectRow> providers = this.getHcProviders(hc);
                // Coverage rows are always expanded with the flag set to true, whatever the caller
                // passed for the member level.
                List<ObjectRow> tempRows = hcCol.AppendChildRows(providers, true);

                rows.AddRange(tempRows);
            }

            return rows;
        }

        private ObjectRow healthcoverageRow(HealthCoverage hc) {
            ObjectRow row = new ObjectRow();
            if (hc == null) {
                // Writes six cells in header order, and the null branch pads to the same width.
                for (int i = 0; i < 6; i++) {
                    row.Add(null);
                }
            } else {
                row.Add(hc.MaintenanceCode);
                row.Add(hc.InsuranceLineCode);
                row.Add(hc.CoverageDescription);
                row.Add(hc.CoverageLevelCode);
                row.Add(hc.BenefitBeginDate);
                row.Add(hc.BenefitEndDate);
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

        private ObjectRow providerRow(Provider834 p) {
            ObjectRow row = new ObjectRow();
            if (p == null) {
                for (int i = 0; i < 7; i++) {
                    row.Add(null);
                }
            } else {
                row.Add(p.LineNumber);
                row.Add(p.Provider.Name.EntityID);
                row.Add(p.Provider.Name.ToString());
                // The NPI cell holds the bare code under qualifier XX and IdCode.ToString() for
                // any other qualifier.
                string npi = "?";
                if (p.Provider.Name.IdCode.Qualifier == "XX") {
                    npi = p.Provider.Name.IdCode.Code;
                } else {
                    npi = p.Provider.Name.IdCode.ToString();
                }
                row.Add(npi);

                // Element 10 of the raw name segment is read only when the segment has more than
                // 10 elements, that is at least 11; shorter segments give an empty cell.
                string existPat = (p.Provider.Name.RawSegment.DataElement.Count > 10) ? p.Provider.Name.RawSegment.DataElement[10] : "";
                row.Add(existPat);
                row.Add(p.Provider.Address.ToString());
                row.Add(this.PhoneNumbers(p.Provider.Contact));
            }
            return row;
        }

        /// <summary>
        /// Collects every contact code with qualifier AP, CP, HP, WP or TP across all contact
        /// persons as qc.ToString() values followed by commas. Example: matches x and y build
        /// "x,y,", and the trailing comma is cut to give "x,y". No match gives an empty string.
        /// </summary>
        private string PhoneNumbers(USContact contact) {
            string phones = "";
            foreach (USContactPerson person in contact.ContactPersons) {
                foreach (QuoteCode qc in person.ContactMethods.Codes) {
                    string qual = qc.Qualifier;
                    if (qual == "AP" || qual == "CP" || qual == "HP" || qual == "WP" || qual == "TP") {
                        phones += qc.ToString() + ",";
                    }
                }
            }
            if (phones.Length > 0) {
                phones = phones.Substring(0, phones.Length - 1);
            }

            return phones;
        }

        /// <summary>
        /// Returns the ID of the first REF with qualifier F6, or an empty string rather than null
        /// when none matches.
        /// </summary>
        private string HICNumbers(List<REF> REFs) {
            string hic = "";
            foreach (REF r in REFs) {
                if (r.IDQualifier == "F6") {
                    hic = r.ID;
                    break;
                }
            }

            return hic;
        }
    }
}
