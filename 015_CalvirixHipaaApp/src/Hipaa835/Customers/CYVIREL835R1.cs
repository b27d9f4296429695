/*
 * Produces a fixed-layout claim payment sheet of 56 columns: 44 claim-level cells followed by 12
 * service-line cells. ClaimPayment loops over every file, group and claim payment, and
 * createClaimPayment fills the claim cells in ClaimCols order. ServiceLinePmt supplies one child
 * row per service line, and AppendChildRows merges it with the claim cells. Patient-responsibility
 * totals come from "PR" adjustments with reason 1, 2 or 3, summed over the claim and its lines.
 * MIA and MOA values are read from raw segment arrays by element position.
 */
using Calvirix.Hipaa.App.Def;
using Calvirix.Hipaa.Data;
using Calvirix.Hipaa.Data.H835;
using System;
using System.Collections.Generic;

namespace Calvirix.Hipaa.App.Hipaa835.Customers
{
    /// <summary>
    /// CYVIREL layout: the column list is fixed, so its width does not depend on the adjustment codes
    /// found in the data. mc is still computed, but the rows here do not use it.
    /// </summary>
    class CYVIREL835R1 : C835DetailBase
    {
        public override bool SupportHipaaSheet => true;

        /// <summary>
        /// Rows are appended in input order; an exception on any payment stops the whole sheet and
        /// is rethrown with only its message, prefixed by "Ex".
        /// </summary>
        public override HipaaSheet ClaimPayment(List<C835> c835s, bool DuplicateRow)
        {
            var mc = Max835Count.CountAdjustments(c835s);
            var table = new HipaaTable(2, 1, "Claim Payments Data");

            foreach (var c835 in c835s)
            {
                foreach (var group in c835.ClaimPmtGroups)
                {
                    foreach (var pmt in group.ClaimPmts)
                    {
                        try
                        {
                            var objRows = createClaimPayment(c835, group, pmt, mc, DuplicateRow);
                            table.Rows.AddRange(objRows);
                        }
                        catch (System.Exception ex)
                        {
                            throw new System.Exception("Ex" + ex.Message);
                        }
                    }
                }
            }

            // The static list is assigned directly, so its 56 entries must stay in step with the
            // cells written by createClaimPayment and ServiceLinePmt.
            table.Columns = ClaimCols;

            var sheet = new HipaaSheet();
            sheet.Tables.Add(table);
            return sheet;
        }



        /// <summary>
        /// The per-claim overload always throws; this layout builds rows only through the
        /// list-based ClaimPayment.
        /// </summary>
        internal override List<ObjectRow> ClaimPayment(C835 c835, ClaimPmtGroup group, ClaimPmt pmt, Max835Count mc, bool DuplicateRow)
        {
            throw new System.Exception("This class does not support this overload.");
        }

        List<ObjectRow> createClaimPayment(C835 c835, ClaimPmtGroup group, ClaimPmt pmt, Max835Count mc, bool DuplicateRow)
        {
            // Cells are added strictly in ClaimCols order, as the inline header comments show, so
            // inserting or removing a cell here needs the same change in ClaimCols. File Name is
            // always empty. Payee reads are null-guarded, while the Payer name and its IdCode must
            // be present or an exception is raised.
            var ps = new ObjectRow();
            //  "File Name",
            ps.Add(null);
            //  "Payee",
            ps.Add(c835.Payee?.Provider?.Name?.ToString());
            // "Payee ID",
            ps.Add(IdOrNPI(c835.Payee?.Provider?.Name?.IdCode));
            //"Rendering Provider",
            addUSName(ps, pmt.ProviderName); ;
            //  "Payer",
            ps.Add(c835.Payer.Name.ToString());
            //  "Payer ID",
            ps.Add(c835.Payer.Name.IdCode.Code);
            //  "Payer Ctrl NO.",
            ps.Add(pmt.PayerClaimControlNumber);
            // "Addl Payer ID",
            ps.Add(AddlPayerIDs(c835?.Payer));
            //  "Filing Indcator",
            ps.Add(pmt.FilingCode);
            //  "Crossover Carrier",
            //  "Crossover Carrier ID",
            addUSName(ps, pmt.CrossoverCarrierName);
            //  "Patient",
            ps.Add(pmt.PatientName?.ToString());
            //  "Corrected Patient",
            //  "Corrected Patient ID",
            addUSName(ps, pmt.CorrectedPatientOrInsuredName);
            //  "Insured",
            //  "Insured ID",
            addUSName(ps, pmt.InsuredName);
            //  "Claim Paid Date",
            ps.Add(c835.PaymentDate?.ToShortDateString());
            //  "Patient Control #",
            ps.Add(pmt.PatientControlNo);
            //  "Patient ID",
            ps.Add(pmt.PatientName?.IdCode?.Code);
            //  "Claim Status Code",
            ps.Add(pmt.ClaimStatusCode);
            //  "Claim Status",  -- Claim Status Code Description
            ps.Add(Hipaa.Data.Codes.ClaimStatus.Code(pmt.ClaimStatusCode));
            //  "Type of Bill"
            ps.Add(typeOfBill(pmt));
            //  "SVC Start",
            ps.Add(pmt.ServiceStartDate?.ToShortDateString());
            //  "SVC End",
            ps.Add(pmt.ServiceEndDate?.ToShortDateString());
            //  "Total Charge",
            ps.Add(pmt.ChargeAmount);
            //  "Total Paid",
            ps.Add(pmt.PaymentAmount);
            //  "Patient Responsible",
            ps.Add(pmt.PatientResponsibleAmount);
            //  "Total Deductible",
            ps.Add(TotalClaimAdjAmount(pmt, "1"));
            //  "Total Co-Ins",
            ps.Add(TotalClaimAdjAmount(pmt, "2"));
            //  "Total Co-Pay",
            ps.Add(TotalClaimAdjAmount(pmt, "3"));

            //  "MIA Nonpayable Professional Component Amount",
            //  "MIA RC 05",
            //  "MIA RC 20",
            //  "MIA RC 21",
            //  "MIA RC 22",
            //  "MIA RC 023",
            ps.Add(GetDE(pmt.MIA_Segment, 19));
            // After element 19, elements 5 and then 20 to 23 follow, matching the MIA headers;
            // GetDE leaves a cell null when the segment is absent or shorter than the index.
            ps.Add(GetDE(pmt.MIA_Segment, 5));
            ps.Add(GetDE(pmt.MIA_Segment, 20));
            ps.Add(GetDE(pmt.MIA_Segment, 21));
            ps.Add(GetDE(pmt.MIA_Segment, 22));
            ps.Add(GetDE(pmt.MIA_Segment, 23));

            //  "MOA Nonpayable Professional Component Amount",
            //  "MOA RC 03",
            //  "MOA RC 04",
            //  "MOA RC 05",
            //  "MOA RC 06",
            //  "MOA RC 007",
            //  "MOA_Claim_ESRD_Payment_Amount
            ps.Add(GetDE(pmt.MOA_Segment, 9));
            // In the same way, MOA element 9 comes first, then elements 3 to 8 in order, giving
            // seven MOA cells.
            ps.Add(GetDE(pmt.MOA_Segment, 3));
            ps.Add(GetDE(pmt.MOA_Segment, 4));
            ps.Add(GetDE(pmt.MOA_Segment, 5));
            ps.Add(GetDE(pmt.MOA_Segment, 6));
            ps.Add(GetDE(pmt.MOA_Segment, 7));
            ps.Add(GetDE(pmt.MOA_Segment, 8));


            // Service lines are numbered from 1, but the number is not written to any cell; a
            // claim with no lines gets one all-empty child row so it still appears.
            var iLine = 1;
            var objRows = new List<ObjectRow>();
            if (pmt.ServiceLinePmts.Count > 0)
            {
                foreach (var sl in pmt.ServiceLinePmts)
                    objRows.Add(ServiceLinePmt(pmt, iLine++, sl));
            }
            else
            {
                objRows.Add(ServiceLinePmt(pmt, 0, null));
            }

            // AppendChildRows is always called with true, whatever DuplicateRow the caller passed.
            return ps.AppendChildRows(objRows, true);
        }

        /// <summary>
        /// Always returns exactly 12 cells, matching the 12 service headers at the end of
        /// ClaimCols; neither nLine nor claim is written to the row.
        /// </summary>
        ObjectRow ServiceLinePmt(ClaimPmt claim, int nLine, ServiceLinePmt sl)
        {
            var row = new ObjectRow();
            if (sl == null)
            {
                for (int i = 0; i < 12; i++)
                    row.Add(null);
                return row;
            }

            //  "Line Proc Code",
            //  "Modifier 1",
            //  "Modifier 2",
            //  "Modifier 3",
            //  "Modifier 4",
            var pc = sl.AdjudicatedPC;
            // The code and Modifier reads are null-guarded. If AdjudicatedPC is null, they give null.
            row.Add(pc?.Code);
            row.Add(pc?.Modifier1);
            row.Add(pc?.Modifier2);
            row.Add(pc?.Modifier3);
            row.Add(pc?.Modifier4);
            //  "Line Charged",
            row.Add(sl.ChargedAmount);
            //  "Line Paid",
            row.Add(sl.PaymentAmount);
            //  "Line Revenue Code",
            row.Add(sl.NubcRevenueCode);
            //  "Line Unit",
            var unit = sl.PaidUoS.HasValue ? sl.PaidUoS.ToString() : "";
            // Unit is an empty string, not null, when PaidUoS has no value.
            row.Add(unit);
            //  "Line Deductible",
            //  "Line Co-Ins",
            //  "Line Co-Pay"
            row.Add(AdjustmentAmt(sl.Adjustments, "1"));
            row.Add(AdjustmentAmt(sl.Adjustments, "2"));
            row.Add(AdjustmentAmt(sl.Adjustments, "3"));

            return row;
        }

        /// <summary>
        /// Joins facility type and frequency codes; returns null only when both are null.
        /// </summary>
        private string typeOfBill(ClaimPmt claim)
        {
            if (claim.FacilityTypeCode == null && claim.FrequencyCode == null)
                return null;
            return claim.FacilityTypeCode + claim.FrequencyCode;
        }
        private void addUSName(ObjectRow row, USName name)
        {
            row.Add(name?.ToString());
            row.Add(name?.IdCode?.Code);
        }
        /// <summary>
        /// Returns element n of a split segment, or null for a missing segment or an index past its
        /// end; with a 6-element array, n = 19 gives null and n = 5 gives the last element.
        /// </summary>
        private string GetDE(string[] a, int n)
        {
            if (a == null)
                return null;
            if (n < a.Length)
                return a[n];
            return null;
        }

        /// <summary>
        /// Adds the claim-level amount to every service line's amount for one PR reason; a claim
        /// PR:1 of 0 with lines of 50 and 25 gives 75. The result is 0, never null, when nothing
        /// matches.
        /// </summary>
        decimal TotalClaimAdjAmount(ClaimPmt pmt, string Reason)
        {
            decimal total = AdjustmentAmt(pmt.Adjustments, Reason);
            foreach (var sl in pmt.ServiceLinePmts)
            {
                total += AdjustmentAmt(sl.Adjustments, Reason);
            }
            return total;
        }
        /// <summary>
        /// Only adjustments in group "PR" with the given reason count, and null amounts add 0; a
        /// list holding PR:1 20 and CO:1 30 gives 20 for reason "1".
        /// </summary>
        decimal AdjustmentAmt(List<PmtAdjustment> adjs, string Reason)
        {
            decimal v = 0;
            foreach (var adj in adjs)
            {
                if (adj.GroupCode == "PR" && adj.ReasonCode == Reason)
                    v += adj.Amount.HasValue ? adj.Amount.Value : 0;
            }
            return v;
        }

        /// <summary>
        /// Joins the Code of each secondary id with commas; returns null when SecondaryIDs is null
        /// or holds no codes, so the cell stays empty instead of holding an empty string.
        /// </summary>
        internal static string AddlPayerIDs(USPayer payer)
        {
            string ids = null;
            if (payer.SecondaryIDs != null)
            {
                foreach (var code in payer.SecondaryIDs.Codes)
                {
                    if (ids != null)
                        ids += ",";
                    ids += code.Code;
                }
            }
            return ids;
        }

        /// <summary>
        /// Fixed header list of 44 claim columns and 12 service columns, whose positions match
        /// one-to-one the cells added in createClaimPayment and ServiceLinePmt.
        /// </summary>
        static List<string> ClaimCols = new List<string>() {
            ////Claim
            "File Name",
            "Payee",
            "Payee ID",
            "Rendering Provider",
            "Rendering Provider ID",

            "Payer",
            "Payer ID",
            "Payer Ctrl NO.",
            "Addl Payer ID",
            "Filing Indcator",
            "Crossover Carrier",
            "Crossover Carrier ID",

            "Patient",
            "Corrected Patient",
            "Corrected Patient ID",
            "Insured",
            "Insured ID",

            "Claim Paid Date",
            "Patient Control #",
            "Patient ID",
            "Claim Status Code",
            "Claim Status",
            "Type of Bill",
            "SVC Start",
            "SVC End",
            "Total Charge",
            "Total Paid",
            "Patient Responsible",
            "Total Deductible",
            "Total Co-Ins",
            "Total Co-Pay",

            //MOA and MIA segments
            "MIA Nonpayable Professional Component Amount",
            "MIA RC 05",
            "MIA RC 20",
            "MIA RC 21",
            "MIA RC 22",
            "MIA RC 023",

            "MOA Nonpayable Professional Component Amount",
            "MOA RC 03",
            "MOA RC 04",
            "MOA RC 05",
            "MOA RC 06",
            "MOA RC 007",
            "MOA_Claim_ESRD_Payment_Amount",

            ////Service
            "Line Proc Code",
            "Modifier 1",
            "Modifier 2",
            "Modifier 3",
            "Modifier 4",
            "Line Charged",
            "Line Paid",
            "Line Revenue Code",
            "Line Unit",
            "Line Deductible",
            "Line Co-Ins",
            "Line Co-Pay"
        };
    }
}
