/*
 * Builds a whole claim-payment sheet in one pass over a list of 835 remittances. It first counts
 * adjustment codes and REFs across all of them, then flattens every claim of every payment group
 * into a claim row plus service-line child rows, and finally derives the column headers from the
 * same counts. Adjustments get one column per code in the Max835Count code lists, so amounts land
 * under named headers instead of numbered slots. Claim rows, service rows and headers all iterate
 * the same Max835Count lists, which keeps cells and headers aligned. Only the list overload of
 * ClaimPayment is supported; the per-claim one throws.
 */
using Calvirix.Hipaa.App.Def;
using Calvirix.Hipaa.Data.Segment;
using System;
using System.Collections.Generic;
using System.Linq;
using Calvirix.Hipaa.Data;
using Calvirix.Hipaa.Data.H835;

namespace Calvirix.Hipaa.App.Hipaa835.Customers
{
    class Calvirix835 : C835DetailBase
    {
        public Calvirix835()
        {
        }

        /// <summary>
        /// Returns true, pairing with the list-taking ClaimPayment below, which is the one this
        /// class implements.
        /// </summary>
        public override bool SupportHipaaSheet { get => true; }

        #region IC835 Members
        public override HipaaSheet ClaimPayment(List<C835> c835s, bool DuplicateRow)
        {
            // Counts are taken over all remittances before any row is built, so every claim and
            // service row is padded to the same adjustment and REF width.
            Max835Count mc = Max835Count.CountAdjustments(c835s);

            HipaaTable tbl = new HipaaTable(2, 1, "Claim Payments Data");

            foreach (var c835 in c835s)
            {
                foreach (var pmtGrp in c835.ClaimPmtGroups)
                {
                    foreach (var claim in pmtGrp.ClaimPmts)
                    {
                        try
                        {
                            // A failure on any claim is rethrown as a plain Exception whose
                            // message is the original one prefixed with "Ex", and it stops the
                            // whole sheet.
                            List<ObjectRow> rows = createClaimPayment(c835, pmtGrp, claim, mc, DuplicateRow);
                            tbl.Rows.AddRange(rows);
                        }
                        catch (Exception ex)
                        {
                            throw new Exception("Ex" + ex.Message);
                        }
                    }
                }
            }

            // Headers are set after the rows but from the same mc, so their order matches the
            // cells built in createClaimPayment and ServiceLinePmt.
            tbl.Columns = createColumns(mc);

            return new HipaaSheet
            {
                Tables = { tbl }
            };
        }

        /// <summary>
        /// Header order is claim headers, one per claim adjustment code, service headers, one per
        /// service adjustment code, then REF 1 to REF n; with nMaxRefs 2 the tail is "REF 1", "REF
        /// 2".
        /// </summary>
        private List<string> createColumns(Max835Count mc)
        {
            var cols = new List<string>();
            cols.AddRange(ClaimCols);
            addAdjustmentColumns(cols, mc.ClaimAdjustmentCodes);
            cols.AddRange(ServiceCols);
            addAdjustmentColumns(cols, mc.ServiceAdjustmentCodes);
            int nRef = 1;
            for (int i = 0; i < mc.nMaxRefs; i++)
            {
                cols.Add("REF " + nRef.ToString()); nRef++;
            }
            return cols;
        }

        /// <summary>
        /// Three patient-responsibility codes get readable names; any other code becomes "Adj "
        /// plus the code, so "CO:45" gives "Adj CO:45". The codes use the same group:reason form
        /// that getAdjAmount builds.
        /// </summary>
        private static void addAdjustmentColumns(List<string> cols, List<string> AdjCodes)
        {
            foreach (string AdjCode in AdjCodes)
            {
                string sAdjHeader;
                switch (AdjCode)
                {
                    case "PR:1": sAdjHeader = "Deductible"; break;
                    case "PR:2": sAdjHeader = "Co-Insurance"; break;
                    case "PR:3": sAdjHeader = "Co-Pay"; break;
                    default: sAdjHeader = "Adj " + AdjCode; break;
                }

                cols.Add(sAdjHeader);
            }
        }

        internal override List<ObjectRow> ClaimPayment(C835 c835, ClaimPmtGroup group, ClaimPmt pmt, Max835Count mc, bool DuplicateRow)
        {
            // Rows for this layout need the counts taken over all remittances, which only the list
            // overload computes.
            throw new Exception("This class does not support this overload.");
        }

        private List<ObjectRow> createClaimPayment(C835 c835, ClaimPmtGroup group, ClaimPmt pmt, Max835Count mc, bool DuplicateRow)
        {
            // Cells follow ClaimCols, and the headers leave two columns (name and ID) for each
            // addNM1 call, so addNM1 must add exactly two cells for later values to line up.
            ObjectRow row = new ObjectRow();
            row.Add(c835.Payer.Name.ToString());
            row.Add(c835.Payer.Name.IdCode.Code);                               // Payer ID
            row.Add(c835.Payee.Provider.Name.ToString());
            row.Add(IdOrNPI(c835.Payee.Provider.Name.IdCode));
            row.Add(pmt.PatientControlNo);
            addNM1(row, pmt.PatientName);
            row.Add(typeOfBill(pmt));
            row.Add(pmt.ChargeAmount);
            row.Add(pmt.AllowedAmount);
            row.Add(AdjustmentAmount(pmt.Adjustments));               // Total Adjustment
            row.Add(pmt.PatientResponsibleAmount);          // Patient Amount
            row.Add(pmt.PaymentAmount);
            addNM1(row, pmt.InsuredName);
            addNM1(row, pmt.ProviderName);
            row.Add(pmt.ClaimStatusCode);
            row.Add(pmt.PayerClaimControlNumber);
            row.Add(remarkCodes(pmt.RemarkCodes));

            // One cell per code in mc.ClaimAdjustmentCodes, in header order; a code this claim
            // lacks gets null.
            row.Cells.AddRange(addAdjustments(pmt.Adjustments, mc.ClaimAdjustmentCodes).Cells);

            int nLine = 1;
            List<ObjectRow> rows = new List<ObjectRow>();
            // A claim without service lines still gets one child row, numbered 0, that carries the
            // claim's service dates and nulls elsewhere.
            if (pmt.ServiceLinePmts.Count > 0)
            {
                foreach (var sl in pmt.ServiceLinePmts)
                {
                    rows.Add(ServiceLinePmt(pmt, nLine++, sl, mc));
                }
            }
            else
            {
                rows.Add(ServiceLinePmt(pmt, 0, null, mc));
            }

            return row.AppendChildRows(rows, DuplicateRow);
        }

        private ObjectRow ServiceLinePmt(ClaimPmt claim, int nLine, ServiceLinePmt sl, Max835Count mc)
        {
            ObjectRow row = new ObjectRow();
            string s;

            // The placeholder has the width of a real line: line number, six nulls, the two claim
            // dates, then three nulls for Revenue Code, Unit Paid and Remark Code plus one per
            // service adjustment code and per REF. With 2 codes and 1 REF that is 1+6+2+3+2+1 = 15
            // cells.
            if (sl == null)
            {
                row.Add(nLine.ToString());
                for (int i = 0; i < 6; i++) row.Add(null);
                row.Add(claim.ServiceStartDate);
                row.Add(claim.ServiceEndDate);
                for (int i = 0; i < 3 + mc.ServiceAdjustmentCodes.Count + mc.nMaxRefs; i++) row.Add(null);
                return row;
            }

            row.Add(nLine.ToString());

            ProcedureCode pc = sl.AdjudicatedPC;
            // The procedure is shown as qualifier and code joined by a colon.
            row.Add(pc.Qualifier + ":" + pc.Code);
            row.Add(pc.Modifiers2String());
            row.Add(sl.ChargedAmount);
            row.Add(sl.AllowedAmount);
            row.Add(AdjustmentAmount(sl.Adjustments));
            row.Add(sl.PaymentAmount);
            // Missing line dates fall back to the claim's dates; this writes into the
            // ServiceLinePmt object itself, so the change stays on it after the row is built.
            if (sl.ServiceStartDate == null) sl.ServiceStartDate = claim.ServiceStartDate;
            if (sl.ServiceEndDate == null) sl.ServiceEndDate = claim.ServiceEndDate;
            row.Add(sl.ServiceStartDate);
            row.Add(sl.ServiceEndDate);
            row.Add(sl.NubcRevenueCode);                
            s = sl.PaidUoS == null ? "" : sl.PaidUoS.ToString();
            row.Add(s);                             // Unit Paid
            row.Add(sl.RemarkCodes.ToString());     // Remark code

            row.Cells.AddRange(addAdjustments(sl.Adjustments, mc.ServiceAdjustmentCodes).Cells);
            // The line's REFs in order, then nulls up to nMaxRefs; with nMaxRefs 3 and one REF the
            // cells are that REF's text, null, null.
            for (int i = 0; i < mc.nMaxRefs; i++)
            {
                if (i < sl.REFs.Count)
                {
                    row.Add(sl.REFs[i].ToString());
                }
                else
                {
                    row.Add(null);
                }
            }

            return row;
        }

        /// <summary>
        /// Walks the header codes rather than the adjustments, so the result has one cell per
        /// column, in column order, whatever the adjustment count.
        /// </summary>
        private ObjectRow addAdjustments(List<PmtAdjustment> adjustments, List<string> AdjColumns)
        {
            ObjectRow row = new ObjectRow();
            foreach (string Col in AdjColumns)
            {
                row.Add(getAdjAmount(adjustments, Col));
            }
            return row;
        }
        /// <summary>
        /// Returns the amount of the first adjustment whose group:reason key equals the column;
        /// later adjustments with the same key are ignored, and no match gives null.
        /// </summary>
        private object getAdjAmount(List<PmtAdjustment> adjustments, string col)
        {
            decimal? n = null;
            foreach (PmtAdjustment adjustment in adjustments)
            {
                if (col == (adjustment.GroupCode + ":" + adjustment.ReasonCode))
                {
                    n = adjustment.Amount;
                    break;
                }
            }
            return n;
        }

        /// <summary>
        /// Null only when both parts are null; otherwise the two are concatenated, a null part
        /// adding nothing.
        /// </summary>
        private string typeOfBill(ClaimPmt claim)
        {
            if (claim.FacilityTypeCode == null && claim.FrequencyCode == null) return null;
            return claim.FacilityTypeCode + claim.FrequencyCode;
        }
        #endregion
        #region Members
        /// <summary>
        /// Twenty claim headers; Patient, Insured and Rendering Provider each take two cells
        /// through addNM1.
        /// </summary>
        static List<string> ClaimCols = new List<string>
        {
            "Payer", "Payer ID", "Payee (Provider)", "ID (NPI)", "Patient Control #", "Patient", "Patient ID",
            "Type of Bill", "Claimed", "Allowed", "Total Adjustment", "Patient Amount", "Paid Amount", "Insured", "Insured ID",
            "Rendering Provider", "Provider NPI", "Claim Status", "Payer Claim Control #", "Remark Code"
        };

        /// <summary>
        /// Twelve service headers, matched by the twelve fixed cells ServiceLinePmt writes before
        /// the adjustments.
        /// </summary>
        static List<string> ServiceCols = new List<string>
        {
            "Service Line #", "Proc Code", "Modifiers", "Claimed", "Allowed", "Total Adjustment", "Paid", "Svc Start", "Svc End", "Revenue Code", "Unit Paid", "Remark Code"
        };
        #endregion


    }
}
