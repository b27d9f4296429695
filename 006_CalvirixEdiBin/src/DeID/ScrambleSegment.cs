/*
 * Replaces identifying values in selected X12 segments with random or reshaped data and keeps each
 * segment's layout. Scramble splits a segment on the file's element delimiter, picks a handler by
 * segment ID, and rejoins the altered array with the same delimiter. Segments with any other ID
 * pass through unchanged. Handlers index the split array directly, so index 0 is the segment ID
 * and index n is element n. Each handler checks the array length before writing a position, and
 * all random values come from one shared Random instance.
 */
using System;
using System.Collections.Generic;

namespace Calvirix.Edi.Bin.DeID
{
    internal static class ScrambleSegment
    {
        private static Dictionary<string, ScrambleFunc> SrambleFunctions = new Dictionary<string, ScrambleFunc>()
        {
            {"NM1", ScrambleNM1},
            {"BPR", ScrambleBPR},
            {"TRN", ScrambleTRN},
            {"CLP", ScrambleCLP},
            {"N1", ScrambleN1},
            {"SVC", ScrambleSVC},
            {"CAS", ScrambleCAS},
            {"PLB", ScramblePLB},
            {"HI", ScrambleHI}
        };

        /// <summary>
        /// Handlers receive the split array, change it in place and return the joined string.
        /// </summary>
        private delegate string ScrambleFunc(string[] a, CEdiFile edi);

        private static Random _random = new Random();
        private static string[] _firstNames = new string[]
            {
                "James",
                "John",
                "Robert",
                "Michael",
                "William",
                "David",
                "Richard",
                "Charles",
                "Joseph",
                "Thomas",
                "Mary",
                "Patricia",
                "Linda",
                "Barbara",
                "Elizabeth",
                "Jennifer",
                "Maria",
                "Susan",
                "Margaret",
                "Dorothy"
            };
        private static string[] _lastNames = new string[]
            {
                "SMITH",
                "JOHNSON",
                "WILLIAMS",
                "JONES",
                "BROWN",
                "DAVIS",
                "MILLER",
                "WILSON",
                "MOORE",
                "TAYLOR",
                "ANDERSON",
                "THOMAS",
                "JACKSON",
                "WHITE",
                "HARRIS",
                "MARTIN",
                "THOMPSON",
                "GARCIA",
                "MARTINEZ",
                "ROBINSON"
            };

        internal static string Scramble(string segment, CEdiFile edi)
        {
            if (!string.IsNullOrEmpty(segment))
            {
                string[] a = segment.Split(edi.DeDelimiter);
                // Lookup is by exact segment ID, and a null or empty segment is returned as given.
                if (SrambleFunctions.ContainsKey(a[0]))
                {
                    return SrambleFunctions[a[0]](a, edi);
                }
            }
            return segment;
        }

        private static string ScrambleNM1(string[] a, CEdiFile edi)
        {
            if (a.Length > 3)
            {
                // NM103 becomes its first letter repeated, and NM109 keeps its characters but in
                // random order.
                a[3] = ScrambleLastName(a[3]);
            }
            if (a.Length > 9)
            {
                a[9] = resequenceString(a[9]);
            }
            return string.Join(edi.DeDelimiter.ToString(), a);
        }
        private static string ScrambleBPR(string[] a, CEdiFile edi)
        {
            if (a.Length > 2)
            {
                // BPR02 becomes a random amount from 0.00 to 99.99 that is unrelated to the
                // original value.
                a[2] = DecimalValue().ToString();
            }
            return string.Join(edi.DeDelimiter.ToString(), a);
        }
        private static string ScrambleTRN(string[] a, CEdiFile edi)
        {
            if (a.Length > 2)
            {
                a[2] = resequenceString(a[2]);
            }
            return string.Join(edi.DeDelimiter.ToString(), a);
        }
        private static string ScrambleCLP(string[] a, CEdiFile edi)
        {
            if (a.Length > 3)
            {
                // CLP03 and CLP04 get independent random amounts, so they no longer relate to each
                // other.
                a[3] = DecimalValue().ToString();
            }
            if (a.Length > 4)
            {
                a[4] = DecimalValue().ToString();
            }
            return string.Join(edi.DeDelimiter.ToString(), a);
        }
        private static string ScrambleN1(string[] a, CEdiFile edi)
        {
            // N102 is the name and N104 the identifier, handled as NM1 handles its name and ID.
            if (a.Length > 2)
            {
                a[2] = lastName();
            }
            if (a.Length > 4)
            {
                a[4] = resequenceString(a[4]);
            }
            return string.Join(edi.DeDelimiter.ToString(), a);
        }
        private static string ScrambleCAS(string[] a, CEdiFile edi)
        {
            if (a.Length > 3)
            {
                // CAS03 and CAS06 get new amounts; the elements between them are kept.
                a[3] = DecimalValue().ToString();
            }
            if (a.Length > 6)
            {
                a[6] = DecimalValue().ToString();
            }
            return string.Join(edi.DeDelimiter.ToString(), a);
        }
        private static string ScrambleSVC(string[] a, CEdiFile edi)
        {
            if (a.Length > 2)
            {
                // SVC02 and SVC03 get independent random amounts.
                a[2] = DecimalValue().ToString();
            }
            if (a.Length > 3)
            {
                a[3] = DecimalValue().ToString();
            }
            return string.Join(edi.DeDelimiter.ToString(), a);
        }
        private static string ScramblePLB(string[] a, CEdiFile edi)
        {
            if (a.Length > 1)
            {
                // PLB01 is shuffled, and PLB04 and PLB06 get new amounts.
                a[1] = resequenceString(a[1]);
            }
            if (a.Length > 4)
            {
                a[4] = DecimalValue().ToString();
            }
            if (a.Length > 6)
            {
                a[6] = DecimalValue().ToString();
            }
            return string.Join(edi.DeDelimiter.ToString(), a);
        }
        private static string ScrambleHI(string[] a, CEdiFile edi)
        {
            // Every element from HI01 on is split into components and only the second one is
            // shuffled, so "ABK:25000" might become "ABK:05200" while the first component stays.
            for (int i = 1; i < a.Length; i++)
            {
                if (!string.IsNullOrEmpty(a[i]))
                {
                    string[] b = a[i].Split(edi.ComponentDeDelimiter);
                    if (b.Length > 1)
                    {
                        b[1] = resequenceString(b[1]);
                    }
                    a[i] = string.Join(edi.ComponentDeDelimiter.ToString(), b);
                }
            }
            return string.Join(edi.DeDelimiter.ToString(), a);
        }

        internal static string resequenceString(string s)
        {
            if (string.IsNullOrEmpty(s))
            {
                return s;
            }
            SortedList<int, char> sl = new SortedList<int, char>();
            foreach (char c in s)
            {
                // Each character gets a random integer key, and the sorted list yields the
                // characters in key order: a random permutation of the same characters at the same
                // length.
                sl.Add(_random.Next(), c);
            }
            char[] ca = new char[sl.Count];
            sl.Values.CopyTo(ca, 0);
            return new string(ca);
        }
        public static int IntlValue(int max)
        {
            // Requires max > 0. For max up to 10000 the result runs from 0 to max − 1; for
            // example, max 3 with draw 9998 gives 2.
            return _random.Next(10000) % max;
        }
        public static decimal DecimalValue()
        {
            // A draw of 1234 gives 12.34, so the range is 0.00 to 99.99 in steps of 0.01.
            return Convert.ToDecimal(_random.Next(10000)) / 100M;
        }
        private static DateTime DateValue()
        {
            return DateTime.Now;
        }
        public static decimal DecimalValue(decimal? original)
        {
            // v lies between 0.00 and 9.99.
            decimal v = Convert.ToDecimal(_random.Next(1000)) / 100M;

            if (!original.HasValue)
            {
                return v;
            }

            // An original under 10, negatives included, is replaced by v. From 10 to under 100, v
            // is added. From 100 to under 1000, v is subtracted, so 250.00 with v 3.21 gives
            // 246.79. At 1000 and above, v is added.
            if (original.Value < 10M)
            {
                return v;
            }
            else if (original.Value < 100M)
            {
                return original.Value + v;
            }
            else if (original.Value < 1000M)
            {
                return original.Value - v;
            }

            return original.Value + v;
        }
        public static string firstName()
        {
            // The bound of 20 is tied to the twenty entries in each name array, so changing an
            // array's length means changing this bound too.
            return _firstNames[_random.Next(20)];
        }
        public static string lastName()
        {
            return _lastNames[_random.Next(20)];
        }

        internal static string ScrambleLastName(string lastname)
        {
            string l = "";
            lastname = lastname.Trim();
            if (!string.IsNullOrEmpty(lastname))
            {
                // Only the length and first letter survive: "  Garcia " trims to "Garcia" and
                // becomes "GGGGGG". An empty or all-space name gives "".
                l = new string(lastname.ToCharArray()[0], lastname.Length);
            }
            return l;
        }
    }
}
