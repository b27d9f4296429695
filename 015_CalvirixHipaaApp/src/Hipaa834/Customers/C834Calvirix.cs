/*
 * Flattens one 834 enrollment Member into spreadsheet-style rows that follow a fixed 43-column
 * layout, which Columns returns. Enrollment builds the 18-value subscriber block once. It then
 * pairs the member's disability rows with its health-coverage rows by index. Each coverage row in
 * turn pairs that coverage's providers with its COB entries by index. Whichever side runs short is
 * padded with a block of nulls of the same width, so every emitted row keeps the header's column
 * positions. The order of Add calls in each builder must match the order of the headers in
 * columns.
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
    /// Customer layout plugged into Base834 through the two overrides, Columns and Enrollment.
    /// </summary>
    class C834Calvirix:Base834
    {
        internal override List<string> Columns()
        {
            return columns;
        }

        /// <summary>
        /// Header for the flattened row: 18 subscriber, 5 disability, 11 coverage, 3 provider and 6
        /// COB columns, 43 in all. The null-padding counts in the row builders below (5, 11, 3, 6,
        /// and 20 for coverage, provider and COB together) are tied to these group sizes. Adding or
        /// removing a header here requires changing the matching builder and its pad count.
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
          "COB End"

        };
        /// <summary>
        /// Returns one row per index, up to the larger of the disability count and the flattened
        /// coverage-row count. For example, 1 disability and 3 coverage rows give 3 rows, and the
        /// last two carry five null disability cells. The subscriber block is written into every
        /// row. A member with no disabilities and no health coverages yields an empty list.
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

            // A missing address still takes a null cell, so the subscriber block stays 18 wide.
            if (mem.Person.Address != null)
            {
                rowsubscriber.Add(mem.Person.Address.ToString());
            }
            else
                rowsubscriber.Add(null);

            rowsubscriber.Add(mem.SubscriberIndicator);

            rowsubscriber.Add(mem.RelationshipCode);
            rowsubscriber.Add(mem.MaintenanceTypeCode);
            rowsubscriber.Add(mem.MaintenanceReasonCode);
            rowsubscriber.Add(mem.BenefitStatusCode);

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
            for (int i = 0; i < maxrow; i++)
            {
                var rowdis = i < rowsDisability.Count ? rowsDisability[i] : getDisabilityRow(null);
                // A missing coverage row is padded with 20 nulls at once, because each row from
                // getHealthCoverageColumns already holds the coverage, provider and COB groups
                // together.
                var rowCoverage = i < rowsHealthCov.Count ? rowsHealthCov[i] : healthcoverageEmptyRow();
                ObjectRow row = new ObjectRow();
                // Blocks are appended in header order: subscriber, then disability, then coverage.
                row.AddRow(rowsubscriber);
                row.AddRow(rowdis);
                row.AddRow(rowCoverage);
                allrows.Add(row);
            }
            return allrows;
        }
        /// <summary>
        /// Each coverage yields at least one row. Providers and COBs are zipped by position, not
        /// crossed: 2 providers and 1 COB give 2 rows, the second with six null COB cells. The 11
        /// coverage values repeat on each of these rows.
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
                
                // With no providers and no COBs the loop below would emit nothing and the coverage
                // would vanish, so a single row with null provider and COB blocks is written
                // instead.
                if (maxrow==0) {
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
        /// 20 = 11 coverage + 3 provider + 6 COB cells.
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
            if (hc == null) {
                for (int i = 0; i < 11; i++)
                {
                    row.Add(null);
                }
                return row;
            }
            

            row.Add( hc.MaintenanceCode);
           row.Add( hc.InsuranceLineCode);
           row.Add( hc.CoverageLevelCode);
           row.Add( hc.LateEnrollmentIndicator);
           row.Add( hc.BenefitBeginDate);
           row.Add( hc.BenefitEndDate);
            row.Add( hc.CoInsuranceAmt);
           row.Add( hc.CoPaymentAmt);
           row.Add( hc.DeductibleAmt);
           row.Add( hc.PremiumAmt);
           row.Add( hc.SpendDownAmt);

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
        /// Writes three cells: the line number, the provider name as a string, and the ID. A null
        /// provider gives three nulls for padding.
        /// </summary>
        ObjectRow providerRow(Provider834 p)
        {
            ObjectRow row = new ObjectRow();
            if (p == null) {
                for(int i=0;i<3; i++)
                    row.Add(null);
                return row;
            }
            
          row.Add( p.LineNumber);
          row.Add( p.Provider.Name.ToString());
            // Qualifier "XX" writes the bare code; any other qualifier writes the IdCode's own
            // string form.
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
        /// Six COB cells in header order, or six nulls when c is null, so padded rows keep their
        /// width.
        /// </summary>
        ObjectRow cobRow(COB c)
        {
            ObjectRow row = new ObjectRow();
            if (c == null) {
                for(int i=0;i<6;i++)
                    row.Add(null);
                return row;
            }

           row.Add( c.PayerResponsibilityCode);
            row.Add( c.PolicyNumber);
            row.Add( c.CobCode);
            row.Add( c.CobServiceTypeCode);
            row.Add( c.CobBeginDate);
            row.Add( c.CobEndDate);
            return row;
        }
        /// <summary>
        /// One row per disability, in list order; a row's index decides which coverage row it
        /// shares a line with in Enrollment.
        /// </summary>
        private List<ObjectRow> getDisabilitiesColumns(Member mem)
        {
            List<ObjectRow> allrows = new List<ObjectRow>();
            foreach (Disability d in mem.Disabilities)
            {
                allrows.Add(getDisabilityRow(d));
            }
            return allrows;

        }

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
        /// Returns the bare ID code when the qualifier is "34", otherwise the IdCode's string form.
        /// A null name or a null IdCode gives null, which becomes a null cell under the SSN header.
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
                    else {
                        ssnid = (name.IdCode.ToString());
                    }
                }


            }
            return ssnid;
        }
    }
}
