/*
 * Flattens a billing provider's tree of subscribers, patients, claims, service lines and line
 * adjudications into CSV rows, one per deepest item reached. Each level copies the prefix list it
 * receives and appends its own fields before passing it down, so sibling branches never share
 * cells. Rows go into a StringBuilder; its header row is written in the constructor and the text
 * is read through CSV. When not licensed, total and line charges and procedure codes are
 * scrambled.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Windows.Forms;
using Calvirix.Util;
using Calvirix.Hipaa.App.Def;

namespace Calvirix.Hipaa.Data.H837
{
	public class C837Export
	{
		#region constructors
		public C837Export(bool bLicensed)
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
		/// Only claims produce rows, so a provider without subscribers, a subscriber without
		/// patients or a patient without claims writes nothing.
		/// </summary>
		public void BillingProvider(BillingProvider bp)
		{
			List<string> prefix = new List<string>();
			prefix.Add(bp.Provider?.Name?.ToString());
			foreach(Subscriber s in bp.Subscribers)
			{
				Subscriber(prefix,s);
			}
		}

		private void Subscriber(List<string> prefix, Subscriber sub)
		{
			List<string> p2 = new List<string>(prefix);
			p2.Add(sub.Person?.Name?.ToString());
			p2.Add(sub.Person?.Name?.IdCode?.Code);
			foreach(Patient pat in sub.Patients)
			{
				Patient(p2,pat);
			}
		}

		private void Patient(List<string> prefix, Patient pat)
		{
			List<string> p2 = new List<string>(prefix);
			p2.Add(pat.Person?.Name?.ToString());
			p2.Add(pat.Person?.Name?.IdCode?.Code);

			foreach(Claim c in pat.Claims)
			{
				Claim(p2,c);
			}
		}

		/// <summary>
		/// Builds the 23-field claim prefix: provider, subscriber name and ID, patient name and ID,
		/// control number, total charge and two blocks of eight diagnosis cells.
		/// </summary>
		private void Claim(List<string> prefix, Claim claim)
		{
			List<string> p2 = new List<string>(prefix);
			p2.Add(claim.PatientControlNo);
			if(_licensed)
			{
				p2.Add(string.Format("{0:C}",claim.TotalCharge));
			}
			else
			{
				p2.Add(string.Format("{0:C}",Calvirix.Util.Scramble.DecimalValue()));
			}

			// Codes with qualifier BK, ABK, BF or ABF go into the ICD columns as the bare code.
			// Any other code goes into the Code columns as qualifier:code. Each block is padded to
			// eight cells, and a ninth or later code of either kind is dropped.
			List<string> bk=new List<string>(), other=new List<string>();
			foreach(DiagCode dx in claim.DiagCodes)
			{
				if(dx.Qualifier == "BK" || dx.Qualifier == "ABK" || dx.Qualifier == "BF" || dx.Qualifier == "ABF")
				{
					bk.Add(dx.Code);
				}
				else
				{
					other.Add(dx.Qualifier+":"+dx.Code);
				}
			}
			int i;
			for(i=0;i<8; i++)
			{
				if(i<bk.Count)
				{
					p2.Add(bk[i]);
				}
				else
				{
					p2.Add("");
				}
			}
			for(i=0;i<8; i++)
			{
				if(i<other.Count)
				{
					p2.Add(other[i]);
				}
				else
				{
					p2.Add("");
				}
			}
			outputServiceLines(p2,claim.ServiceLines);
		}

		private void outputServiceLines(List<string> prefix, List<ServiceLine> sls)
		{
			// A claim without service lines still gets one row of its 23 prefix fields.
			if(sls.Count == 0)
			{
				writeCSV(prefix);
				return;
			}

			foreach(ServiceLine sl in sls)
			{
				ProcedureCode pc = sl.ProcedureCode;

				List<string> line = new List<string>(prefix);
				// These nine line fields bring the row to 32 before adjudications.
				line.Add(sl.LineNumber.ToString());
				line.Add(pc.Qualifier);
				if(_licensed)
				{
					line.Add(pc.Code);
				}
				else
				{
					line.Add(Calvirix.Util.Scramble.StringValue(pc.Code));
				}
				line.Add(pc.Modifier1);
				line.Add(pc.Modifier2);
				line.Add(pc.Modifier3);
				line.Add(pc.Modifier4);

				// A null licensed charge formats to an empty cell, because string.Format writes a
				// null argument as empty.
				decimal? charged = _licensed?sl.Charged:Calvirix.Util.Scramble.DecimalValue();
				string cc = string.Format("{0:C}",charged);
				line.Add(cc);

				if(sl.ServiceDate != null)
				{
					line.Add(sl.ServiceDate.ToString());
				}
				else
				{
					line.Add("");
				}

				outputLineAdjudications(line,sl.LineAdjudications);
			}
		}

		private void outputLineAdjudications(List<string> prefix, List<LineAdjudication> las)
		{
			// A line without adjudications is written as its 32 fields.
			if(las.Count == 0)
			{
				writeCSV(prefix);
				return;
			}
			foreach(LineAdjudication la in las)
			{
				List<string> line = new List<string>(prefix);
				line.Add(la.OtherPayerID);
				line.Add(string.Format("{0:C}",la.PaidAmount));
				line.Add(la.ProcedureCode.Code);
				line.Add(la.Quantity.ToString());
				line.Add(string.Format("{0:C}",la.RemainingPatientAmount));

				// Exactly four slots of three fields each (group, reason, amount, no quantity) are
				// filled, so the row reaches the 49 header columns. Adjustments past the fourth
				// are left out. The amounts here are never scrambled.
				int n=la.LineAdjustments.Count;
				for(int ii=0; ii<4; ii++)
				{
					if(ii < n)
					{
						line.Add(la.LineAdjustments[ii].GroupCode);
						line.Add(la.LineAdjustments[ii].ReasonCode);
						line.Add(string.Format("{0:C}",la.LineAdjustments[ii].Amount));

					}
					else
					{
						line.Add("");
						line.Add("");
						line.Add("");
					}

				}
				writeCSV(line);

			}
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
		/// The order here must match the fields appended along the Subscriber, Patient, Claim,
		/// service line and adjudication path.
		/// </summary>
		private List<string> columns=new List<string>{"Billing Provider",
			"Subscriber","Sub ID",
			"Patient","Pat ID",
			"Control No",
			"Total Charge",
			"ICD 1","ICD 2","ICD 3","ICD 4","ICD 5","ICD 6","ICD 7","ICD 8",
			"Code 1","Code 2","Code 3","Code 4","Code 5","Code 6","Code 7","Code 8",

			"Line#","HCPCS Q","Code","M1","M2","M3","M4","Charged","Service Date",

			"Adjudication other payer ID","Paid Amount","HCPCS","Paid Unit","Patient Liability",

			"Line Adj Group Code 1","Reason 1","Amount 1",
			"Group Code 2","Reason 2","Amount 2",
			"Group Code 3","Reason 3","Amount 3",
			"Group Code 4","Reason 4","Amount 4"
		};
		#endregion fields
	}
}
