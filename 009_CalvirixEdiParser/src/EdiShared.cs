/*
 * Holds a qualifier/code pair type and small helpers shared by the parser: nullable number and
 * date conversions that return null instead of throwing, and an exact-match test against several
 * strings.
 */
using System;
using System.Globalization;

namespace Calvirix.Edi.Parser
{
    public class QuoteCode
    {
        public string Qualifier { get; set; }
        public string Code { get; set; }
    }

    internal static class Util
    {
        /// <summary>
        /// Parses with the current culture. Null, empty and unparsable input all return null.
        /// </summary>
        internal static decimal? string2Decimal(string p)
        {
            decimal? n = null;
            decimal m;
            if (!string.IsNullOrEmpty(p))
            {
                if (decimal.TryParse(p, out m)) n = m;
            }
            return n;
        }

        internal static double? string2Double(string p)
        {
            double? n = null;
            double m;
            if (!string.IsNullOrEmpty(p))
            {
                if (double.TryParse(p, out m)) n = m;
            }
            return n;
        }

        /// <summary>
        /// Expects 8 characters laid out as year (0–3), month (4–5) and day (6–7). These are
        /// reordered to month/day/year and parsed with the invariant culture. Other lengths or
        /// impossible dates give null, and s must not be null.
        /// </summary>
        internal static DateTime? EdiDateString2DateTime(string s)
        {
            DateTime? ret = null;
            if (s.Length == 8)
            {
                string t = s.Substring(4, 2) + "/" + s.Substring(6, 2) + "/" + s.Substring(0, 4);
                DateTime n;
                if (DateTime.TryParse(t, CultureInfo.InvariantCulture, DateTimeStyles.None, out n))
                {
                    ret = n;
                }
            }
            return ret;
        }

        /// <summary>
        /// Case-sensitive equality; an empty patterns list returns false.
        /// </summary>
        internal static bool match(string ID, params string[] patterns)
        {
            foreach (string p in patterns)
            {
                if (ID == p) return true;
            }
            return false;
        }
    }
}
