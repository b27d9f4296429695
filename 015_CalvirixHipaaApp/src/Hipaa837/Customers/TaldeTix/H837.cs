/*
 * Flattens a parsed 837 document into spreadsheet-style rows and builds the matching header list.
 * Columns builds the headers from fixed lists plus repeated ICD and adjustment groups sized by a
 * MaxCount. Export walks the document level by level: submitter, billing provider, subscriber,
 * patient, claim, service line, then other-payer line adjudication. Each level builds an ObjectRow
 * of its own cells and hands its child rows to AppendChildRows. Cells are positional, so each
 * level must add exactly as many cells as its headers, in the same order, with nulls in place of
 * absent data. The same MaxCount must reach Columns and Export so the repeated groups line up.
 */
using Calvirix.Hipaa.App.Def;
using Calvirix.Hipaa.Data.H837;
using Calvirix.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Calvirix.Hipaa.App.Hipaa837.Customers.TaldeTix
{
    class H837 : H837Base
    {
        /// <summary>
        /// Header text for the per-claim cells, in the order Export, BP, Subscriber, Patient and
        /// Claim add them. Those levels add 2, 2, 5, 5 and 6 cells, which makes these 20 entries.
        /// "Address" appears twice: once for the subscriber and once for the patient.
        /// </summary>
        protected List<string> _ClaimColumns = new List<string>()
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
            "Control No",
            "Total Charge",
            "Patient Resp",
            "Type of Bill",
            "Rendering Provider", 
            "Rendering NPI",
        };

        /// <summary>
        /// Headers for the eight cells that ServiceLines adds to each service line row, in the same
        /// order.
        /// </summary>
        protected static List<string> _ServiceLineColumns = new List<string>()
        {
            "Line #",
            "Proc Code",
            "Modifiers 1-4",
            "NUBC",
            "Quantity",
            "Charged",
            "Service Date",
            "Drug",
        };

        /// <summary>
        /// Headers for the first five cells of an other-payer line adjudication row; the numbered
        /// reason and amount pairs that follow are added in Columns.
        /// </summary>
        protected static List<string> _AdjudicationByOther = new List<string>()
        {
            "Adjudication other payer ID",
            "Amount Paid",
            "Proc Code (M1-M4)",
            "Paid Unit",
            "Patient Liability",
        };

        internal override List<string> Columns(MaxCount maxCounts)
        {
            List<string> cols = new List<string>();
            cols.AddRange(this._ClaimColumns);
            // One header per diagnosis slot, numbered from 1; for example, MaxICD 3 gives "ICD
            // (HI) 1" through "ICD (HI) 3", and Claim fills the same number of cells.
            for (int i = 1; i <= maxCounts.MaxICD; i++)
                cols.Add("ICD (HI) " + i.ToString());
            cols.AddRange(_ServiceLineColumns);
            // Adjudication headers are added only when this flag is set, matching ServiceLines,
            // which builds adjudication child rows only in that case.
            if (maxCounts.HasAdjudicationByOtherPayer)
            {
                cols.AddRange(_AdjudicationByOther);
                // Each adjustment slot takes two headers, so MaxAdjudicationAdjustment 2 adds
                // Reason 1, Amount 1, Reason 2, Amount 2.
                for (int i = 1; i <= maxCounts.MaxAdjudicationAdjustment; i++)
                {
                    cols.Add("Reason " + i.ToString());
                    cols.Add("Amount " + i.ToString());
                }
            }
            return cols;
        }

        /// <summary>
        /// Starts the top row with the submitter and receiver names, then gathers the rows of every
        /// billing provider in document order beneath it.
        /// </summary>
        internal override List<ObjectRow> Export(C837 c837, MaxCount maxCounts, bool DuplicateRow)
        {
            ObjectRow claimRow = new ObjectRow();
            claimRow.Cells.Add(c837.Submitter.ToString("N"));
            claimRow.Cells.Add(c837.Receiver.ToString("N"));

            List<ObjectRow> allBPRows = new List<ObjectRow>();
            foreach (var bp in c837.BillingProviders)
                allBPRows.AddRange(BP(bp, maxCounts, DuplicateRow));
            return claimRow.AppendChildRows(allBPRows, DuplicateRow);
        }

        /// <summary>
        /// Adds the billing provider's name and NPI, then the rows built for each of its
        /// subscribers.
        /// </summary>
        private List<ObjectRow> BP(BillingProvider bp, MaxCount maxCounts, bool DuplicateRow)
        {
            ObjectRow dataRow = new ObjectRow();
            dataRow.Cells.Add(bp.Provider.ToString("N"));
            dataRow.Cells.Add(bp.Provider?.NPI);

            List<ObjectRow> allSubscriber = new List<ObjectRow>();
            foreach (var sub in bp.Subscribers)
                allSubscriber.AddRange(Subscriber(sub, maxCounts, DuplicateRow));
            return dataRow.AppendChildRows(allSubscriber, DuplicateRow);
        }

        private List<ObjectRow> Subscriber(Subscriber sub, MaxCount maxCounts, bool DuplicateRow)
        {
            ObjectRow dataRow = new ObjectRow();
            dataRow.Add(sub.ToString("N"));
            dataRow.Add(sub.ToString("A"));
            dataRow.Add(sub.Person?.Name?.IdCode?.Code);
            // With no payer, two nulls hold the Payer and Payer ID positions so the patient cells
            // after them do not shift left.
            if (sub.Payer == null)
            {
                dataRow.Add(null);
                dataRow.Add(null);
            }
            else
            {
                dataRow.Add(sub.Payer.ToString("N"));
                dataRow.Add(sub.Payer.Name?.IdCode?.ToString());
            }

            List<ObjectRow> allPatients = new List<ObjectRow>();
            foreach (var pat in sub.Patients)
                allPatients.AddRange(Patient(pat, maxCounts, DuplicateRow));
            return dataRow.AppendChildRows(allPatients, DuplicateRow);
        }

        /// <summary>
        /// Adds five patient cells (name, gender, date of birth, address, relationship code) before
        /// the rows of the patient's claims.
        /// </summary>
        private List<ObjectRow> Patient(Patient pat, MaxCount maxCounts, bool DuplicateRow)
        {
            ObjectRow dataRow = new ObjectRow();
            dataRow.Add(pat.ToString("N"));
            dataRow.Add(pat.Person?.Gender);
            dataRow.Add(pat.ToString("DOB"));
            dataRow.Add(pat.ToString("A"));
            dataRow.Add(pat.RelationshipCode);

            List<ObjectRow> allClaims = new List<ObjectRow>();
            foreach (var claim in pat.Claims)
                allClaims.AddRange(Claim(claim, maxCounts, DuplicateRow));
            return dataRow.AppendChildRows(allClaims, DuplicateRow);
        }

        /// <summary>
        /// Adds six claim cells, then exactly MaxICD diagnosis cells, then attaches the service
        /// line rows.
        /// </summary>
        private List<ObjectRow> Claim(global::Calvirix.Hipaa.Data.H837.Claim claim, MaxCount maxCounts, bool DuplicateRow)
        {
            ObjectRow dataRow = new ObjectRow();
            dataRow.Add(claim.PatientControlNo);
            dataRow.Add(claim.TotalCharge);
            dataRow.Add(claim.PatientAmountPaid);
            dataRow.Add(claim.TypeOfBill);
            String name, npi;
            claim.GetRenderingProviderInfo(out name, out npi);
            dataRow.Add(name);
            dataRow.Add(npi);
            // Pads to MaxICD: with MaxICD 3 and one diagnosis code, the row gets that code and
            // then two nulls; codes beyond MaxICD are not written.
            for (int i = 0; i < maxCounts.MaxICD; i++)
            {
                if (i < claim.DiagCodes.Count)
                    dataRow.Add(claim.DiagCodes[i].ToString());
                else
                    dataRow.Add(null);
            }
            // Passes true to AppendChildRows instead of forwarding DuplicateRow as the other
            // levels do.
            return dataRow.AppendChildRows(ServiceLines(claim.ServiceLines, maxCounts, DuplicateRow), true);
        }

        private List<ObjectRow> ServiceLines(List<ServiceLine> sls, MaxCount maxCounts, bool DuplicateRow)
        {
            List<ObjectRow> allSls = new List<ObjectRow>();
            // A null service line list yields an empty result.
            if (sls != null)
            {
                foreach (var sl in sls)
                {
                    ObjectRow dataRow = new ObjectRow();
                    dataRow.Add(sl.LineNumber);
                    global::Calvirix.Hipaa.Data.ProcedureCode procod = sl.ProcedureCode;
                    // The procedure cell joins qualifier and code with a colon, as
                    // "qualifier:code".
                    dataRow.Add(procod.Qualifier + ":" + procod.Code);
                    dataRow.Add(procod.Modifiers2String());
                    dataRow.Add(sl.NUBC);
                    dataRow.Add(sl.Quantity);
                    decimal? charged = sl.Charged;
                    dataRow.Add(charged);
                    // Service dates are written as MM/dd/yyyy text; a missing date leaves a null
                    // cell.
                    if (sl.ServiceDate != null)
                        dataRow.Add(sl.ServiceDate.Value.ToString("MM/dd/yyyy"));
                    else
                        dataRow.Add(null);
                    if (sl.Drug != null)
                        dataRow.Add(sl.Drug.NDC);
                    else
                        dataRow.Add(null);
                    // When adjudication columns exist, each service line becomes the parent of its
                    // adjudication rows; otherwise the line row is added on its own.
                    if (maxCounts.HasAdjudicationByOtherPayer)
                    {
                        List<ObjectRow> _allLas = LineAdjudicationsByOtherPayers(sl.LineAdjudications, maxCounts);
                        allSls.AddRange(dataRow.AppendChildRows(_allLas, DuplicateRow));
                    }
                    else
                        allSls.Add(dataRow);
                }
            }
            return allSls;
        }

        /// <summary>
        /// Builds one row per other-payer line adjudication: five fixed cells, then
        /// MaxAdjudicationAdjustment reason and amount pairs. An empty list returns no rows.
        /// </summary>
        private List<ObjectRow> LineAdjudicationsByOtherPayers(List<LineAdjudication> las, MaxCount maxCounts)
        {
            List<ObjectRow> allLas = new List<ObjectRow>();
            if (las.Count > 0)
            {
                foreach (var la in las)
                {
                    ObjectRow dataRow = new ObjectRow();
                    dataRow.Add(la.OtherPayerID);
                    dataRow.Add(la.PaidAmount);
                    dataRow.Add(la.ProcedureCode.ToString());
                    dataRow.Add(la.Quantity);
                    dataRow.Add(la.RemainingPatientAmount);
                    int count = la.LineAdjustments.Count;//Actual count
                    for (int i = 0; i < maxCounts.MaxAdjudicationAdjustment; i++) //Max count of occurance
                    {
                        // With a maximum of 3 and one adjustment, the row gets "group:reason" and
                        // amount, then two pairs of nulls: six cells in all, matching the six
                        // headers.
                        if (i < count)
                        {
                            dataRow.Add(la.LineAdjustments[i].GroupCode + ":" + la.LineAdjustments[i].ReasonCode);
                            dataRow.Add(la.LineAdjustments[i].Amount);

                        }
                        else
                        {
                            dataRow.Add(null);
                            dataRow.Add(null);
                        }
                    }
                    allLas.Add(dataRow);
                }
            }
            return allLas;
        }
    }
}
