/*
 * Reads an 837 claim file into flat reconciliation rows, one RcClaim per claim, each holding its
 * service lines as RcClaimLine rows. Read walks the parsed hierarchy from interchange down to
 * claim and keeps references to the billing provider, subscriber, patient and claim the row came
 * from. Payment fields are left empty here and filled in later when payments are matched to the
 * claim by control number.
 */
using Calvirix.Edi.Bin;
using Calvirix.Hipaa.Data;
using Calvirix.Hipaa.Data.H837;

using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Calvirix.Hipaa.App.Recon
{
    /// <summary>
    /// One reconciliation row per 837 claim; fields marked AutoGenerateField = false are hidden
    /// from automatically generated display columns, while the named Display attributes supply
    /// column captions.
    /// </summary>
    public class RcClaim
    {
        [Display(AutoGenerateField = false)]
        public string FileName { get; set; }
        [Display(Name = "Patient")]
        public string PatientName { get; set; }
        [Display(Name = "Control No.")]
        public string ControlNumber { get; set; }
        [Display(Name = "Claim Amount", ShortName = "Claim")]
        public decimal ClaimAmount { get; set; }
        [Display(Name = "Adjustment", ShortName = "Adjust")]
        public decimal AdjAmount { get; set; }
        [Display(Name = "Paid Amount", ShortName = "Paid")]
        public decimal PaidAmount { get; set; }
        /// <summary>
        /// Service-line rows built from the claim's 837 service lines, in the same order.
        /// </summary>
        public List<RcClaimLine> SLines { get; set; }
        [Display(AutoGenerateField = false)]
        public Claim Claim837 { get; set; }
        [Display(AutoGenerateField = false)]
        public Patient Patient837 { get; set; }
        [Display(AutoGenerateField = false)]
        public Subscriber Subscriber837 { get; set; }
        [Display(AutoGenerateField = false)]
        public BillingProvider BProvider837 { get; set; }
        /// <summary>
        /// Set by control-number matching when exactly one 835 claim payment matches this claim.
        /// </summary>
        [Display(AutoGenerateField = false)]
        public Hipaa.Data.H835.ClaimPmt Payment835 { get; set; }
        /// <summary>
        /// Set instead of Payment835 when two or more 835 claim payments share this claim's control
        /// number; only one of the two is filled for a match.
        /// </summary>
        [Display(AutoGenerateField = false)]
        public List<Hipaa.Data.H835.ClaimPmt> Payments835 { get; set; }



        /// <summary>
        /// Each transaction set in the file must carry 837 data, or the whole read throws and no
        /// rows are returned. Claims are visited in nesting order: billing provider, then
        /// subscriber, then patient, then claim, so the output keeps file order.
        /// </summary>
        public static List<RcClaim> Read(string infile)
        {            
            List<RcClaim> retVal = new List<RcClaim>();
            CEdiFile file;
            Parser.Parse(infile, out file);

            foreach (var Isa in file)
            {
                foreach (var Gs in Isa)
                {
                    foreach (var St in Gs)
                    {
                        C837 hipaaClaim = St.HipaaData as C837;
                        if (hipaaClaim == null) throw new Exception("Not HIPAAA 837 file");
                        foreach (var BProv in hipaaClaim.BillingProviders)
                        {
                            foreach(var Sub in BProv.Subscribers)
                            {
                                foreach(var Patient in Sub.Patients)
                                {
                                    foreach(var Claim in Patient.Claims)
                                    {
                                        RcClaim rcClaim = new RcClaim();
                                        rcClaim.BProvider837 = BProv;
                                        rcClaim.Subscriber837 = Sub;
                                        rcClaim.Patient837 = Patient;
                                        rcClaim.FileName = infile;
                                        rcClaim.Claim837 = Claim;
                                        // The patient name and control number are the display and
                                        // matching keys; ControlNumber is what later pairs this
                                        // claim with 835 payments.
                                        rcClaim.PatientName = Patient.Person.Name.ToString();
                                        rcClaim.ControlNumber = Claim.PatientControlNo;
                                        // A claim without a total charge shows 0 rather than
                                        // failing.
                                        rcClaim.ClaimAmount = Claim.TotalCharge.HasValue ? Claim.TotalCharge.Value : 0M;
                                        // Paid stays 0 until payments are applied; AdjAmount is
                                        // left at its default of 0.
                                        rcClaim.PaidAmount = 0M;
                                        rcClaim.SLines = new List<RcClaimLine>();
                                        foreach(var s in Claim.ServiceLines)
                                        {
                                            rcClaim.SLines.Add(GetSLine(s));
                                        }
                                        retVal.Add(rcClaim);
                                    }
                                }
                            }
                        }                        
                    }
                }
            }
            return retVal;




        }

        /// <summary>
        /// Builds one line row: the line's own control number if present, otherwise its line number
        /// as text, so a line with no item control number and line number 3 gets "3".
        /// </summary>
        private static RcClaimLine GetSLine(ServiceLine sl)
        {
            RcClaimLine rcl = new RcClaimLine();
            if(string.IsNullOrEmpty(sl.LineItemControlNo))
            {
                rcl.ControlNo = sl.LineNumber.ToString();
            }
            else
            {
                rcl.ControlNo = sl.LineItemControlNo;
            }
            // A missing charge becomes 0.
            rcl.ClaimAmount = sl.Charged != null ? sl.Charged.Value : 0M;
            rcl.SL = sl;
            return rcl;
        }
    }

    /// <summary>
    /// Display row for one claim service line, keeping the source 837 line and, once matched, its
    /// 835 line payment.
    /// </summary>
    public class RcClaimLine
    {
        public string ControlNo { get; set; }
        [Display(Name = "Claim Amount", ShortName = "Claim")]
        public decimal ClaimAmount { get; set; }
        [Display(Name = "Adjustment", ShortName = "Adjust")]
        public decimal AdjAmount { get; set; }
        [Display(Name = "Paid Amount", ShortName = "Paid")]
        public decimal PaidAmount { get; set; }
        [Display(AutoGenerateField = false)]
        public ServiceLine SL { get; set; }
        [Display(AutoGenerateField = false)]
        public Hipaa.Data.H835.ServiceLinePmt SLPayment { get; set; }
    }
}
