/*
 * Computes per-code summary statistics over a list of 835 transactions and turns them into rows of
 * cells. C835StatisticsAdjustments groups claim-level and service-line adjustments by group and
 * reason code and merges the two into totals. For each total it computes count, total, average,
 * minimum, maximum and standard deviation of the amounts. C835StatisticsHCPCS groups service lines
 * by procedure qualifier and code and computes the same measures for charged, adjusted, paid and
 * allowed amounts, which HcpcsState holds along with matching column headers. Both classes are
 * used through static methods that create a fresh instance, fill dictionaries, compute the
 * statistics and return results sorted by key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Calvirix.Hipaa.Data.H835;
using Calvirix.Hipaa.Data;
using Calvirix.Hipaa.App.ExportUtil;

namespace Calvirix.Hipaa.App.Hipaa835
{
    /// <summary>
    /// CollectStatistics fills the three lists; the static entry points return only the sorted
    /// totals.
    /// </summary>
    public class C835StatisticsAdjustments
    {
        public List<AdjustmentState> ClaimAdjustments { get; set; }
        public List<AdjustmentState> ServiceAdjustments { get; set; }
        public List<AdjustmentState> TotalAdjustments { get; set; }

        public static List<AdjustmentState> Collect(List<C835> c835s)
        {
            C835StatisticsAdjustments c = new C835StatisticsAdjustments();
            return c.CollectStatistics(c835s);
        }

        /// <summary>
        /// One row per total adjustment key, in the sorted order returned by CollectStatistics,
        /// with cells Code, Count, average, min, max, standard deviation and total.
        /// </summary>
        public static List<ObjectRow> AdjustmentsValues(List<C835> c835s)
        {
            C835StatisticsAdjustments c = new C835StatisticsAdjustments();
            List<ObjectRow> values = new List<ObjectRow>();
            List<AdjustmentState> adjs = c.CollectStatistics(c835s);
            foreach (AdjustmentState adj in adjs)
            {
                ObjectRow ro = new ObjectRow();
                ro.Add(adj.Code);
                ro.Add(adj.Count);
                ro.Add(adj.AverageAmount);
                ro.Add(adj.MinAmount);
                ro.Add(adj.MaxAmount);
                ro.Add(adj.SDAmount);
                ro.Add(adj.TotalAmount);
                values.Add(ro);
            }
            return values;
        }

        /// <summary>
        /// Claim adjustments and service-line adjustments go into separate dictionaries keyed
        /// "group:reason". Totals then start from a copy of the service dictionary, and each claim
        /// key's amounts are added to the matching total or to a new one. Statistics are computed
        /// only for the totals.
        /// </summary>
        private List<AdjustmentState> CollectStatistics(List<C835> c835s)
        {
            Dictionary<string, AdjustmentState> claimAdjDict = new Dictionary<string, AdjustmentState>();
            Dictionary<string, AdjustmentState> serviceAdjDict = new Dictionary<string, AdjustmentState>();
            foreach (C835 c835 in c835s)
            {
                foreach (ClaimPmtGroup cpg in c835.ClaimPmtGroups)
                {
                    foreach (ClaimPmt cp in cpg.ClaimPmts)
                    {
                        collectAdjustments(cp.Adjustments, claimAdjDict);
                        foreach (ServiceLinePmt sl in cp.ServiceLinePmts)
                        {
                            collectAdjustments(sl.Adjustments, serviceAdjDict);
                        }
                    }
                }
            }
            Dictionary<string, AdjustmentState> totalAdjDict = new Dictionary<string, AdjustmentState>(serviceAdjDict);
            // A key present at both levels ends with the service amounts followed by the claim
            // amounts in its total.
            foreach (AdjustmentState claimAdj in claimAdjDict.Values)
            {
                if (totalAdjDict.ContainsKey(claimAdj.Code))
                {
                    AdjustmentState totalAdj = totalAdjDict[claimAdj.Code];
                    // This Count is replaced below by the number of collected amounts.
                    totalAdj.Count += 1;
                    totalAdj.Amounts.AddRange(claimAdj.Amounts);
                }
                else
                {
                    AdjustmentState totalAdj = new AdjustmentState(claimAdj.Code);
                    totalAdj.Count = 1;
                    totalAdj.Amounts.AddRange(claimAdj.Amounts);
                    totalAdjDict.Add(claimAdj.Code, totalAdj);
                }
            }
            ClaimAdjustments = new List<AdjustmentState>(claimAdjDict.Values);
            ServiceAdjustments = new List<AdjustmentState>(serviceAdjDict.Values);
            TotalAdjustments = new List<AdjustmentState>(totalAdjDict.Values);

            // Every total holds at least one amount, because entries are created only while an
            // amount is being added, so Count is never zero in the division. Example: key "CO:45"
            // with service amounts 10 and 20 and claim amount 30 gives Count 3, Total 60 and
            // Average 20.
            foreach (AdjustmentState totalAdj in TotalAdjustments)
            {
                totalAdj.Count = totalAdj.Amounts.Count;
                totalAdj.TotalAmount = Staticstics.listTotal(totalAdj.Amounts);
                totalAdj.AverageAmount = totalAdj.TotalAmount / totalAdj.Count;
                totalAdj.MaxAmount = Staticstics.listMax(totalAdj.Amounts);
                totalAdj.MinAmount = Staticstics.listMin(totalAdj.Amounts);
                totalAdj.SDAmount = Staticstics.listStdDevivation(totalAdj.Amounts, totalAdj.AverageAmount);
            }
            // Sorted by the "group:reason" key with the default string comparer.
            return TotalAdjustments.OrderBy(adj => adj.Code).ToList();
        }

        /// <summary>
        /// Adds each adjustment to the entry for its "group:reason" key, creating the entry on
        /// first use. A missing amount or quantity is recorded as 0 and still counts toward the
        /// statistics. Quantities go to the entry's Qualities list, one per amount.
        /// </summary>
        private void collectAdjustments(List<PmtAdjustment> Adjustments, Dictionary<string, AdjustmentState> dict)
        {
            foreach (PmtAdjustment pmtAdjustment in Adjustments)
            {
                string key = pmtAdjustment.GroupCode + ":" + pmtAdjustment.ReasonCode;
                decimal amount = (pmtAdjustment.Amount == null) ? 0 : (decimal)pmtAdjustment.Amount;
                decimal quality = (pmtAdjustment.Quantity == null) ? 0 : (decimal)pmtAdjustment.Quantity;
                AdjustmentState adj;
                if (dict.ContainsKey(key))
                {
                    adj = dict[key];
                }
                else
                {
                    adj = new AdjustmentState(key);
                    dict.Add(key, adj);
                }
                adj.Amounts.Add(amount);
                adj.Qualities.Add(quality);
            }
        }
    }

    /// <summary>
    /// Per-procedure-code accumulator: each service line adds one value to each of the four amount
    /// lists, and C835StatisticsHCPCS fills the Average/Min/Max/Sd/Total properties afterwards.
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
        /// Fields names the properties in report order and ColumnNames gives the matching headers.
        /// Both have 22 entries in the same order as the cells built by HcpcsValues, so repeated
        /// headers such as "Min" are identified only by position after their Average header.
        /// </summary>
        public static string[] Fields { get; set; }
        public static List<string> ColumnNames { get; set; }

        static HcpcsState()
        {
            Fields = new string[]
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
            ColumnNames = new List<string>()
            {
                "Code",
                "Count",
                "Average Charged",
                "Min",
                "Max",
                "Std Deviation",
                "Total",

                "Average Adjusted",
                "Min",
                "Max",
                "Std Deviation",
                "Total",

                "Average Paid",
                "Min",
                "Max",
                "Std Deviation",
                "Total",

                "Average Allowed",
                "Min",
                "Max",
                "Std Deviation",
                "Total"
            };
        }

        /// <summary>
        /// Starts with empty amount lists; Count and the derived values stay zero until
        /// calculateStatistics runs.
        /// </summary>
        internal HcpcsState(string code)
        {
            this.Code = code;
            this.ChargedAmounts = new List<decimal>();
            this.AdjustedAmounts = new List<decimal>();
            this.PaidAmounts = new List<decimal>();
            this.AllowedAmounts = new List<decimal>();
        }
    }

    public class C835StatisticsHCPCS
    {
        /// <summary>
        /// Created anew by each CollectStatistics call and read by calculateStatistics, so the
        /// statistics step must follow collection on the same instance.
        /// </summary>
        private Dictionary<string, HcpcsState> _HCPCSs;

        public static List<HcpcsState> Collect(List<C835> c835s)
        {
            C835StatisticsHCPCS c = new C835StatisticsHCPCS();
            return c.CollectStatistics(c835s);
        }

        /// <summary>
        /// Cells follow HcpcsState.ColumnNames: code, count, then average, min, max, standard
        /// deviation and total for charged, adjusted, paid and allowed amounts.
        /// </summary>
        public static List<ObjectRow> HcpcsValues(List<C835> c835s)
        {
            C835StatisticsHCPCS c = new C835StatisticsHCPCS();
            List<ObjectRow> values = new List<ObjectRow>();
            List<HcpcsState> hcpcss = c.CollectStatistics(c835s);
            foreach (HcpcsState s in hcpcss)
            {
                ObjectRow ro = new ObjectRow();
                ro.Add(s.Code);
                ro.Add(s.Count);
                ro.Add(s.AverageChargedAmount);
                ro.Add(s.MinChargedAmount);
                ro.Add(s.MaxChargedAmount);
                ro.Add(s.SdChargedAmount);
                ro.Add(s.TotalChargedAmount);
                ro.Add(s.AverageAdjustedAmount);
                ro.Add(s.MinAdjustedAmount);
                ro.Add(s.MaxAdjustedAmount);
                ro.Add(s.SdAdjustedAmount);
                ro.Add(s.TotalAdjustedAmount);
                ro.Add(s.AveragePaidAmount);
                ro.Add(s.MinPaidAmount);
                ro.Add(s.MaxPaidAmount);
                ro.Add(s.SdPaidAmount);
                ro.Add(s.TotalPaidAmount);
                ro.Add(s.AverageAllowedAmount);
                ro.Add(s.MinAllowedAmount);
                ro.Add(s.MaxAllowedAmount);
                ro.Add(s.SdAllowedAmount);
                ro.Add(s.TotalAllowedAmount);
                values.Add(ro);
            }
            return values;
        }

        private List<HcpcsState> CollectStatistics(List<C835> c835s)
        {
            _HCPCSs = new Dictionary<string, HcpcsState>();
            foreach (C835 c835 in c835s)
            {
                foreach (ClaimPmtGroup cpg in c835.ClaimPmtGroups)
                {
                    foreach (ClaimPmt cp in cpg.ClaimPmts)
                    {
                        foreach (ServiceLinePmt sl in cp.ServiceLinePmts)
                        {
                            // Keys are "qualifier:code". The check skips lines whose qualifier and
                            // code are both null, empty or whitespace, while a line with only one
                            // of them still gets a key such as "Q:".
                            string key = sl.AdjudicatedPC.Qualifier + ":" + sl.AdjudicatedPC.Code;
                            if (key.Trim() == ":")
                            {
                                continue;
                            }
                            HcpcsState hcpcs;
                            if (_HCPCSs.ContainsKey(key))
                            {
                                hcpcs = _HCPCSs[key];
                            }
                            else
                            {
                                hcpcs = new HcpcsState(key);
                                _HCPCSs.Add(key, hcpcs);
                            }
                            // Missing charged, paid or allowed amounts are recorded as 0. The
                            // adjusted amount is the sum of the line's adjustment amounts with
                            // nulls as 0, so adjustments of 30, null and 12.50 give 42.50.
                            decimal chargedAmount = (sl.ChargedAmount == null) ? 0 : (decimal)sl.ChargedAmount;
                            decimal paidAmount = (sl.PaymentAmount == null) ? 0 : (decimal)sl.PaymentAmount;
                            decimal allowedAmount = (sl.AllowedAmount == null) ? 0 : (decimal)sl.AllowedAmount;
                            decimal adjustedAmount = 0;
                            foreach (PmtAdjustment adj in sl.Adjustments)
                            {
                                adjustedAmount += (adj.Amount == null) ? 0 : (decimal)adj.Amount;
                            }
                            // Each line adds exactly one value to each list, so the four lists
                            // always have equal length.
                            hcpcs.ChargedAmounts.Add(chargedAmount);
                            hcpcs.PaidAmounts.Add(paidAmount);
                            hcpcs.AllowedAmounts.Add(allowedAmount);
                            hcpcs.AdjustedAmounts.Add(adjustedAmount);
                        }
                    }
                }
            }
            calculateStatistics();
            List<HcpcsState> list = new List<HcpcsState>(_HCPCSs.Values);
            // Sorted by the "qualifier:code" key with the default string comparer.
            return list.OrderBy(hcpcs => hcpcs.Code).ToList();
        }

        /// <summary>
        /// Count comes from ChargedAmounts, which has the same length as the other three lists.
        /// Every entry received a line when it was created, so Count is at least 1 in the
        /// divisions. For a code with charged amounts 100 and 200, the charged total is 300,
        /// average 150, min 100 and max 200.
        /// </summary>
        private void calculateStatistics()
        {
            foreach (HcpcsState hcpcs in _HCPCSs.Values)
            {
                hcpcs.Count = hcpcs.ChargedAmounts.Count;

                hcpcs.TotalChargedAmount = Staticstics.listTotal(hcpcs.ChargedAmounts);
                hcpcs.AverageChargedAmount = hcpcs.TotalChargedAmount / hcpcs.Count;
                hcpcs.MaxChargedAmount = Staticstics.listMax(hcpcs.ChargedAmounts);
                hcpcs.SdChargedAmount = Staticstics.listStdDevivation(hcpcs.ChargedAmounts, hcpcs.AverageChargedAmount);
                hcpcs.MinChargedAmount = Staticstics.listMin(hcpcs.ChargedAmounts);

                hcpcs.TotalAdjustedAmount = Staticstics.listTotal(hcpcs.AdjustedAmounts);
                hcpcs.AverageAdjustedAmount = hcpcs.TotalAdjustedAmount / hcpcs.Count;
                hcpcs.MaxAdjustedAmount = Staticstics.listMax(hcpcs.AdjustedAmounts);
                hcpcs.SdAdjustedAmount = Staticstics.listStdDevivation(hcpcs.AdjustedAmounts, hcpcs.AverageAdjustedAmount);
                hcpcs.MinAdjustedAmount = Staticstics.listMin(hcpcs.AdjustedAmounts);

                hcpcs.TotalPaidAmount = Staticstics.listTotal(hcpcs.PaidAmounts);
                hcpcs.AveragePaidAmount = hcpcs.TotalPaidAmount / hcpcs.Count;
                hcpcs.MaxPaidAmount = Staticstics.listMax(hcpcs.PaidAmounts);
                hcpcs.SdPaidAmount = Staticstics.listStdDevivation(hcpcs.PaidAmounts, hcpcs.AveragePaidAmount);
                hcpcs.MinPaidAmount = Staticstics.listMin(hcpcs.PaidAmounts);

                hcpcs.TotalAllowedAmount = Staticstics.listTotal(hcpcs.AllowedAmounts);
                hcpcs.AverageAllowedAmount = hcpcs.TotalAllowedAmount / hcpcs.Count;
                hcpcs.MaxAllowedAmount = Staticstics.listMax(hcpcs.AllowedAmounts);
                hcpcs.SdAllowedAmount = Staticstics.listStdDevivation(hcpcs.AllowedAmounts, hcpcs.AverageAllowedAmount);
                hcpcs.MinAllowedAmount = Staticstics.listMin(hcpcs.AllowedAmounts);
            }
        }
    }
}
