/*
 * Builds CSV text from claim payments, with one row per service line payment, or one row for a
 * claim that has no service lines. The constructor writes the header row into a shared
 * StringBuilder. Each ClaimPayment call appends its rows to that builder, and CSV returns
 * everything written so far. When not licensed, every money value and the patient and insured last
 * names are replaced by Scramble output.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Windows.Forms;
using Calvirix.Util;
using Calvirix.Hipaa.App.Def;

namespace Calvirix.Hipaa.Data.H835
{
	public class C835Export
	{
		#region constructors
		/// <summary>
		/// Header cells are appended as they stand; only data fields pass through Csv.Escape.
		/// </summary>
		public C835Export(bool bLicensed)
		{
			_licensed = bLicensed;
			for(int i=0; i < columns.Count; i++)
			{
				_sb.Append(columns[i]);
				if(i < columns.Count - 1)
				{
					_sb.Append(",");
				}
			}
			_sb.Append(Environment.NewLine);
		}
		#endregion constructors

		#region properties
		public string CSV
		{
			get{return _sb.ToString();}
		}
		#endregion properties

		#region methods
		/// <summary>
		/// Every row starts with the same 26 claim fields: 10 payment and name fields plus 16
		/// adjustment slots. Each service line adds 29 fields, for 55 in all to match the header. A
		/// claim without lines writes only the 26.
		/// </summary>
		public void ClaimPayment(ClaimPmt pmt)
		{
			List<string> prefix = new List<string>();
			prefix.Add(pmt.PatientControlNo);
			prefix.Add(decimal2string(pmt.ChargeAmount));
			prefix.Add(decimal2string(pmt.PaymentAmount));
			prefix.Add(decimal2string(pmt.PatientResponsibleAmount));
			// Unlicensed output scrambles only last names; first names and ID codes are kept as
			// given.
			prefix.Add(_licensed?pmt.PatientName?.Last:Calvirix.Util.Scramble.StringValue(pmt.PatientName?.Last));
			prefix.Add(pmt.PatientName?.First );
			prefix.Add(pmt.PatientName?.IdCode?.Code);
			prefix.Add(_licensed?pmt.InsuredName?.Last:Calvirix.Util.Scramble.StringValue(pmt.InsuredName?.Last));
			prefix.Add(pmt.InsuredName?.First);
			prefix.Add(pmt.InsuredName?.IdCode?.Code);

			prefix.AddRange(adjustments(pmt.Adjustments));

			if(pmt.ServiceLinePmts.Count == 0)
			{
				writeCSV(prefix);
			}
			else
			{
				// Line numbers come from list order, starting at 1, not from the service line
				// itself.
				int ii = 1;
				foreach(ServiceLinePmt l in pmt.ServiceLinePmts)
				{
					// Copying the prefix keeps one line's fields out of the next line's row.
					List<string> line = new List<string>(prefix);
					line.AddRange(ServiceLinePmt(ii++,l));
					writeCSV(line);
				}
			}
		}

		private List<string> ServiceLinePmt(int nLine, ServiceLinePmt sl)
		{
			List<string> line =new List<string>();

			line.Add(nLine.ToString());

			ProcedureCode pc = sl.AdjudicatedPC;
			line.Add(pc.Qualifier);
			line.Add(pc.Code);
			line.Add(pc.Modifier1);
			line.Add(pc.Modifier2);
			line.Add(pc.Modifier3);
			line.Add(pc.Modifier4);
			line.Add(decimal2string(sl.ChargedAmount));
			line.Add(decimal2string(sl.PaymentAmount));
			line.Add(sl.NubcRevenueCode);

			// A missing unit count or date becomes an empty cell; dates print as
			// month/day/four-digit year.
			line.Add(sl.PaidUoS == null?"":sl.PaidUoS.ToString());
			line.Add(sl.ServiceStartDate == null?"":string.Format("{0:MM/dd/yyyy}",sl.ServiceStartDate));
			line.Add(sl.ServiceEndDate == null?"":string.Format("{0:MM/dd/yyyy}",sl.ServiceEndDate));


			line.AddRange(adjustments(sl.Adjustments));

			return line;
		}

		/// <summary>
		/// Always returns 16 cells, four per adjustment: group, reason, amount and quantity. Unused
		/// slots stay empty. After four adjustments ii reaches 16, so a fifth or later adjustment
		/// is dropped.
		/// </summary>
		private List<string> adjustments(ICollection<PmtAdjustment> adjustments)
		{
			List<string> empty = new List<string>();
			for(int i=0; i < 16; i++)
			{
				empty.Add("");
			}

			int ii = 0;
			foreach(PmtAdjustment a in adjustments)
			{
				if(ii >= empty.Count)
				{
					break;
				}
				empty[ii++] = a.GroupCode;
				empty[ii++] = a.ReasonCode;
				empty[ii++] = decimal2string(a.Amount);
				empty[ii++] = a.Quantity.ToString();
			}
			return empty;
		}
		
		/// <summary>
		/// Formats as currency in the current culture. When licensed, null gives an empty cell.
		/// When unlicensed, the input is ignored, even if it is null, and a scrambled amount is
		/// returned.
		/// </summary>
		private string decimal2string(decimal? original)
		{
			decimal v;
			if(_licensed)
			{
				if(original == null)
					return "";
				else
					v = (decimal)original;
			}
			else
			{
				v = Calvirix.Util.Scramble.DecimalValue();
			}
			return string.Format("{0:C}",v);
		}

		/// <summary>
		/// A newline follows the last field instead of a comma; an empty list appends nothing.
		/// </summary>
		private void writeCSV(List<string> l)
		{
			for(int lll=l.Count, i=0; i<lll; i++)
			{
				_sb.Append(Csv.Escape(l[i]));
				if(i == lll-1)
				{
					_sb.Append(Environment.NewLine);
				}
				else
				{
					_sb.Append(",");
				}
			}
		}
		#endregion methods

		#region fields
		private bool _licensed;
		private StringBuilder _sb = new StringBuilder(10240);
		/// <summary>
		/// The order here must match the field order built by ClaimPayment, ServiceLinePmt and
		/// adjustments.
		/// </summary>
		private List<string> columns=new List<string>{"Patient Control #",
			"Charged amount",
			"Paid Amount",
			"Patient Amount",
			"Patient Last","First","Patient ID",
			"Insured Last","First","Insured ID",
			"Claim Adjust Group 1","Reason 1","Amount 1","Qty 1",
			"Group 2","Reason 2","Amount 2","Qty 2",
			"Group 3","Reason 3","Amount 3","Qty 3",
			"Group 4","Reason 4","Amount 4","Qty 4",
			"Line #","Code ID","Code","M1","M2","M3","M4","Charged","Paid","Revenue Code","Unit Paid","Svc Start","Svc End",
			"Line Adjust Group 1","Reason 1","Amount1","Qty1",
			"Group 2","Reason 2","Amount2","Qty2",
			"Group 3","Reason 3","Amount3","Qty3",
			"Group 4","Reason 4","Amount4","Qty4" };
		#endregion fields
	}
}
