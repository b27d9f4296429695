/*
 * Flattens parsed 835 remittances into one table with a parent row per claim payment and child
 * rows for its service lines, giving each adjustment group:reason code its own amount column. The
 * public ClaimPayment gathers the codes and the largest REF count over all inputs. It then sends
 * every claim through createClaimPayment, which adds the claim cells and calls ServiceLinePmt for
 * each line, and builds the headers last from the same counts. Claims without service lines get
 * one placeholder child row.
 */
using Calvirix.Hipaa.App.Def;
using Calvirix.Hipaa.Data;
using Calvirix.Hipaa.Data.H835;
using Calvirix.Hipaa.Data.Segment;
using System;
using System.Collections.Generic;

namespace Calvirix.Hipaa.App.Hipaa835.Customers
{
	/// <summary>
	/// Uses the same per-code adjustment layout as EldeRo, adds remittance date and type of bill,
	/// and gives every claim at least one child row.
	/// </summary>
	internal class BridaBex835 : C835DetailBase
	{
		/// <summary>
		/// Order must match the cells createClaimPayment adds; the claim adjustment columns follow
		/// these.
		/// </summary>
		static List<string> ClaimCols = new List<string> { 
			"Remittance Date",
			"Payer" , "Payer ID" , 
			"Payee (Provider)", "ID (NPI)", 
			"Patient Control #" ,
			"Patient" , "Patient ID" ,"Type of Bill",
			"Claimed" , "Allowed" , "Total Adjustment", "Patient Amount", "Paid Amount", "Insured" , "Insured ID", 
			"Rendering Provider",	"Provider NPI",
			"Claim Status" , "Payer Claim Control #" , "Remark Code"    };
		static List<string> ServiceCols = new List<string> { "Service Line #" , "Proc Code", "Modifiers", "Claimed" , "Allowed" ,
						  "Total Adjustment",  "Paid" , "Svc Start" , "Svc End" , "Revenue Code" ,
			 "Unit Paid" , "Remark Code" };
		public BridaBex835() { }
		/// <summary>
		/// Overload the base class to change the Data to a two-dimensional format
		/// </summary>
		public override bool SupportHipaaSheet { get { return true; } }
		public override HipaaSheet ClaimPayment(List<C835> c835s, bool DuplicateRow)
		{
			// Counted over all inputs before any row is built, so every row shares one set of
			// adjustment and REF columns.
			Max835Count mc = Max835Count.CountAdjustments(c835s);
			//columns will be fix
			HipaaTable table = new HipaaTable(2, 1, "Claim Payments Data");
			foreach (C835 c835 in c835s)
			{
				foreach (ClaimPmtGroup group in c835.ClaimPmtGroups)
				{
					foreach (ClaimPmt pmt in group.ClaimPmts)
					{
						try
						{
							List<ObjectRow> rows = createClaimPayment(c835, group, pmt, mc, DuplicateRow);
							table.Rows.AddRange(rows);
						}
						catch (Exception e)
						{
							// One failing claim stops the whole sheet; only the original message
							// survives, prefixed with "Ex".
							throw new Exception("Ex" + e.Message);
						}
					}
				}
			}

			table.Columns = createColumns(mc);
			return new HipaaSheet { Tables = { table } };
		}

		/// <summary>
		/// Layout: claim columns, claim adjustment columns, service columns, service adjustment
		/// columns, then REF columns numbered from 1.
		/// </summary>
		private List<string> createColumns(Max835Count mc)
		{
			List<string> cols = new List<string>();
			cols.AddRange(ClaimCols);
			addAdjustmentColumns(cols, mc.ClaimAdjustmentCodes);
			cols.AddRange(ServiceCols);
			addAdjustmentColumns(cols, mc.ServiceAdjustmentCodes);
			int i = 1;
			for (int k = 0; k < mc.nMaxRefs; k++)
			{
				cols.Add("REF " + i.ToString());
				i++;
			}

			return cols;
		}

		/// <summary>
		/// One header per code, in AdjCodes order; "PR:1" to "PR:3" get names, and any other code
		/// reads like "Adj CO:45".
		/// </summary>
		private static void addAdjustmentColumns(List<string> cols, List<string> AdjCodes)
		{
			// Deductible, co-insurance,
			//And build up all others
#pragma warning disable CA1854 // Prefer the IDictionary.TryGetValue(TKey, out TValue) method
			foreach (string code in AdjCodes)
			{
				string colName;
				switch (code)
				{
					case "PR:1":
						colName = "Deductible";
						break;
					case "PR:2":
						colName = "Co-Insurance";
						break;
					case "PR:3":
						colName = "Co-Pay";
						break;
					default:
						colName = "Adj " + code;
						break;
				}
				cols.Add(colName);
			}
#pragma warning restore CA1854 // Prefer the IDictionary.TryGetValue(TKey, out TValue) method
		}

		/// <summary>
		/// Data for claim payment
		/// </summary>
		internal override List<ObjectRow> ClaimPayment(C835 c835, ClaimPmtGroup group, ClaimPmt pmt, Max835Count mc, bool DuplicateRow)
		{
			// Rows come only from the list overload; this per-claim entry point always throws.
			throw new Exception("This class does not support this overload.");
		}

		private List<ObjectRow> createClaimPayment(C835 c835, ClaimPmtGroup group, ClaimPmt pmt, Max835Count mc, bool DuplicateRow)
		{
			ObjectRow row = new ObjectRow();

			//Claim info
			row.Add(RemittanceDate(c835));
			row.Add(c835.Payer.Name.ToString());
			row.Add(c835.Payer.Name.IdCode.Code);
			row.Add(c835.Payee.Provider.Name.ToString());
			row.Add(IdOrNPI(c835.Payee.Provider.Name.IdCode));

			row.Add(pmt.PatientControlNo);
			// Each addNM1 call sits where the header has a name column followed by its ID column.
			addNM1(row, pmt.PatientName);
			row.Add(typeOfBill(pmt));
			row.Add(pmt.ChargeAmount);
			row.Add(pmt.AllowedAmount);
			row.Add(AdjustmentAmount(pmt.Adjustments));
			row.Add(pmt.PatientResponsibleAmount);
			row.Add(pmt.PaymentAmount);

			addNM1(row, pmt.InsuredName);
			addNM1(row, pmt.ProviderName);

			row.Add(pmt.ClaimStatusCode);
			row.Add(pmt.PayerClaimControlNumber);
			row.Add(remarkCodes(pmt.RemarkCodes));

			// One amount per code in mc.ClaimAdjustmentCodes, matching the headers placed right
			// after ClaimCols.
			row.Cells.AddRange(addAdjustments(pmt.Adjustments, mc.ClaimAdjustmentCodes).Cells);

			//service payment
			int nService = 1;
			List<ObjectRow> rows = new List<ObjectRow>();
			if(pmt.ServiceLinePmts.Count > 0)
			{
				foreach (ServiceLinePmt sl in pmt.ServiceLinePmts)
				{
					rows.Add(ServiceLinePmt(pmt, nService++, sl, mc));
				}
			}
			else
			{
				// A claim with no service lines still yields one child row, numbered 0, carrying
				// only the claim's service dates.
				rows.Add(ServiceLinePmt(pmt, 0, null, mc));
			}
			
			return row.AppendChildRows(rows, DuplicateRow);
		}
		/// <summary>
		/// Format a Service Line
		/// </summary>
		/// <param name="mc">Dimension and headers</param>
		private ObjectRow ServiceLinePmt(ClaimPmt claim, int nLine, ServiceLinePmt sl, Max835Count mc)
		{
			ObjectRow row = new ObjectRow();
			// The placeholder's width equals the header's: line number, six blanks (Proc Code to
			// Paid), two claim dates, three blanks (Revenue Code, Unit Paid, Remark Code), then
			// one blank per service code and REF slot; 4 codes and 2 REFs give 1+6+2+3+4+2 = 18
			// cells.
			if(sl == null)
			{
				row.Add(nLine.ToString());
				for (int i = 0; i < 6; i++)
				{
					row.Add(null);
				}
				row.Add(claim.ServiceStartDate);
				row.Add(claim.ServiceEndDate);

				//add empty row for adj and refs
				for (int i = 0; i < 3+ mc.ServiceAdjustmentCodes.Count +mc.nMaxRefs; i++)
				{
					row.Add(null);
				}
				return row;
			}
			row.Add(nLine.ToString());
			ProcedureCode pc = sl.AdjudicatedPC;
			row.Add(pc.Qualifier + ":" + pc.Code);
			row.Add(pc.Modifiers2String());                         // "Modifiers"
			row.Add(sl.ChargedAmount);                              // "Claimed"
			row.Add(sl.AllowedAmount);                              // "Allowed"
			row.Add(AdjustmentAmount(sl.Adjustments));              // "Total Adjustment",
			row.Add(sl.PaymentAmount);                              // "Paid"
			// Missing line dates fall back to the claim's dates and are written back onto sl
			// itself.
			if (!sl.ServiceStartDate.HasValue)
			{
				sl.ServiceStartDate = claim.ServiceStartDate;
			}
			if (!sl.ServiceEndDate.HasValue)
			{
				sl.ServiceEndDate = claim.ServiceEndDate;
			}
			row.Add(sl.ServiceStartDate);                           // "Svc Start" 
			row.Add(sl.ServiceEndDate);                             // "Svc End"
			row.Add(sl.NubcRevenueCode);                            // Revenue Code
			string s;
			s = !sl.PaidUoS.HasValue ? "" : sl.PaidUoS.ToString();
			row.Add(s);                                             // "Unit Paid" 
			row.Add(sl.RemarkCodes.ToString());                     // "Remark Code"'
			                                                        // "Adjustments"
			row.Cells.AddRange(addAdjustments(sl.Adjustments, mc.ServiceAdjustmentCodes).Cells);

			// Padded with null up to nMaxRefs: nMaxRefs 3 and one REF give the REF text, null,
			// null.
			for (int i = 0; i < mc.nMaxRefs; i++)
			{
				if (i < sl.REFs.Count)
				{
					row.Add(sl.REFs[i].ToString());
				}
				else
				{
					row.Add(null);
				}
			}
			return row;
		}
		private ObjectRow addAdjustments(List<PmtAdjustment> adjustments, List<string> AdjColumns)
		{
			ObjectRow row = new ObjectRow();

			foreach(string col in AdjColumns)
			{
				row.Add(getAdjAmount(adjustments, col));
			}
			return row;
		}
		/// <summary>
		/// Get the amount of the colulmn
		/// </summary>
		private object getAdjAmount(List<PmtAdjustment> adjustments, string col)
		{
			// The first adjustment whose group:reason equals the column code wins; no match gives
			// null.
			decimal? amt = null;
			foreach (PmtAdjustment adj in adjustments)
			{
				if (col == adj.GroupCode + ":" + adj.ReasonCode)
				{
					amt = adj.Amount;
					break;
				}
			}
			return amt;
		}
		private string typeOfBill(ClaimPmt claim)
		{
			// Null only when both parts are missing; facility "13" and frequency "1" give "131",
			// and a missing part counts as empty.
			if (claim.FacilityTypeCode == null && claim.FrequencyCode == null)
				return null;
			return (claim.FacilityTypeCode ?? "" ) + (claim.FrequencyCode ?? "");
		}
		private DateTime? RemittanceDate(C835 c835)
		{
			DateTime? dateTime = null;
			// Only an exact 8-character yyyyMMdd GS date parses, under a fixed en-US culture;
			// anything else yields null.
			string dateString = c835.ST.GS.Date;
			if (!string.IsNullOrEmpty(dateString))
			{
				System.Globalization.CultureInfo culture = new System.Globalization.CultureInfo("en-US");
				DateTime parsedDateTime;
				if (dateString.Length == 8 &&
						DateTime.TryParseExact(dateString,
							"yyyyMMdd",
							culture,
							System.Globalization.DateTimeStyles.None,
							out parsedDateTime))
				{
					dateTime = parsedDateTime;
				}
			}
			return dateTime;
		}
	}
}
