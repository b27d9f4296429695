/*
 * Groups 835 adjustment amounts by group and reason code across many transactions and reduces them
 * to count, average, min, max, standard deviation and total. CollectStatistics gathers claim-level
 * and line-level adjustments into two dictionaries keyed "group:reason", merges them into a total
 * set, fills the figures only for that set, and returns it sorted by code. Collect hands back
 * those states, while CollectHipaaTable and AdjustmentsValues turn the same result into rows in
 * _Columns order.
 */
using Calvirix.Hipaa.App.Def;
using Calvirix.Hipaa.Data.H835;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Calvirix.Hipaa.Data.Statistics
{
    /// <summary>
    /// Per-code accumulator: Amounts and Qualities gain one entry per adjustment, and the figure
    /// properties are filled in only for entries of the merged total set.
    /// </summary>
    public class AdjustmentState
    {
        public string Code { get; set; }
        public List<decimal> Amounts { get; set; }
        /// <summary>
        /// Parallel to Amounts, holding each adjustment's quantity with null stored as 0.
        /// </summary>
        public List<decimal> Qualities { get; set; }
        public int Count { get; set; }

        [DisplayName("Average")]
        public decimal AverageAmount { get; set; }

        [DisplayName("Min Value")]
        public decimal MinAmount { get; set; }

        [DisplayName("Max Value")]
        public decimal MaxAmount { get; set; }

        [DisplayName("Std Deviation")]
        public decimal SDAmount { get; set; }

        [DisplayName("Total Amount")]
        public decimal TotalAmount { get; set; }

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
        /// Column formats for the table; their order must match the row.Add order in
        /// AdjustmentsValues.
        /// </summary>
        private static List<ObjectColumn> _Columns = new List<ObjectColumn>()
            {
                new ObjectColumn()  {Name="Adjustment Code", ColumnType=ObjectType.String, Description = "TBD"},
                new ObjectColumn()  {Name="Count", ColumnType=ObjectType.Integer, Description = "TBD"},
                new ObjectColumn()  {Name="Average", ColumnType=ObjectType.Decimal, Description = "TBD"},
                new ObjectColumn()  {Name="Min Amount", ColumnType=ObjectType.Decimal, Description = "TBD"},
                new ObjectColumn()  {Name="Max Amount", ColumnType=ObjectType.Decimal, Description = "TBD"},
                new ObjectColumn()  {Name="Std Deviation", ColumnType=ObjectType.Decimal, Description = "TBD"},
                new ObjectColumn()  {Name="Total Amount", ColumnType=ObjectType.Decimal, Description = "TBD"}
            };

  

        public static List<AdjustmentState> Collect(List<C835> c835s)
        {
            C835StatisticsAdjustments stat = new C835StatisticsAdjustments();
            // Each call uses a fresh instance, so the three list properties are not kept between
            // calls.
            return stat.CollectStatistics(c835s);
        }

        private List<AdjustmentState> CollectStatistics(List<C835> c835s)
        {
            Dictionary<string, AdjustmentState> claimAdjs = new Dictionary<string, AdjustmentState>();
            Dictionary<string, AdjustmentState> servAdjs = new Dictionary<string, AdjustmentState>();
            foreach (var file in c835s)
            {
                foreach (var loop in file.ClaimPmtGroups)
                {
                    foreach (var claim in loop.ClaimPmts)
                    {
                        collectAdjustments(claim.Adjustments, claimAdjs);
                        foreach (var line in claim.ServiceLinePmts)
                        {
                            collectAdjustments(line.Adjustments, servAdjs);
                        }
                    }
                }
            }


            // The copy holds the same AdjustmentState objects as servAdjs, so amounts added below
            // for a code present in both also show up in ServiceAdjustments.
            Dictionary<string, AdjustmentState> totalAdjs = new Dictionary<string, AdjustmentState>(servAdjs);
            foreach (var adj in claimAdjs.Values)
            {
                if (totalAdjs.ContainsKey(adj.Code))
                {
                    var totalAdj = totalAdjs[adj.Code];
                    // Count set in this merge is later replaced by the number of amounts, so only
                    // the Amounts lists matter here.
                    totalAdj.Count++;
                    totalAdj.Amounts.AddRange(adj.Amounts);
                }
                else
                {
                    var totalAdj = new AdjustmentState(adj.Code)
                    {
                        Count = 1,
                    };
                    totalAdj.Amounts.AddRange(adj.Amounts);
                    totalAdjs.Add(adj.Code, totalAdj);
                }
            }

            // Only TotalAdjustments gets its figures computed; ClaimAdjustments and
            // ServiceAdjustments keep zero figures except where they share objects with the
            // totals.
            ClaimAdjustments = new List<AdjustmentState>(claimAdjs.Values);
            ServiceAdjustments = new List<AdjustmentState>(servAdjs.Values);
            TotalAdjustments = new List<AdjustmentState>(totalAdjs.Values);

            foreach (var each in this.TotalAdjustments)
            {
                each.Count = each.Amounts.Count;
                each.TotalAmount = StatUtil.listTotal(each.Amounts);
                // Every entry holds at least one amount, because entries are only created when an
                // amount is added, so Count is never zero here; e.g. amounts 10 and 30 give total
                // 40, average 20, min 10, max 30.
                each.AverageAmount = each.TotalAmount / each.Count;
                each.MaxAmount = StatUtil.listMax(each.Amounts);
                each.MinAmount = StatUtil.listMin(each.Amounts);
                // The average from the line above is passed in, so it must be computed before the
                // deviation.
                each.SDAmount = StatUtil.listStdDevivation(each.Amounts, each.AverageAmount);
            }

            return this.TotalAdjustments.OrderBy(adj => adj.Code).ToList();
        }

        private void collectAdjustments(List<PmtAdjustment> Adjustments, Dictionary<string, AdjustmentState> dict)
        {
            foreach (var adj in Adjustments)
            {
                // Key joins group and reason, e.g. group CO with reason 45 gives "CO:45"; a null
                // amount still counts as one entry with value 0.
                string code = adj.GroupCode + ":" + adj.ReasonCode;
                decimal amount = adj.Amount == null ? 0 : (decimal)adj.Amount;

                AdjustmentState adjSt;
                if (dict.ContainsKey(code)) { adjSt = dict[code]; }
                else
                {
                    adjSt = new AdjustmentState(code);
                    dict.Add(code, adjSt);
                }
                adjSt.Amounts.Add(amount);
                adjSt.Qualities.Add(adj.Quantity == null ? 0 : (decimal)adj.Quantity);
            }
        }

        public static HipaaTable CollectHipaaTable(List<C835> c835s)
        {
            HipaaTable table = new HipaaTable(0, 0, "Adjustment Statistics") { ColFormats = _Columns };
            // Rows come from a fresh collection run, independent of any earlier Collect call.
            table.Rows = AdjustmentsValues(c835s);
            return table;
        }

        public static List<ObjectRow> AdjustmentsValues(List<C835> c835s)
        {
            C835StatisticsAdjustments stat = new C835StatisticsAdjustments();
            List<ObjectRow> rows = new List<ObjectRow>();
            foreach (var each in stat.CollectStatistics(c835s))
            {
                ObjectRow row = new ObjectRow();
                row.Add(each.Code);
                row.Add(each.Count);
                row.Add(each.AverageAmount);
                row.Add(each.MinAmount);
                row.Add(each.MaxAmount);
                row.Add(each.SDAmount);
                row.Add(each.TotalAmount);
                rows.Add(row);
            }
            return rows;
        }
    }
}
