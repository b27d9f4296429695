/*
 * Groups the claim-level and service-line adjustments of 835 remittances by their "group:reason"
 * code and computes count, total, average, minimum, maximum and standard deviation of the amounts
 * for each code. collectAdjustments fills one dictionary for claim adjustments and one for service
 * adjustments. CollectStatistics then merges them into a combined set and computes figures only
 * for that combined set, returning it sorted by code. Collect hands back those states, while
 * AdjustmentsValues flattens each one into an ObjectRow in the order of Fields.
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
    /// Holds every amount and quantity seen for one adjustment code, plus the figures later derived
    /// from the amounts.
    /// </summary>
    public class AdjustmentState
    {
        public string Code { get; set; }
        public List<decimal> Amounts { get; set; }
        /// <summary>
        /// Gets one entry per adjustment, with null quantities stored as 0; none of the figures
        /// below read it.
        /// </summary>
        public List<decimal> Qualities { get; set; }

        // amounts
        public int Count { get; set; }
        public decimal AverageAmount { get; set; }
        public decimal MinAmount { get; set; }
        public decimal MaxAmount { get; set; }
        public decimal SDAmount { get; set; }
        public decimal TotalAmount { get; set; }

        /// <summary>
        /// Fields and ColumnNames are parallel, in the same order as the values that
        /// AdjustmentsValues adds to each row.
        /// </summary>
        public static string[] Fields { get; set; }
        public static List<string> ColumnNames { get; set; }
        static AdjustmentState()
        {
            Fields = new string[] { "Code", "Count",
                "AverageAmount", "MinAmount", "MaxAmount", "SDAmount", "TotalAmount"};
            ColumnNames = new List<string>() {"Code", "Count",
                "Average Amount", "Min Amount", "Max Amount", "Std Deviation", "Total Amount"};
        }
        public AdjustmentState(string code)
        {
            Code = code;
            Amounts = new List<decimal>();
            Qualities = new List<decimal>();
        }
    }
    public class C835StatisticsAdjustments
    {
        public List<AdjustmentState> ClaimAdjustments { get; set; }
        public List<AdjustmentState> ServiceAdjustments { get; set; }
        public List<AdjustmentState> TotalAdjustments { get; set; }
        /// <summary>
        /// Every call works on a new instance, so nothing carries over between calls.
        /// </summary>
        public static List<AdjustmentState> Collect(List<C835> c835s)
        {
            C835StatisticsAdjustments m = new C835StatisticsAdjustments();
            return m.CollectStatistics(c835s);
        }
        public static List<ObjectRow> AdjustmentsValues(List<C835> c835s)
        {
            C835StatisticsAdjustments m = new C835StatisticsAdjustments();
            List<ObjectRow> ret = new List<ObjectRow>();
            foreach (AdjustmentState s in m.CollectStatistics(c835s))
            {
                ObjectRow row = new ObjectRow();
                row.Add(s.Code);
                row.Add(s.Count);
                row.Add(s.AverageAmount);
                row.Add(s.MinAmount);
                row.Add(s.MaxAmount);
                row.Add(s.SDAmount);
                row.Add(s.TotalAmount);
                ret.Add(row);
            }
            return ret;
        }

        /// <summary>
        /// Only the combined states get their figures filled in. The claim-only states in Dictc
        /// keep default figures, although ClaimAdjustments still lists them.
        /// </summary>
        private List<AdjustmentState> CollectStatistics(List<C835> c835s)
        {
            Dictionary<string, AdjustmentState> Dictc = new Dictionary<string, AdjustmentState>();
            Dictionary<string, AdjustmentState> Dicts = new Dictionary<string, AdjustmentState>();
            foreach (C835 c835 in c835s)
            {
                foreach (ClaimPmtGroup cpg in c835.ClaimPmtGroups)
                {
                    foreach (ClaimPmt c in cpg.ClaimPmts)
                    {
                        
                        collectAdjustments(c.Adjustments, Dictc);
                        foreach (ServiceLinePmt s in c.ServiceLinePmts)
                        {
                            collectAdjustments(s.Adjustments, Dicts);
                        }
                    }
                }
            }
            // The copy shares its AdjustmentState objects with Dicts. Adding claim amounts below
            // therefore also grows the states that ServiceAdjustments lists.
            Dictionary<string, AdjustmentState> Dictt = new Dictionary<string, AdjustmentState>(Dicts);
            foreach(AdjustmentState s in Dictc.Values)
            {
                if (Dictt.ContainsKey(s.Code))
                {
                    AdjustmentState t = Dictt[s.Code];
                    // This Count is replaced below by the number of amounts, so it has no effect
                    // on the result.
                    t.Count++;
                    t.Amounts.AddRange(s.Amounts);
                 }
                else
                {
                    // A new state is made here, so claim-only codes do not share objects with
                    // Dictc.
                    AdjustmentState t = new AdjustmentState(s.Code);
                    t.Count = 1;
                    t.Amounts.AddRange(s.Amounts);
                    Dictt.Add(s.Code, t);
                }
            }


            ClaimAdjustments = new List<AdjustmentState>(Dictc.Values);
            ServiceAdjustments = new List<AdjustmentState>(Dicts.Values);
            TotalAdjustments = new List<AdjustmentState>(Dictt.Values);

            foreach (AdjustmentState s in TotalAdjustments)
            {
                s.Count = s.Amounts.Count;
                s.TotalAmount = StatUtil.listTotal(s.Amounts);
                // Every combined state holds at least one amount, so Count is never zero here. For
                // example, amounts 10 and 30 give a total of 40, a count of 2 and an average of
                // 20.
                s.AverageAmount = s.TotalAmount / s.Count;
                s.MaxAmount = StatUtil.listMax(s.Amounts);
                s.MinAmount = StatUtil.listMin(s.Amounts);
                // The average must already be set, because the deviation is taken around it.
                s.SDAmount = StatUtil.listStdDevivation(s.Amounts, s.AverageAmount);

            }
            return TotalAdjustments.OrderBy(adj => adj.Code).ToList();
        }

        private void collectAdjustments(List<PmtAdjustment> Adjustments, Dictionary<string, AdjustmentState> dict)
        {
            foreach(PmtAdjustment pa in Adjustments)
            {
                // The key joins group and reason code, such as "CO:45", so the same reason under
                // different groups is counted separately.
                string code = pa.GroupCode + ":" + pa.ReasonCode;
                // A missing amount still counts as an entry of 0, which lowers the average and can
                // become the minimum.
                decimal amount = pa.Amount == null ? 0 : (decimal)pa.Amount;
                decimal quantity = pa.Quantity == null ? 0 : (decimal)pa.Quantity;
                AdjustmentState state;
                if (dict.ContainsKey(code))
                {
                    state = dict[code];
                }
                else
                {
                    state = new AdjustmentState(code);
                    dict.Add(code, state);
                }
                state.Amounts.Add(amount);
                state.Qualities.Add(quantity);
            }
        }
    }
}
