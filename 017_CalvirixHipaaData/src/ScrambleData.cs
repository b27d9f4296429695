/*
 * Replaces identifying and money values in a parsed EDI file with altered ones, changing the
 * objects under each transaction set in place. EdiFile walks every ISA, GS and ST envelope and
 * picks a scrambler from the file-level HIPAA standard, so all ST sets in one file take the same
 * branch. When the standard is not listed, or an ST's HipaaData is not the matching type, it falls
 * back to a generic whole-file scramble. The typed scramblers share small helpers that shuffle
 * characters, flatten last names and nudge or replace amounts, and all of them draw from one
 * static Random. The assembly attribute lets the Calvirix.Tests assembly reach the internal
 * ScrambleData class, and TransactionSet is a separate holder that copies ST header fields.
 */
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Calvirix.Tests")]

namespace Calvirix.Hipaa.Data
{
    using System;
    using System.Collections.Generic;
    using Calvirix.Edi.Bin;
    using H834;
    using H837;
    using H835;

    internal static class ScrambleData
    {
        public static void EdiFile(CEdiFile edi)
        {
            foreach (CISA isa in edi)
            {
                foreach (CGS gs in isa)
                {
                    foreach (CST st in gs)
                    {
                        // The switch tests the standard of the whole file, not anything on this
                        // ST, so the type check inside each case is what guards the cast.
                        switch (edi.HipaaStd)
                        {
                            case HIPAA_STD.X4010_835:
                            case HIPAA_STD.X5010_835:
                                {
                                    if (st.HipaaData is Calvirix.Hipaa.Data.H835.C835 c835)
                                    {
                                        Scramble835(c835);
                                    }
                                    else
                                    {
                                        // The fallback receives the whole file rather than this
                                        // ST, so it acts beyond the current transaction set.
                                        ScrambleDefault(edi);
                                    }
                                }
                                break;

                            case HIPAA_STD.X4010_837P:
                            case HIPAA_STD.X4010_837I:
                            case HIPAA_STD.X4010_837D:
                            case HIPAA_STD.X5010_837P:
                            case HIPAA_STD.X5010_837I:
                            case HIPAA_STD.X5010_837D:
                                {
                                    if (st.HipaaData is Calvirix.Hipaa.Data.H837.C837 c837)
                                    {
                                        Scramble837(c837);
                                    }
                                    else
                                    {
                                        ScrambleDefault(edi);
                                    }
                                }
                                break;

                            case HIPAA_STD.X4010_834:
                            case HIPAA_STD.X5010_834:
                                {
                                    if (st.HipaaData is Calvirix.Hipaa.Data.H834.C834 c834)
                                    {
                                        Scramble834(c834);
                                    }
                                    else
                                    {
                                        ScrambleDefault(edi);
                                    }
                                }
                                break;

                            default:
                                {
                                    ScrambleDefault(edi);
                                }
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Identifiers and codes keep their characters in shuffled order, and last names become one
        /// repeated letter. Coverage amounts are nudged by small random offsets, and disability
        /// dates are overwritten with the current time.
        /// </summary>
        private static void Scramble834(C834 c834)
        {
            foreach (Member member in c834.Members)
            {
                //healthnum
                member.SubscriberNumber = resequenceString(member.SubscriberNumber);

                //person
                member.Person.Name.Last = ScrambleLastName(member.Person.Name.Last);

                //coverage
                foreach (HealthCoverage coverage in member.HealthCoverages)
                {
                    coverage.MaintenanceCode = resequenceString(coverage.MaintenanceCode);
                    coverage.DeductibleAmt = DecimalValue(coverage.DeductibleAmt);
                    coverage.PremiumAmt = DecimalValue(coverage.PremiumAmt);
                    foreach (COB cob in coverage.COBs)
                    {
                        cob.PayerResponsibilityCode = resequenceString(cob.PayerResponsibilityCode);
                        cob.PolicyNumber = resequenceString(cob.PolicyNumber);
                    }
                    foreach (Provider834 provider in coverage.Providers)
                    {
                        // Provider last names are shuffled rather than flattened, so their letters
                        // survive in a new order.
                        provider.Provider.Name.Last = resequenceString(provider.Provider.Name.Last);
                    }
                }

                foreach (Disability disability in member.Disabilities)
                {
                    disability.TypeCode = resequenceString(disability.TypeCode);
                    // DateValue reads the clock on each call, so EndDate equals StartDate or
                    // trails it slightly.
                    disability.StartDate = DateValue();
                    disability.EndDate = DateValue();
                }
            }
        }

        /// <summary>
        /// The check-level PaymentAmount and each group's TotalClaimCharge are replaced outright by
        /// a fresh 0.00–99.99 value. Per-claim and per-line amounts are only nudged from their
        /// originals.
        /// </summary>
        private static void Scramble835(C835 c835)
        {
            c835.CheckOrEftNo = resequenceString(c835.CheckOrEftNo);
            c835.PaymentAmount = DecimalValue();
            foreach (ClaimPmtGroup group in c835.ClaimPmtGroups)
            {
                group.TotalClaimCharge = DecimalValue();
                foreach (ClaimPmt pmt in group.ClaimPmts)
                {
                    pmt.PatientName.Last = ScrambleLastName(pmt.PatientName.Last);
                    pmt.PayerClaimControlNumber = resequenceString(pmt.PayerClaimControlNumber);
                    // Each amount draws its own offset, so sums and differences between a claim's
                    // charge, payment and patient share no longer hold.
                    pmt.ChargeAmount = DecimalValue(pmt.ChargeAmount);
                    pmt.PaymentAmount = DecimalValue(pmt.PaymentAmount);
                    pmt.PatientResponsibleAmount = DecimalValue(pmt.PatientResponsibleAmount);
                    foreach (PmtAdjustment adj in pmt.Adjustments)
                    {
                        adj.Amount = DecimalValue(adj.Amount);
                    }
                    foreach (ServiceLinePmt svcpmt in pmt.ServiceLinePmts)
                    {
                        svcpmt.ChargedAmount = DecimalValue(svcpmt.ChargedAmount);
                        svcpmt.PaymentAmount = DecimalValue(svcpmt.PaymentAmount);
                    }
                }
            }
        }

        /// <summary>
        /// Walks billing provider, then subscriber, patient, claim and service line. Names are
        /// flattened, diagnosis and procedure codes are shuffled, and charges are nudged. Claim
        /// totals and line charges are offset independently, so they stop adding up.
        /// </summary>
        private static void Scramble837(C837 c837)
        {
            foreach (BillingProvider provider in c837.BillingProviders)
            {
                foreach (Subscriber subscriber in provider.Subscribers)
                {
                    subscriber.Person.Name.Last = ScrambleLastName(subscriber.Person.Name.Last);
                    foreach (Patient patient in subscriber.Patients)
                    {
                        patient.Person.Name.Last = ScrambleLastName(patient.Person.Name.Last);
                        foreach (Claim claim in patient.Claims)
                        {
                            claim.TotalCharge = DecimalValue(claim.TotalCharge);
                            foreach (DiagCode dx in claim.DiagCodes)
                            {
                                dx.Code = resequenceString(dx.Code);
                            }
                            foreach (ServiceLine svcline in claim.ServiceLines)
                            {
                                svcline.ProcedureCode.Code = resequenceString(svcline.ProcedureCode.Code);
                                svcline.Charged = DecimalValue(svcline.Charged);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Used for anything without a typed scrambler; EdiCommand.ScrambleFile works on the whole
        /// file object.
        /// </summary>
        private static void ScrambleDefault(CEdiFile edi)
        {
            EdiCommand.ScrambleFile(edi);
        }

        /// <summary>
        /// Returns the same characters in random order, so length and character set are kept. Null
        /// or empty input comes back unchanged.
        /// </summary>
        private static string resequenceString(string s)
        {
            if (string.IsNullOrEmpty(s)) return s;
            // Each character gets a random int key, and SortedList keeps its values ordered by
            // key. Example: "ABC" with keys 900, 12 and 450 reads back as B(12), C(450), A(900),
            // giving "BCA".
            SortedList<int, char> ss = new SortedList<int, char>();
            foreach (char c in s)
            {
                ss.Add(_random.Next(), c);
            }
            char[] cc = new char[ss.Count];
            ss.Values.CopyTo(cc, 0);
            return new string(cc);
        }

        /// <summary>
        /// Next(10000) yields 0–9999, and % max maps it to 0..max-1 for positive max. Example: 9999
        /// % 7 = 3. A max of zero throws DivideByZeroException.
        /// </summary>
        public static int IntlValue(int max)
        {
            return _random.Next(10000) % max;
        }

        /// <summary>
        /// Next(10000) gives whole cents from 0 to 9999, so the result runs 0.00–99.99. Example:
        /// 4321 becomes 43.21.
        /// </summary>
        public static decimal DecimalValue()
        {
            return Convert.ToDecimal(_random.Next(10000)) / 100M;
        }

        private static DateTime DateValue()
        {
            return DateTime.Now;
        }

        /// <summary>
        /// The offset rp is 0.00–9.99. Null, or anything under 10 (negatives included), is replaced
        /// by rp alone. Values from 10 to 99.99 gain rp, 100 to 999.99 lose it, and 1000 or more
        /// gain it. Examples: 50 becomes 50.00–59.99, 500 with rp 3.25 becomes 496.75, and 7
        /// becomes just rp.
        /// </summary>
        public static decimal DecimalValue(decimal? original)
        {
            decimal rp = Convert.ToDecimal(_random.Next(1000)) / 100M;
            if (original == null) return rp;
            if (original.Value < 10M) return rp;
            if (original.Value < 100M) return (original.Value + rp);
            if (original.Value < 1000M) return (original.Value - rp);
            return (original.Value + rp);
        }

        /// <summary>
        /// Trims the name, then repeats its first letter for the trimmed length. Example: " Smith"
        /// becomes "SSSSS". A whitespace-only name gives "".
        /// </summary>
        private static string ScrambleLastName(string lastname)
        {
            string rp = "";
            lastname = lastname.Trim();
            if (!string.IsNullOrEmpty(lastname)) rp = new string(lastname.ToCharArray()[0], lastname.Length);
            return rp;
        }

        /// <summary>
        /// One generator is shared by every helper, so all scrambled values come from a single
        /// sequence.
        /// </summary>
        static Random _random = new Random();
    }

    /// <summary>
    /// The constructor copies header values from the CST once. Later changes to that ST do not show
    /// in these properties, although ST still refers to the live object.
    /// </summary>
    public class TransactionSet
    {
        public CST ST { get; set; }
        public string TSControlNo { get; set; }
        public string TSIdCode { get; set; }
        public string TSConventionReference { get; set; }
        public int TSSegmentCount { get; set; }

        public TransactionSet(CST st)
        {
            this.ST = st;
            this.TSIdCode = st.TransactionID;
            this.TSControlNo = st.ControlNumber;
            this.TSConventionReference = st.ImplementationConvention;
            this.TSSegmentCount = st.Count;
        }

    }
}
