/*
 * Holds one claim adjustment (group code, reason code, amount, quantity) and renders it as text.
 * Both string forms return "" unless the group and reason codes are both present.
 * AdjustmentsToString joins the short forms of a list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Calvirix.Hipaa.Data
{
    /// <summary>
    /// For sv1001, sv102, and SV103 CAS DE.
    /// </summary>
    public class PmtAdjustment
    {
        public string GroupCode { get; set; }
        public string ReasonCode { get; set; }
        public decimal? Amount { get; set; }
        public double? Quantity { get; set; }

        public PmtAdjustment()
        {
            GroupCode = null;
            ReasonCode = null;
            Amount = null;
            Quantity = null;
        }
        public override string ToString()
        {
            if (!string.IsNullOrEmpty(GroupCode) && !string.IsNullOrEmpty(ReasonCode))
            {
                // {2:C} formats Amount as currency in the current culture, and a null Amount or
                // Quantity prints as nothing.
                return string.Format("Group code:{0} Reason: {1} Amount:{2:C} Quantity:{3}", GroupCode, ReasonCode, Amount, Quantity);
            }
            return "";
        }
        public string ToString2()
        {
            if (!string.IsNullOrEmpty(GroupCode) && !string.IsNullOrEmpty(ReasonCode))
            {
                // Short form used for lists. For example, group "CO", reason "45" and amount 10
                // with no quantity gives "CO:45" followed by 10 as currency.
                if (Quantity.HasValue) return string.Format("{0}:{1} {2:C} Qty={3}", GroupCode, ReasonCode, Amount, Quantity);
                else return string.Format("{0}:{1} {2:C}", GroupCode, ReasonCode, Amount);
            }
            return "";
        }

        public static string AdjustmentsToString(List<PmtAdjustment> adjs)
        {
            StringBuilder sb=new StringBuilder();
            if (adjs != null) {
                for(int i=0;i<adjs.Count;i++)
                {
                    // The separator is added for every item after the first, so an entry missing a
                    // code still leaves an empty slot, e.g. "A, , B". A null list gives "".
                    if (i > 0) sb.Append(", ");
                    sb.Append(adjs[i].ToString2());
                }
            }

            return sb.ToString();
        }
    }
}
