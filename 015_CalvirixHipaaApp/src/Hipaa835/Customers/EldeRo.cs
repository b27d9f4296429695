/*
 * Builds a two-level claim/service-line table from 835 remittances, with one amount column per
 * adjustment group:reason code plus DRG details and a contact-derived agency on each claim.
 * ClaimPayment first gathers the codes and the largest REF count across all inputs. It then sends
 * each claim through createClaimPayment, which adds the claim cells and one ServiceLinePmt row per
 * service line. createColumns builds the matching headers from the same counts. Only claims with
 * service lines get child rows.
 */
using Calvirix.Hipaa.App.Def;
using Calvirix.Hipaa.Data;
using Calvirix.Hipaa.Data.H835;
using Calvirix.Hipaa.Data.Segment;
using System;
using System.Collections.Generic;


namespace Calvirix.Hipaa.App.Hipaa835.Customers
{
	internal class EldeRo : C835DetailBase
	{
		/// <summary>
		/// Each entry pairs with one cell added in createClaimPayment, in the same order; the DRG,
		/// DRG Rate Amt and Agency cells come just before the claim adjustment amounts.
		/// </summary>
		static List<string> ClaimCols = new List<string> { "Payer" , "Payer ID" , "Payee (Provider)", "ID (NPI)", "Patient Control #" ,
			"Patient" , "Patient ID" ,
			"Claimed" , "Allowed" , "Total Adjustment", "Patient Amount", "Paid Amount", "Insured" , "Insured ID", "Rendering Provider",
			"Provider NPI", "Claim Status" , "Payer Claim Control #" , "Remark Code" , "DRG", "DRG Rate Amt", "Agency"   };
		static List<string> ServiceCols = new List<string> { "Service Line #" , "Proc Code", "Modifiers", "Claimed" , "Allowed" ,
						  "Total Adjustment",  "Paid" , "Svc Start" , "Svc End" , "Revenue Code" ,
			 "Unit Paid" , "Remark Code" };
		public EldeRo() { }
		/// <summary>
		/// Overload the base class to change the Data to a two-dimensional format
		/// </summary>
		public override bool SupportHipaaSheet { get { return true; } }
		public override HipaaSheet ClaimPayment(List<C835> c835s, bool DuplicateRow)
		{
			// Collected over all inputs up front, so rows from different files share one set of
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
							// A failing claim aborts the whole sheet; only the original message
							// survives, prefixed with "Ex".
							throw new Exception("Ex" + e.Message);
						}
					}
				}
			}

			table.Columns = createColumns(mc);
			return new HipaaSheet { Tables = { table } };
		}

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
#pragma warning disable CA1854 // Prefer the IDictionary.TryGetValue(TKey, out TValue) method
		/// <summary>
		/// "PR:1", "PR:2" and "PR:3" get named headers; any other code is shown as "Adj " plus the
		/// code, for example "Adj CO:45".
		/// </summary>
		private static void addAdjustmentColumns(List<string> cols, List<string> AdjCodes)
		{
			// Deductible, co-insurance,
			//And build up all others
			foreach(string code in AdjCodes)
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
		}
#pragma warning restore CA1854 // Prefer the IDictionary.TryGetValue(TKey, out TValue) method

		/// <summary>
		/// Data for claim payment
		/// </summary>
		internal override List<ObjectRow> ClaimPayment(C835 c835, ClaimPmtGroup group, ClaimPmt pmt, Max835Count mc, bool DuplicateRow)
		{
			// Calling this per-claim overload always throws; rows are built only through the list
			// overload.
			throw new Exception("This class does not support this overload.");
		}

		private List<ObjectRow> createClaimPayment(C835 c835, ClaimPmtGroup group, ClaimPmt pmt, Max835Count mc, bool DuplicateRow)
		{
			ObjectRow row = new ObjectRow();

			//Claim info
			row.Add(c835.Payer.Name.ToString());
			row.Add(c835.Payer.Name.IdCode.Code);
			row.Add(c835.Payee.Provider.Name.ToString());
			row.Add(IdOrNPI(c835.Payee.Provider.Name.IdCode));

			row.Add(pmt.PatientControlNo);
			addNM1(row, pmt.PatientName);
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

			// The DRG, rate and agency take three cells whether or not the claim has them, since
			// the getters return null when nothing is found.
			row.Add(pmt.DRGCode);
			row.Add(getDRGRateAmount(pmt));
			row.Add(getAgency(pmt));

			row.Cells.AddRange(addAdjustments(pmt.Adjustments, mc.ClaimAdjustmentCodes).Cells);

			//service payment
			int nService = 1;
			List<ObjectRow> rows = new List<ObjectRow>();
			// A claim with no service lines gets no child rows.
			foreach (ServiceLinePmt sl in pmt.ServiceLinePmts)
			{
				rows.Add(ServiceLinePmt(nService++, sl, mc));
			}
			return row.AppendChildRows(rows, DuplicateRow);
		}
		/// <summary>
		/// Format a Service Line
		/// </summary>
		/// <param name="mc">Dimension and headers</param>
		private ObjectRow ServiceLinePmt(int nLine, ServiceLinePmt sl, Max835Count mc)
		{
			ObjectRow row = new ObjectRow();
			row.Add(nLine.ToString());
			ProcedureCode pc = sl.AdjudicatedPC;
			// Qualifier and code are joined with a space here.
			row.Add(pc.Qualifier + " " + pc.Code);
			row.Add(pc.Modifiers2String());                         // "Modifiers"
			row.Add(sl.ChargedAmount);                              // "Claimed"
			row.Add(sl.AllowedAmount);                              // "Allowed"
			row.Add(AdjustmentAmount(sl.Adjustments));              // "Total Adjustment",
			row.Add(sl.PaymentAmount);                              // "Paid"
			// Line dates are written as they are, with no fallback to the claim's dates.
			row.Add(sl.ServiceStartDate);                           // "Svc Start" 
			row.Add(sl.ServiceEndDate);								// "Svc End"
			row.Add(sl.NubcRevenueCode);                            // Revenue Code
			string s;
			s = !sl.PaidUoS.HasValue ? "" : sl.PaidUoS.ToString();
			row.Add(s);                                             // "Unit Paid" 
			row.Add(sl.RemarkCodes.ToString());                     // "Remark Code"'
			                                                        // "Adjustments"
			row.Cells.AddRange(addAdjustments(sl.Adjustments, mc.ServiceAdjustmentCodes).Cells);

			// REF cells are padded with null up to nMaxRefs, so every child row has the header's
			// width.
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
			// The first adjustment matching the column's group:reason code wins; for example,
			// column "CO:45" matches GroupCode "CO" with ReasonCode "45". No match leaves the cell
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
		/// <summary>
		/// Returns the ID of the first claim REF qualified "9A", or null; the value stays text.
		/// </summary>
		private string getDRGRateAmount(ClaimPmt pmt)
		{
			foreach(REF r in pmt.REFs)
			{
				if (r.IDQualifier == "9A")
				{
					return r.ID;
				}
			}

			return null;
		}
		/// <summary>
		/// Returns the name of the first contact person with function code "CX", or null if there
		/// is none.
		/// </summary>
		private string getAgency(ClaimPmt pmt)
		{
			foreach (USContactPerson cp in pmt.Contacts.ContactPersons)
			{
				if (cp.FunctionCode == "CX")
				{
					return cp.Name;
				}
			}
			return null;
		}
	}
}
