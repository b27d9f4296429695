/*
 * Flattens a parsed 837 batch into spreadsheet-style rows and supplies the matching header list.
 * Export walks the tree: batch, billing provider, subscriber, patient, claim, service line and,
 * when MaxCount reports other-payer adjudication, line adjudication. Each level builds an
 * ObjectRow of its own cells and joins it to its children's rows through AppendChildRows. Headers
 * line up with cells only when Columns and Export get the same MaxCount, since both size the
 * variable ICD and adjustment blocks from it.
 */
using Calvirix.Hipaa.App.Def;
using Calvirix.Hipaa.Data;
using Calvirix.Hipaa.Data.H837;
using System;
using System.Collections.Generic;

namespace Calvirix.Hipaa.App.Hipaa837.Customers.SydaDex
{
    /// <summary>
    /// Overrides the header list and row export of H837Base with a fixed claim layout, followed by
    /// variable ICD, service-line and adjustment blocks.
    /// </summary>
    class H837 : H837Base
    {
        /// <summary>
        /// Headers for the 42 claim-level cells, filled in order by Export (3), BP (3), Subscriber
        /// (10), Patient (5) and Claim (21). Adding or moving a header here needs the matching Add
        /// in those methods, or every later column shifts.
        /// </summary>
        protected List<string> _ClaimColumns = new List<string>()
        { "Batch Date", "Submitter", "Receiver",
          "Billing Provider", "NPI", "Fed Tax ID",
          "Subscriber", "Subscriber Address", "Subscriber ID", "Payer Sequence",
          "Ins Type", "Filing Code", "Group Name", "Group No.",
          "Payer", "Payer ID", "Patient", "Sex", "DoB", "Patient Address", "Relationship", 
          "Control No", "Total Charge", "Type of Bill",
          "Rendering Provider", "Rendering NPI",
          "OP Responsibility", "OP Relationship", "OP Policy No", "OP Plan Name", "OP Ins Type ", "OP Filing Code", "OP Paid Amt",
          "MRN", "Svc From", "Svc To", "Admit On", "Admit Type", "Admit Source", "Status", "PPS Code", "Admit Diag"
        };

        /// <summary>
        /// One header per cell added in ServiceLines, in the same order; there are 8.
        /// </summary>
        protected static List<string> _ServiceLineColumns = new List<string>()
        { "Line #", "Proc Code", "Modifiers 1-4", "NUBC", "Quantity", "Charged", "Service Date", "Drug" };

        /// <summary>
        /// Fixed leading headers for each row built by LineAdjudicationsByOtherPayers; the
        /// Reason/Amount pairs follow them.
        /// </summary>
        protected static List<string> _AdjudicationByOther = new List<string>()
        { "Adjudication other payer ID",  "Amount Paid", "Proc Code (M1-M4)", "Paid Unit", "Patient Liability" };

        internal override List<string> Columns(MaxCount maxCounts)
        {
            // Example: MaxICD 2, HasAdjudicationByOtherPayer true and MaxAdjudicationAdjustment 1
            // give 42 + 2 + 8 + 5 + 2 = 59 headers. With the flag false, the adjudication block is
            // left out whatever MaxAdjudicationAdjustment is.
            List<string> cols = new List<string>();
            cols.AddRange(_ClaimColumns);
            // ICD headers are numbered from 1 and sit before the service-line headers, because
            // Claim adds its diagnosis cells after its own cells and before the service-line rows
            // are joined.
            for (int i = 1; i <= maxCounts.MaxICD; i++)
                cols.Add("ICD (HI) " + i);
            cols.AddRange(_ServiceLineColumns);
            if (maxCounts.HasAdjudicationByOtherPayer)
            {
                cols.AddRange(_AdjudicationByOther);
                // Each adjustment takes two columns, matching the two cells per slot in
                // LineAdjudicationsByOtherPayers.
                for (int i = 1; i <= maxCounts.MaxAdjudicationAdjustment; i++)
                {
                    cols.Add("Reason " + i);
                    cols.Add("Amount " + i);
                }
            }
            return cols;
        }

        /// <summary>
        /// Builds the batch-level row and hands each billing provider down the tree. DuplicateRow
        /// is passed on unchanged at every level except the service-line join in Claim.
        /// </summary>
        internal override List<ObjectRow> Export(Data.H837.C837 c837, MaxCount maxCounts, bool DuplicateRow)
        {
            ObjectRow claimRow = new ObjectRow();

            // A missing batch timestamp leaves the cell null rather than filling in a default
            // date.
            String BatchDate = c837.BatchDateTime.HasValue ? c837.BatchDateTime.Value.ToString("MM/dd/yyyy HH:mm ") : null;
            claimRow.Cells.Add(BatchDate);

            claimRow.Cells.Add(c837.Submitter.ToString("N"));
            claimRow.Cells.Add(c837.Receiver.ToString("N"));

            List<ObjectRow> Children = new List<ObjectRow>();
            foreach (BillingProvider bp in c837.BillingProviders)
                Children.AddRange(BP(bp, maxCounts, DuplicateRow));

            return claimRow.AppendChildRows(Children, DuplicateRow);
        }

        private List<ObjectRow> BP(Data.H837.BillingProvider bp, MaxCount maxCounts, bool DuplicateRow)
        {
            ObjectRow billingProviderRow = new ObjectRow();
            billingProviderRow.Cells.Add(bp.Provider.ToString("N"));
            // NPI and tax ID use null-conditional access, so a missing provider or tax ID yields a
            // null cell.
            billingProviderRow.Cells.Add(bp.Provider?.NPI);
            billingProviderRow.Cells.Add(bp.Provider?.TaxID?.Code);

            List<ObjectRow> Children = new List<ObjectRow>();
            foreach (Subscriber sub in bp.Subscribers)
                Children.AddRange(Subscriber(sub, maxCounts, DuplicateRow));

            return billingProviderRow.AppendChildRows(Children, DuplicateRow);
        }

        private List<ObjectRow> Subscriber(Subscriber sub, MaxCount maxCounts, bool DuplicateRow)
        {
            ObjectRow subsriberRow = new ObjectRow();
            // Ten cells in the order of the Subscriber through Payer ID headers;
            // PayerResponsibilityCode fills the Payer Sequence column.
            subsriberRow.Add(sub.ToString("N"));
            subsriberRow.Add(sub.ToString("A"));
            subsriberRow.Add(sub.Person?.Name?.IdCode?.Code);
            subsriberRow.Add(sub.PayerResponsibilityCode);
            subsriberRow.Add(sub.InsuranceType);
            subsriberRow.Add(sub.ClaimFilingCode);
            subsriberRow.Add(sub.GroupPolicyName);
            subsriberRow.Add(sub.GroupPolicyNumber);

            subsriberRow.Add(sub.Payer?.ToString("N"));
            subsriberRow.Add(sub.Payer?.Name?.IdCode?.ToString());

            List<ObjectRow> Children = new List<ObjectRow>();
            foreach (Patient pat in sub.Patients)
                Children.AddRange(Patient(pat, maxCounts, DuplicateRow));

            return subsriberRow.AppendChildRows(Children, DuplicateRow);
        }

        private List<ObjectRow> Patient(Patient pat, MaxCount maxCounts, bool DuplicateRow)
        {
            ObjectRow subsriberRow = new ObjectRow();
            subsriberRow.Add(pat.ToString("N"));
            subsriberRow.Add(pat.Person?.Gender);
            subsriberRow.Add(pat.ToString("DOB"));
            subsriberRow.Add(pat.ToString("A"));

            subsriberRow.Add(pat.RelationshipCode);

            List<ObjectRow> Children = new List<ObjectRow>();
            foreach (Claim claim in pat.Claims)
                Children.AddRange(Claim(claim, maxCounts, DuplicateRow));

            // Unlike the other levels, the patient join also passes _Group. The post-increment
            // gives each Patient call its own value before the counter moves on.
            return subsriberRow.AppendChildRows(Children, _Group++, DuplicateRow);
        }

        private List<ObjectRow> Claim(Claim claim, MaxCount maxCounts, bool DuplicateRow)
        {
            ObjectRow claimRow = new ObjectRow();
            claimRow.Add(claim.PatientControlNo);
            claimRow.Add(claim.TotalCharge);
            claimRow.Add(claim.TypeOfBill);

            String RenderingProviderID, RenderingProviderNPI;
            claim.GetRenderingProviderInfo(out RenderingProviderID, out RenderingProviderNPI);
            claimRow.Add(RenderingProviderID);
            claimRow.Add(RenderingProviderNPI);

            // Only the first other subscriber is exported; any further entries are ignored.
            if (claim.OtherSubscribers != null && claim.OtherSubscribers.Count > 0)
            {
                OtherSubscriber os = claim.OtherSubscribers[0];
                claimRow.Add(os.PayerSequenceNo);
                claimRow.Add(os.RelationshipCode);
                claimRow.Add(os.GroupPolicyNumber);
                claimRow.Add(os.InsuredGroupName);
                claimRow.Add(os.InsuranceType);
                claimRow.Add(os.ClaimFilingCode);
                claimRow.Add(os.PayerPaidAmount);

            }
            else
            {
                // Without an other subscriber, seven nulls hold the seven OP columns so the later
                // cells still line up.
                for (int i = 0; i < 7; i++)
                    claimRow.Add(null);
            }

            claimRow.Add(claim.MedicalRecordNo);  
            // The cast yields null for claims that are not ClaimI, and the null-conditional reads
            // below then put nulls in those columns. The MRN above is read from any claim.
            ClaimI claimi = claim as ClaimI;  
            claimRow.Add(claimi?.StatementBeginDate);
            claimRow.Add(claimi?.StatementEndDate);
            claimRow.Add(claimi?.AdmissionDateTime);

            claimRow.Add(claimi?.AdmissionTypeCode);
            claimRow.Add(claimi?.AdmissionSourceCode);
            claimRow.Add(claimi?.PatientStatusCode);
            claimRow.Add(PPSCode(claimi));
            claimRow.Add(AdmitDiagCode(claimi));
            // Pads to MaxICD cells: with MaxICD 4 and two diagnosis codes, the row gets the two
            // codes and then two nulls. Codes beyond MaxICD are dropped.
            for (int i = 0; i < maxCounts.MaxICD; i++)
            {
                if (i < claim.DiagCodes.Count)
                    claimRow.Add(claim.DiagCodes[i].ToString());
                else
                    claimRow.Add(null);
            }

            // The service-line join passes true rather than the DuplicateRow argument.
            return claimRow.AppendChildRows(ServiceLines(claim.ServiceLines, maxCounts, DuplicateRow), true);
           
        }

        private List<ObjectRow> ServiceLines(List<ServiceLine> sls, MaxCount maxCounts, bool DuplicateRow)
        {
            List<ObjectRow> rows = new List<ObjectRow>();
            // A null list yields no rows.
            if (sls != null)
            {
                foreach (ServiceLine sl in sls)
                {
                    ObjectRow row = new ObjectRow();

                    row.Add(sl.LineNumber);
                    var proc = sl.ProcedureCode;
                    // Joins qualifier and code, so HC and 99213 give HC:99213. When both are empty
                    // the result is just the colon, which is turned into null.
                    string code = (proc.Qualifier + ":" + proc.Code).Trim();
                    if (code == ":")
                        code = null;
                    row.Add(code);
                    row.Add(proc.Modifiers2String());
                    row.Add(sl.NUBC);
                    row.Add(sl.Quantity);
                    decimal? charged = sl.Charged;
                    row.Add(charged);

                    // Service dates are formatted here, while the statement and admission dates in
                    // Claim are added as their own values.
                    if (sl.ServiceDate.HasValue)
                        row.Add(sl.ServiceDate.Value.ToString("MM/dd/yyyy"));
                    else
                        row.Add(null);

                    if (sl.Drug != null)
                        row.Add(sl.Drug.NDC);
                    else
                        row.Add(null);

                    // The same flag that adds the adjudication headers in Columns decides whether
                    // child adjudication rows are joined here, keeping rows as wide as the
                    // headers.
                    if (maxCounts.HasAdjudicationByOtherPayer)
                    {
                        List<ObjectRow> la = LineAdjudicationsByOtherPayers(sl.LineAdjudications, maxCounts);
                        rows.AddRange(row.AppendChildRows(la, DuplicateRow));
                    }
                    else
                    {
                        rows.Add(row);
                    }
                }
            }

            return rows;
        }

        private List<ObjectRow> LineAdjudicationsByOtherPayers(List<LineAdjudication> las, MaxCount maxCounts)
        {
            List<ObjectRow> rows = new List<ObjectRow>();

            // An empty list gives no rows.
            if (las.Count > 0)
            {
                foreach (LineAdjudication la in las)
                {
                    ObjectRow row = new ObjectRow();
                    row.Add(la.OtherPayerID);
                    row.Add(la.PaidAmount);
                    row.Add(la.ProcedureCode.ToString());
                    row.Add(la.Quantity);
                    row.Add(la.RemainingPatientAmount);
                    int actualAdjustments = la.LineAdjustments.Count;
                    // Each row gets exactly MaxAdjudicationAdjustment pairs. With a max of 3 and
                    // one adjustment of group CO, reason 45, amount 12.50, the cells are CO:45,
                    // 12.50, then four nulls. Adjustments beyond the max are dropped.
                    for (int i = 0; i < maxCounts.MaxAdjudicationAdjustment; i++)
                    {
                        if (i < actualAdjustments)
                        {
                            row.Add(la.LineAdjustments[i].GroupCode + ":" + la.LineAdjustments[i].ReasonCode);
                            row.Add(la.LineAdjustments[i].Amount);
                        }
                        else
                        {
                            row.Add(null);
                            row.Add(null);
                        }
                    }

                    rows.Add(row);
                }
            }

            return rows;
        }

        /// <summary>
        /// Returns the code of the first diagnosis entry qualified DR, or null when there is none
        /// or the claim is not ClaimI.
        /// </summary>
        private String PPSCode(ClaimI claim)
        {
            String code = null;
            if (claim != null)
            {
                foreach (DiagCode dc in claim.DiagCodes)
                {
                    if (dc.Qualifier == "DR")
                    {
                        code = dc.Code;
                        break;
                    }
                }
            }
            return code;
        }
        /// <summary>
        /// Same search as PPSCode, but it matches the first entry qualified BJ or ABJ.
        /// </summary>
        private String AdmitDiagCode(ClaimI claim)
        {
            String code = null;
            if (claim != null)
            {
                foreach (DiagCode dc in claim.DiagCodes)
                {
                    if (dc.Qualifier == "BJ" || dc.Qualifier == "ABJ")
                    {
                        code = dc.Code;
                        break;
                    }           
                }
            }
            return code;
        }
    }
}
