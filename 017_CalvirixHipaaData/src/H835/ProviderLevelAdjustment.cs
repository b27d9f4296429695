/*
 * Holds provider-level adjustments: ProviderAdjustment formats one adjustment as text, and
 * ProviderLevelAdjustment groups a list of them under a provider and a fiscal period.
 */
using System;
using System.Collections.Generic;

namespace Calvirix.Hipaa.Data.H835
{
    public class ProviderAdjustment
    {
        public String Reason { get; set; }
        public String AdjustmentID { get; set; }
        public Decimal? Amount { get; set; }
        /// <summary>
        /// Empty when Reason is empty. The ID is padded with 30 spaces and cut into 2, 17 and 11
        /// characters joined by dashes, so anything past the 30th character is dropped. The amount
        /// is printed as currency in the current culture.
        /// </summary>
        public override string ToString()
        {
            String s = "";
            if (!String.IsNullOrEmpty(this.Reason))
            {
                String id = "";
                if (!String.IsNullOrEmpty(this.AdjustmentID))
                {
                    id = this.AdjustmentID + new String(' ', 30);
                    id = id.Substring(0, 2) + "-" + id.Substring(2, 17) + "-" + id.Substring(19, 11);
                }

                s = String.Format("Reason={0} Adjustment ID={1} Amount={2:C2}", this.Reason, id, this.Amount);
            }
            return s;
        }
    }

    public class ProviderLevelAdjustment
    {
        public String ProviderNPI { get; set; }
        public String FiscalPeriod { get; set; }
        public List<ProviderAdjustment> ProviderAdjustments { get; set; }
    }


}
