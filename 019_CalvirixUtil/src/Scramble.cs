/*
 * Builds masked values: a random decimal from 0.00 to 99.99, and strings with every even-index
 * character set to 'x'.
 */
using System;
using Newtonsoft.Json;
using System.Security.Cryptography;

namespace Calvirix.Util
{
    public static class Scramble
    {
        private static Random rdn = new Random();
        public static decimal DecimalValue()
        {
            // Next(10000) gives 0 to 9999, so 1234 becomes 12.34.
            return Convert.ToDecimal(rdn.Next(10000)) / 100;

        }
        public static string StringValue(string s)
        {
            if (string.IsNullOrEmpty(s))
                return s;

            char[] ca = s.ToCharArray();

            for (int i = 0; i < ca.Length; i = i + 2)
            {
                ca[i] = 'x';
            }

            return new string(ca);
        }
    }
}
