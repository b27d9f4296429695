/*
 * Replaces sensitive values in a parsed EDI file with altered or random ones. EdiFile walks every
 * interchange, group and transaction set and picks a branch from the file-wide HIPAA standard. For
 * 837, 835 and 834 it edits the typed data model in place. When that model is missing, or the
 * standard is any other one, it falls back to ScrambleSegment, which rewrites the raw segment
 * strings through a table keyed by segment ID. Each class draws from its own static Random, so the
 * output differs on every run.
 */
using System;
using System.Collections.Generic;
using Calvirix.Edi.Bin;
using Calvirix.Hipaa.Data.H834;
using Calvirix.Hipaa.Data.H837;
using Calvirix.Hipaa.Data.H835;

namespace Calvirix.Hipaa.Data
{
    #region Misc

    static class Scramble
    {
        public static void EdiFile(CEdiFile edi)
        {
            foreach (CISA isa in edi)
            {
                foreach (CGS gs in isa)
                {
                    foreach (CST st in gs)
                    {
                        // The switch is on the file's standard rather than the transaction set's,
                        // so every ST in the file takes the same branch.
                        switch (edi.HipaaStd)
                        {
                            case HIPAA_STD.X4010_837P:
                            case HIPAA_STD.X4010_837I:
                            case HIPAA_STD.X4010_837D:
                            case HIPAA_STD.X5010_837P:
                            case HIPAA_STD.X5010_837I:
                            case HIPAA_STD.X5010_837D:
                                {
                                    // The as-cast yields null when HipaaData is absent or of
                                    // another type, and that sends this ST to the raw-segment
                                    // fallback.
                                    C837 c837 = st.HipaaData as C837;
                                    if (c837 == null)
                                    {
                                        // ScrambleDefault rewrites every segment in the whole
                                        // file, not only those of the current transaction set.
                                        ScrambleDefault(edi);
                                    }
                                    else
                                    {
                                        Scramble837(c837);
                                    }
                                    break;
                                }

                            case HIPAA_STD.X4010_835:
                            case HIPAA_STD.X5010_835:
                                {
                                    C835 c835 = st.HipaaData as C835;
                                    if (c835 == null)
                                    {
                                        ScrambleDefault(edi);
                                    }
                                    else
                                    {
                                        Scramble835(c835);
                                    }
                                    break;
                                }

                            case HIPAA_STD.X4010_834:
                            case HIPAA_STD.X5010_834:
                                {
                                    C834 c834 = st.HipaaData as C834;
                                    if (c834 == null)
                                    {
                                        ScrambleDefault(edi);
                                    }
                                    else
                                    {
                                        Scramble834(c834);
                                    }
                                    break;
                                }

                            default:
                                {
                                    ScrambleDefault(edi);
                                    break;
                                }
                        }   //switch
                    }
                }
            }
        }   //EdiFile

        /// <summary>
        /// Shuffles identifiers and codes, blanks each member's last name down to one repeated
        /// letter, and perturbs coverage amounts. Provider last names are only resequenced, so they
        /// keep their letters. ScrambleLastName needs a non-null name.
        /// </summary>
        private static void Scramble834(C834 c834)
        {
            foreach (Member m in c834.Members)
            {
                m.SubscriberNumber = resequenceString(m.SubscriberNumber);
                m.Person.Name.Last = ScrambleLastName(m.Person.Name.Last);
                foreach (HealthCoverage hc in m.HealthCoverages)
                {
                    hc.MaintenanceCode = resequenceString(hc.MaintenanceCode);
                    hc.DeductibleAmt = DecimalValue(hc.DeductibleAmt);
                    hc.PremiumAmt = DecimalValue(hc.PremiumAmt);
                    foreach (COB cob in hc.COBs)
                    {
                        cob.PayerResponsibilityCode = resequenceString(cob.PayerResponsibilityCode);
                        cob.PolicyNumber = resequenceString(cob.PolicyNumber);
                    }
                    foreach (Provider834 p in hc.Providers)
                    {
                        p.Provider.Name.Last = resequenceString(p.Provider.Name.Last);
                    }
                }   //foreach
                foreach (Disability d in m.Disabilities)
                {
                    d.TypeCode = resequenceString(d.TypeCode);
                    // DateValue returns the current time, so start and end end up at almost the
                    // same moment.
                    d.StartDate = DateValue();
                    d.EndDate = DateValue();
                }   //foreach
            }
        }   //Scramble834

        private static void Scramble835(C835 c835)
        {
            c835.CheckOrEftNo = resequenceString(c835.CheckOrEftNo);
            // The payment and total claim charge are fresh random values from 0.00 to 99.99,
            // unrelated to the claim amounts, which are derived from their originals below.
            c835.PaymentAmount = DecimalValue();
            foreach (ClaimPmtGroup cpg in c835.ClaimPmtGroups)
            {
                cpg.TotalClaimCharge = DecimalValue();
                foreach (ClaimPmt cp in cpg.ClaimPmts)
                {
                    cp.PatientName.Last = ScrambleLastName(cp.PatientName.Last);
                    cp.PayerClaimControlNumber = resequenceString(cp.PayerClaimControlNumber);
                    cp.ChargeAmount = DecimalValue(cp.ChargeAmount);
                    cp.PaymentAmount = DecimalValue(cp.PaymentAmount);
                    cp.PatientResponsibleAmount = DecimalValue(cp.PatientResponsibleAmount);
                    foreach (PmtAdjustment pa in cp.Adjustments)
                    {
                        pa.Amount = DecimalValue(pa.Amount);
                    }
                    foreach (ServiceLinePmt sp in cp.ServiceLinePmts)
                    {
                        sp.ChargedAmount = DecimalValue(sp.ChargedAmount);
                        sp.PaymentAmount = DecimalValue(sp.PaymentAmount);
                    }
                }   //foreach
            }
        }   //scramble835

        /// <summary>
        /// Walks providers, subscribers, patients and claims, and alters names, the total charge,
        /// diagnosis and procedure codes, and line charges. Other fields keep their values.
        /// </summary>
        private static void Scramble837(C837 c837)
        {
            foreach (BillingProvider bp in c837.BillingProviders)
            {
                foreach (Subscriber s in bp.Subscribers)
                {
                    s.Person.Name.Last = ScrambleLastName(s.Person.Name.Last);
                    foreach (Patient p in s.Patients)
                    {
                        p.Person.Name.Last = ScrambleLastName(p.Person.Name.Last);
                        foreach (Claim cm in p.Claims)
                        {
                            cm.TotalCharge = DecimalValue(cm.TotalCharge);
                            foreach (DiagCode dc in cm.DiagCodes)
                            {
                                dc.Code = resequenceString(dc.Code);
                            }
                            foreach (ServiceLine sl in cm.ServiceLines)
                            {
                                sl.ProcedureCode.Code = resequenceString(sl.ProcedureCode.Code);
                                sl.Charged = DecimalValue(sl.Charged);
                            }
                        }   //foreach
                    }
                }
            }
        }   //Scramble837

        private static void ScrambleDefault(CEdiFile edi)
        {
            // An index loop is used because a foreach variable cannot be assigned back into the
            // Segments list.
            for (int i = 0; i < edi.Segments.Count; i++)
            {
                edi.Segments[i] = ScrambleSegment.Scramble(edi.Segments[i], edi);
            }
        }
        #endregion

        #region Utility

        /// <summary>
        /// Resequence the input string in a random order
        /// </summary>
        /// <param name="s"></param>
        /// <returns>the scrambled string</returns>
        private static string resequenceString(string s)
        {
            // Null and empty strings come back unchanged.
            if (string.IsNullOrEmpty(s)) { return s; }
            // Each character gets a random key, and the SortedList orders by key, so reading the
            // values shuffles the text. For example, "ABC" with keys 70, 12 and 45 reads back as
            // "BCA". A repeated key makes Add throw ArgumentException.
            SortedList<int, char> w = new SortedList<int, char>();
            foreach (char ch in s)
            {
                w.Add(_random.Next(), ch);
            }
            char[] cc = new char[w.Count];
            w.Values.CopyTo(cc, 0);
            return new string(cc);
        }   //resequenceString

        public static int IntlValue(int max)
        {
            // Next(10000) gives 0–9999, and the modulo maps it to 0..max-1. For max 7, a draw of
            // 9999 gives 3. A max of 0 throws DivideByZeroException.
            return _random.Next(10000) % max;
        }   //IntlValue

        public static decimal DecimalValue()
        {
            // A draw of 0–9999 divided by 100 gives 0.00–99.99; for example, 4271 becomes 42.71.
            return (Convert.ToDecimal(_random.Next(10000)) / 100);
        }   //DecimalValue

        static DateTime DateValue()
        {
            return DateTime.Now;
        }

        /// <summary>
        /// Generate random decimal number based on original value
        /// </summary>
        /// <param name="original"></param>
        /// <returns></returns>
        public static decimal DecimalValue(decimal? original)
        {
            // The increment is 0.00–9.99. Null or values under 10, negatives included, are
            // replaced by the increment alone. Values from 10 to 99.99 gain it, 100 to 999.99 lose
            // it, and 1000 and above gain it. For example, 250.00 with a draw of 375 gives 246.25,
            // and the 100–999.99 band never goes below 90.01.
            decimal inc = (Convert.ToDecimal(_random.Next(1000)) / 100);
            if (!original.HasValue)
            {
                return inc;
            }
            if (original.Value < 10)
            {
                // keep 0.00
                return inc;
            }
            if (original.Value < 100)
            {
                return original.Value + inc;
            }
            if (original.Value < 1000)
            {
                return original.Value - inc;
            }
            return original.Value + inc;
        }   //DecimalValue

        /// <summary>
        /// The last name will be replaced by all the first character in the oringinal name
        /// </summary>
        /// <param name="lastname"></param>
        /// <returns></returns>
        static string ScrambleLastName(string lastname)
        {
            string newname = "";
            // Trim throws NullReferenceException on a null name. A name that is blank after
            // trimming returns "".
            lastname = lastname.Trim();
            if (!string.IsNullOrEmpty(lastname))
            {
                char myChar = lastname.ToCharArray()[0];
                // The first character is repeated to the trimmed length, so "  Smith " becomes
                // "SSSSS".
                newname = new string(myChar, lastname.Length);
            }
            return newname;
        }
        #endregion

        /// <summary>
        /// This Random is shared by every helper in Scramble and is not seeded explicitly.
        /// </summary>
        static Random _random = new Random();

    }   //Scramble

    /// <summary>
    /// Edits raw segment text for the fallback path. Only segments whose ID appears in the table
    /// are changed.
    /// </summary>
    static class ScrambleSegment
    {
        private delegate string ScrambleFunc(string[] a, CEdiFile edi);

        /// <summary>
        /// The keys must match the first element exactly; the default comparer is case-sensitive.
        /// </summary>
        static Dictionary<string, ScrambleFunc> SrambleFunctions = new Dictionary<string, ScrambleFunc>()
        {
            {"BPR", ScrambleBPR},
            {"TRN", ScrambleTRN},
            {"CLP", ScrambleCLP},
            {"N1", ScrambleN1},
            {"SVC", ScrambleSVC},
            {"PLB", ScramblePLB}
        };

        public static string Scramble(string segment, CEdiFile edi)
        {
            if (!string.IsNullOrEmpty(segment))
            {
                // parts[0] is the segment ID. Each handler edits the array and joins it back with
                // the same element delimiter, so element positions are preserved.
                string[] parts = segment.Split(edi.DeDelimiter);
                if (SrambleFunctions.ContainsKey(parts[0]))
                {
                    return SrambleFunctions[parts[0]](parts, edi);
                }
            }
            return segment;
        }   //Scramble

        #region Utility Functions

        /// <summary>
        /// Each handler checks the array length first, so a short segment keeps its missing
        /// elements absent instead of throwing.
        /// </summary>
        private static string ScrambleBPR(string[] a, CEdiFile edi)
        {
            if (a.Length > 2)
            {
                // decimal.ToString() uses the current culture, so the decimal separator follows
                // the machine's settings.
                a[2] = DecimalValue().ToString();
            }
            return string.Join(edi.DeDelimiter.ToString(), a);
        }

        /// <summary>
        /// Resequencing keeps the length and characters of element 2 and changes only their order.
        /// </summary>
        private static string ScrambleTRN(string[] a, CEdiFile edi)
        {
            if (a.Length > 2)
            {
                a[2] = resequenceString(a[2]);
            }
            return string.Join(edi.DeDelimiter.ToString(), a);
        }

        /// <summary>
        /// Elements 3 and 4 get independent random values from 0.00 to 99.99.
        /// </summary>
        private static string ScrambleCLP(string[] a, CEdiFile edi)
        {
            if (a.Length > 3)
            {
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
            // N102 is the name and N104 the identifier; the name is replaced with one drawn from
            // the fixed lists below.
            if (a.Length > 2)
            {
                a[2] = lastName();    //IN1_Name
            }
            // The identifier keeps its characters but gets a random order.
            if (a.Length > 4)
            {
                a[4] = resequenceString(a[4]);
            }
            return string.Join(edi.DeDelimiter.ToString(), a);
        }

        /// <summary>
        /// Elements 3 and 6 get independent random values.
        /// </summary>
        private static string ScrambleCAS(string[] a, CEdiFile edi)
        {
            if (a.Length > 3)
            {
                a[3] = DecimalValue().ToString();
            }
            if (a.Length > 6)
            {
                a[6] = DecimalValue().ToString();
            }
            return string.Join(edi.DeDelimiter.ToString(), a);
        }

        /// <summary>
        /// Elements 2 and 3 get independent random values, so they no longer relate to each other.
        /// </summary>
        private static string ScrambleSVC(string[] a, CEdiFile edi)
        {
            if (a.Length > 2)
            {
                a[2] = DecimalValue().ToString();
            }
            if (a.Length > 3)
            {
                a[3] = DecimalValue().ToString();
            }
            return string.Join(edi.DeDelimiter.ToString(), a);
        }

        /// <summary>
        /// Element 1 is shuffled, and elements 4 and 6 get random amounts.
        /// </summary>
        private static string ScramblePLB(string[] a, CEdiFile edi)
        {
            if (a.Length > 1)
            {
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

        /// <summary>
        /// Resequence the input string in a random order
        /// </summary>
        /// <param name="s"></param>
        /// <returns>the scrambled string</returns>
        private static string resequenceString(string s)
        {
            // Same shuffle as Scramble.resequenceString, but drawn from this class's own Random.
            if (string.IsNullOrEmpty(s)) { return s; }
            SortedList<int, char> w = new SortedList<int, char>();
            foreach (char ch in s)
            {
                w.Add(_random.Next(), ch);
            }
            char[] cc = new char[w.Count];
            w.Values.CopyTo(cc, 0);
            return new string(cc);

        }   //resequenceString

        public static int IntlValue(int max)
        {
            return _random.Next(10000) % max;
        }   //IntlValue

        public static decimal DecimalValue()
        {
            return (Convert.ToDecimal(_random.Next(10000)) / 100);
        }   //DecimalValue

        static DateTime DateValue()
        {
            return DateTime.Now;
        }

        /// <summary>
        /// Generate random decimal number based on original value
        /// </summary>
        /// <param name="original"></param>
        /// <returns></returns>
        public static decimal DecimalValue(decimal? original)
        {
            // Same banding as Scramble.DecimalValue(decimal?), using this class's Random.
            decimal inc = (Convert.ToDecimal(_random.Next(1000)) / 100); // Incremental value

            if (!original.HasValue)
            {
                return inc;
            }
            if (original.Value < 10)
            {
                return inc; // to keep 0.00
            }
            if (original.Value < 100)
            {
                return original.Value + inc;
            }
            if (original.Value < 1000)
            {
                return original.Value - inc;
            }
            return original.Value + inc;

        }   //DecimalValue

        #endregion

        public static string firstName()
        {
            // The bound 20 matches the array length; a different list size needs a matching bound,
            // or names are skipped or an IndexOutOfRangeException follows.
            return _firstNames[_random.Next(20)];
        }

        public static string lastName()
        {
            // lastName supplies the replacement N1 names; it returns uppercase entries, unlike
            // firstName.
            return _lastNames[_random.Next(20)];
        }

        /// <summary>
        /// Exactly 20 entries, which matches the index bound used by firstName.
        /// </summary>
        static string[] _firstNames = new string[]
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

        /// <summary>
        /// Exactly 20 entries, which matches the index bound used by lastName.
        /// </summary>
        static string[] _lastNames = new string[]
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
        /// <summary>
        /// This Random is separate from the one in Scramble, so the two classes draw independent
        /// sequences.
        /// </summary>
        static Random _random = new Random();

    }   //ScrambleSegment
}
