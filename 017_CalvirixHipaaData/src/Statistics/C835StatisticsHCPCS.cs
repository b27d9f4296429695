/*
 * Summarises 835 service-line payments per adjudicated procedure code. CollectStatistics walks
 * every service line of every claim, keys each by "qualifier:code", and skips lines whose key has
 * neither part. It records charged, paid, allowed and summed-adjustment amounts, with nulls as
 * zero, into one HcpcsState per key. calculateStatistics then fills count, total, average, min,
 * max and standard deviation for each of the four lists, and the states come back sorted by code.
 * HcpcsValues flattens each state into a row whose order must match ColumnNames and Fields.
 */
using Calvirix.Hipaa.App.Def;
using Calvirix.Hipaa.Data.H835;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Calvirix.Hipaa.Data.Statistics
{
    /// <summary>
    /// The four amount lists always grow together, one entry per service line, so their counts are
    /// equal and any one of them gives the line count.
    /// </summary>
    public class HcpcsState
    {
        public string Code { get; set; }
        public int Count { get; set; }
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
        /// Property names in output column order, 22 entries matching ColumnNames one to one; keep
        /// both lists and the row.Add order in HcpcsValues aligned.
        /// </summary>
        public static string[] Fields { get; set; } = new string[]
        {
            "Code",
            "Count",
            "AverageChargedAmount",
            "MinChargedAmount",
            "MaxChargedAmount",
            "SdChargedAmount",
            "TotalChargedAmount",
            "AverageAdjustedAmount",
            "MinAdjustedAmount",
            "MaxAdjustedAmount",
            "SdAdjustedAmount",
            "TotalAdjustedAmount",
            "AveragePaidAmount",
            "MinPaidAmount",
            "MaxPaidAmount",
            "SdPaidAmount",
            "TotalPaidAmount",
            "AverageAllowedAmount",
            "MinAllowedAmount",
            "MaxAllowedAmount",
            "SdAllowedAmount",
            "TotalAllowedAmount"
        };


        /// <summary>
        /// Headings such as "Min" and "Total" repeat in each group, so a column's meaning comes
        /// from its position, not its heading.
        /// </summary>
        public static List<string> ColumnNames { get; set; } = new List<string>()
            {
                "Code",
                "Count",
                "Average Charged", "Min", "Max", "Std Deviation", "Total",
                "Average Adjusted", "Min", "Max", "Std Deviation", "Total",
                "Average Paid", "Min", "Max", "Std Deviation", "Total",
                "Average Allowed", "Min", "Max", "Std Deviation", "Total"
            };


        /// <summary>
        /// Lists start empty and are filled only by CollectStatistics.
        /// </summary>
        internal HcpcsState(string code)
        {
            Code = code;
            ChargedAmounts = new List<decimal>();
            AdjustedAmounts = new List<decimal>();
            PaidAmounts = new List<decimal>();
            AllowedAmounts = new List<decimal>();
        }

        /// <summary>
        /// Joins ColumnNames with commas and no quoting, e.g. "Code,Count,Average Charged,Min,...";
        /// an empty list returns null.
        /// </summary>
        public static string ColumnTitle()
        {
            string columns = null;
            foreach (var each in ColumnNames)
            {
                // Starting from null means the first name gets no leading comma.
                if (columns != null) { columns += ","; }
                columns += each;
            }
            return columns;
        }
    }

    public class C835StatisticsHCPCS
    {
        /// <summary>
        /// Recreated at the start of each CollectStatistics call and read by calculateStatistics,
        /// which must run only after collection.
        /// </summary>
        private Dictionary<string, HcpcsState> _HCPCSs;

        public static List<HcpcsState> Collect(List<C835> c835s)
        {
            C835StatisticsHCPCS stat = new C835StatisticsHCPCS();
            return stat.CollectStatistics(c835s);
        }

        public static List<ObjectRow> HcpcsValues(List<C835> c835s)
        {
            C835StatisticsHCPCS stat = new C835StatisticsHCPCS();
            List<ObjectRow> rows = new List<ObjectRow>();

            // Values are added in the same order as ColumnNames: code, count, then average, min,
            // max, deviation and total for charged, adjusted, paid and allowed.
            foreach (var each in stat.CollectStatistics(c835s))
            {
                /*****  Column Order *****/
                ObjectRow row = new ObjectRow();
                row.Add(each.Code);
                row.Add(each.Count);
                row.Add(each.AverageChargedAmount);
                row.Add(each.MinChargedAmount);
                row.Add(each.MaxChargedAmount);
                row.Add(each.SdChargedAmount);
                row.Add(each.TotalChargedAmount);

                row.Add(each.AverageAdjustedAmount);
                row.Add(each.MinAdjustedAmount);
                row.Add(each.MaxAdjustedAmount);
                row.Add(each.SdAdjustedAmount);
                row.Add(each.TotalAdjustedAmount);

                row.Add(each.AveragePaidAmount);
                row.Add(each.MinPaidAmount);
                row.Add(each.MaxPaidAmount);
                row.Add(each.SdPaidAmount);
                row.Add(each.TotalPaidAmount);

                row.Add(each.AverageAllowedAmount);
                row.Add(each.MinAllowedAmount);
                row.Add(each.MaxAllowedAmount);
                row.Add(each.SdAllowedAmount);
                row.Add(each.TotalAllowedAmount);

                rows.Add(row);
            }
            return rows;
        }

        private List<HcpcsState> CollectStatistics(List<C835> c835s)
        {
            _HCPCSs = new Dictionary<string, HcpcsState>();

            foreach (var file in c835s)
            {
                foreach (var loop in file.ClaimPmtGroups)
                {
                    foreach (var claim in loop.ClaimPmts)
                    {
                        foreach (var line in claim.ServiceLinePmts)
                        {
                            // E.g. qualifier "HC" and code "99213" give key "HC:99213";
                            // line.AdjudicatedPC must be non-null.
                            string key = line.AdjudicatedPC.Qualifier + ":" + line.AdjudicatedPC.Code;
                            // When both parts are null, empty or whitespace the key trims to ":"
                            // and the line is left out of every statistic.
                            if (key.Trim() == ":") { continue; }
                                
                            HcpcsState stat;
                            if (_HCPCSs.ContainsKey(key))  {  stat = _HCPCSs[key]; }
                            else    { stat = new HcpcsState(key); _HCPCSs.Add(key, stat); }

                            // Null amounts become zero but still count as a line, so they lower
                            // averages and can set the minimum.
                            decimal charged = line.ChargedAmount == null ? decimal.Zero : (decimal)line.ChargedAmount;
                            decimal paid = line.PaymentAmount == null ? decimal.Zero : (decimal)line.PaymentAmount;
                            decimal allowed = line.AllowedAmount == null ? decimal.Zero : (decimal)line.AllowedAmount;
                            decimal adjusted = decimal.Zero;

                            // Adjusted is the sum of all adjustments on the line, e.g. 20 and 5
                            // give 25.
                            foreach (var adj in line.Adjustments)
                            {
                                adjusted += adj.Amount == null ? decimal.Zero : (decimal)adj.Amount;
                            }
                            stat.ChargedAmounts.Add(charged);
                            stat.PaidAmounts.Add(paid);
                            stat.AllowedAmounts.Add(allowed);
                            stat.AdjustedAmounts.Add(adjusted);
                        }
                    }
                }
            }
            // Figures are computed once, after every transaction has been collected.
            calculateStatistics();
            return new List<HcpcsState>(_HCPCSs.Values).OrderBy(hcpcs => hcpcs.Code).ToList();
        }

        private void calculateStatistics()
        {
            //AVERAGE, MIN, MAX, STDV
            foreach (var stat in _HCPCSs.Values)
            {
                // Every state holds at least one line, since it is created only when a line is
                // about to be added, so the divisions below never divide by zero.
                stat.Count = stat.ChargedAmounts.Count;
                stat.TotalChargedAmount = StatUtil.listTotal(stat.ChargedAmounts);
                // E.g. charges 100 and 200 give total 300 and average 150.
                stat.AverageChargedAmount = stat.TotalChargedAmount / stat.Count;
                stat.MaxChargedAmount = StatUtil.listMax(stat.ChargedAmounts);
                // The deviation uses the average set just above, so the average must be computed
                // first in each group.
                stat.SdChargedAmount = StatUtil.listStdDevivation(stat.ChargedAmounts, stat.AverageChargedAmount);
                stat.MinChargedAmount = StatUtil.listMin(stat.ChargedAmounts);

                stat.TotalAdjustedAmount = StatUtil.listTotal(stat.AdjustedAmounts);
                stat.AverageAdjustedAmount = stat.TotalAdjustedAmount / stat.Count;
                stat.MaxAdjustedAmount = StatUtil.listMax(stat.AdjustedAmounts);
                stat.SdAdjustedAmount = StatUtil.listStdDevivation(stat.AdjustedAmounts, stat.AverageAdjustedAmount);
                stat.MinAdjustedAmount = StatUtil.listMin(stat.AdjustedAmounts);

                stat.TotalPaidAmount = StatUtil.listTotal(stat.PaidAmounts);
                stat.AveragePaidAmount = stat.TotalPaidAmount / stat.Count;
                stat.MaxPaidAmount = StatUtil.listMax(stat.PaidAmounts);
                stat.SdPaidAmount = StatUtil.listStdDevivation(stat.PaidAmounts, stat.AveragePaidAmount);
                stat.MinPaidAmount = StatUtil.listMin(stat.PaidAmounts);

                stat.TotalAllowedAmount = StatUtil.listTotal(stat.AllowedAmounts);
                // Allowed figures follow the same pattern as charged, adjusted and paid, all
                // divided by the shared line count.
                stat.AverageAllowedAmount = stat.TotalAllowedAmount / stat.Count;
                stat.MaxAllowedAmount = StatUtil.listMax(stat.AllowedAmounts);
                stat.SdAllowedAmount = StatUtil.listStdDevivation(stat.AllowedAmounts, stat.AverageAllowedAmount);
                stat.MinAllowedAmount = StatUtil.listMin(stat.AllowedAmounts);

            }
        }
    }
}
