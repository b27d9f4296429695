/*
 * Aggregates over decimal lists: total, minimum, maximum and population standard deviation. The
 * deviation takes the mean from the caller, for example listTotal(l) / l.Count, rather than
 * computing it itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Calvirix.Hipaa.App.Hipaa835.Statistics
{
    static class StatUtil
    {
        /// <summary>
        /// An empty list gives 0. Decimal addition throws OverflowException if the sum exceeds the
        /// decimal range.
        /// </summary>
        public static decimal listTotal(List<decimal> l)
        {
            decimal total = 0;
            foreach (decimal cash in l)
            {
                total += cash;
            }
            return total;
        }

        public static decimal listMin(List<decimal> l)
        {
            // Starts at the type's extreme, so an empty list returns decimal.MaxValue (listMax
            // likewise returns decimal.MinValue) instead of throwing.
            decimal min = decimal.MaxValue;
            foreach (decimal cash in l)
            {
                if (cash < min)
                {
                    min = cash;
                }
            }
            return min;
        }

        public static decimal listMax(List<decimal> l)
        {
            decimal max = decimal.MinValue;
            foreach (decimal cash in l)
            {
                if (cash > max)
                {
                    max = cash;
                }
            }
            return max;
        }

        /// <summary>
        /// Computes the population form, dividing by Count rather than Count - 1. A null or empty
        /// list returns 0. For example, values 2 and 4 with avg 3 give (1 + 1) / 2 = 1, so the
        /// result is 1.
        /// </summary>
        public static decimal listStdDevivation(List<decimal> values, decimal avg)
        {
            decimal std = 0;
            if (values != null && values.Count > 0)
            {
                decimal sumOfSquaresOfDifferences = 0;
                foreach (decimal cash in values)
                {
                    sumOfSquaresOfDifferences += (cash - avg) * (cash - avg);

                }
                // Math.Sqrt works only on double, so the sum and count are converted and the root
                // is cast back, losing decimal precision.
                std = (decimal)Math.Sqrt((double)sumOfSquaresOfDifferences / (double)values.Count);

            }
            return std;
        }

    }
}
