/*
 * Masks purchase order data in place, but only when Licensed is false. PO numbers and item IDs
 * lose their last three characters to "xxx". Prices and quantities get random amounts added, and
 * each item description is cut down to one placeholder entry. All random values come from a single
 * shared generator seeded from the clock.
 */
using System;
using System.Collections.Generic;
using Calvirix.Edi.Parser.PO850;
using Calvirix.Edi.Parser;

namespace Calvirix.Edi.Export.Edi850
{
    public class Edi850Scramble
    {
        /// <summary>
        /// The tick count is kept to its low 16 bits, so the seed is always between 0 and 65535.
        /// </summary>
        static Random rand = new Random(unchecked((int)DateTime.Now.Ticks) & 65535);
        public static void Execute(bool Licensed, List<Edi850Data> pos)
        {
            if (Licensed)
                return;

            foreach (Edi850Data po in pos)
            {
                po.Number = hideString(po.Number);
                foreach (PoItem item in po.PoItems)
                {
                    item.ID = hideString(item.ID);
                    item.UnitPrice = hideMoney(item.UnitPrice);
                    item.Qty = hideDouble(item.Qty);
                    hideDescription(item.Descriptions);
                }
            }
        }

        /// <summary>
        /// Null, empty, and one- or two-character strings all become "". "AB123" becomes "ABxxx",
        /// and a three-character string becomes just "xxx".
        /// </summary>
        static string hideString(string s)
        {
            string r = "";
            if (!string.IsNullOrEmpty(s))
            {
                if (s.Length > 2)
                    r = s.Substring(0, s.Length - 3) + "xxx";
            }
            return r;
        }

        /// <summary>
        /// Values above 10 are raised by less than 10, and smaller values by less than 100, so a
        /// price never goes down. Null stays null.
        /// </summary>
        static decimal? hideMoney(decimal? m)
        {
            decimal? r = null;
            if (m.HasValue)
            {
                if (m.Value > 10m)
                    r = m.Value + Convert.ToDecimal(rand.NextDouble() * 10);
                else
                    r = m.Value + Convert.ToDecimal(rand.NextDouble() * 100);
            }
            return r;
        }

        static double? hideDouble(double? d)
        {
            double? r = null;
            if (d.HasValue)
            {

                if (d.Value > 10)
                    r = d.Value + rand.NextDouble() * 10.0;
                else
                    r = d.Value + rand.NextDouble() * 100.0;

                // The sum is rounded down, so 5 plus a random 42.7 gives 47, and the result is
                // never below the original whole amount.
                r = Math.Floor(r.Value);
            }
            return r;
        }

        /// <summary>
        /// The first entry's qualifier is kept and its code replaced with "xxx"; a null or empty
        /// list is left as is.
        /// </summary>
        static void hideDescription(List<QuoteCode> description)
        {
            if (description != null && description.Count > 0)
            {
                string qualifier = description[0].Qualifier;
                description.Clear();
                description.Add(new QuoteCode() { Qualifier = qualifier, Code = "xxx" });
            }
        }
    }
}
