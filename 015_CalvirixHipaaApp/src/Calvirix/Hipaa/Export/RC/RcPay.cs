/*
 * Flattens an 835 claim payment into a record for reporting. It copies the payment's amounts,
 * status and filing code, and keeps the source file name. RcPay turns the claim adjustments into
 * display text, and RcPaySLine does the same for each service line, adding its remark codes. Both
 * use Adjustment2Str, so their adjustment text has the same format.
 */
using Calvirix.Edi.Bin;
using Calvirix.Hipaa.Data;
using Calvirix.Hipaa.Data.H835;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Calvirix.Hipaa.Export.RC
{
    public class RcPay
    {

        public string File { get; set; }
        public ClaimPmt Pmt835 { get; set; }
        public string PatientControlNo { get; set; }
        public string ClaimStatusCode { get; set; }
        public string FilingCode { get; set; }
        public decimal Paid { get; set; }
        public decimal? Charged { get; set; }
        public decimal? PatientResponsible { get; set; }
        public string AdjustmentString { get; set; }

        public List<RcPaySLine> SlinePmts { get; set; } = new List<RcPaySLine>();

        public RcPay(ClaimPmt pmt, CEdiFile edi)
        {
            Pmt835 = pmt;
            PatientControlNo = pmt.PatientControlNo;
            Charged = pmt.ChargeAmount;
            // Requires the payment amount to be present, because Value is read directly.
            Paid = pmt.PaymentAmount.Value;
            ClaimStatusCode = pmt.ClaimStatusCode;
            FilingCode = pmt.FilingCode;
            PatientResponsible = pmt.PatientResponsibleAmount;
            AdjustmentString = Adjustment2Str(pmt.Adjustments);
            File = Path.GetFileName(edi.Name);

            foreach (var sline in pmt.ServiceLinePmts)
            {
                SlinePmts.Add(new RcPaySLine(sline));
            }
        }
        /// <summary>
        /// Labels for the few group:reason combinations given names; any other pair is shown as its
        /// raw key.
        /// </summary>
        static Dictionary<string, string> _AdjReason = new Dictionary<string, string> {
            { "PR:1", "Deductible" },
            { "PR:2", "Co-Ins" },
            { "PR:3", "Co-Pay" },
            { "CO:45", "Contracted" }
         };
        /// <summary>
        /// Each adjustment becomes a label, or the raw "group:reason" key, followed by its amount
        /// in the current culture's currency format and two spaces. For example, PR with reason 2
        /// and amount 15 gives "Co-Ins" with 15 as currency. An empty list gives an empty string.
        /// </summary>
        public static string Adjustment2Str(List<PmtAdjustment> Adjustments)
        {
            StringBuilder sb = new StringBuilder(256);

            foreach (var adj in Adjustments)
            {
                var key = adj.GroupCode + ":" + adj.ReasonCode;
                if (_AdjReason.ContainsKey(key))
                {
                    sb.Append(string.Format("{0} {1:C}  ", _AdjReason[key], adj.Amount));
                }
                else
                {
                    sb.Append(string.Format("{0} {1:C}  ", key, adj.Amount));
                }
            }
            return sb.ToString();
        }
    }

    public class RcPaySLine
    {
        public string LineControlNo { get; set; }
        public string NUBC { get; set; }
        public string HCPCS { get; set; }
        public decimal? Charged { get; set; }
        public decimal? Paid { get; set; }
        public decimal? Allowed { get; set; }
        public double? PaidUoS { get; set; }
        public string AdjustmentString { get; set; }
        public string Remarks { get; set; }
        public RcPaySLine(ServiceLinePmt pmt)
        {
            LineControlNo = pmt.LineControlNo;
            NUBC = pmt.NubcRevenueCode;
            HCPCS = pmt.AdjudicatedPC.Code;
            Charged = pmt.ChargedAmount;
            Paid = pmt.PaymentAmount;
            Allowed = pmt.AllowedAmount;
            PaidUoS = pmt.PaidUoS;
            AdjustmentString = RcPay.Adjustment2Str(pmt.Adjustments);

            Remarks = R2S(pmt);
        }

        /// <summary>
        /// Remark codes with qualifier HE are shown bare, and others as "qualifier:code", all
        /// joined with ", ". Returns null when there are no remark codes.
        /// </summary>
        string R2S(ServiceLinePmt pmt)
        {
            string s = null;
            if (pmt.RemarkCodes != null)
            {
                foreach (var r in pmt.RemarkCodes.Codes)
                {
                    if (s != null)
                    {
                        s += ", ";
                    }
                    if (r.Qualifier == "HE")
                    {
                        s += r.Code;
                    }
                    else
                    {
                        s += r.Qualifier + ":" + r.Code;
                    }
                }
            }
            return s;
        }
    }
}
