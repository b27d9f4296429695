/*
 * Turns parsed 837P claims into one OtTable whose 58 columns are fixed by ColumnDefs. Export walks
 * every transaction, billing provider, subscriber and patient. PatientRows writes 18 patient,
 * insured and billing-provider cells, Claim adds 28 cells per claim, and ServiceLines adds 12
 * cells per service line, with each level joined to the one below through AppendChildRows. All
 * rows from one patient share a Group number, and a claim that is not ClaimP or a line that is not
 * ServiceLineP throws and stops the whole export.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Calvirix.Hipaa.App.Def;
using Calvirix.Hipaa.Data.H837;

namespace Calvirix.Hipaa.App.HipaaExport.Hipaa837P.Customers
{
    // The actual 837P Export method
    // It uses different approach to construct the data structure because it is always the same structure, but with dynamic column counts.
    internal class Calvirix837P : H837PBase
    {
        internal override OtTable Export(List<C837> c837s, bool DuplicateRow)
        {
            // Columns come from the instance field ColumnDefs, and the cell order in PatientRows,
            // Claim and ServiceLines must match it. An empty input list returns the table with no
            // rows.
            OtTable t = new OtTable(ColumnDefs);

            // Groups are per patient and run across all transactions: two patients under one
            // subscriber and one under another get groups 0, 1 and 2.
            int nGroup = 0;
            foreach(C837 c837 in c837s)
            {
                foreach(BillingProvider bp in c837.BillingProviders)
                {
                    foreach(Subscriber sub in bp.Subscribers)
                    {
                        foreach(Patient pat in sub.Patients)
                        {
                            List<ObjectRow> pts = PatientRows(bp, sub, pat, DuplicateRow);
                            foreach (ObjectRow pt in pts)
                                pt.Group = nGroup;

                            t.Rows.AddRange(pts);
                            nGroup++;
                        }
                    }
                }
            };

            return t;
        }

        // Create a master row of a patient and append all its claim rows underneath.
        // The Order of columns is:
        //      Patient, Subscriber, Payer, Other Insured, Billing Provider,
        //      Claims, Service Lines
        // Optional columns like other Patient Insured are null if not used.
        List<ObjectRow> PatientRows(BillingProvider bp, Subscriber sub, Patient pat, bool DuplicateRow)
        {
            // Cells 1-5 are the patient, 6-13 the subscriber and payer, 14-16 the other insured
            // and 17-18 the billing provider, matching the first 18 ColumnDefs.
            ObjectRow row1 = new ObjectRow();
            row1.Add(pat.ToString("N"));
            row1.Add(pat.ToString("DOB"));
            row1.Add(pat.Person?.Gender);
            row1.Add(pat.ToString("A")); // Patient Address
            row1.Add(pat.RelationshipCode);

            row1.Add(sub.ToString("N"));
            row1.Add(sub.Person?.Name?.IdCode?.Code);
            row1.Add(sub.GroupPolicyNumber);
            row1.Add(sub.Person?.DOB);
            row1.Add(sub.Person?.Gender);
            row1.Add(sub.ToString("A")); // Subscriber Address
            row1.Add(sub.Payer?.ToString("N"));
            row1.Add(sub.Payer?.Name?.IdCode?.ToString());

            // The Other Insured, Other Policy and Other Plan columns are always written as null.
            row1.Add(null);
            row1.Add(null);
            row1.Add(null);

            row1.Cells.Add(bp.Provider?.ToString("N"));
            row1.Cells.Add(bp.Provider?.NPI);


            // Now create all claim rows.
            List<ObjectRow> claims = new List<ObjectRow>();
            // A patient with several claims gets each claim's rows in turn, and each claim's rows
            // are already followed by its service lines.
            foreach (Claim claim in pat.Claims)
                claims.AddRange(Claim(claim, DuplicateRow));

            return row1.AppendChildRows(claims, DuplicateRow);
        }

        // Each Claim row will append underneath all its Service Lines
        List<ObjectRow> Claim(Claim claim, bool DuplicateRow)
        {
            // Any claim that is not ClaimP throws, so no table is returned for the whole input.
            if (!(claim is ClaimP))
                throw new Exception("Claim loop 2300 is not ClaimP.");

            ObjectRow row1 = new ObjectRow();
            row1.Add(claim.PatientControlNo);
            row1.Add(claim.TotalCharge);
            row1.Add(claim.TypeOfBill);

            string rpName;
            string rpNPI;
            // The name and NPI come back through out parameters filled by
            // GetRenderingProviderInfo.
            claim.GetRenderingProviderInfo(out rpName, out rpNPI);
            row1.Add(rpName);
            row1.Add(rpNPI);

            // The eleven cells from Ill Onset to Autho Code are always null. Removing one would
            // shift every ICD and service-line value one column to the left.
            row1.Add(null); // onset date
            row1.Add(null); // onset code
            row1.Add(null); // not-workstart
            row1.Add(null); // not-workend
            row1.Add(null); // hospstart
            row1.Add(null); // hospnasend
            row1.Add(null); // lab date
            row1.Add(null); // lab charge
            row1.Add(null); // resub
            row1.Add(null); // original payer
            row1.Add(null); // Autho Code

            List<string> icds = getICDs(claim);
            // Fills ICD A through ICD L: with 3 codes, A-C get values and D-L stay null. With 15
            // codes, only the first 12 are written.
            for (int i=0; i<12; i++)
            {
                if (i < icds.Count)
                    row1.Add(icds[i]);
                else
                    row1.Add(null);
            }
            return row1.AppendChildRows(ServiceLines(claim.ServiceLines, DuplicateRow), true);
        }

        // Each Service Line becomes one row
        List<ObjectRow> ServiceLines(List<ServiceLine> sls, bool DuplicateRow)
        {
            List<ObjectRow> rows = new List<ObjectRow>();

            // If no service lines, put a null filler rows for 12 service line columns.
            if (sls == null || sls.Count == 0)
            {
                ObjectRow row1 = new ObjectRow();
                for (int i=0; i<12; i++)
                    row1.Add(null);
                rows.Add(row1);
                return rows;
            }

            foreach(ServiceLine sl in sls)
            {
                // FamilyPlan and RenderingProvider are read through this ServiceLineP view, and
                // any other line type throws.
                ServiceLineP slp = sl as ServiceLineP;
                if (slp == null)
                    throw new Exception("Service line loop 2400 is not ServiceLineP.");

                ObjectRow row = new ObjectRow();
                row.Add(sl.LineNumber);
                row.Add(sl.ServiceDate);
                row.Add(sl.ServiceEndDate);
                // Place of Service and Emergency Indicator are always null, which keeps the row at
                // 12 cells.
                row.Add(null);  // Place of Service
                row.Add(null);  // Emergency Indicator
                // The same ProcedureCode fills Proc Code with format "c" and Modifiers 1-4 with
                // format "m". A null code gives two null cells.
                row.Add(sl.ProcedureCode?.ToString("c"));
                row.Add(sl.ProcedureCode?.ToString("m"));
                row.Add(sl.Charged);
                row.Add(sl.Quantity);
                row.Add(slp.FamilyPlan);
                row.Add(slp.RenderingProvider?.NPI);
                row.Add(sl.Drug?.NDC);
                rows.Add(row);
            }

            return rows;
        }

        /// <summary>
        /// Takes at most one BK or ABK code, the first found, and puts it first so it lands in ICD
        /// A, then adds every BF or ABF code in order. With no BK or ABK code, the first BF or ABF
        /// code becomes ICD A. Codes with any other qualifier are ignored.
        /// </summary>
        List<string> getICDs(Claim claim)
        {
            List<string> icds = new List<string>();
            foreach (DiagCode dc in claim.DiagCodes)
            {
                if (dc.Qualifier== "BK" || dc.Qualifier == "ABK")
                {
                    icds.Add(dc.Code);
                    break;
                }
            }
            foreach (DiagCode dc in claim.DiagCodes)
            {
                if (dc.Qualifier == "BF" || dc.Qualifier == "ABF")
                {
                    icds.Add(dc.Code);
                }
            }

            return icds;
        }

        /// <summary>
        /// Holds 58 columns in three blocks: 18 patient-level (Patient to BP NPI), 28 claim-level
        /// (Control No to ICD L) and 12 service-line (Line # to Drug). The block sizes must equal
        /// the cell counts written by PatientRows, Claim and ServiceLines.
        /// </summary>
        List<ObjectColumn> ColumnDefs = new List<ObjectColumn>
        {
            new ObjectColumn{Name="Patient", ColumnType=ObjectType.Text},
            new ObjectColumn{Name="Dob", ColumnType=ObjectType.Date},
            new ObjectColumn{Name="Sex", ColumnType=ObjectType.Text},
            new ObjectColumn{Name="Address", ColumnType=ObjectType.Text},
            new ObjectColumn{Name="Relation", ColumnType=ObjectType.Text},
            new ObjectColumn{Name="Insured", ColumnType=ObjectType.Text},
            new ObjectColumn{Name="Insured ID", ColumnType=ObjectType.Text},
            new ObjectColumn{Name="Insured Policy", ColumnType=ObjectType.Text},
            new ObjectColumn{Name="Ins Dob", ColumnType=ObjectType.Date},
            new ObjectColumn{Name="Ins Sex", ColumnType=ObjectType.Text},
            new ObjectColumn{Name="Insured Address", ColumnType=ObjectType.Text},
            new ObjectColumn{Name="Payer", ColumnType=ObjectType.Text},
            new ObjectColumn{Name="Payer ID", ColumnType=ObjectType.Text},
            new ObjectColumn{Name="Other Insured", ColumnType=ObjectType.Text},
            new ObjectColumn{Name="Other Policy", ColumnType=ObjectType.Text},
            new ObjectColumn{Name="Other Plan", ColumnType=ObjectType.Text},
            new ObjectColumn{Name="Billing Provider", ColumnType=ObjectType.Text},
            new ObjectColumn{Name="BP NPI", ColumnType=ObjectType.Text},
            new ObjectColumn{Name="Control No", ColumnType=ObjectType.Text},
            new ObjectColumn{Name="Total Charge", ColumnType=ObjectType.Numeric},
            new ObjectColumn{Name="TOB", ColumnType=ObjectType.Text},
            new ObjectColumn{Name="Rendering Provider", ColumnType=ObjectType.Text},
            new ObjectColumn{Name="RP NPI", ColumnType=ObjectType.Text},
            new ObjectColumn{Name="Ill Onset", ColumnType=ObjectType.Date},
            new ObjectColumn{Name="Ill Qual", ColumnType=ObjectType.Text},
            new ObjectColumn{Name="Not Work Start", ColumnType=ObjectType.Date},
            new ObjectColumn{Name="Not Work End", ColumnType=ObjectType.Date},
            new ObjectColumn{Name="Hospital Start", ColumnType=ObjectType.Date},
            new ObjectColumn{Name="Hospital End", ColumnType=ObjectType.Date},
            new ObjectColumn{Name="Lab", ColumnType=ObjectType.Date},
            new ObjectColumn{Name="Lab Charge", ColumnType=ObjectType.Numeric},
            new ObjectColumn{Name="Resub", ColumnType=ObjectType.Text},
            new ObjectColumn{Name="Original Payer No", ColumnType=ObjectType.Text},
            new ObjectColumn{Name="Autho Code", ColumnType=ObjectType.Text},
            new ObjectColumn{Name="ICD A", ColumnType=ObjectType.Text},
            new ObjectColumn{Name="ICD B", ColumnType=ObjectType.Text},
            new ObjectColumn{Name="ICD C", ColumnType=ObjectType.Text},
            new ObjectColumn{Name="ICD D", ColumnType=ObjectType.Text},
            new ObjectColumn{Name="ICD E", ColumnType=ObjectType.Text},
            new ObjectColumn{Name="ICD F", ColumnType=ObjectType.Text},
            new ObjectColumn{Name="ICD G", ColumnType=ObjectType.Text},
            new ObjectColumn{Name="ICD H", ColumnType=ObjectType.Text},
            new ObjectColumn{Name="ICD I", ColumnType=ObjectType.Text},
            new ObjectColumn{Name="ICD J", ColumnType=ObjectType.Text},
            new ObjectColumn{Name="ICD K", ColumnType=ObjectType.Text},
            new ObjectColumn{Name="ICD L", ColumnType=ObjectType.Text},
            new ObjectColumn{Name="Line #", ColumnType=ObjectType.Integer},
            new ObjectColumn{Name="Service Start", ColumnType=ObjectType.Date},
            new ObjectColumn{Name="Service End", ColumnType=ObjectType.Date},
            new ObjectColumn{Name="POS", ColumnType=ObjectType.Text},
            new ObjectColumn{Name="EMG", ColumnType=ObjectType.Text},
            new ObjectColumn{Name="Proc Code", ColumnType=ObjectType.Text},
            new ObjectColumn{Name="Modifiers 1-4", ColumnType=ObjectType.Text},
            new ObjectColumn{Name="Charged", ColumnType=ObjectType.Numeric},
            new ObjectColumn{Name="Quantity", ColumnType=ObjectType.Double},
            new ObjectColumn{Name="Family", ColumnType=ObjectType.Text},
            new ObjectColumn{Name="Line RP NPI", ColumnType=ObjectType.Text},
            new ObjectColumn{Name="Drug", ColumnType=ObjectType.Text}
        };
    }
}
