/*
 * Converts optional text to a nullable DateTime: null, empty, or text that DateTime.TryParse
 * rejects all give null instead of throwing.
 */
using System;

namespace Calvirix.Apps.HipaaGen.Customer.CalvirixDefault
{
    internal static class ExUtil
    {
        public static DateTime? S2D(string s)
        {
            DateTime? dt = null;
            if (!string.IsNullOrEmpty(s))
            {
                DateTime dt1;
                if (DateTime.TryParse(s, out dt1))
                {
                    dt = dt1;
                }
            }

            return dt;
        }
    }
}
