/*
 * Builds a reconciliation set from a list of files by sorting parsed 835 remittances and 837
 * claims, then pairing each claim with the payments that share its patient control number. The
 * private constructor does all the work: AddFile for each file, then Match, Flatten and
 * SetPaymentInfo, in that order. Flatten reads the RvPayments that Match sets, and SetPaymentInfo
 * reads the Payment that Flatten sets. A failure in one file is caught and recorded in Errors so
 * the remaining files are still processed. The three counters record how many claims found no
 * payment, exactly one, or several.
 */
using Calvirix.Edi.Bin;
using Calvirix.Hipaa.Data;
using Calvirix.Hipaa.Data.H835;
using Calvirix.Hipaa.Data.H837;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Calvirix.Hipaa.Export.RC
{
    public class RcJob
    {
        /// <summary>
        /// Counted per 837 claim by Match, before Flatten splits claims, so their sum equals the
        /// number of claims read from the 837 files.
        /// </summary>
        public int NoMatch { get; set; }
        public int Matched { get; set; }
        public int MatchDuplicate { get; set; }

        public string JobFile { get; set; }
        
        public static RcJob CreateJobFromFolder(string Folder)
        {
            return new RcJob(Directory.GetFiles(Folder));
        }


        public static RcJob CreateJobFromFiles(IEnumerable<string> files)
        {
            return new RcJob(files);
        }

        /// <summary>
        /// Paths already added, kept only to reject the same path string given twice; a path is
        /// added before its contents are read, so it stays listed even if reading fails.
        /// </summary>
        private List<string> _File835s = new List<string>();
        private List<string> _File837s = new List<string>();

        public List<RcClaim> Claims { get;  set; } = new List<RcClaim>();
        public List<string> Errors = new List<string>();

        /// <summary>
        /// Payments grouped by patient control number, in file order; several 835 payments for one
        /// claim share one list.
        /// </summary>
        public Dictionary<string, List<RcPay>> Payments { get; set; } = new Dictionary<string, List<RcPay>>();

        /// <summary>
        /// Callers reach this through the two static factories.
        /// </summary>
        RcJob(IEnumerable<String> files)
        {
            foreach (var f in files)
            {
                AddFile(f);
            }
            Match();
            Flatten();
            SetPaymentInfo();
        }
       
        /// <summary>
        /// Any exception here, including a duplicate path, a parser error message or an unsupported
        /// standard, becomes one entry in Errors. A file that fails partway keeps whatever payments
        /// or claims were already added from it.
        /// </summary>
        void AddFile(string file)
        {
            try
            {
                if (_File835s.Contains(file) || _File837s.Contains(file))
                {
                    throw new Exception(file + " is already in this job.");
                }

                CEdiFile edi;
                var err = Hipaa.Data.Parser.Parse(file, out edi);
                if (!string.IsNullOrEmpty(err))
                {
                    throw new Exception(err);
                }

                if (edi == null)
                {
                    throw new Exception("Converted CEdiFile is null");
                }
                switch (edi.HipaaStd)
                {
                    case HIPAA_STD.X4010_835: case HIPAA_STD.X5010_835:
                        _File835s.Add(file);
                        Add835File(edi);
                        break;
                    case HIPAA_STD.X4010_837P: case HIPAA_STD.X5010_837P: case HIPAA_STD.X4010_837I: case HIPAA_STD.X5010_837I:
                        _File837s.Add(file);
                        Add837File(edi);
                        break;
                    default:
                        {
                            throw new Exception(file + " is not an 835/837 file");
                        }
                }
            }
            catch (Exception ex)
            {
                Errors.Add(ex.Message);
            }
        }
        /// <summary>
        /// Walks every interchange, group and transaction set and files each claim payment under
        /// its patient control number. A transaction set that is not an 835 throws, which AddFile
        /// records as an error.
        /// </summary>
        void Add835File(CEdiFile edi)
        {
            foreach (var isa in edi)
            {
                foreach (var gs in isa)
                {
                    foreach (var st in gs)
                    {
                        var c835 = st.HipaaData as C835;
                        if (c835 == null)
                        {
                            throw new Exception(edi.Name + " ST:" + st.TransactionID + " is not an 835");
                        }
                        foreach (var pmtgrp in c835.ClaimPmtGroups)
                        {
                            foreach (var pmt in pmtgrp.ClaimPmts)
                            {
                                var rvpmt = new RcPay(pmt, edi);
                                if (Payments.ContainsKey(pmt.PatientControlNo))
                                {
                                    Payments[pmt.PatientControlNo].Add(rvpmt);
                                }
                                else
                                {
                                    var p = new List<RcPay> { rvpmt };
                                    Payments.Add(pmt.PatientControlNo, p);
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Turns each claim under every billing provider, subscriber and patient into an RcClaim,
        /// in document order.
        /// </summary>
        void Add837File(CEdiFile edi)
        {
            foreach (var isa in edi)
            {
                foreach (var gs in isa)
                {
                    foreach (var st in gs)
                    {
                        var c837 = st.HipaaData as C837;
                        if (c837 == null)
                        {
                            throw new Exception(edi.Name + " ST:" + st.TransactionID + " is not an 837");
                        }

                        foreach (var prov in c837.BillingProviders)
                        {
                            foreach (var sub in prov.Subscribers)
                            {
                                foreach (var patt in sub.Patients)
                                {
                                    foreach (var c in patt.Claims)
                                    {
                                        var rcClaim = RcClaim.Claim2RvClaim(edi, c837, prov, sub, patt, c);
                                        Claims.Add(rcClaim);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Claims that share a control number receive the same list instance from Payments.
        /// ClaimStatus set here joins every payment's status, but SetPaymentInfo later replaces it
        /// with the single payment's status.
        /// </summary>
        void Match()
        {
            foreach (var claim in Claims)
            {
                if (Payments.ContainsKey(claim.PatientControlNo))
                {
                    claim.RvPayments = Payments[claim.PatientControlNo];
                    claim.ClaimStatus = ClaimStatusCodes(claim.RvPayments);
                    claim.ClaimAdjustments = ClaimAdjustment(claim);
                    if (claim.RvPayments.Count > 1)
                        MatchDuplicate++;
                    else
                        Matched++;
                }
                else
                {
                    NoMatch++;
                    continue;
                }
            }
        }

        /// <summary>
        /// Builds a list with one row per claim and payment. For example, a claim with three
        /// matched payments becomes three clones, each holding one Payment, while unmatched claims
        /// and single matches are kept as they are. Claims can therefore grow longer than the 837
        /// claim count.
        /// </summary>
        void Flatten()
        {
            var claims = new List<RcClaim>();

            foreach (var claim in Claims)
            {
                if (claim.RvPayments == null || claim.RvPayments.Count == 0)
                {
                    claims.Add(claim);
                    continue;
                }
                if (claim.RvPayments.Count == 1)
                {
                    claim.Payment = claim.RvPayments[0];
                    claims.Add(claim);
                    continue;
                }
                foreach (var pmt in claim.RvPayments)
                {
                    var c = (RcClaim)claim.Clone();
                    c.Payment = pmt;
                    claims.Add(c);
                }
            }

            Claims = claims;
        }

        /// <summary>
        /// Sums the adjustments of the claim payment and of each of its service lines. For example,
        /// a claim adjustment of 10.00 plus lines with 5.00 and 7.50 gives 22.50. Rows without a
        /// payment get a null status and a total of 0.
        /// </summary>
        void SetPaymentInfo()
        {
            foreach (var claim in Claims)
            {
                claim.ClaimStatus = claim.Payment == null ? null : claim.Payment.ClaimStatusCode;
                claim.TotalAdjustmentAmt = 0;
                if (claim.Payment != null)
                {
                    claim.TotalAdjustmentAmt += AddAdjustments(claim.Payment.Pmt835.Adjustments);
                    foreach (var sline in claim.Payment.Pmt835.ServiceLinePmts)
                    {
                        claim.TotalAdjustmentAmt += AddAdjustments(sline.Adjustments);
                    }
                }
            }
        }

        /// <summary>
        /// A null list gives 0, and entries without an amount are skipped.
        /// </summary>
        decimal AddAdjustments(List<PmtAdjustment> Adjustments)
        {
            decimal amt = 0;

            if (Adjustments != null)
            {
                foreach (var adj in Adjustments)
                {
                    if (adj.Amount.HasValue)
                    {
                        amt += adj.Amount.Value;
                    }
                }
            }
            return amt;
        }

        /// <summary>
        /// Wraps each non-empty payment adjustment string in brackets and joins them with ", ", for
        /// example "[A], [B]". Returns null when no payment has adjustment text.
        /// </summary>
        string ClaimAdjustment(RcClaim claim)
        {
            string s = null;

            if (claim.RvPayments != null)
            {
                foreach (var p in claim.RvPayments)
                {
                    if (!string.IsNullOrEmpty(p.AdjustmentString))
                    {
                        if (s != null)
                        {
                            s += ", ";
                        }
                        s += "[" + p.AdjustmentString + "]";
                    }
                }
            }
            return s;
        }
        /// <summary>
        /// Joins the status codes of all payments with " ,", for example "1 ,4" for two payments.
        /// Returns null for a null or empty list.
        /// </summary>
        internal static string ClaimStatusCodes(List<RcPay> Pmts)
        {
            string s = null;
            if (Pmts != null)
            {
                foreach (var p in Pmts)
                {
                    if (s != null)
                    {
                        s += " ,";
                    }
                    s += p.ClaimStatusCode;
                }
            }
            return s;
        }
    }
}
