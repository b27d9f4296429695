/*
 * Turns an 835 remittance file into display rows and checks that its amounts balance. Read835
 * parses the file and collects each transaction set's 835 data; Read835Payments flattens those
 * into claim payments; ReadRcPayments turns each claim payment into an RcPayment with per-line
 * RcPaymentLine rows and summed adjustment totals. Check835Payment runs the balancing rules:
 * optionally the whole transaction, then each claim and each of its service lines, throwing on the
 * first imbalance or missing amount it meets.
 */
using Calvirix.Edi.Bin;
using Calvirix.Hipaa.Data;
using Calvirix.Hipaa.Data.H835;

using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Calvirix.Hipaa.App.Recon
{
	/// <summary>
	/// Display row for one 835 claim payment, with claim-level adjustments, line rows and a
	/// combined adjustment total.
	/// </summary>
	public class RcPayment
	{
		[Display(Name = "Patient")]
		public string PatientName { get; set; }
		[Display(Name = "Control No")]
		public string ControlNumber { get; set; }
		[Display(Name = "Paid Amt")]
		public decimal PaidAmount { get; set; }
		[Display(Name = "Claimed Amt")]
		public decimal ClaimedAmount { get; set; }
		[Display(Name = "Adjustment Codes")]
		public string AdjustmentDetail { get; set; }
		[Display(Name = "Claim Adj Amt")]
		public decimal ClaimAdjustment { get; set; }
		/// <summary>
		/// Initialised here so lines can be added without a null check.
		/// </summary>
		public List<RcPaymentLine> RcLinePayments { get; set; } = new List<RcPaymentLine>();
		[Display(Name = "Total Adj Amt")]
		public decimal TotalAdjustment { get; set; }
		[Display(AutoGenerateField = false)]
		public ClaimPmt PaymentInfo { get; set; }

		/// <summary>
		/// Any non-empty message from the parser is thrown as the error; any transaction set that
		/// is not an 835 aborts the read.
		/// </summary>
		public static List<C835> Read835(string infile)
		{
			List<C835> retVal = new List<C835>();
			CEdiFile file;
			string retStr = Parser.Parse(infile, out file);
			if (!string.IsNullOrEmpty(retStr))
			{
				throw new Exception(retStr);
			}

			foreach (var Isa in file)
			{
				foreach (var Gs in Isa)
				{
					foreach (var St in Gs)
					{
						C835 hipaa835 = St.HipaaData as C835;
						if (hipaa835 == null) throw new Exception("Not HIPAAA 835 file");
						retVal.Add(hipaa835);
					}
				}
			}
			return retVal;
		}
		/// <summary>
		/// Collects claim payments across all transactions and payment groups, in file order.
		/// </summary>
		public static List<ClaimPmt> Read835Payments(string infile)
		{
			List<ClaimPmt> retVal = new List<ClaimPmt>();
			var hip835s = Read835(infile);
			foreach (var h in hip835s)
			{
				foreach(var pmtGroup in h.ClaimPmtGroups)
				{
					foreach(var pmt in pmtGroup.ClaimPmts)
					{
						retVal.Add(pmt);
					}
				}
			}
			return retVal;
		}
		/// <summary>
		/// TotalAdjustment is the sum of every line's adjustments plus the claim-level adjustments:
		/// lines adjusted 15 and 5 with a claim-level adjustment of 10 give 30.
		/// </summary>
		public static List<RcPayment> ReadRcPayments(string infile)
		{
			List<RcPayment> retVal = new List<RcPayment>();
			var pmts = Read835Payments(infile);
			foreach (var clmPmt in pmts)
			{
				RcPayment rcPayment = new RcPayment();
				rcPayment.PatientName = clmPmt.PatientName.ToString();
				rcPayment.ControlNumber = clmPmt.PatientControlNo;
				rcPayment.PaidAmount = clmPmt.PaymentAmount != null ? clmPmt.PaymentAmount.Value : 0M;
				rcPayment.ClaimedAmount = clmPmt.ChargeAmount != null ? clmPmt.ChargeAmount.Value : 0M;
				rcPayment.TotalAdjustment = 0M;
				// Line adjustments are accumulated first; claim-level ones are added after
				// AdjustInfo below.
				foreach(var sl in clmPmt.ServiceLinePmts)
				{
					RcPaymentLine rcPaymentLine= SetLinePayment(sl);
					rcPayment.RcLinePayments.Add(rcPaymentLine);
					rcPayment.TotalAdjustment += rcPaymentLine.AdjustmentAmount;
				}

				string  detail;
				decimal amt;
				AdjustInfo(clmPmt.Adjustments, out detail, out amt);
				rcPayment.AdjustmentDetail = detail;
				rcPayment.ClaimAdjustment = amt;
				rcPayment.TotalAdjustment += amt;
				retVal.Add(rcPayment);
			}
			return retVal;
		}

		/// <summary>
		/// Missing charged or paid amounts on a line become 0.
		/// </summary>
		private static RcPaymentLine SetLinePayment(ServiceLinePmt SlPmt)
		{
			RcPaymentLine rcPaymentLine = new RcPaymentLine();
			rcPaymentLine.ProcCode = SlPmt.AdjudicatedPC.Code;
			string detail;
			decimal adjustment;
			rcPaymentLine.ClaimAmount = SlPmt.ChargedAmount != null ? SlPmt.ChargedAmount.Value : 0M;
			rcPaymentLine.PaidAmount = SlPmt.PaymentAmount != null ? SlPmt.PaymentAmount.Value : 0M;
			rcPaymentLine.ServiceDate = SvcDate2String(SlPmt.ServiceStartDate, SlPmt.ServiceEndDate);
			AdjustInfo(SlPmt.Adjustments, out detail, out adjustment);
			rcPaymentLine.Detail = detail;
			rcPaymentLine.AdjustmentAmount = adjustment;
			return rcPaymentLine;
		}

		/// <summary>
		/// Sums only adjustments that have an amount and lists each as "group:reason amount" in
		/// current-culture currency, joined by ", ". With A:1 of 20 and B:2 of 10, Amount is 30 and
		/// Detail has two entries; with no valued adjustments Detail stays null and Amount 0.
		/// </summary>
		private static void AdjustInfo(List<PmtAdjustment> Adjustments, out string Detail, out decimal Amount)
		{
			Detail = null;
			Amount = 0M;
			foreach(var a in Adjustments)
			{
				if (a.Amount.HasValue)
				{
					Amount += a.Amount.Value;
					if (!string.IsNullOrEmpty(Detail)) Detail += ", ";
					Detail += $"{a.GroupCode}:{a.ReasonCode} {a.Amount:c}";
				}
			}
		}

		/// <summary>
		/// Returns null without a start date, the start date alone when the end is missing or
		/// equal, otherwise "start - end" in short date form.
		/// </summary>
		private static string SvcDate2String(DateTime? serviceStartDate, DateTime? serviceEndDate)
		{
			string s = null;
			if (serviceStartDate != null )
			{
				s = serviceStartDate.Value.ToShortDateString();
				if (serviceEndDate != null && serviceEndDate.Value != serviceStartDate.Value) s += " - " + serviceEndDate.Value.ToShortDateString();
			}
			return s;
		}

		/// <summary>
		/// ChkTxn adds the transaction-level check before the claim and line checks; each check
		/// throws, so the first failure stops the run.
		/// </summary>
		internal static void Check835Payment(C835 c835, bool ChkTxn = false)
		{
			if(ChkTxn) 	CheckTxn(c835);

			foreach(var pmtGroup in c835.ClaimPmtGroups)
			{
				foreach(var pmt in pmtGroup.ClaimPmts)
				{
					CheckClaim(pmt);
					foreach(var sl in pmt.ServiceLinePmts)
					{
						CheckServiceLine(sl);
					}
				}
			}
		}

		/// <summary>
		/// Rule: the sum of claim payments minus the sum of provider-level adjustments must equal
		/// the transaction payment. For example, claim payments 500 and adjustments 20 need a
		/// payment of 480. Missing values count as zero here, unlike the claim check.
		/// </summary>
		private static void CheckTxn(C835 c835)
		{
			decimal t1 = 0M, t2 = 0M, t3 = 0M;
			foreach(var cp in c835.ClaimPmtGroups)
			{
				foreach(var claim in cp.ClaimPmts)
				{
					t1 += claim.PaymentAmount != null ? claim.PaymentAmount.Value : 0M;
				}
			}
			foreach(var pa in c835.ProviderLevelAdjustments)
			{
				foreach(var adj in pa.ProviderAdjustments)
				{
					t2 += adj.Amount != null ? adj.Amount.Value : 0M;
				}
			}
			t3 = c835.PaymentAmount != null ? c835.PaymentAmount.Value : 0M;
			if(t1 - t2 != t3) throw new Exception($"835 Transaction is not balanced.  Claim:{t1:c} Provider Adjustment {t2:c} Paid: {t3:c} ");
		}

		/// <summary>
		/// Claimed minus all adjustments, claim-level and every line's, must equal paid: claimed
		/// 100, claim adjustment 10, line adjustments 30, paid 60 balances. Any missing charge,
		/// payment or adjustment amount throws instead of counting as zero.
		/// </summary>
		private static void CheckClaim(ClaimPmt claim)
		{
			if (claim.ChargeAmount == null) throw new Exception("claim does not have a claim amount.");
			var claimed = claim.ChargeAmount.Value;
			if (claim.PaymentAmount == null) throw new Exception("claim does not have a paid amount.");
			var paid = claim.PaymentAmount.Value;
			decimal adj = 0M;
			foreach(var a in claim.Adjustments)
			{
				if (a.Amount == null) throw new Exception("claim Adjustment does not have value.");
				adj += a.Amount.Value;
			}
			foreach(var sl in claim.ServiceLinePmts)
			{
				foreach (var a in sl.Adjustments)
				{
					if (a.Amount == null) throw new Exception("Service line Adjustment does not have value.");
					adj += a.Amount.Value;
				}
			}
			if(claimed - adj != paid ) throw new Exception(
				$"Claim balance failed: claim # {claim.PatientControlNo} inbalance.  Claimed: {claimed},  Paid: {paid}, Adjustment: {adj}, ");

		}

		/// <summary>
		/// Same rule for one line using only that line's adjustments: charged 50, adjustments 20,
		/// paid 30 balances.
		/// </summary>
		private static void CheckServiceLine(ServiceLinePmt sl)
		{
			if(sl.PaymentAmount == null) throw new Exception("service line does not have paid amount.");
			var paid = sl.PaymentAmount.Value;
			if (sl.ChargedAmount == null) throw new Exception("service line does not have claimed amount.");
			var claimed = sl.ChargedAmount.Value;
			decimal adj = 0M;
			foreach(var a in sl.Adjustments)
			{
				if (a.Amount == null) throw new Exception("service line Adjustment does not have value.");
				adj += a.Amount.Value;
			}
			if (claimed - adj != paid) throw new Exception(
				$"service line {sl.LineControlNo} inbalance.  Claimed: {claimed},  Paid: {paid}, Adjustment: {adj}, ");
		}
	}

	/// <summary>
	/// Display row for one 835 service-line payment with its adjustment total and code list.
	/// </summary>
	public class RcPaymentLine
	{
		[Display(Name = "Proc Code")]
		public string ProcCode { get; set; }
		[Display(Name = "Svc Date")]
		public string ServiceDate { get; set; }
		[Display(Name = "Claimed")]
		public decimal ClaimAmount { get; set; }
		[Display(Name = "Piad")]
		public decimal PaidAmount { get; set; }
		[Display(Name = "Adjusted")]
		public decimal AdjustmentAmount { get; set; }
		[Display(Name = "Adjustment Codes")]
		public string Detail { get; set; }

	}

}
