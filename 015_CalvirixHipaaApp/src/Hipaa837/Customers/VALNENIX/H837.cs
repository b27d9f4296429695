/*
 * Flattens a parsed 837 document into positional spreadsheet rows plus a header list. The headers
 * differ from the shorter claim layout by carrying admission, status, statement-period and medical
 * record cells. Columns assembles headers from fixed lists and from ICD and adjustment groups
 * whose sizes come from a MaxCount. Export descends through billing providers, subscribers,
 * patients, claims, service lines and other-payer line adjudications; each level fills an
 * ObjectRow and joins it with its children through AppendChildRows. Every level must add cells in
 * exactly header order, using nulls where data is absent. Columns and Export must receive the same
 * MaxCount.
 */
using Calvirix.Hipaa.App.Def;
using Calvirix.Hipaa.Data.H837;
using Calvirix.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Calvirix.Hipaa.App.Hipaa837.Customers.VALNENIX
{
    class H837 : H837Base
    {
        /// <summary>
        /// Per-claim headers in the order the row builders add them. Export adds 2 cells, BP 2,
        /// Subscriber 5, Patient 5 and Claim 11, for 25 entries. "Address" occurs twice, for the
        /// subscriber and for the patient.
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
            "Type of Bill",
            "Adm type",
            "Adm Source",
            "Patient Status",
            "Statement From", 
            "Statement To", 
            "MRN",
            "Rendering Provider", 
            "Rendering NPI",
        };

        /// <summary>
        /// Headers for the eight service line cells, listed in the order ServiceLines adds them.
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
        /// Headers for the five fixed cells at the start of each other-payer line adjudication row.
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
            // Adds one numbered header per diagnosis slot; MaxICD 2 yields "ICD (HI) 1" and "ICD
            // (HI) 2".
            for (int i = 1; i <= maxCounts.MaxICD; i++)
                cols.Add("ICD (HI) " + i.ToString());
            cols.AddRange(_ServiceLineColumns);
            // Adjudication headers appear only under this flag; ServiceLines checks the same flag
            // before adding adjudication cells.
            if (maxCounts.HasAdjudicationByOtherPayer)
            {
                cols.AddRange(_AdjudicationByOther);
                // Two headers per adjustment slot: MaxAdjudicationAdjustment 3 adds six, Reason 1
                // and Amount 1 through Reason 3 and Amount 3.
                for (int i = 1; i <= maxCounts.MaxAdjudicationAdjustment; i++)
                {
                    cols.Add("Reason " + i.ToString());
                    cols.Add("Amount " + i.ToString());
                }
            }
            return cols;
        }

        /// <summary>
        /// The top row holds the submitter and receiver names; every billing provider's rows are
        /// collected under it in document order.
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
        /// Puts the provider's name and NPI in the row, then attaches the rows of each subscriber.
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
            // Two nulls fill the Payer and Payer ID positions when there is no payer, keeping
            // later cells aligned with their headers.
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
        /// Writes name, gender, date of birth, address and relationship code for the patient, then
        /// attaches the patient's claim rows.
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
        /// Adds eleven claim cells, MaxICD diagnosis cells and then the service line rows; the cell
        /// order matches the claim header list.
        /// </summary>
        private List<ObjectRow> Claim(global::Calvirix.Hipaa.Data.H837.Claim claim, MaxCount maxCounts, bool DuplicateRow)
        {
            ObjectRow dataRow = new ObjectRow();
            dataRow.Add(claim.PatientControlNo);
            dataRow.Add(claim.TotalCharge);
            dataRow.Add(claim.TypeOfBill);
            // Only a ClaimI supplies the admission type, admission source, patient status,
            // statement dates and medical record number.
            ClaimI _claim_I = claim as ClaimI;
            if (_claim_I != null)
            {
                dataRow.Add(_claim_I.AdmissionTypeCode);
                dataRow.Add(_claim_I.AdmissionSourceCode);
                dataRow.Add(_claim_I.PatientStatusCode);
                dataRow.Add(_claim_I.StatementBeginDate);
                dataRow.Add(_claim_I.StatementEndDate);
                dataRow.Add(_claim_I.MedicalRecordNo);
            }
            else
            {
                // Six nulls cover the same six positions for any other claim, so the rendering
                // provider cells still fall under their headers.
                dataRow.Add(null);
                dataRow.Add(null);
                dataRow.Add(null);
                dataRow.Add(null);
                dataRow.Add(null);
                dataRow.Add(null);
            }
            String name, npi;
            claim.GetRenderingProviderInfo(out name, out npi);
            dataRow.Add(name);
            dataRow.Add(npi);
            // Pads to MaxICD: with MaxICD 4 and two diagnosis codes, the row gets both codes and
            // two nulls; any codes past MaxICD are dropped.
            for (int i = 0; i < maxCounts.MaxICD; i++)
            {
                if (i < claim.DiagCodes.Count)
                    dataRow.Add(claim.DiagCodes[i].ToString());
                else
                    dataRow.Add(null);
            }
            // Hands true to AppendChildRows rather than forwarding the DuplicateRow argument.
            return dataRow.AppendChildRows(ServiceLines(claim.ServiceLines, maxCounts, DuplicateRow), true);
        }

        private List<ObjectRow> ServiceLines(List<ServiceLine> sls, MaxCount maxCounts, bool DuplicateRow)
        {
            List<ObjectRow> allSls = new List<ObjectRow>();
            // No service line list means an empty result.
            if (sls != null)
            {
                foreach (var sl in sls)
                {
                    ObjectRow dataRow = new ObjectRow();
                    dataRow.Add(sl.LineNumber);
                    global::Calvirix.Hipaa.Data.ProcedureCode procod = sl.ProcedureCode;
                    // Writes the procedure as qualifier and code separated by a colon.
                    dataRow.Add(procod.Qualifier + ":" + procod.Code);
                    dataRow.Add(procod.Modifiers2String());
                    dataRow.Add(sl.NUBC);
                    dataRow.Add(sl.Quantity);
                    decimal? charged = sl.Charged;
                    dataRow.Add(charged);
                    // A present service date is formatted as MM/dd/yyyy; an absent one leaves a
                    // null cell.
                    if (sl.ServiceDate != null)
                        dataRow.Add(sl.ServiceDate.Value.ToString("MM/dd/yyyy"));
                    else
                        dataRow.Add(null);
                    if (sl.Drug != null)
                        dataRow.Add(sl.Drug.NDC);
                    else
                        dataRow.Add(null);
                    // When adjudication headers exist, each line row becomes the parent of its
                    // adjudication rows; without them the line row stands alone.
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
        /// Each other-payer line adjudication gives one row with five fixed cells, then
        /// MaxAdjudicationAdjustment reason and amount pairs; an empty list gives no rows.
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
                        // With a maximum of 2 and no adjustments, the row receives four nulls;
                        // with one adjustment, it gets "group:reason", the amount and two nulls.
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
