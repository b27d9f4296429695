/*
 * Converts 835 claim payments into rows with numbered adjustment slots instead of one column per
 * code. Each slot is a group:reason, amount and quantity triplet, filled in the order the
 * adjustments appear. Columns sizes the header from the claim, service and REF counts in
 * Max835Count. ClaimPayment and ServiceLinePmt emit cells in the same order and pad with nulls, so
 * each row keeps the header's layout.
 */
using Calvirix.Hipaa.App.Def;
using Calvirix.Hipaa.Data;
using Calvirix.Hipaa.Data.H835;
using System;
using System.Collections.Generic;

namespace Calvirix.Hipaa.App.Hipaa835.Customers
{
	/// <summary>
	/// To convert 835 to a spreadsheet with numbered adjustment columns
	/// </summary>
	class Default835Old : C835DetailBase
	{
		/// <summary>
		/// Already holds the first claim adjustment triplet, so Columns appends only slots 2 and
		/// up.
		/// </summary>
		static List<string> ClaimColumns = new List<string> { "Patient Control #","Charged amount","Paid Amount", "Patient Amount",
			"Patient Last" , "First", "Patient ID","Insured Last" , "First", "Insured ID", "Provider", "Provider ID", "Claim Status" , "Payer Claim Control #" , "Claim Allowed" , "Remark Code" ,
			"Claim Adj 1", "Amount 1", "Qty 1" };
		static List<string> ServiceColumns = new List<string> { "Line #" , "Proc Code", "Modifiers", "Charged" , "Paid" , "Revenue Code" , "Unit Paid" , "Svc Start" , "Svc End" , "Allowed" , "Remark Code" ,
			"Line Adj 1", "Amount 1", "Qty 1" };
		internal override List<string> Columns(Max835Count mc)
		{
			List<string> cols = new List<string>();
			cols.AddRange(ClaimColumns);
			// With nMaxClaimAdj 3 this adds Adj 2/Amount 2/Qty 2 and Adj 3/Amount 3/Qty 3; with 0
			// or 1 it adds nothing, matching adjustments(), which always writes at least one
			// triplet.
			int n = mc.nMaxClaimAdj - 1;
			int i = 2;
			while (n > 0)
			{
				cols.Add("Adj " + i.ToString());
				cols.Add("Amount " + i.ToString());
				cols.Add("Qty " + i.ToString());
				i++;
				n--;
			}
			cols.AddRange(ServiceColumns);
			n = mc.nMaxServiceAdj - 1;
			i = 2;
			while (n > 0)
			{
				cols.Add("Adj " + i.ToString());
				cols.Add("Amount " + i.ToString());
				cols.Add("Qty " + i.ToString());
				i++;
				n--;
			}
			i = 1;
			n = mc.nMaxRefs;
			while (n > 0)
			{
				cols.Add("REF " + i.ToString());
				i++;
				n--;
			}

			return cols;
		}
		/// <summary>
		/// Data for claim payment
		/// </summary>
		internal override List<ObjectRow> ClaimPayment(C835 c835, ClaimPmtGroup group, ClaimPmt pmt, Max835Count mc, bool DuplicateRow)
		{
			ObjectRow row = new ObjectRow();

			//Claim info
			row.Add(pmt.PatientControlNo);
			row.Add(pmt.ChargeAmount);
			row.Add(pmt.PaymentAmount);
			row.Add(pmt.PatientResponsibleAmount);
			// A missing name still contributes three null cells, so later columns stay aligned.
			if (pmt.PatientName != null)
			{
				row.Add(pmt.PatientName.Last);
				row.Add(pmt.PatientName.First);
				row.Add(pmt.PatientName.IdCode.Code);
			}
			else
			{
				row.Add(null);
				row.Add(null);
				row.Add(null);
			}

			if (pmt.InsuredName != null)
			{
				row.Add(pmt.InsuredName.Last);
				row.Add(pmt.InsuredName.First);
				row.Add(pmt.InsuredName.IdCode.Code);
			}
			else
			{
				row.Add(null);
				row.Add(null);
				row.Add(null);
			}

			if (pmt.ProviderName!= null)
			{
				row.Add(pmt.ProviderName.ToString());
				row.Add(pmt.ProviderName.IdCode.Code);
			}
			else
			{
				row.Add(null);
				row.Add(null);
			}				
			row.Add(pmt.ClaimStatusCode);
			row.Add(pmt.PayerClaimControlNumber);
			row.Add(pmt.AllowedAmount);
			row.Add(remarkCodes(pmt.RemarkCodes));
			row.Cells.AddRange(adjustments(pmt.Adjustments, mc.nMaxClaimAdj).Cells);

			//service payment
			List<ObjectRow> rows = new List<ObjectRow>();
			int nService = 1;
			// A claim without service lines passes an empty list to AppendChildRows.
			foreach (ServiceLinePmt sl in pmt.ServiceLinePmts)
			{
				rows.Add(ServiceLinePmt(nService++, sl, mc.nMaxServiceAdj, mc.nMaxRefs));
			}
			return row.AppendChildRows(rows, DuplicateRow);
		}

		internal override ObjectRow ServiceLinePmt(int nLine, ServiceLinePmt sl, int nMaxAdjustments, int nMaxRefs)
		{
			ObjectRow row = new ObjectRow();
			row.Add(nLine.ToString());
			ProcedureCode pc = sl.AdjudicatedPC;
			row.Add(pc.Qualifier + ":" + pc.Code);
			row.Add(pc.Modifiers2String());
			row.Add(sl.ChargedAmount);
			row.Add(sl.PaymentAmount);
			row.Add(sl.NubcRevenueCode);
			string s;
			s = !sl.PaidUoS.HasValue ? "" : sl.PaidUoS.ToString();
			row.Add(s);
			// Dates become MM/dd/yyyy text, and an absent date becomes an empty string rather than
			// null.
			s = !sl.ServiceStartDate.HasValue ? "" : String.Format("{0:MM/dd/yyyy}", sl.ServiceStartDate);
			row.Add(s);
			s = !sl.ServiceEndDate.HasValue ? "" : String.Format("{0:MM/dd/yyyy}", sl.ServiceEndDate);
			row.Add(s);
			row.Add(sl.AllowedAmount);
			row.Add(sl.RemarkCodes.ToString());
			row.Cells.AddRange(adjustments(sl.Adjustments, nMaxAdjustments).Cells);

			// Pads the REF cells with null up to nMaxRefs; REFs beyond that count are not written.
			for(int i = 0; i < nMaxRefs; i++)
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

		ObjectRow adjustments(List<PmtAdjustment> adjustments, int nMaxAdjustments)
		{
			// At least one triplet is always written, so a zero maximum still fills the slot that
			// the static header already has.
			if (nMaxAdjustments < 1)
				nMaxAdjustments = 1;

			ObjectRow row = new ObjectRow();
			for (int i = 0; i < nMaxAdjustments; i++)
			{
				// Slots are positional: with two slots and one adjustment "CO:45", the cells are
				// "CO:45", its amount, its quantity, then three nulls.
				if (i < adjustments.Count)
				{
					row.Add(adjustments[i].GroupCode + ":" + adjustments[i].ReasonCode);
					row.Add(adjustments[i].Amount);
					row.Add(adjustments[i].Quantity);
				}
				else
				{
					row.Add(null);
					row.Add(null);
					row.Add(null);
				}
			}
			return row;
		}
		private string remarkCodes(List<string> remarkCodes)
		{
			// Joined with commas and no spaces; an empty list gives an empty string.
			string str = "";
			foreach (string rc in remarkCodes)
			{
				if (str.Length > 0)
				{
					str += ",";
				}
				str += rc;
			}
			return str;
		}
	}
}
