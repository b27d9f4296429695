/*
 * Flattens one 834 enrollment member into spreadsheet rows whose cells line up with the header
 * list returned by Columns. Enrollment builds the member's 22 fixed cells once, then pairs them
 * row by row with disability cells from getDisabilitiesColumns and coverage cells from
 * getHealthCoverageColumns. getHealthCoverageColumns in turn fans each coverage out over its
 * providers and COB entries. Every builder pads a missing piece with a fixed number of nulls, so
 * each output row has 48 cells in the same order as the headers.
 */
using System;
using System.Collections.Generic;

namespace Calvirix.Hipaa.App.Hipaa834.Customers
{
    /// <summary>
    /// The header order is the contract for every builder below: 22 member cells, then 5
    /// disability, 12 coverage, 3 provider and 6 COB cells.
    /// </summary>
    internal class C834Garvivik : Base834
    {
        // columns of the worksheet
        private List<string> columns = new List<string>(new string[] {"Last Name", "First", "SSN (or ID)", "Subscriber #",
                        "Sex", "DOB", "Address", "Subscriber Indicator", "Relationship", "Maintenance Type", "M Reason",
                        "Benefit Status", "Medicare Plan", "MC Eligibility", "COBRA Event", "Employment", "Student", "Handicap", "Policy No",
                        "Dept Agency ID", "Retirement", "Employment Begin",
                        // Disability Infomation
                        "Disability Type", "Medical Code Qualifier", "Medical Code", "Start Date", "End Date",
                        // Health Coverage 
                        "Maintenance Code", "Insurance Line Code", "Plan Description", "Coverage Level",
                        "Late Enrollment", "Benefit Begin", "End Date", "Co-Insurace", "Co-Payment", "Deductible", "Premium", "Spend Down",
                        // Provider within Health Coverage
                        "Line No", "Provider Name", "Provider NPI",
                        // COB within Health Coverage
                        "COB Resp code", "COB Policy #", "COB code", "COB Service Type", "COB Begin", "COB End"
        });

        /// <summary>
        /// Returns the field's list itself, so a caller that modifies it changes the headers seen
        /// by later calls on this instance.
        /// </summary>
        internal override List<string> Columns()
        {
            return columns;
        }

        /// <summary>
        /// Generates ObjectRow-s from object Member for enrollment information.
        /// More then one ObjectRow will be created if Member.Disabilities OR Member.HealthCoverages has more then one value
        /// </summary>
        /// <param name="mem"></param>
        /// <returns></returns>
        internal override List<Def.ObjectRow> Enrollment(Data.H834.Member mem, bool DuplicateRow)
        {
            // genericRow holds the member-level cells once, and every output row starts with them
            // via AddRow, so each disability or coverage line repeats the member's identity.
            Def.ObjectRow genericRow = new Def.ObjectRow();
            genericRow.Add(mem.Person.Name.Last);
            genericRow.Add(mem.Person.Name.First);
            genericRow.Add(mem.Person.Name.SSNorID());
            genericRow.Add(mem.SubscriberNumber);
            genericRow.Add(mem.Person.Gender);
            genericRow.Add(mem.Person.DOB);
            // Address is optional, but a null still adds one cell so every later cell keeps its
            // column position.
            if (mem.Person.Address != null)
            {
                genericRow.Add(mem.Person.Address.ToString());
            }
            else
            {
                genericRow.Add(null);
            }
            genericRow.Add(mem.SubscriberIndicator);
            genericRow.Add(mem.RelationshipCode);
            genericRow.Add(mem.MaintenanceTypeCode);
            genericRow.Add(mem.MaintenanceReasonCode);
            genericRow.Add(mem.BenefitStatusCode);
            genericRow.Add(mem.MedicarePlanCode);
            genericRow.Add(mem.MedicareEligibilityReasonCode);
            genericRow.Add(mem.COBRAEventCode);
            genericRow.Add(mem.EmploymentStatusCode);
            genericRow.Add(mem.StudentStatusCode);
            genericRow.Add(mem.HandicapIndicator);
            genericRow.Add(mem.PolicyNumber);
            genericRow.Add(mem.Department);
            genericRow.Add(mem.RetireDate);
            genericRow.Add(mem.EmployBeginDate);

            // get columns of disability and health coverages
            List<Def.ObjectRow> diss = getDisabilitiesColumns(mem);
            List<Def.ObjectRow> hcs = getHealthCoverageColumns(mem);
            // figure out how many rows to create
            int maxNbrRows = Math.Max(hcs.Count, diss.Count);

            List<Def.ObjectRow> retList = new List<Def.ObjectRow>();
            // Row j pairs the j-th disability with the j-th coverage line, and the shorter list is
            // padded with blanks. For example, 2 disabilities and one coverage with 3 providers
            // give hcs.Count 3 and diss.Count 2, so 3 rows, the third with 5 blank disability
            // cells. A member with neither disabilities nor coverages yields an empty list.
            for (int j = 0; j < maxNbrRows; j++)
            {
                Def.ObjectRow aRow = new Def.ObjectRow();
                aRow.AddRow(genericRow);
                Def.ObjectRow aDisability = j < diss.Count ? diss[j] : getDisabilityRow(null);
                aRow.AddRow(aDisability);
                // The padding is 21 nulls, the width of one coverage plus provider plus COB block.
                Def.ObjectRow aHealthCoverage = j < hcs.Count ? hcs[j] : healthcoverageEmptyRow();
                aRow.AddRow(aHealthCoverage);
                retList.Add(aRow);
            }
            return retList;
        }

        /// <summary>
        /// create all Columns of all health coverages of the member
        /// </summary>
        /// <param name="mem"></param>
        /// <returns></returns>
        private List<Def.ObjectRow> getHealthCoverageColumns(Data.H834.Member mem)
        {
            List<Def.ObjectRow> retList = new List<Def.ObjectRow>();
            // Each coverage yields max(providers, COBs) rows, and at least one. Its 12 coverage
            // cells repeat on each of those rows, while providers and COBs are paired by index.
            foreach (Data.H834.HealthCoverage hc in mem.HealthCoverages)
            {
                Def.ObjectRow aRow = healthcoverageRow(hc);
                List<Def.ObjectRow> providers = getHcProviders(hc);
                List<Def.ObjectRow> cobs = getHcCOBs(hc);
                int maxPCs = Math.Max(providers.Count, cobs.Count);
                // A coverage with no providers and no COBs still produces one row, with 9 blank
                // cells after its coverage cells.
                if( maxPCs == 0 )
                {
                    Def.ObjectRow aHcRow0 = new Def.ObjectRow();
                    aHcRow0.AddRow(aRow);
                    aHcRow0.AddRow(providerRow(null));
                    aHcRow0.AddRow(cobRow(null));
                    retList.Add(aHcRow0);
                    continue;
                }
                // For example, 1 provider and 2 COBs give two rows, and the second row carries 3
                // blank provider cells beside the second COB.
                for (int i = 0; i < maxPCs; i++)
                {
                    Def.ObjectRow aProvider = i < providers.Count ? providers[i] : providerRow(null);
                    Def.ObjectRow aCOB = i < cobs.Count ? cobs[i] : cobRow(null);
                    Def.ObjectRow aHcRow = new Def.ObjectRow();
                    aHcRow.AddRow(aRow);
                    aHcRow.AddRow(aProvider);
                    aHcRow.AddRow(aCOB);

                    retList.Add(aHcRow);
                }
            }
            return retList;
        }

        private Def.ObjectRow healthcoverageEmptyRow()
        {
            Def.ObjectRow row = new Def.ObjectRow();
            // 12+6+3 is the coverage, COB and provider widths added together, so it must change
            // whenever healthcoverageRow, cobRow or providerRow change width.
            for (int i = 0; i < 12+6+3; i++)
            {
                row.Add(null);
            }
            return row;
        }
        private Def.ObjectRow healthcoverageRow(Data.H834.HealthCoverage hc)
        {
            Def.ObjectRow aRow = new Def.ObjectRow();
            // A null coverage gives 12 nulls, the same count as the cells of the else branch.
            if (hc == null)
            {
                for (int i = 0; i < 12; i++)
                {
                    aRow.Add(null);
                }
            }
            else
            {
                aRow.Add(hc.MaintenanceCode);
                aRow.Add(hc.InsuranceLineCode);
                aRow.Add(hc.CoverageDescription);
                aRow.Add(hc.CoverageLevelCode);
                aRow.Add(hc.LateEnrollmentIndicator);
                aRow.Add(hc.BenefitBeginDate);
                aRow.Add(hc.BenefitEndDate);
                aRow.Add(hc.CoInsuranceAmt);
                aRow.Add(hc.CoPaymentAmt);
                aRow.Add(hc.DeductibleAmt);
                aRow.Add(hc.PremiumAmt);
                aRow.Add(hc.SpendDownAmt);
            }

            return aRow;
        }

        private List<Def.ObjectRow> getHcProviders(Data.H834.HealthCoverage hc)
        {
            List<Def.ObjectRow> retList = new List<Def.ObjectRow>();
            foreach (Data.H834.Provider834 p834 in hc.Providers)
            {
                retList.Add(providerRow(p834));
            }

            return retList;
        }
        private Def.ObjectRow providerRow(Data.H834.Provider834 p)
        {
            Def.ObjectRow aRow = new Def.ObjectRow();
            if (p == null)
            {
                for (int i = 0; i < 3; i++)
                {
                    aRow.Add(null);
                }
            }
            else
            {
                aRow.Add(p.LineNumber);
                aRow.Add(p.Provider.Name.ToString());
                // With the XX qualifier only the bare code goes into the Provider NPI column. Any
                // other qualifier writes the whole IdCode's string form instead.
                if (p.Provider.Name.IdCode.Qualifier == "XX")
                {
                    aRow.Add(p.Provider.Name.IdCode.Code);
                }
                else
                {
                    aRow.Add(p.Provider.Name.IdCode.ToString());
                }
            }

            return aRow;
        }

        private List<Def.ObjectRow> getHcCOBs(Data.H834.HealthCoverage hc)
        {
            List<Def.ObjectRow> retList = new List<Def.ObjectRow>();
            foreach (Data.H834.COB cob in hc.COBs)
            {
                retList.Add(cobRow(cob));
            }

            return retList;
        }
        private Def.ObjectRow cobRow(Data.H834.COB c)
        {
            Def.ObjectRow aRow = new Def.ObjectRow();
            // Six blanks, the width of a COB block, used when a coverage has fewer COBs than
            // providers.
            if (c == null)
            {
                for (int i = 0; i < 6; i++)
                {
                    aRow.Add(null);
                }
            }
            else
            {
                aRow.Add(c.PayerResponsibilityCode);
                aRow.Add(c.PolicyNumber);
                aRow.Add(c.CobCode);
                aRow.Add(c.CobServiceTypeCode);
                aRow.Add(c.CobBeginDate);
                aRow.Add(c.CobEndDate);
            }

            return aRow;
        }

        private List<Def.ObjectRow> getDisabilitiesColumns(Data.H834.Member mem)
        {
            List<Def.ObjectRow> retList = new List<Def.ObjectRow>();
            // The order of mem.Disabilities decides which output row each disability lands on.
            foreach (Data.H834.Disability d in mem.Disabilities)
            {
                retList.Add(getDisabilityRow(d));
            }
            return retList;
        }
        private Def.ObjectRow getDisabilityRow(Data.H834.Disability d)
        {
            Def.ObjectRow aRow = new Def.ObjectRow();
            // Five blanks, the width of the else branch. Enrollment uses this for rows beyond the
            // member's last disability.
            if (d == null)
            {
                for (int i = 0; i < 5; i++) {
                    aRow.Add(null);
                }
            }
            else
            {
                aRow.Add(d.TypeCode);
                aRow.Add(d.MedicalCodeQualifier);
                aRow.Add(d.MedicalCode);
                aRow.Add(d.StartDate);
                aRow.Add(d.EndDate);
            }
            return aRow;
        }
    }
}
