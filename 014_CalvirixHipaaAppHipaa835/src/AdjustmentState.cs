/*
 * Holds one adjustment code with its list of amounts and a second list of decimals, plus count,
 * average, minimum, maximum, standard deviation and total figures for that code.
 */
using System.Collections.Generic;
using Calvirix.Hipaa.App.ExportUtil;

namespace Calvirix.Hipaa.App.Hipaa835
{
    public class AdjustmentState
    {
        public string Code { get; set; }
        public List<decimal> Amounts { get; set; }
        public List<decimal> Qualities { get; set; }
        public int Count { get; set; }
        public decimal AverageAmount { get; set; }
        public decimal MinAmount { get; set; }
        public decimal MaxAmount { get; set; }
        public decimal SDAmount { get; set; }
        public decimal TotalAmount { get; set; }

        /// <summary>
        /// Fields and ColumnNames both have seven entries in the same order, so index i pairs a
        /// property name with its heading. For example, index 5 pairs "SDAmount" with "Std
        /// Deviation". The static constructor sets both before any instance is created.
        /// </summary>
        static AdjustmentState()
        {
            Fields = new string[] { "Code", "Count", "AverageAmount", "MinAmount", "MaxAmount", "SDAmount", "TotalAmount" };
            ColumnNames = new List<string>
            {
                "Code", "Count", "Average Amount", "Min Amount", "Max Amount", "Std Deviation", "Total Amount",
            };
        }
        /// <summary>
        /// Both lists start empty, never null, so callers can add to them at once. The numeric
        /// summaries keep their default of zero.
        /// </summary>
        public AdjustmentState(string code)
        {
            Code = code;
            Amounts = new List<decimal>();
            Qualities = new List<decimal>();
        }

        public static string[] Fields { get; set; }
        public static List<string> ColumnNames { get; set; } 

    }
}
