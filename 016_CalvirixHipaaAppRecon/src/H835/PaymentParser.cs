/*
 * Loads an EDI file of 835 payment transactions and reshapes it for reconciliation. RcPaymentFile
 * parses the file, keeps every C835 transaction and rejects any other transaction type. It then
 * flattens all claim payments and hands them to RcPayment.Read, which builds one RcPayment per
 * claim with RcPaymentLine rows and adjustment totals. Check835Payment verifies that charges,
 * adjustments and payments balance, and throws on the first mismatch. RcProviderAdjustment lists
 * the provider-level adjustments, and Statistics totals claim and line adjustments by group and
 * reason in a static dictionary that each CalculateAdjustments call replaces.
 */
using Calvirix.Edi.Bin;
using Calvirix.Hipaa.Data;
using Calvirix.Hipaa.Data.H835;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Calvirix.Hipaa.App.Recon.H835
{
    /// <summary>
    /// Flattened view of one 835 claim payment; PaymentInfo keeps the source object for fields not
    /// copied here.
    /// </summary>
    public class RcPayment
    {
        public ClaimPmt PaymentInfo { get; set; }
        public string PatientName { get; set; }
        public string InsuredName { get; set; }
        public string InsuredID { get; set; }
        public string ControlNo { get; set; }
        public string ClaimStatus { get; set; }
        public DateTime? DOS { get; set; }
        public DateTime? DOSEnd { get; set; }
        public Decimal? ClaimedAmount { get; set; }
        public Decimal? PatientRespAmount { get; set; }
        public Decimal? ClaimAdjustment { get; set; }
        /// <summary>
        /// This initial empty list is replaced in Read by the list built from the claim-level
        /// adjustments.
        /// </summary>
        public List<RcPaymentAdjustment> Adjustments { get; set; } = new List<RcPaymentAdjustment>();
        /// <summary>
        /// Sum of AdjustmentAmount over all RcLinePayments, filled in Read.
        /// </summary>
        public Decimal? LineAdjustment { get; set; }
        public Decimal? PaidAmount { get; set; }
        public Decimal? AllowedAmount { get; set; }
        public Decimal? PatientAmount { get; set; }
        public string FilingCode { get; set; }
        public string PayerControlNo { get; set; }
        public string TOB { get; set; }
        public String SvcProvider { get; set; }
        public String SvcProviderNPI { get; set; }
        public String PreAuthoNo { get; set; }
        public String MRN { get; set; }
        public string MIA { get; set; }
        public string MOA { get; set; }
        public string DRG { get; set; }
        public double? DRGWeight { get; set; }
        public string DischargeFraction { get; set; }

        public List<RcPaymentLine> RcLinePayments { get; set; } = new List<RcPaymentLine>();

        /// <summary>
        /// Produces one RcPayment per input claim payment, in the same order; the input list and
        /// each claim's line and adjustment lists must be non-null.
        /// </summary>
        public static List<RcPayment> Read(List<ClaimPmt> ClaimPayments)
        {
            List<RcPayment> rcPayments = new List<RcPayment>();

            foreach(var claimPmt in ClaimPayments)
            {
                RcPayment rcPayment = new RcPayment();

                rcPayment.PaymentInfo = claimPmt;
                // Unlike the insured name, there is no ?. here, so every claim payment must carry
                // a patient name.
                rcPayment.PatientName    = claimPmt.PatientName.ToString();
                rcPayment.InsuredName    = claimPmt.InsuredName?.ToString();
                rcPayment.InsuredID      = claimPmt.InsuredName?.IdCode?.Code;
                rcPayment.ControlNo      = claimPmt.PatientControlNo;               // Patient
                rcPayment.PaidAmount     = claimPmt.PaymentAmount;                  // Claim Payment
                rcPayment.ClaimedAmount  = claimPmt.ChargeAmount;
                rcPayment.DOS            = claimPmt.ServiceStartDate;
                rcPayment.DOSEnd         = claimPmt.ServiceEndDate;
                rcPayment.ClaimStatus    = claimPmt.ClaimStatusCode;
                rcPayment.PatientAmount  = claimPmt.PatientResponsibleAmount;
                rcPayment.AllowedAmount  = claimPmt.AllowedAmount;
                rcPayment.FilingCode     = claimPmt.FilingCode;
                // String concatenation, so "AB" and "C" give "ABC"; a null code contributes
                // nothing, and two null codes give an empty string rather than null.
                rcPayment.TOB            = claimPmt.FacilityTypeCode + claimPmt.FrequencyCode;
                rcPayment.SvcProvider    = claimPmt.ProviderName?.ToString(); // rendering provider
                rcPayment.SvcProviderNPI = claimPmt.ProviderName?.IdCode.Code; // rendering provider npi
                rcPayment.PayerControlNo = claimPmt.PayerClaimControlNumber;

                rcPayment.DRG            = claimPmt.DRGCode;
                rcPayment.DRGWeight      = claimPmt.DRGWeight;


                // 835 claim level adjustment
                rcPayment.Adjustments    = ConvertAdjustments(claimPmt.Adjustments);
                // Starts at zero because adding to a null Decimal? would leave it null for every
                // line.
                rcPayment.LineAdjustment = 0.0M;
                foreach (ServiceLinePmt sl in claimPmt.ServiceLinePmts)
                {
                    RcPaymentLine linePmt = SetLinePayment(sl);
                    rcPayment.RcLinePayments.Add(linePmt);

                    rcPayment.LineAdjustment += linePmt.AdjustmentAmount;
                }

                // ClaimAdjustment counts only claim-level adjustments with a value; the detail
                // text is not used here.
                AdjustInfo(claimPmt.Adjustments, out String detail, out Decimal adjAmt);
                rcPayment.ClaimAdjustment = adjAmt;

                rcPayments.Add(rcPayment);
            }
            return rcPayments;
        }


        /// <summary>
        /// Missing charged or paid amounts become zero, while the allowed amount stays nullable.
        /// </summary>
        static RcPaymentLine SetLinePayment(ServiceLinePmt SlPmt)
        {
            RcPaymentLine rcLinePmt = new RcPaymentLine();
            rcLinePmt.LinePmtInfo = SlPmt;
            rcLinePmt.ProcCode       = SlPmt.AdjudicatedPC.Code ;
            rcLinePmt.Modifiers      = SlPmt.AdjudicatedPC.Modifiers2String();
            rcLinePmt.ClaimAmount    = SlPmt.ChargedAmount  ?? Decimal.Zero;
            rcLinePmt.PaidAmount     = SlPmt.PaymentAmount  ?? Decimal.Zero;
            rcLinePmt.DOS            = SlPmt.ServiceStartDate;
            rcLinePmt.DOSEnd         = SlPmt.ServiceEndDate;
            // One pass yields both the readable detail and the total, which Read adds into
            // LineAdjustment.
            AdjustInfo(SlPmt.Adjustments, out String Detail, out Decimal adjustmentAmount);
            rcLinePmt.Detail         = Detail;
            rcLinePmt.AdjustmentAmount = adjustmentAmount;
            rcLinePmt.AllowedAmount  = SlPmt.AllowedAmount;
            rcLinePmt.ControlNo      = SlPmt.LineControlNo;
            rcLinePmt.Quantity       = SlPmt.PaidUoS;
            rcLinePmt.RemarkCodes    = ReconUtil.PaymentLineRemarkCodes(SlPmt);
            rcLinePmt.Adjustments    = ConvertAdjustments(SlPmt.Adjustments);

            return rcLinePmt;
        }

        /// <summary>
        /// Copies every adjustment, including ones with a null amount, which AdjustInfo skips.
        /// </summary>
        static List<RcPaymentAdjustment> ConvertAdjustments(List<PmtAdjustment> Adjustments)
        {
            List<RcPaymentAdjustment> rcAdjustments = new List<RcPaymentAdjustment>();
            foreach (var adj in Adjustments)
            {
                RcPaymentAdjustment pmtAdj = new RcPaymentAdjustment();
                pmtAdj.Group = adj.GroupCode;
                pmtAdj.Reason = adj.ReasonCode;
                pmtAdj.Amount = adj.Amount;

                rcAdjustments.Add(pmtAdj);
            }
           return rcAdjustments;
        }

        /// <summary>
        /// Get all adjustment
        /// </summary>
        /// <param name="Adjustments"></param>
        /// <param name="Detail">CO:234 30.00, PI:193 4567, </param>
        /// <param name="Amount"></param>
        static void AdjustInfo(List<PmtAdjustment> Adjustments, out String Detail, out Decimal Amount)
        {
            // Detail stays null and Amount stays zero when no adjustment has a value.
            Detail = null;
            Amount = 0.0M;
            foreach (var adj in Adjustments)
            {
                if (adj.Amount != null)
                {
                    Amount += adj.Amount.Value;
                    if (!String.IsNullOrEmpty(Detail)) Detail += ", ";
                    // The c format uses the current culture; with en-US, group "CO", reason "45"
                    // and 30 give "CO:45 $30.00", and later entries are joined with ", ".
                    Detail += String.Format("{0}:{1} {2:c}", adj.GroupCode, adj.ReasonCode, adj.Amount);
                }
            }
        }


        /// <summary>
        /// Returns null without a start date, and adds the end date only when it differs from the
        /// start date. Both dates use the current culture's short date format.
        /// </summary>
        private static string SvcDate2String(DateTime? serviceStartDate, DateTime? serviceEndDate)
        {
            String strDOS = null;
            if (serviceStartDate != null)
            {
                strDOS = serviceStartDate.Value.ToShortDateString();
                if (serviceEndDate != null && serviceEndDate != serviceStartDate)
                    strDOS += " - " + serviceEndDate.Value.ToShortDateString();
            }
            return strDOS;
        }
        #region payment check
        /// <summary>
        /// Runs the transaction check first when it is requested, then checks each claim and each
        /// of its lines; the first imbalance throws, so nothing after it is checked.
        /// </summary>
        internal static void Check835Payment(C835 c835, bool ChkTxn = false)
        {
            if (ChkTxn) CheckTxn(c835);

            foreach (ClaimPmtGroup grp in c835.ClaimPmtGroups)
            {
                foreach (ClaimPmt claimPmt in grp.ClaimPmts)
                {
                    CheckClaim(claimPmt);
                    foreach (ServiceLinePmt slPmt in claimPmt.ServiceLinePmts)
                    {
                        CheckServiceLine(slPmt);
                    }
                }
            }
        }

        /// <summary>
        /// Requires total claim payments minus all provider-level adjustments to equal the
        /// transaction payment amount. Null amounts count as zero, so missing values are not
        /// reported separately.
        /// </summary>
        private static void CheckTxn(C835 c835)
        {
            Decimal claimAmount = 0.0M;       // claim paid amount
            Decimal claimAdjust = 0.0M;       // claim level adjustment
            Decimal paidAmount;
            #region Compute Amount
            foreach (ClaimPmtGroup grp in c835.ClaimPmtGroups)
            {
                foreach (ClaimPmt claimPmt in grp.ClaimPmts)
                {
                    claimAmount += claimPmt.PaymentAmount.HasValue? claimPmt.PaymentAmount.Value: 0.0M;
                }
            }

            foreach (ProviderLevelAdjustment pAdjusts in c835.ProviderLevelAdjustments)
            {
                foreach (ProviderAdjustment pAdjust in pAdjusts.ProviderAdjustments)
                {
                    claimAdjust += pAdjust.Amount.HasValue ? pAdjust.Amount.Value : 0.0M;
                }
            }

            paidAmount = c835.PaymentAmount.HasValue ? c835.PaymentAmount.Value : 0.0M;
            #endregion

            // Example: claims paid 100 and 50 with provider adjustments of 10 must match a
            // transaction payment of exactly 140; the decimal comparison has no tolerance.
            if (claimAmount - claimAdjust != paidAmount)
            {
                throw new Exception(String.Format("835 Transaction is not balanced.  Claim:{0:c} Provider Adjustment {1:c} Paid: {2:c} ", claimAmount, claimAdjust, paidAmount));
            }


        }
        /// <summary>
        /// Unlike CheckTxn, a missing amount throws instead of counting as zero. The charge minus
        /// all claim-level and line-level adjustments must equal the payment: 200 charged, 20 at
        /// claim level and 30 on lines requires 150 paid.
        /// </summary>
        private static void CheckClaim(ClaimPmt claim)
        {
            #region Compute Amount

            if (claim.ChargeAmount == null)
                throw new Exception("claim does not have a claim amount.");
            Decimal claimAmount = claim.ChargeAmount.Value;      // claimed amount

            if (claim.PaymentAmount == null)
                throw new Exception("claim does not have a paid amount.");
            Decimal paidAmount = claim.PaymentAmount.Value;      // paid amount


            Decimal claimAdjust = 0.0M;       
            foreach (PmtAdjustment adjust in claim.Adjustments)  // claim level adjustment
            {
                if (adjust.Amount == null)
                    throw new Exception("claim Adjustment does not have value.");
                claimAdjust += adjust.Amount.Value;
            }


            foreach (ServiceLinePmt slPmt in claim.ServiceLinePmts)
            {
                foreach (PmtAdjustment pAdjust in slPmt.Adjustments)
                {
                    if (pAdjust.Amount == null)
                        throw new Exception("Service line Adjustment does not have value.");
                    claimAdjust += pAdjust.Amount.Value;
                }
            }
            #endregion

            if (claimAmount - claimAdjust != paidAmount)
            {
                throw new Exception(String.Format("Claim balance failed: claim # {0} inbalance.  Claimed: {1},  Paid: {2}, Adjustment: {3}, ", claim.PatientControlNo, claimAmount, paidAmount, claimAdjust));
            }

        }
        /// <summary>
        /// Same rule for one line: 80 charged with adjustments of 25 must show 55 paid, or the line
        /// is reported by its control number.
        /// </summary>
        private static void CheckServiceLine(ServiceLinePmt sl)
        {
            if (sl.PaymentAmount == null)
                throw new Exception("service line does not have paid amount.");
            Decimal paidAmount = sl.PaymentAmount.Value;
            if (sl.ChargedAmount == null)
                throw new Exception("service line does not have claimed amount.");
            Decimal claimAmount = sl.ChargedAmount.Value;
            Decimal claimAdjust = 0.0M;
            foreach (PmtAdjustment adjust in sl.Adjustments)  
            {
                if (adjust.Amount == null)
                    throw new Exception("service line Adjustment does not have value.");
                claimAdjust += adjust.Amount.Value;
            }
            if (claimAmount - claimAdjust != paidAmount)
            {
                throw new Exception(String.Format("service line {0} inbalance.  Claimed: {1},  Paid: {2}, Adjustment: {3}, ", sl.LineControlNo, claimAmount, paidAmount, claimAdjust));
            }
        }
        #endregion

    }


    /// <summary>
    /// Plain copy of one adjustment's group code, reason code and possibly-null amount.
    /// </summary>
    public class RcPaymentAdjustment
    {
        public String Group { get; set; }
        public String Reason { get; set; }
        public Decimal? Amount { get; set; }

    }
    /// <summary>
    /// The constructor does all the work; the collection properties are null until it finishes, and
    /// the two flattened lists can be set only inside this class.
    /// </summary>
    public class RcPaymentFile
    {
        public string FileName { get; set; } = null;
        public List<C835> Hipaa835s { get; set; } = null;
        public List<ClaimPmt> HipaaClaimPmts { get; private set; } = null;
        public List<RcPayment> Payments { get; private set; } = null;

        public RcPaymentFile(string infile)
        {
            FileName = infile;

            Hipaa835s = new List<C835>();
            // Parser.Parse reports failure through a non-empty error string, which is rethrown as
            // an exception.
            String err = Parser.Parse(infile, out CEdiFile cEdiFile);
            if (!String.IsNullOrEmpty(err))
            {
                throw new Exception(err);
            }
            // Walks the interchange, group and transaction nesting; a single transaction that is
            // not an 835 aborts the whole file.
            foreach(CISA cISA in cEdiFile)
            {
                foreach(CGS cGroup in cISA)
                {
                    foreach(CST cTrans in cGroup)
                    {
                        C835 c835 = cTrans.HipaaData as C835;
                        if (c835 == null)
                            throw new Exception($"{cEdiFile.Name} is not an 835 payment file.");
                        Hipaa835s.Add(c835);
                    }
                }
            }
            // Must run after Hipaa835s is filled, because it flattens that list.
            ReadPayments();
        }
        void ReadPayments()
        {
            // Flattens claim payments across all transactions and groups, keeping file order.
            HipaaClaimPmts = new List<ClaimPmt>();
            foreach(C835 c835 in Hipaa835s)
            {
                foreach(ClaimPmtGroup pmtGroup in c835.ClaimPmtGroups)
                {
                    foreach(ClaimPmt pmt in pmtGroup.ClaimPmts)
                    {
                        HipaaClaimPmts.Add(pmt);
                    }
                }
            }
            Payments = RcPayment.Read(HipaaClaimPmts);
        }
    }
    /// <summary>
    /// One adjudicated service line; the charge, payment and adjustment amounts are non-nullable
    /// and default to zero in SetLinePayment.
    /// </summary>
    public class RcPaymentLine
    {
        public ServiceLinePmt LinePmtInfo { get; set; }
        public String ProcCode { get; set; }       
        public String Modifiers { get; set; }
        public DateTime? DOS { get; set; }
        public DateTime? DOSEnd { get; set; }
        public Decimal ClaimAmount { get; set; }
        public Decimal PaidAmount { get; set; }
        public Decimal? AllowedAmount { get; set; }
        public Decimal AdjustmentAmount { get; set; }
        public String NUBC { get; set; }
        public double? Quantity { get; set; }
        public String ControlNo { get; set; }
        public List<RcPaymentAdjustment> Adjustments { get; set; }
        public String Detail { get; set; }         // CO 333-12 $32, PI 935-03  
        public String RemarkCodes { get; set; }    // service line remark codes

    }

    public class RcProviderAdjustment
    {
        public String NPI { get; set; }
        public String Period { get; set; }
        public String Code { get; set; }
        public decimal? Amount { get; set; }

        /// <summary>
        /// Produces one row per provider adjustment, copying the NPI and fiscal period from the
        /// enclosing provider-level adjustment.
        /// </summary>
        public static List<RcProviderAdjustment> Calculate(RcPaymentFile file)
        {
            List<RcProviderAdjustment> adjustments = new List<RcProviderAdjustment>();
            foreach(C835 c835 in file.Hipaa835s)
            {
                foreach(ProviderLevelAdjustment plAdj in c835.ProviderLevelAdjustments)
                {
                    foreach(ProviderAdjustment pAdj in plAdj.ProviderAdjustments)
                    {
                        RcProviderAdjustment rcAdj = new RcProviderAdjustment();
                        rcAdj.NPI    = plAdj.ProviderNPI;
                        rcAdj.Period = plAdj.FiscalPeriod;
                        // A reason "R" and ID "123" give "R:123"; null parts concatenate as empty
                        // text.
                        rcAdj.Code   = pAdj.Reason + ":" + pAdj.AdjustmentID;
                        rcAdj.Amount = pAdj.Amount;
                        adjustments.Add(rcAdj);
                    }
                 
                }
            }
            return adjustments;
        }

    }

    /// <summary>
    /// Keeps the running totals in a static field, so Add works only after CalculateAdjustments has
    /// created the dictionary, and calls share that field.
    /// </summary>
    public static class Statistics
    {
        private static Dictionary<String, decimal> _adjustments;

        public static Dictionary<String, decimal> CalculateAdjustments(RcPaymentFile file)
        {
            // With a null or empty claim list the result is an empty dictionary.
            List<ClaimPmt> claimPmts = file.HipaaClaimPmts;
            // Each call assigns a new dictionary, so a dictionary returned earlier keeps its old
            // totals.
            _adjustments = new Dictionary<string, decimal>();
            if (claimPmts != null && claimPmts.Count > 0)
            {
                foreach (ClaimPmt claimPmt in claimPmts)
                {
                    foreach (PmtAdjustment ajmt in claimPmt.Adjustments)
                    {
                        Add(ajmt);
                    }
                    foreach (ServiceLinePmt slPmt in claimPmt.ServiceLinePmts)
                    {
                        foreach (PmtAdjustment ajmt in slPmt.Adjustments)
                        {
                            Add(ajmt);
                        }
                    }
                }
            }
            return _adjustments;
        }

        /// <summary>
        /// Skips null adjustments and null amounts, which therefore neither create a key nor change
        /// a total.
        /// </summary>
        private static void Add(PmtAdjustment adj)
        {
            if (adj == null)
                return;
            if (adj.Amount.HasValue) {
                string adjC = adj.GroupCode + ":" + adj.ReasonCode;
                // Upper-casing merges keys that differ only in case, so "co:45" and "CO:45" are
                // added into one total.
                adjC = adjC.ToUpper();
                if (_adjustments.ContainsKey(adjC))
                    _adjustments[adjC] += adj.Amount.Value;
                else
                    _adjustments.Add(adjC, adj.Amount.Value);
            }
        }

    }

}
