/*
 * Flattens one parsed 837 transaction into export rows whose cells follow the header list from
 * Columns. Export adds a one-letter product indicator, submitter and receiver, then descends
 * through BP, Subscriber, Patient, Claim, ServiceLines and LineAdjudicationsByOtherPayers, each
 * level joining its own row to its children's rows through AppendChildRows. Subscriber-level cells
 * include the other insurance plan, which OtherInsPlan reads from the subscriber's single patient
 * and single claim, so the export fails for any other shape. Patient rows receive an increasing
 * group number from _Group. The same MaxCount must reach Columns and Export so that diagnosis and
 * adjudication cell counts match their headers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Calvirix.Hipaa.App.Def;
using Calvirix.Hipaa.Data.H837;
using Calvirix.Hipaa.Data;
using Calvirix.Edi.Bin;

namespace Calvirix.Hipaa.App.Hipaa837.Customers.Wellness
{
    /// <summary>
    /// Differs from other exporters by a leading PI cell, extra subscriber and claim cells,
    /// null-conditional reads for subscriber and payer, and a group number per patient.
    /// </summary>
    class H837 : H837Base
    {
        public H837() { }

        #region Columns
        /// <summary>
        /// List of Claim (not including service line) columns
        /// </summary>
        protected List<String> _ClaimColumns = new List<String>
        {
            "PI",
            "Submitter",
            "Receiver",

            "Billing Provider",
            "NPI",

            "Subscriber",
            "Subscriber Address",
            "Subscriber ID",
            "Payer",
            "Payer ID",
            "Insurance Plan",
            "Other Insurance Plan",
            "Filing Code",

            "Patient",
            "Sex",
            "DoB",
            "Patient Address",
            "Relationship",

            "Control No",
            "Total Charge",
            "Facility",
            "Freq",
            "Pri Autho",
            "Rendering Provider",
            "Rendering NPI"
        };

        /// <summary>
        /// List of service line columns
        /// </summary>
        protected static List<String> _ServiceLineColumns = new List<String>
        {
            "Line #",
            "Proc Code",
            "Modifiers 1-4",
            "NUBC",
            "Quantity",
            "Charged",
            "Service Date",
            "Drug"
        };

        /// <summary>
        /// Get all columns
        /// </summary>
        internal override List<string> Columns(MaxCount maxCounts)
        {
            // fixed columns
            List<String> columns = new List<string>();
            // The fixed part has 25 headers: PI, submitter and receiver (3), billing provider (2),
            // subscriber (8), patient (5) and claim (7). This matches the order of cells added
            // from Export down to Claim.
            columns.AddRange(_ClaimColumns);

            // dynamic columns
            for (int i = 1; i <= maxCounts.MaxICD; i++)
            {
                // Numbering from 1 here lines up with DiagCodes[0] onward in Claim, since both
                // loops run MaxICD times.
                columns.Add("ICD (HI) " + i.ToString());
            }
            columns.AddRange(_ServiceLineColumns);

            // Must match the flag test in ServiceLines, or adjudication cells and headers fall out
            // of step.
            if (maxCounts.HasAdjudicationByOtherPayer)
            {
                // _AdjudicationByOther is declared below this method, but as a static field it is
                // set before any instance exists, so it is filled here.
                columns.AddRange(_AdjudicationByOther);
                // Each adjustment slot adds two headers. For example, MaxAdjudicationAdjustment 2
                // gives Reason 1, Amount 1, Reason 2, Amount 2.
                for (int i = 1; i <= maxCounts.MaxAdjudicationAdjustment; i++)
                {
                    columns.Add("Reason " + i.ToString());
                    columns.Add("Amount " + i.ToString());
                }
            }

            return columns;
        }

        /// <summary>
        /// Columns for claim adjudication by other payer (within service lines, if any)
        /// </summary>
        protected static List<String> _AdjudicationByOther = new List<string>
        {
            "Adjudication other payer ID",
            "Amount Paid",
            "Proc Code (M1-M4)",
            "Paid Unit",
            "Patient Liability"
        };
        #endregion

        /// <summary>
        /// Export a single transaction or claim record
        /// </summary>
        internal override List<ObjectRow> Export(C837 c837, MaxCount maxCounts, bool DuplicateRow)
        {
            //  INV file structure
            //  [PI] [Submit][Receive][BP.ID][SubID] [Sub] [PayerID] [Patient] [Pat Addr] [Claim#] [ICD1] ... [ICD 12] 
            //                                       [Tot Chg] [Freq] [Pri Autho]
            //          [LCode][MOD1]  [Chg][Quantity] [S Date]                            [Rendering NPI]
            //  
            ObjectRow transaction = new ObjectRow();
            // PI comes first to match the PI header at the start of _ClaimColumns.
            transaction.Cells.Add(PI(c837));
            transaction.Cells.Add(c837.Submitter.ToString("N"));
            transaction.Cells.Add(c837.Receiver.ToString("N"));

            List<ObjectRow> bpRows = new List<ObjectRow>();
            foreach (BillingProvider bp in c837.BillingProviders) 
            {
                bpRows.AddRange(BP(bp, maxCounts, DuplicateRow));
            }

            // Billing provider rows, built depth first, are appended under the transaction row
            // using the caller's DuplicateRow.
            return transaction.AppendChildRows(bpRows,DuplicateRow);
        }

        #region Internal
        private List<ObjectRow> BP(BillingProvider bp, MaxCount maxCounts, bool DuplicateRow)
        {
            //  each subordinate, lower level ObjectRow represents 1 subscriber
            //  you should make it a member of this class if it is required for multiple rows
            ObjectRow row = new ObjectRow();
            // Provider name and NPI fill the Billing Provider and NPI columns.
            row.Cells.Add(bp.Provider.ToString("N"));
            row.Cells.Add(bp.Provider?.NPI);

            List<ObjectRow> subscriberRows = new List<ObjectRow>();
            foreach(Subscriber sub in bp.Subscribers)
            {
                subscriberRows.AddRange(Subscriber(sub, maxCounts, DuplicateRow));
            }

            return row.AppendChildRows(subscriberRows, DuplicateRow);
        }

        private List<ObjectRow> Subscriber(Subscriber sub, MaxCount maxCounts, bool DuplicateRow)
        {
            //  each subordinate, lower level ObjectRow represents 1 patient (or dependent)
            //  you should make it a member of this class if it is required for multiple rows
            ObjectRow row = new ObjectRow();
            // The null-conditional chains below give a null cell instead of an exception when
            // Person, Payer, Name or IdCode is missing, which keeps all eight subscriber cells in
            // place.
            row.Add(sub.ToString("N"));   
            row.Add(sub.ToString("A")); 
            row.Add(sub.Person?.Name?.IdCode?.Code);
            row.Add(sub.Payer?.ToString("N"));
            row.Add(sub.Payer?.Name?.IdCode?.ToString());
            row.Add(sub.GroupPolicyName);
            // OtherInsPlan throws unless this subscriber has exactly one patient with exactly one
            // claim, which stops the whole export at this subscriber.
            row.Add(OtherInsPlan(sub));
            row.Add(sub.ClaimFilingCode);

            List<ObjectRow> PatRows = new List<ObjectRow>();
            foreach (Patient pat in sub.Patients)
            {
                PatRows.AddRange(Patient(pat, maxCounts, DuplicateRow));
            }

            return row.AppendChildRows(PatRows, DuplicateRow);
        }

        private List<ObjectRow> Patient(Patient pat, MaxCount maxCounts, bool DuplicateRow)
        {
            //  each subordinate, lower level ObjectRow represents 1 claim
            //  you should make it a member of this class if it is required for multiple rows
            ObjectRow row = new ObjectRow();
            // Name, birth date and address come from Patient's own format strings, so their text
            // form is decided there.
            row.Add(pat.ToString("N"));
            row.Add(pat.Person?.Gender);
            row.Add(pat.ToString("DOB"));
            row.Add(pat.ToString("A"));
            row.Add(pat.RelationshipCode);

            List<ObjectRow> claimsRows = new List<ObjectRow>();
            foreach (Claim claim in pat.Claims)
            {
                claimsRows.AddRange(Claim(claim, maxCounts, DuplicateRow));
            }

            // _Group++ passes the current value and then raises it by one, so each later patient
            // gets a number one higher than the patient before.
            return row.AppendChildRows(claimsRows,_Group++, DuplicateRow);
        }

        private List<ObjectRow> Claim(Claim claim, MaxCount maxCounts, bool DuplicateRow)
        {
            ObjectRow row = new ObjectRow ();
            row.Add(claim.PatientControlNo);
            row.Add(claim.TotalCharge);
            // Facility code, claim frequency and prior authorization number take the place of the
            // type-of-bill and statement date cells of the other exporter.
            row.Add(claim.FacilityCode);
            row.Add(claim.ClaimFrequency);
            row.Add(claim.PriorAuthoNo);

            string RPName; string RPNPI;
            claim.GetRenderingProviderInfo(out RPName,out RPNPI);
            row.Add(RPName);
            row.Add(RPNPI);

            // cell values diag codes

            for (int i = 0; i < maxCounts.MaxICD; i++)
            {
                // Pads to MaxICD cells. With MaxICD 3 and one code, the row gets code, null, null.
                // Codes past MaxICD are not written.
                if (i < claim.DiagCodes.Count)
                {
                    row.Add(claim.DiagCodes[i].ToString());
                }
                else
                {
                    row.Add(null);
                }
            }

            // Service line rows are always appended with true, whatever DuplicateRow the caller
            // passed.
            return row.AppendChildRows(ServiceLines(claim.ServiceLines,maxCounts, DuplicateRow),true);
        }

        /// <summary>
        /// if sls is null, it's a TL3 claims transaction, which has no service line structure
        /// </summary>
        /// <param name="sls"></param>
        /// <param name="maxCounts"></param>
        /// <param name="DuplicateRow"></param>
        /// <returns></returns>
        private List<ObjectRow> ServiceLines(List<ServiceLine> sls, MaxCount maxCounts, bool DuplicateRow )
        {
            List<ObjectRow> rows = new List<ObjectRow>();

            // A null list returns no rows, so the claim row has no service line children.
            if (sls != null)  // if not TL3
            {
                foreach (ServiceLine sl in sls)
                {
                    ObjectRow slrow = new ObjectRow();
                    slrow.Add(sl.LineNumber);
                    ProcedureCode p = sl.ProcedureCode;
                    // Joins qualifier and code with a colon, for example HC and 99213 give
                    // HC:99213.
                    slrow.Add(p.Qualifier + ":" + p.Code);
                    slrow.Add(p.Modifiers2String());
                    slrow.Add(sl.NUBC);
                    slrow.Add(sl.Quantity);
                    slrow.Add(sl.Charged);
                    if (sl.ServiceDate.HasValue)
                        slrow.Add(sl.ServiceDate.Value.ToString("MM/dd/yyyy"));
                    else
                        slrow.Add(null); 
                    if (sl.Drug != null)
                    {
                        slrow.Add(sl.Drug.NDC);
                    }
                    else
                    {
                        slrow.Add(null);
                    }   

                    // When the flag is off, the line row is added alone, matching the absence of
                    // adjudication headers.
                    if (maxCounts.HasAdjudicationByOtherPayer)
                    {
                        List<ObjectRow> adjrows = LineAdjudicationsByOtherPayers(sl.LineAdjudications, maxCounts);
                        rows.AddRange(slrow.AppendChildRows(adjrows,DuplicateRow));
                    }
                    else
                    {
                        rows.Add(slrow);
                    }
                }
            }
            
            return rows;
        }

        /// <summary>
        /// One row per other-payer adjudication: five fixed cells, then exactly
        /// MaxAdjudicationAdjustment Reason/Amount pairs. An empty list yields no rows.
        /// </summary>
        private List<ObjectRow> LineAdjudicationsByOtherPayers(List<LineAdjudication> las, MaxCount maxCounts)
        {
            List<ObjectRow> rows = new List<ObjectRow>();

            if (las.Count > 0)
            {
                foreach (LineAdjudication la in las)
                {
                    ObjectRow alrow = new ObjectRow();
                    alrow.Add(la.OtherPayerID);
                    alrow.Add(la.PaidAmount);
                    alrow.Add(la.ProcedureCode.ToString());
                    alrow.Add(la.Quantity);
                    alrow.Add(la.RemainingPatientAmount);

                    // Missing adjustments are padded with two nulls each. With
                    // MaxAdjudicationAdjustment 2 and one adjustment, the row ends with G:R,
                    // amount, null, null, where G:R is GroupCode:ReasonCode.
                    int ac = la.LineAdjustments.Count;
                    for (int i = 0; i < maxCounts.MaxAdjudicationAdjustment; i++)
                    {
                        if (i < ac)
                        {
                            alrow.Add(la.LineAdjustments[i].GroupCode + ":" + la.LineAdjustments[i].ReasonCode);
                            alrow.Add(la.LineAdjustments[i].Amount);
                        }
                        else
                        {
                            alrow.Add(null);
                            alrow.Add(null);
                        }
                    }
                    rows.Add(alrow);
                }
            }
            return rows;
        }

        /// <summary>
        /// Derives the PI cell from the Hipaa_Std of the GS group that holds this transaction's ST.
        /// </summary>
        private String PI(C837 c837)
        {
            CGS gs = c837.ST.GS;
            // 837P and 837I map to a letter. Any other gives "?".
            if (gs.Hipaa_Std == HIPAA_STD.X4010_837P || gs.Hipaa_Std == HIPAA_STD.X5010_837P)
                return "P";
            else if (gs.Hipaa_Std == HIPAA_STD.X4010_837I || gs.Hipaa_Std == HIPAA_STD.X5010_837I)
                return "I";
            else
                return "?";
        }

        
            // translates from HF subscriber/dependent model to DF subscriber only model.
            // dependents go here
            private String OtherInsPlan(Subscriber sub)
            {
            // With no other subscribers on the claim, the result stays null and the Other
            // Insurance Plan cell is empty.
            string plan = null;

            // The tests check for a count other than one, so zero patients or zero claims throw as
            // well as two or more.
            if (sub.Patients.Count != 1) throw new Exception("Subscriber has more than one patient");
            Patient pat = sub.Patients[0];
            if (pat.Claims.Count != 1) throw new Exception("Patient has more than one claim");
            Claim claim = pat.Claims[0];
            // Only the first OtherSubscribers entry is used. Any later ones have no column.
            if (claim.OtherSubscribers.Count > 0)
            {
                plan = claim.OtherSubscribers[0].InsuredGroupName;
            }
            return plan;
        }


        #endregion
    }
}
