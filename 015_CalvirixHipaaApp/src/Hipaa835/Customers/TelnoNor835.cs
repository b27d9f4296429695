/*
 * Builds a one-table spreadsheet of 835 claim payments with one row per service line, or one row
 * for a claim that has no service lines. Each row holds 26 cells in a fixed layout headed by
 * ClaimCols, then 29 cells headed by ExtraCols that repeat payer, payee, claim and line details.
 * ClaimPayment walks every claim of every group, and createClaimPayment sends each claim to
 * ServiceLinePmt or to ServiceLinePmtNull. Paid and total adjustment amounts in the fixed part are
 * written with their sign flipped. Group and reason codes of adjustments fill up to eight reason
 * cells.
 */
using Calvirix.Hipaa.App.Def;
using Calvirix.Hipaa.Data;
using Calvirix.Hipaa.Data.H835;
using System;
using System.Collections.Generic;

namespace Calvirix.Hipaa.App.Hipaa835.Customers
{
    class TelnoNor835 : C835DetailBase
    {
        public TelnoNor835()
        {
        }

        public override bool SupportHipaaSheet => true;

        /// <summary>
        /// All rows are built first, then the header. An exception on any claim aborts the whole
        /// sheet and is rethrown with only its message, prefixed with "Ex".
        /// </summary>
        public override HipaaSheet ClaimPayment(List<C835> c835s, bool DuplicateRow)
        {
            Max835Count mc = Max835Count.CountAdjustments(c835s);

            HipaaTable ht = new HipaaTable(2, 1, null);

            foreach (C835 c835 in c835s)
            {
                foreach (ClaimPmtGroup group in c835.ClaimPmtGroups)
                {
                    foreach (ClaimPmt pmt in group.ClaimPmts)
                    {
                        try
                        {
                            List<ObjectRow> orl = createClaimPayment(c835, group, pmt, mc, DuplicateRow);
                            ht.Rows.AddRange(orl);
                        }
                        catch (Exception ex)
                        {
                            throw new Exception("Ex" + ex.Message);
                        }
                    }
                }
            }
            ht.Columns = createColumns(mc);

            HipaaSheet hipaaSheet = new HipaaSheet() { Tables = { ht } };

            return hipaaSheet;
        }

        /// <summary>
        /// Always 26 + 29 = 55 headers, the same number of cells each row builder writes per row.
        /// </summary>
        private List<string> createColumns(Max835Count mc)
        {
            List<string> sl = new List<string>();

            sl.AddRange(ClaimCols);
            sl.AddRange(ExtraCols);

            return sl;
        }

        internal override List<ObjectRow> ClaimPayment(C835 c835, ClaimPmtGroup group, ClaimPmt pmt, Max835Count mc, bool DuplicateRow)
        {
            throw new Exception("This class does not support this overload.");
        }
        /// <summary>
        /// No separate claim row is produced: the claim's cells are repeated on each of its line
        /// rows. A claim with no lines gets exactly one row from ServiceLinePmtNull.
        /// </summary>
        private List<ObjectRow> createClaimPayment(C835 c835, ClaimPmtGroup group, ClaimPmt pmt, Max835Count mc, bool DuplicateRow)
        {
            List<ObjectRow> orl = new List<ObjectRow>();

            int n = 1;

            if (pmt.ServiceLinePmts.Count > 0)
            {
                foreach (ServiceLinePmt sl in pmt.ServiceLinePmts)
                    orl.Add(ServiceLinePmt(c835, group, pmt, n++, sl));
            }
            else
            {
                orl.Add(ServiceLinePmtNull(c835, group, pmt));
            }

            return orl;
        }
        /// <summary>
        /// For a line, writes 55 cells: the first 26 follow ClaimCols, then 22 claim details, then
        /// 7 line values. n is -1, so the paid amount is written negated, and a null amount stays
        /// null. When sl is null, only the account and check number cells are written.
        /// </summary>
        private ObjectRow ServiceLinePmt(C835 c835, ClaimPmtGroup group, ClaimPmt claim, int nLine, ServiceLinePmt sl)
        {
            int n = -1;

            ObjectRow row = new ObjectRow();
            row.Add(claim.PatientControlNo);
            row.Add(c835.CheckOrEftNo);

            if (sl != null)
            {
                if (sl.ServiceStartDate == null)
                    sl.ServiceStartDate = claim.ServiceStartDate;

                row.Add(sl.ServiceStartDate);  // 月日
                row.Add(c835.PaymentDate);      // 到帳日
                // Uses the original procedure code when it has a code, and otherwise the
                // adjudicated one.
                row.Add(string.IsNullOrEmpty(sl.OriginalPC.Code) ? ChargeCode(sl.AdjudicatedPC) : ChargeCode(sl.OriginalPC));
                row.Add(sl.ChargedAmount);
                // PAY CODE takes the Last part of the payer name, or null when the payer, its name
                // or that part is missing.
                row.Add(c835?.Payer?.Name?.Last);
                row.Add(sl.AllowedAmount);
                row.Add(sl.PaymentAmount * n);
                row.Add("LOWER");
                // Sums all line adjustment amounts and negates them, so adjustments of 20 and 5
                // give -25.
                row.Add(TotalAdjustmentAmt(sl.Adjustments) * -1);

                // DEDUCTIBLE is the PR:1 amount, and COINS/COPAY comes from CoInsPayAmt.
                row.Add(sl.GetAdjustmentAmount("PR:1"));
                row.Add(CoInsPayAmt(sl));
                row.Add(claim.PayerClaimControlNumber);    // I C N
                row.Add(null);                             // Addenda  
                row.Add(c835.PaymentDate);                 // Check Date == 到帳日
                row.Add(PatientResponsibleAmt(sl.Adjustments)); // call it Patient Amt
                // Writes at least four reason cells, each with the group and reason codes joined
                // with no separator, e.g. CO and 45 give "CO45". After the comment cell, 8 - nAdj
                // nulls keep this block at 17 + nAdj + 1 + (8 - nAdj) = 26 cells for any nAdj up
                // to 8. Above 8, the exception abandons the row.
                int nAdj = Math.Max(4, sl.Adjustments.Count);
                for (int i = 0; i < nAdj; i++)
                {
                    if (i < sl.Adjustments.Count)
                        row.Add(sl.Adjustments[i].GroupCode + sl.Adjustments[i].ReasonCode);
                    else
                        row.Add(null);
                }
                row.Add(null);  // Comment

                if (nAdj > 8)
                {
                    throw new Exception("Payment has more than 8 adjustments:" + nAdj);
                }
                for (int i = 0; i < 8 - nAdj; i++)
                {
                    row.Add(null);
                }
                // From here the cells follow ExtraCols: 22 claim-level values, then the 7 line
                // values.
                row.Add(c835.Payer.Name.ToString());
                row.Add(c835.Payer.Name.IdCode.Code);
                row.Add(c835.Payee.Provider.Name.ToString("N"));
                row.Add(c835.Payee.Provider.Name.ToString("NPI"));
                row.Add(claim.InsuredName?.ToString("N"));
                row.Add(claim.InsuredName?.ToString("I"));
                row.Add(claim.PatientControlNo);
                row.Add(claim.PatientName?.ToString("N"));
                row.Add(claim.PatientName?.ToString("I"));
                row.Add(claim.TypeOfBill(null));
                row.Add(claim.ChargeAmount);
                row.Add(claim.AllowedAmount);
                row.Add(AdjustmentAmount(claim.Adjustments));
                row.Add(claim.PatientResponsibleAmount);
                row.Add(claim.PaymentAmount);
                row.Add(claim.ProviderName?.ToString("N"));
                row.Add(claim.ProviderName?.ToString("NPI"));
                row.Add(claim.ClaimStatusCode);
                row.Add(claim.PayerClaimControlNumber);
                row.Add(remarkCodes(claim.RemarkCodes));
                row.Add(claim.FilingCode);
                row.Add(claim.PatientName?.IdCode.Code);
                row.Add(sl.ChargedAmount);
                row.Add(sl.AllowedAmount);
                row.Add(AdjustmentAmount(sl.Adjustments));
                row.Add(sl.PaymentAmount);
                row.Add(sl.NubcRevenueCode);
                string s_unit = sl.PaidUoS == null ? "" : sl.PaidUoS.ToString();
                row.Add(s_unit);
                row.Add(sl.RemarkCodes.ToString());
            }
            return row;
        }


        /// <summary>
        /// The 26 fixed-layout headers. In rows from ServiceLinePmtNull, the four one-letter names
        /// at the end sit over adjustments five to eight.
        /// </summary>
        static List<string> ClaimCols = new List<string>()
        {
            "ACCOUNT",
            "CHECK NUMBER",
            "SERVICE DATE",
            "PAYMENT DATE",
            "CHARGE CODE",
            "CHARGE AMT",
            "PAY CODE",
            "ALLOWED",
            "PAYMENT AMT",
            "ADJUSTMENT CODE",
            "ADJUSTMENT AMT",
            "DEDUCTIBLE",
            "COINS/COPAY",
            "ICN",
            "ADDENDA",
            "CHECK DATE",
            "PT DUE",
            "REASON 1",
            "REASON 2",
            "REASON 3",
            "REASON 4",
            "COMMENT",
            "w",
            "x",
            "y",
            "z"
        };

        /// <summary>
        /// The last seven headers, prefixed "Ln", hold line values and stay null on rows from
        /// ServiceLinePmtNull.
        /// </summary>
        static List<string> ExtraCols = new List<string>()
        {
            "Payer",
            "Payer ID",
            "Payee",
            "Payee ID",
            "Insured",
            "Insured ID",
            "Patient Control #",
            "Patient",
            "Patient ID",
            "Type of Bill",
            "Claim Charge",
            "Claim Allowed",
            "Claim Adjustment",
            "Patient Amt",
            "Claim Paid",
            "Rendering Provider",
            "Rendering NPI",
            "Claim Status",
            "Payer Claim Control #",
            "Remark Code",
            "Filing Code",
            "SubID",
            "Ln Claimed",
            "Ln Allowed",
            "Ln Total Adjustment",
            "Ln Paid",
            "Ln Revenue Code",
            "Ln Unit Paid",
            "Ln Remark Code"
        };


        /// <summary>
        /// Builds the 55-cell row for a claim with no service lines from claim-level data. The
        /// service date is the claim's, the charge code is the claim's first REF with qualifier 9A,
        /// and the amounts and adjustments are the claim's.
        /// </summary>
        private ObjectRow ServiceLinePmtNull(C835 c835, ClaimPmtGroup group, ClaimPmt claim)
        {
            int n = -1;

            ObjectRow row = new ObjectRow();
            row.Add(claim.PatientControlNo);
            row.Add(c835.CheckOrEftNo);

            row.Add(claim.ServiceStartDate);  // 月日
            row.Add(c835.PaymentDate);        // 到帳日

            row.Add(GetRef9A(claim));
            row.Add(claim.ChargeAmount);
            row.Add(c835?.Payer?.Name?.Last);
            row.Add(claim.AllowedAmount);
            row.Add(claim.PaymentAmount * n);
            row.Add("LOWER");
            row.Add(TotalAdjustmentAmt(claim.Adjustments) * -1);

            row.Add(claim.GetAdjustmentAmount("PR:1"));
            decimal? P2 = claim.GetAdjustmentAmount("PR:2");
            decimal? P3 = claim.GetAdjustmentAmount("PR:3");
            // Lifted decimal? addition gives null when either PR:2 or PR:3 is absent, the same
            // rule CoInsPayAmt applies to lines.
            row.Add(P3 + P2);

            row.Add(claim.PayerClaimControlNumber);    // I C N
            row.Add(null);                             // Addenda  
            row.Add(c835.PaymentDate);                 // Check Date == 到帳日
            row.Add(PatientResponsibleAmt(claim.Adjustments)); // call it Patient Amt
            // More than eight claim adjustments are refused before any reason cell is written,
            // because only eight reason cells exist.
            if (claim.Adjustments.Count > 8)
            { 
                throw new Exception($"Payment has more than 8 adjustments on claim level: {claim.Adjustments.Count}");
            }
            // Adjustments 1-4 fill REASON 1-4, the comment cell follows, and adjustments 5-8 fill
            // the cells headed w to z. This block is always 4 + 1 + 4 = 9 cells.
            for (int i = 0; i < 4; i++)  // fix 4 level adjustments
            {
                if (i < claim.Adjustments.Count)
                    row.Add(claim.Adjustments[i].GroupCode + claim.Adjustments[i].ReasonCode);
                else
                    row.Add(null);
            }
            row.Add(null);  // Comment
            for (int i = 4; i < 8; i++)  // fix 4 level adjustments
            {
                if (i < claim.Adjustments.Count)
                    row.Add(claim.Adjustments[i].GroupCode + claim.Adjustments[i].ReasonCode);
                else
                    row.Add(null);
            }
            row.Add(c835.Payer.Name.ToString());
            row.Add(c835.Payer.Name.IdCode.Code);
            row.Add(c835.Payee.Provider.Name.ToString("N"));
            row.Add(c835.Payee.Provider.Name.ToString("NPI"));
            row.Add(claim.InsuredName?.ToString("N"));
            row.Add(claim.InsuredName?.ToString("I"));
            row.Add(claim.PatientControlNo);
            row.Add(claim.PatientName?.ToString("N"));
            row.Add(claim.PatientName?.ToString("I"));
            row.Add(claim.TypeOfBill(null));
            row.Add(claim.ChargeAmount);
            row.Add(claim.AllowedAmount);
            row.Add(AdjustmentAmount(claim.Adjustments));
            row.Add(claim.PatientResponsibleAmount);
            row.Add(claim.PaymentAmount);
            row.Add(claim.ProviderName?.ToString("N"));
            row.Add(claim.ProviderName?.ToString("NPI"));
            row.Add(claim.ClaimStatusCode);
            row.Add(claim.PayerClaimControlNumber);
            row.Add(remarkCodes(claim.RemarkCodes));
            row.Add(claim.FilingCode);
            row.Add(claim.PatientName?.IdCode.Code);
            // Seven nulls stand in place of the line-level columns at the end of ExtraCols.
            row.Add(null);
            row.Add(null);
            row.Add(null);
            row.Add(null);
            row.Add(null);
            row.Add(null);
            row.Add(null);
            return row;
        }
        /// <summary>
        /// Returns the ID of the first REF whose qualifier is "9A", or null when none has it.
        /// </summary>
        String GetRef9A(ClaimPmt claim)
        {
            string res = null;
            foreach (Data.Segment.REF r in claim.REFs)
            {
                if (r.IDQualifier == "9A")
                {
                    res = r.ID;
                    break;
                }
            }
            return res;
        }
        /// <summary>
        /// Writes the code, a hyphen, then the four modifiers run together, with null modifiers
        /// interpolated as empty. Code X1234 with only modifier M1 gives "X1234-M1", and a code
        /// with no modifiers still ends in "-".
        /// </summary>
        private String ChargeCode(ProcedureCode pc)
        {
            return $"{pc.Code}-{pc.Modifier1}{pc.Modifier2}{pc.Modifier3}{pc.Modifier4}";
        }
        /// <summary>
        /// Sums amounts of adjustments in group PR and skips null amounts. An empty list, or one
        /// with no PR entries, gives 0 rather than null.
        /// </summary>
        private decimal PatientResponsibleAmt(List<Data.PmtAdjustment> adjustments)
        {
            decimal retVal = 0;
            foreach (Data.PmtAdjustment adjustment in adjustments)
            {
                if (adjustment.GroupCode == "PR")
                {
                    if (adjustment.Amount != null)
                        retVal += (decimal)adjustment.Amount;
                }
            }
            return retVal;
        }
        /// <summary>
        /// Null unless both the PR:2 and PR:3 amounts are present. For example, 10 and 15 give 25,
        /// but 10 alone gives null.
        /// </summary>
        private decimal? CoInsPayAmt(ServiceLinePmt sl)
        {
            decimal? P2 = sl.GetAdjustmentAmount("PR:2");
            decimal? P3 = sl.GetAdjustmentAmount("PR:3");

            return (P2 == null || P3 == null) ? (decimal?)null : P2 + P3;
        }
        /// <summary>
        /// Sums every adjustment amount regardless of group and skips null amounts. Callers negate
        /// the result before writing it.
        /// </summary>
        private decimal TotalAdjustmentAmt(List<Data.PmtAdjustment> adjustments)
        {
            decimal retVal = 0;
            foreach (Data.PmtAdjustment adjustment in adjustments)
            {
                if (adjustment.Amount != null)
                    retVal += (decimal)adjustment.Amount;
            }
            return retVal;
        }
    }    
}
