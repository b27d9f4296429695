/*
 * Provides total, minimum, maximum and standard deviation over lists of decimals for the
 * statistics code.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Calvirix.Hipaa.Data.Statistics
{
    static class StatUtil
    {
        public static decimal listTotal(List<decimal> l)
        {
            decimal Total = 0m;
            foreach (decimal i in l)
            {
                Total += i;
            }

            return Total;
        }

        public static decimal listMin(List<decimal> l)
        {
            // An empty list returns decimal.MaxValue here, and listMax likewise returns
            // decimal.MinValue, so callers must check for emptiness themselves.
            decimal Min = decimal.MaxValue;
            foreach (decimal i in l)
            {
                if (i < Min)
                {
                    Min = i;
                }
            }

            return Min;
        }

        public static decimal listMax(List<decimal> l)
        {
            decimal Max = decimal.MinValue;
            foreach (decimal i in l)
            {
                if (i > Max)
                {
                    Max = i;
                }
            }

            return Max;
        }

        // standard deviation
        public static decimal listStdDevivation(List<decimal> values, decimal avg)
        {
            // Computes the population standard deviation around the supplied avg, dividing by the
            // count. Values 2 and 4 with avg 3 give squared deviations 1 and 1, a sum of 2, which
            // divided by 2 is 1, with root 1. Null or empty input returns 0.
            decimal ret = 0;
            if (values != null && values.Count > 0)
            {
                decimal sum = 0;
                foreach (decimal dValue in values)
                {
                    sum += (dValue - avg) * (dValue - avg);
                }

                // The square root is taken in double, so the result carries double precision
                // rather than full decimal precision.
                ret = (decimal)Math.Sqrt((double)sum / values.Count);
            }

            return ret;
        }
    }
}
