/*
 * Turns a list of CAS segment nodes into flat adjustment records for claims or service lines.
 * ParseAdjustments walks each node and reads its group code from position 1. It then builds a
 * PaymentAdjustment for each reason/amount/quantity triple starting at positions 2, 5, 8 and so
 * on, stopping at the first empty reason code. The two public methods copy each parsed adjustment
 * into ClaimPmtAdjustment or ServiceLinePmtAdjustment and leave Id at its default of 0.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Calvirix.Edi.Bin;
using System.Windows.Forms;

namespace Calvirix.Hipaa.Data{
    public class PaymentAdjustment{
        public string GroupCode    { get; set; }
        public string ReasonCode   { get; set; }
        public Decimal? Amount     { get; set; }
        public Decimal? Quantity   { get; set; }
        /// <summary>
        /// Reads the triple whose reason code sits at position n, with the amount at n+1 and the
        /// quantity at n+2. With a null node every property stays null. With an empty reason code,
        /// Amount and Quantity are not read and stay null, and ParseAdjustments takes that empty
        /// reason code as the end of the node.
        /// </summary>
        public PaymentAdjustment(clsNodeD ndCAS, string sGroupCode, int n)
        {
            if (ndCAS != null)
            {
                GroupCode = sGroupCode;
                ReasonCode = CUtil.GetDE(ndCAS, n);
                if (!string.IsNullOrEmpty(ReasonCode))
                {
                    string s = CUtil.GetDE(ndCAS, n + 1);
                    decimal d;
                    // The invariant culture makes "1,234.50" parse as 1234.50 on any machine
                    // locale, and empty or malformed text leaves the value null instead of
                    // throwing.
                    if (decimal.TryParse(s, NumberStyles.Number, CultureInfo.InvariantCulture, out d))
                        Amount = d;
                    else
                        Amount = null;
                    s = CUtil.GetDE(ndCAS, n + 2);
                    if (decimal.TryParse(s, NumberStyles.Number, CultureInfo.InvariantCulture, out d))
                        Quantity = d;
                    else
                        Quantity = null;
                }
            }
        }

        public override string ToString()
        {
            // C2 formats Amount as currency in the current culture, and a null Amount or Quantity
            // prints as empty text.
            return string.Format("Adjustment Group code:{0} Reason code:{1} Amount:{2:C2} Quantity:{3} ", GroupCode, ReasonCode, Amount, Quantity);
        }
    }

    public static class PaymentAdjustments{
        /// <summary>
        /// A null or empty input list gives an empty result list.
        /// </summary>
        public static List<ClaimPmtAdjustment> ParseClaimPaymentAdjustment(List<clsNodeD> ndCASs)
        {
            List<PaymentAdjustment> paymentAdjustments = ParseAdjustments(ndCASs);
            List<ClaimPmtAdjustment> adjustments = new List<ClaimPmtAdjustment>();
            foreach (var adjustment in paymentAdjustments)
            {
                ClaimPmtAdjustment a = new ClaimPmtAdjustment();
                a.GroupCode = adjustment.GroupCode;
                a.ReasonCode = adjustment.ReasonCode;
                a.Amount = adjustment.Amount;
                a.Quantity = adjustment.Quantity;
                adjustments.Add(a);
            }
            return adjustments;
        }

        public static List<ServiceLinePmtAdjustment> ParseServiceLinePaymentAdjustment(List<clsNodeD> ndCASs)
        {
            List<PaymentAdjustment> paymentAdjustments = ParseAdjustments(ndCASs);
            List<ServiceLinePmtAdjustment> adjustments = new List<ServiceLinePmtAdjustment>();
            foreach (var adjustment in paymentAdjustments)
            {
                ServiceLinePmtAdjustment a = new ServiceLinePmtAdjustment();
                a.GroupCode = adjustment.GroupCode;
                a.ReasonCode = adjustment.ReasonCode;
                a.Amount = adjustment.Amount;
                a.Quantity = adjustment.Quantity;
                adjustments.Add(a);
            }
            return adjustments;
        }

        private static List<PaymentAdjustment> ParseAdjustments(List<clsNodeD> ndCASs)
        {
            List<PaymentAdjustment> adjustments = new List<PaymentAdjustment>();
            if (ndCASs != null)
            {
                foreach (var ndCAS in ndCASs)
                {
                    string sGroupCode = CUtil.GetDE(ndCAS, 1);
                    // Each node gives at most six triples: i from 0 to 5 puts the reason codes at
                    // positions 2, 5, 8, 11, 14 and 17.
                    for (int i = 0; i < 6; i++)
                    {
                        PaymentAdjustment adjustment = new PaymentAdjustment(ndCAS, sGroupCode, 2 + 3 * i);
                        // The first empty reason code ends this node, so a filled triple after a
                        // gap is never read.
                        if (string.IsNullOrEmpty(adjustment.ReasonCode))
                            break;
                        adjustments.Add(adjustment);
                    }
                }
            }
            return adjustments;
        }
    }
}
