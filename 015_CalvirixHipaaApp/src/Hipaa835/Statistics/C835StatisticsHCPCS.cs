/*
 * Groups 835 service-line payments by adjudicated procedure code ("qualifier:code") and computes
 * count, total, average, minimum, maximum and standard deviation for the charged, adjusted, paid
 * and allowed amounts of each code. CollectStatistics fills the _HCPCSs dictionary, then calls
 * calculateStatistics, which reads that same dictionary, so the figures are only right after a
 * full collection pass. A line's adjusted amount is the sum of its own adjustment amounts. Collect
 * returns the states sorted by code, while HcpcsValues flattens each one into an ObjectRow in the
 * order of Fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Calvirix.Hipaa.Data.H835;
using Calvirix.Hipaa.Data;
using Calvirix.Hipaa.App.Def;

namespace Calvirix.Hipaa.App.Hipaa835.Statistics
{
    /// <summary>
    /// Holds the amounts of every service line sharing one procedure code, plus the figures derived
    /// from them.
    /// </summary>
    public class HcpcsState
    {
        public string Code { get; set; }

        public int Count { get; set; }

        /// <summary>
        /// The four lists grow together, one entry per service line, so they always have equal
        /// length and index i refers to the same line in each.
        /// </summary>
        public List<decimal> ChargedAmounts { get; set; }
        public List<decimal> AdjustedAmounts { get; set; }
        public List<decimal> PaidAmounts { get; set; }
        public List<decimal> AllowedAmounts { get; set; }

        public decimal AverageChargedAmount { get; set; }
        public decimal MinChargedAmount { get; set; }
        public decimal MaxChargedAmount { get; set; }
        public decimal SdChargedAmount { get; set; }
        public decimal TotalChargedAmount { get; set; }

        public decimal AverageAdjustedAmount { get; set; }
        public decimal MinAdjustedAmount { get; set; }
        public decimal MaxAdjustedAmount { get; set; }
        public decimal SdAdjustedAmount { get; set; }
        public decimal TotalAdjustedAmount { get; set; }

        public decimal AveragePaidAmount { get; set; }
        public decimal MinPaidAmount { get; set; }
        public decimal MaxPaidAmount { get; set; }
        public decimal SdPaidAmount { get; set; }
        public decimal TotalPaidAmount { get; set; }

        public decimal AverageAllowedAmount { get; set; }
        public decimal MinAllowedAmount { get; set; }
        public decimal MaxAllowedAmount { get; set; }
        public decimal SdAllowedAmount { get; set; }
        public decimal TotalAllowedAmount { get; set; }

        /// <summary>
        /// Fields holds property names and ColumnNames holds display labels, 22 each and in the
        /// same order as the values HcpcsValues adds to a row. Labels such as "Min" and "Total"
        /// repeat, so only Fields is unique.
        /// </summary>
        public static string[] Fields { get; set; }
        public static List<string> ColumnNames { get; set; }

        static HcpcsState()
        {
            Fields = new string[] { "Code", "Count",
                "AverageChargedAmount", "MinChargedAmount", "MaxChargedAmount", "SdChargedAmount", "TotalChargedAmount",
                "AverageAdjustedAmount", "MinAdjustedAmount", "MaxAdjustedAmount", "SdAdjustedAmount", "TotalAdjustedAmount",
                "AveragePaidAmount", "MinPaidAmount", "MaxPaidAmount", "SdPaidAmount", "TotalPaidAmount",
                "AverageAllowedAmount", "MinAllowedAmount", "MaxAllowedAmount", "SdAllowedAmount", "TotalAllowedAmount"
                };
            ColumnNames = new List<string>() {"Code", "Count",
                "Average Charged", "Min", "Max", "Std Deviation", "Total",
                "Average Adjusted", "Min", "Max", "Std Deviation", "Total" ,
                "Average Paid", "Min", "Max", "Std Deviation", "Total" ,
                "Average Allowed", "Min", "Max", "Std Deviation", "Total" 
                };

        }
        /// <summary>
        /// All four lists start empty; CollectStatistics always adds a line right after creating a
        /// state.
        /// </summary>
        internal HcpcsState(string code)
        {
            Code = code;
            ChargedAmounts = new List<decimal>();
            AdjustedAmounts = new List<decimal>();
            PaidAmounts = new List<decimal>();
            AllowedAmounts = new List<decimal>();
        }
    }
    public class C835StatisticsHCPCS
    {
        /// <summary>
        /// Rebuilt on every CollectStatistics call and read afterwards by calculateStatistics,
        /// which is how the two methods pass data.
        /// </summary>
        private Dictionary<string, HcpcsState> _HCPCSs;
     
       
        /// <summary>
        /// Each call uses a new instance, so results from earlier calls never mix in.
        /// </summary>
        public static List<HcpcsState> Collect(List<C835> c835s)
        {
            C835StatisticsHCPCS m = new C835StatisticsHCPCS();
            return m.CollectStatistics(c835s);
        }

        /// <summary>
        /// The values are added in exactly the order of Fields and ColumnNames, so a change to one
        /// list must be made to all three.
        /// </summary>
        public static List<ObjectRow> HcpcsValues(List<C835> c835s)
        {
            C835StatisticsHCPCS m = new C835StatisticsHCPCS();
            List<ObjectRow> ret = new List<ObjectRow>();
            foreach(HcpcsState s in m.CollectStatistics(c835s))
            {
                ObjectRow row = new ObjectRow();
                row.Add(s.Code);
                row.Add(s.Count);
                row.Add(s.AverageChargedAmount);
                row.Add(s.MinChargedAmount);
                row.Add(s.MaxChargedAmount);
                row.Add(s.SdChargedAmount);
                row.Add(s.TotalChargedAmount);

                row.Add(s.AverageAdjustedAmount);
                row.Add(s.MinAdjustedAmount);
                row.Add(s.MaxAdjustedAmount);
                row.Add(s.SdAdjustedAmount);
                row.Add(s.TotalAdjustedAmount);

                row.Add(s.AveragePaidAmount);
                row.Add(s.MinPaidAmount);
                row.Add(s.MaxPaidAmount);
                row.Add(s.SdPaidAmount);
                row.Add(s.TotalPaidAmount);

                row.Add(s.AverageAllowedAmount);
                row.Add(s.MinAllowedAmount);
                row.Add(s.MaxAllowedAmount);
                row.Add(s.SdAllowedAmount);
                row.Add(s.TotalAllowedAmount);
                ret.Add(row);
            }
            return ret;
       }

        private List<HcpcsState> CollectStatistics(List<C835> c835s)
        {
            // Reset here so that repeated calls on one instance do not accumulate.
            _HCPCSs = new Dictionary<string, HcpcsState>();
            foreach(C835 c835 in c835s)
            {
               foreach (ClaimPmtGroup cpg in c835.ClaimPmtGroups)
                {
                    foreach (ClaimPmt c in cpg.ClaimPmts)
                    {
                        foreach (ServiceLinePmt s in c.ServiceLinePmts)
                        {
                            // For example, qualifier "HC" with code "99213" gives the key
                            // "HC:99213".
                            string code = s.AdjudicatedPC.Qualifier + ":" + s.AdjudicatedPC.Code;
                            // Only lines whose key trims to a bare ":" are skipped. A line with
                            // just one part, such as "HC:", is still grouped under that key.
                            if (code.Trim() == ":")
                            {
                                continue;
                            }
                            HcpcsState state;
                            if (_HCPCSs.ContainsKey(code))
                            {
                                state = _HCPCSs[code];
                            }
                            else
                            {
                                state = new HcpcsState(code);
                                _HCPCSs.Add(code, state);
                            }
                            // Missing amounts are recorded as 0 rather than skipped, so each line
                            // adds exactly one value to every list.
                            decimal chargedAmount = s.ChargedAmount == null ? 0 : (decimal)s.ChargedAmount;
                            decimal paidAmount = s.PaymentAmount == null ? 0 : (decimal)s.PaymentAmount;
                            decimal allowedAmount = s.AllowedAmount == null ? 0 : (decimal)s.AllowedAmount;
                            // For example, adjustments of 20 and 5 on one line give an adjusted
                            // amount of 25, and a line with no adjustments gives 0.
                            decimal adjustedAmount = 0;
                            foreach (PmtAdjustment pa in s.Adjustments)
                            {
                                adjustedAmount += pa.Amount == null ? 0 : (decimal)pa.Amount;
                            }
                            // All four lists are appended together to keep their indices aligned.
                            state.ChargedAmounts.Add(chargedAmount);
                            state.PaidAmounts.Add(paidAmount);
                            state.AllowedAmounts.Add(allowedAmount);
                            state.AdjustedAmounts.Add(adjustedAmount);
                        }
                    }
                }
            }
            // This must run after the loop, once every line is in the dictionary.
            calculateStatistics();
            return _HCPCSs.Values.ToList<HcpcsState>().OrderBy(hcpcs => hcpcs.Code).ToList();
        }

        private void calculateStatistics()
        {
            foreach (HcpcsState H in this._HCPCSs.Values)
            {
                // Count comes from ChargedAmounts, which matches the other three lists. It is at
                // least 1, because a state only exists once a line was added, so the divisions
                // below cannot hit zero.
                H.Count = H.ChargedAmounts.Count;
                H.TotalChargedAmount = StatUtil.listTotal(H.ChargedAmounts);
                // For example, charges of 100, 150 and 200 give a total of 450 and an average of
                // 150.
                H.AverageChargedAmount = H.TotalChargedAmount / H.Count;
                H.MaxChargedAmount = StatUtil.listMax(H.ChargedAmounts);
                // Each deviation uses the average assigned just above it, so the average must be
                // computed first.
                H.SdChargedAmount = StatUtil.listStdDevivation(H.ChargedAmounts, H.AverageChargedAmount);
                H.MinChargedAmount = StatUtil.listMin(H.ChargedAmounts);
                H.TotalAdjustedAmount = StatUtil.listTotal(H.AdjustedAmounts);
                H.AverageAdjustedAmount = H.TotalAdjustedAmount / H.Count;
                H.MaxAdjustedAmount = StatUtil.listMax(H.AdjustedAmounts);
                H.SdAdjustedAmount = StatUtil.listStdDevivation(H.AdjustedAmounts, H.AverageAdjustedAmount);
                H.MinAdjustedAmount = StatUtil.listMin(H.AdjustedAmounts);
                H.TotalPaidAmount = StatUtil.listTotal(H.PaidAmounts);
                H.AveragePaidAmount = H.TotalPaidAmount / H.Count;
                H.MaxPaidAmount = StatUtil.listMax(H.PaidAmounts);
                H.SdPaidAmount = StatUtil.listStdDevivation(H.PaidAmounts, H.AveragePaidAmount);
                H.MinPaidAmount = StatUtil.listMin(H.PaidAmounts);
                H.TotalAllowedAmount = StatUtil.listTotal(H.AllowedAmounts);
                H.AverageAllowedAmount = H.TotalAllowedAmount / H.Count;
                H.MaxAllowedAmount = StatUtil.listMax(H.AllowedAmounts);
                H.SdAllowedAmount = StatUtil.listStdDevivation(H.AllowedAmounts, H.AverageAllowedAmount);
                H.MinAllowedAmount = StatUtil.listMin(H.AllowedAmounts);
            }
        }
    }
}
