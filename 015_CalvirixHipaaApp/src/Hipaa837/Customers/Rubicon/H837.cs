/*
 * Flattens one parsed 837 transaction into export rows whose cells line up with the header list
 * that Columns builds. Export starts a transaction row and descends through BP, Subscriber,
 * Patient, Claim, ServiceLines and LineAdjudicationsByOtherPayers. Each level builds one row of
 * its own cells, gathers its children's rows and joins them through AppendChildRows. The same
 * MaxCount must reach Columns and Export: MaxICD fixes how many diagnosis cells every claim
 * writes, and HasAdjudicationByOtherPayer with MaxAdjudicationAdjustment decides whether
 * adjudication cells exist and how many Reason/Amount pairs they hold. Adding or moving a cell
 * means moving its header too.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Calvirix.Hipaa.App.Def;
using Calvirix.Hipaa.Data.H837;
using Calvirix.Hipaa.Data;
using Calvirix.Edi.Bin;

namespace Calvirix.Hipaa.App.Hipaa837.Customers.Rubicon
{
    /// <summary>
    /// CMS 1500, 837P
    /// </summary>
    class H837 : H837Base
    {
        /// <summary>
        /// Fixed headers in the order that Export, BP, Subscriber, Patient and Claim add their
        /// cells: 2 + 2 + 5 + 5 + 7 gives 21. Address appears twice, first for the subscriber and
        /// then for the patient, so only position tells the two apart.
        /// </summary>
        private List<string> _ClaimColumns = new List<String>
        {
            "Submitter",
            "Receiver",

            "Billing Provider",
            "NPI",

            "Subscriber",
            "Address",
            "Subscriber ID",
            "Payer",
            "Payer ID",

            "Patient",
            "Sex",
            "DoB",
            "Address",
            "Relationship",

            "Claim No",
            "Total Charge",
            "Type of Bill",
            "Stmt Date Begin",
            "Stmt Date End",
            "Rendering Provider",
            "Rendering NPI"
        };

        /// <summary>
        /// List of service line columns
        /// </summary>
        private List<String> _ServiceLineColumns = new List<String>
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
        /// Columns for claim adjudication by other payer (within service lines, if any)
        /// </summary>
        private List<String> _AdjudicationByOther = new List<string>
        {
            "Adjudication other payer ID",
            "Amount Paid",
            "Proc Code (M1-M4)",
            "Paid Unit",
            "Patient Liability"
        };


        /// <summary>
        /// Builds the header row: the fixed claim headers, then MaxICD diagnosis headers, then the
        /// service line headers, then, only when HasAdjudicationByOtherPayer is set, the
        /// adjudication headers plus one Reason/Amount pair per adjustment. With MaxICD 3,
        /// adjudications present and MaxAdjudicationAdjustment 2, this gives 21 + 3 + 8 + 5 + 4 =
        /// 41 names.
        /// </summary>
        internal override List<string> Columns(MaxCount maxCounts)
        {
            // fixed columns
            List<String> columns = new List<string>();
            columns.AddRange(_ClaimColumns);

            // dynamic columns
            for (int i = 1; i <= maxCounts.MaxICD; i++)
            {
                // Headers count from 1 while Claim indexes DiagCodes from 0, and both loops run
                // MaxICD times, so "ICD (HI) 1" sits above DiagCodes[0].
                columns.Add("ICD (HI) " + i.ToString());
            }
            columns.AddRange(_ServiceLineColumns);

            // Must test the same flag as ServiceLines; otherwise rows would carry adjudication
            // cells without headers, or headers would have no cells.
            if (maxCounts.HasAdjudicationByOtherPayer)
            {
                columns.AddRange(_AdjudicationByOther);
                for (int i = 1; i <= maxCounts.MaxAdjudicationAdjustment; i++)
                {
                    columns.Add("Reason " + i.ToString());
                    columns.Add("Amount " + i.ToString());
                }
            }

            return columns;
        }

        /// <summary>
        /// Root of the descent. The transaction row holds only the submitter and receiver names,
        /// and the rows of every billing provider, built depth first, are appended under it using
        /// the caller's DuplicateRow setting.
        /// </summary>
        internal override List<ObjectRow> Export(C837 c837, MaxCount maxCounts, bool DuplicateRow)
        {
            ObjectRow transaction = new ObjectRow();
            transaction.Cells.Add(c837.Submitter.ToString("N"));
            transaction.Cells.Add(c837.Receiver.ToString("N"));

            List<ObjectRow> bpRows = new List<ObjectRow>();
            foreach (BillingProvider bp in c837.BillingProviders)
            {
                bpRows.AddRange(BP(bp, maxCounts, DuplicateRow));
            }

            return transaction.AppendChildRows(bpRows, DuplicateRow);
        }

        #region Internal
        /// <summary>
        /// Builds the billing provider row from the provider name and NPI, then gathers the rows of
        /// each subscriber under it.
        /// </summary>
        private List<ObjectRow> BP(BillingProvider bp, MaxCount maxCounts, bool DuplicateRow)
        {
            //  each subordinate, lower level ObjectRow represents 1 subscriber
            //  you should make it a member of this class if it is required for multiple rows
            ObjectRow row = new ObjectRow();
            row.Cells.Add(bp.Provider.ToString("N"));
            row.Cells.Add(bp.Provider?.NPI);

            List<ObjectRow> subscriberRows = new List<ObjectRow>();
            foreach (Subscriber sub in bp.Subscribers)
            {
                subscriberRows.AddRange(Subscriber(sub,maxCounts, DuplicateRow));
            }

            return row.AppendChildRows(subscriberRows, DuplicateRow);
        }

        private List<ObjectRow> Subscriber(Subscriber sub, MaxCount maxCounts, bool DuplicateRow)
        {
            ObjectRow row = new ObjectRow();
            row.Add(sub.Person.Name.ToString());
            row.Add(sub.Person.Address.ToString());
            // The subscriber ID cell takes only the Code of the name's IdCode, while the payer ID
            // cell below uses the whole IdCode's ToString text.
            row.Add(sub.Person.Name.IdCode.Code);

            // A missing payer still adds two null cells, so the Payer and Payer ID columns keep
            // their places for the patient cells that follow.
            if (sub.Payer == null) 
            {
                row.Add(null); row.Add(null); 
            }
            else  
            {
                row.Add(sub.Payer.Name.ToString());
                row.Add(sub.Payer.Name.IdCode.ToString()); 
            }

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
            row.Add(pat.Person.Name.ToString());
            row.Add(pat.Person.Gender);
            // A missing birth date gives an empty string rather than null. A present one prints as
            // month/day/four-digit year, for example 03/07/1985.
            string DOB = (!pat.Person.DOB.HasValue) ? "" : pat.Person.DOB.Value.ToString("MM/dd/yyyy");
            row.Add(DOB);
            row.Add(pat.Person.Address.ToString());
            row.Add(pat.RelationshipCode);

            List<ObjectRow> claimsRows = new List<ObjectRow>();
            foreach (Claim claim in pat.Claims)
            {
                claimsRows.AddRange(Claim(claim, maxCounts, DuplicateRow));
            }

            return row.AppendChildRows(claimsRows, DuplicateRow);
        }

        private List<ObjectRow> Claim(Claim claim, MaxCount maxCounts, bool DuplicateRow)
        {
            ObjectRow row = new ObjectRow();
            row.Add(claim.PatientControlNo);
            row.Add(claim.TotalCharge);
            row.Add(claim.TypeOfBill);
            // Only ClaimI claims carry statement dates. Any other claim gets two nulls, so the
            // rendering provider cells stay under their own headers.
            if (claim is ClaimI)
            {
                ClaimI cI = claim as ClaimI;
                row.Add(cI.StatementBeginDate);
                row.Add(cI.StatementEndDate);
            } 
            else
            {
                row.Add(null);
                row.Add(null);
            }

            string RPName; string RPNPI;
            // Both out values fill the last two fixed claim cells, Rendering Provider and
            // Rendering NPI.
            claim.GetRenderingProviderInfo(out RPName, out RPNPI);
            row.Add(RPName);
            row.Add(RPNPI);

            // cell values diag codes

            for (int i = 0; i < maxCounts.MaxICD; i++)
            {
                // Pads to exactly MaxICD cells. With MaxICD 4 and two codes, the row gets code 1,
                // code 2, null, null. Codes past MaxICD are not written.
                if (i < claim.DiagCodes.Count)
                {
                    row.Add(claim.DiagCodes[i].ToString());
                }
                else
                {
                    row.Add(null);
                }
            }

            // Service line rows are appended with true, not the caller's DuplicateRow, so this
            // level does not follow that setting.
            return row.AppendChildRows(ServiceLines(claim.ServiceLines, maxCounts, DuplicateRow), true);
        }

        /// <summary>
        /// if sls is null, it's a TL3 claims transaction, which has no service line structure
        /// </summary>
        /// <param name="sls"></param>
        /// <param name="maxCounts"></param>
        /// <param name="DuplicateRow"></param>
        /// <returns></returns>
        private List<ObjectRow> ServiceLines(List<ServiceLine> sls, MaxCount maxCounts, bool DuplicateRow)
        {
            List<ObjectRow> rows = new List<ObjectRow>();

            // A null list yields an empty result, so the claim row gets no service line children.
            if (sls != null)  // if not TL3
            {
                foreach (ServiceLine sl in sls)
                {
                    ObjectRow slrow = new ObjectRow();
                    slrow.Add(sl.LineNumber);
                    ProcedureCode p = sl.ProcedureCode;
                    // Qualifier and code are joined by a colon; for example, qualifier HC and code
                    // 99213 give HC:99213.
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

                    // Mirrors the flag test in Columns. When the flag is off, the line row stands
                    // alone and no adjudication cells are written.
                    if (maxCounts.HasAdjudicationByOtherPayer)
                    {
                        List<ObjectRow> adjrows = LineAdjudicationsByOtherPayers(sl.LineAdjudications, maxCounts);
                        rows.AddRange(slrow.AppendChildRows(adjrows, DuplicateRow));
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
        /// Builds one row per other-payer adjudication of a service line: five fixed cells, then
        /// exactly MaxAdjudicationAdjustment Reason/Amount pairs. An empty list gives no rows.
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

                    // Each adjustment fills a Reason cell, written as GroupCode:ReasonCode, and an
                    // Amount cell. With MaxAdjudicationAdjustment 3 and one adjustment, the row
                    // ends with G:R, amount, null, null, null, null.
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

        #endregion

    }
}
