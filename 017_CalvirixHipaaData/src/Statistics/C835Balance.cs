/*
 * Checks the payment arithmetic of 835 transactions in a parsed EDI file by walking ISA, GS and ST
 * envelopes and skipping any ST whose HipaaData is not a C835. For each claim it checks every
 * service line, then the claim, then the transaction against its payment amount. Every mismatch
 * throws an Exception carrying the amounts in currency format, so checking stops at the first
 * failure.
 */
using System;
using System.Collections.Generic;

namespace Calvirix.Hipaa.Data.Statistics
{
    public class C835Balance
    {
        public static void Check(Edi.Bin.CEdiFile edi)
        {
            foreach (var isa in edi)
            {
                //ISA
                foreach (var gs in isa)
                {
                    //GS
                    foreach (var st in gs)
                    {
                        H835.C835 eClaim = st.HipaaData as H835.C835;
                        if (eClaim != null)
                        {
                            foreach (var loop in eClaim.ClaimPmtGroups)
                            {
                                foreach (var clm in loop.ClaimPmts)
                                {
                                    CheckClaimBalance(clm);
                                }
                            }
                            check835TxnBalance(eClaim);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A claim balances when charge minus (claim adjustments plus all line adjustments) equals
        /// the payment; e.g. charge 100, claim adjustments 10, line adjustments 30 needs payment
        /// 60.
        /// </summary>
        private static void CheckClaimBalance(H835.ClaimPmt pmt)
        {
            decimal LineAdjustmentAmount = 0;
            //SVC
            foreach (var line in pmt.ServiceLinePmts)
            {
                // CheckLineBalance throws on an unbalanced line before the claim is checked and
                // otherwise returns that line's adjustment total.
                LineAdjustmentAmount += CheckLineBalance(line);
            }

            decimal adjustment = SumAdjustment(pmt.Adjustments);
            // Exact decimal comparison with no rounding tolerance.
            if (pmt.ChargeAmount - (adjustment + LineAdjustmentAmount) != pmt.PaymentAmount)
            {
                throw new Exception(string.Format("Claim doesn't balance. Claim:{0:C}, Claim Adj:{1:C}, Line Adj:{2:C}, Paid:{3:C}",
                    pmt.ChargeAmount, adjustment, LineAdjustmentAmount, pmt.PaymentAmount));
            }
        }
        private static decimal CheckLineBalance(H835.ServiceLinePmt sl)
        {
            var adjustment = SumAdjustment(sl.Adjustments);
            // A line balances when charged minus its adjustments equals paid; e.g. 50 charged, 20
            // adjusted requires 30 paid.
            if (sl.ChargedAmount - adjustment != sl.PaymentAmount)
            {
                throw new Exception(string.Format("Line doesn't balance. Claim:{0:C}, Adjustment:{1:C}, Paid:{2:C}",
                    sl.ChargedAmount, adjustment, sl.PaymentAmount));
            }

            return adjustment;
        }
        /// <summary>
        /// Sums claim payments across all groups and subtracts provider-level adjustments; e.g. 500
        /// paid and 20 in PLB amounts must equal a payment amount of 480.
        /// </summary>
        private static void check835TxnBalance(H835.C835 c835)
        {
            decimal totalPaid = 0;
            foreach (var loop in c835.ClaimPmtGroups)
            {
                foreach (var clm in loop.ClaimPmts)
                {
                    // Claims without a payment amount add nothing to the total.
                    if (clm.PaymentAmount != null)
                    {
                        totalPaid += (decimal)clm.PaymentAmount;
                    }
                }
            }

            decimal totalPLB = 0;
            foreach (var loop in c835.ProviderLevelAdjustments)
            {
                foreach (var adj in loop.ProviderAdjustments)
                {
                    if (adj.Amount != null)
                    {
                        totalPLB += (decimal)adj.Amount;
                    }
                }
            }

            var Balance = totalPaid - totalPLB;
            if (Balance != c835.PaymentAmount)
            {
                throw new Exception(string.Format("835 Transcation doesn't balance. Paid:{0:C}, PLB adjustment:{1:C}, Check Amount:{2:C}",
                    totalPaid, totalPLB, c835.PaymentAmount));
            }
        }

        /// <summary>
        /// Null amounts are skipped, so an empty list or all-null amounts give 0.
        /// </summary>
        private static decimal SumAdjustment(List<PmtAdjustment> adjustments)
        {
            decimal adj = 0;
            foreach (var each in adjustments)
            {
                if (each.Amount != null) { adj += (decimal) each.Amount; }
            }
            return adj;
        }
    }
}
