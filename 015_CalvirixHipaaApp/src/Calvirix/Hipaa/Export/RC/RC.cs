/*
 * Turns a folder's claims into a one-sheet workbook that sets each 837 claim beside the 835
 * payment lines paid against it. Create loads an RcJob, throws if the job reports errors, and
 * passes its claims to Process. Process fixes a 17-column layout and adds, for each claim, a
 * header row and the child rows built by DoServiceLine. Service lines pair with payment lines by
 * line control number, and payment lines left unpaired are listed after them. RcClaim and
 * RcClaimSLine hold the flattened claim and line data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

using Calvirix.Hipaa.App.Def;
using Calvirix.Hipaa.App.HipaaExport;

using Calvirix.Edi.Bin;
using Calvirix.Hipaa.Data;
using Calvirix.Hipaa.Data.H837;

namespace Calvirix.Hipaa.Export.RC
{
	public class RcExport
	{
		public static HipaaBook Create(string Folder)
		{
			RcJob job = RcJob.CreateJobFromFolder(Folder);
			if (job.Errors.Count > 0)
			{
				// s starts null, and concatenating null with a string gives the string. So every
				// error ends with a newline and the exception message lists them all: two errors
				// e1 and e2 give "e1", newline, "e2", newline.
				String s = null;
				
				foreach( String t in job.Errors )
				{
					s = s + t + Environment.NewLine;
				}

				throw new Exception(s);
			}


			return Process( job.Claims );
		}

		static HipaaBook Process(List<RcClaim> Claims)
		{
			HipaaBook book = new HipaaBook();

			
			HipaaSheet hp = new HipaaSheet
			{
				Name="HIPAA 835 837",
				Title = "HIPAA claim and payment",
			};
			book.WorkSheets.Add(hp);

			
			HipaaTable table = new HipaaTable(2,1,"");
			hp.Tables.Add( table );

			// The first seven columns take the header cells of DoOneClaim and the last ten the
			// line cells of DoServiceLine, so adding or moving a column means changing the
			// matching row builder too.
			table.ColFormats=new List<ObjectColumn>{
					new ObjectColumn {Name="File",						ColumnType=ObjectType.String },
					new ObjectColumn {Name="Account No",					ColumnType=ObjectType.String },

					new ObjectColumn {Name="Patient",						ColumnType=ObjectType.String },	//c2
					new ObjectColumn {Name="Claim Amt",					ColumnType=ObjectType.Double },	//c3
					new ObjectColumn {Name="Patient Resp",				ColumnType=ObjectType.Double },	//c4
					new ObjectColumn {Name="Claim Adjust",				ColumnType=ObjectType.String },	//c5
					new ObjectColumn {Name="Claim Status",				ColumnType=ObjectType.String },	//c6

					new ObjectColumn {Name="Matched",					ColumnType=ObjectType.String },	//c7
					new ObjectColumn {Name="Line No",					ColumnType=ObjectType.Int32 },	//c8
					new ObjectColumn {Name="Line Ctrl No",				ColumnType=ObjectType.String },	//c9
					new ObjectColumn {Name="HCPCS",						ColumnType=ObjectType.String },	//c10
					new ObjectColumn {Name="NUBC",						ColumnType=ObjectType.String },	//c11
					new ObjectColumn {Name="Claimed",					ColumnType=ObjectType.Double },	//c12
					new ObjectColumn {Name="Paid",						ColumnType=ObjectType.Double },
					new ObjectColumn {Name="Allowed",					ColumnType=ObjectType.Double },	//c14
					new ObjectColumn {Name="Line Adjustments",			ColumnType=ObjectType.String },	//c15

					new ObjectColumn {Name="Remarks",				ColumnType=ObjectType.String },	//c16
			};

			// Every row of one claim, header and lines alike, gets the same group number, counting
			// up from 0 in claim order.
			int nGroup=0;
			foreach( RcClaim claim in Claims )
			{
				List<ObjectRow> rows = DoOneClaim(claim);
				foreach( ObjectRow r in rows )
				{
					r.Group = nGroup;
				}
				nGroup++;
				table.Rows.AddRange( rows );
			}


			return book;
		}

		static List<ObjectRow> DoOneClaim(RcClaim Claim)
		{
			ObjectRow row = new ObjectRow();

			row.Add(Claim.File);
			row.Add(Claim.PatientControlNo);

			row.Add(Claim.First + " " + Claim.Last);
			row.Add(Claim.TotalCharge);
			row.Add(Claim.PatientAmountPaid);
			row.Add(Claim.ClaimAdjustments);

			row.Add( RcJob.ClaimStatusCodes( Claim.RvPayments ) );

			
			List<ObjectRow> sllist = DoServiceLine(Claim);
			return row.AppendChildRows( sllist, true );
		}

		static List<ObjectRow> DoServiceLine(RcClaim Claim)
		{
			List<ObjectRow> lines = new List<ObjectRow>();
			
			// The lines of the row's own payment (RcJob.Flatten gives each payment of a claim its own
			// row) are reconciled; with no payment every claim line shows as unmatched.
			List<RcPaySLine> pmts = Claim.Payment == null ? new List<RcPaySLine>() : Claim.Payment.SlinePmts;
			foreach( ServiceLine sl in Claim.Claim.ServiceLines )
			{
				// Each line row has ten cells, Matched through Remarks; "xxx" marks a line that
				// has a payment and "---" one without.
				ObjectRow row = new ObjectRow();

				// MatchSlPayment removes the entry it returns from pmts, so after this loop pmts
				// holds only payment lines that no claim line took. For claim lines A, B and
				// payment lines B, C: A shows "---", B shows "xxx" with B's paid amounts, and C
				// comes out below as a "???" row.
				RcPaySLine pmt = MatchSlPayment( sl.LineItemControlNo, pmts );
				if( pmt != null )
					row.Add("xxx");
				else
					row.Add("---");

				row.Add( sl.LineNumber );
				row.Add( sl.LineItemControlNo );
				row.Add( sl.ProcedureCode.Code );
				row.Add( sl.NUBC );
				row.Add( sl.Charged);
				if( pmt != null )
				{
					row.Add( pmt.Paid );
					row.Add( pmt.Allowed );
					row.Add( pmt.AdjustmentString);
					row.Add( pmt.Remarks);
				}
				else
				{
					// Four nulls fill Paid, Allowed, Line Adjustments and Remarks so that every
					// row keeps the same cell count.
					for( int i=0; i<4; i++)
						row.Add(null);
				}
				lines.Add(row);
			}


			foreach( RcPaySLine pmt in pmts )
			{
				ObjectRow row = new ObjectRow();
				
				// A leftover payment line has no claim line, so Line No stays null.
				row.Add( "???" );
				row.Add( null );

				row.Add( pmt.LineControlNo);
				row.Add( pmt.HCPCS);
				row.Add( pmt.NUBC );
				row.Add( pmt.Charged);

				row.Add( pmt.Paid );
				row.Add( pmt.Allowed );
				row.Add( pmt.AdjustmentString);
				row.Add( pmt.Remarks);

				lines.Add(row);
			}
			

			return lines;
		}

		static String Remark2String( RcPaySLine pmt)
		{
			return null;
		}

		/// <summary>
		/// Returns the first entry whose LineControlNo equals LnCtrlNo by string value and removes
		/// it from SlPmts, so two claim lines with the same control number take successive payment
		/// lines. A null LnCtrlNo matches an entry whose control number is also null.
		/// </summary>
		static RcPaySLine MatchSlPayment(String  LnCtrlNo, List<RcPaySLine> SlPmts)
		{
			RcPaySLine found=null;
			foreach( RcPaySLine slp in SlPmts )
			{
				if( slp.LineControlNo == LnCtrlNo )
				{
					found = slp;
					break;
				}
			}

			if( found != null)
				SlPmts.Remove(found);
			
			return found;
		}

		static List<ObjectRow> DoOneSvcLine(ServiceLine sl, List<RcPay> pmts)
		{
			List<ObjectRow> clist = new List<ObjectRow>();

			return clist;
		}

	}


	
	/// <summary>
	/// Flattened view of one claim plus references to the EDI file, 837 transaction, billing
	/// provider, subscriber, patient and claim it was read from.
	/// </summary>
	public class RcClaim : ICloneable
	{
		public String File {get;set;}
		public String PatientControlNo {get;set;}
		public String First{get;set;}
		public String Last{get;set;}
		public String Initial {get;set;}

		public Decimal? TotalCharge{get;set;}
		public Decimal? PatientAmountPaid{get;set;}
		public String ClaimAdjustments {get;set;}
		public DateTime? FileDate {get;set;}
		public String InsuredName {get;set;}
		public String Detail { get; set; } = "More ...";
		
		public String PlanName {get;set;}
		public String PlanID{get;set;}
		public String TypeOfBill {get;set;}
		public List<RcClaimSLine> RvSLines {get;set;}
		public RcPay Payment {get;set;}


		public String ClaimStatus {get;set;}
		public decimal TotalAdjustmentAmt {get;set;}
		public List<RcPay> RvPayments {get;set;}

		public CEdiFile EdiFile { get; set; }
		public C837 C837Txn { get; set; }
		public BillingProvider BProvider { get; set; }
		public Subscriber Subscriber { get; set; }
		public Patient Patient { get; set; }
		public Claim Claim { get; set; }

		/// <summary>
		/// Names are read through null-conditional access, so a patient without person or name data
		/// leaves First, Last and Initial null, and the subscriber may be null as a whole.
		/// ClaimAdjustments and ClaimStatus start null here.
		/// </summary>
		public static RcClaim Claim2RvClaim(CEdiFile edi, C837 c837, BillingProvider bp, Subscriber sub, Patient pat, Claim claim)
		{
			RcClaim rvc = new RcClaim
			{
				File = Path.GetFileName(edi.Name),
				PatientControlNo = claim.PatientControlNo,

			};

			rvc.First = pat.Person?.Name?.First;
			rvc.Last = pat.Person?.Name?.Last;
			rvc.Initial = pat.Person?.Name?.Middle;

			rvc.TotalCharge = claim.TotalCharge;
            rvc.PatientAmountPaid = claim.PatientAmountPaid;
			rvc.ClaimAdjustments = null;
			rvc.ClaimStatus = null;

			rvc.FileDate = c837.BatchDateTime;

			rvc.InsuredName = sub?.Person?.Name?.ToString("N");
			rvc.PlanID = sub?.GroupPolicyNumber;
			rvc.PlanName = sub?.GroupPolicyName;

			rvc.TypeOfBill = claim.TypeOfBill;
			rvc.RvSLines = RcClaimSLine.Read(claim);

			rvc.EdiFile = edi;
			rvc.C837Txn = c837;
			rvc.BProvider = bp;
			rvc.Subscriber = sub;
			rvc.Patient = pat;
			rvc.Claim = claim;


			return rvc;
		}

		/// <summary>
		/// MemberwiseClone is shallow: the copy shares RvSLines, RvPayments, Payment and the EDI
		/// objects with the original, so changing one of those lists changes it for both.
		/// </summary>
		public object Clone()
		{
			return this.MemberwiseClone();
		}
	}

	public class RcClaimSLine
	{
		public int LineNumber {get;set;}
		public String LineItemControlNo {get;set;}
		public Decimal Charged {get;set;}
		public String HCPCS {get;set;}
		public String Modifiers {get;set;}
		public DateTime? ServiceDate {get;set;}
		public DateTime? ServiceEndDate {get;set;}
		public String PriorAutho{get;set;}
		public String ReferralNo{get;set;}

		/// <summary>
		/// Builds one summary per claim service line, in order. L2S joins the line's prior
		/// authorization and referral lists, and a line with none falls back to the claim-level
		/// number.
		/// </summary>
		public static List<RcClaimSLine> Read(Claim claim)
		{
			List<RcClaimSLine> ss = new List<RcClaimSLine>();

			foreach( ServiceLine sl in claim.ServiceLines )
			{
				RcClaimSLine ccc = new RcClaimSLine
				{
					LineNumber = sl.LineNumber,
					LineItemControlNo = sl.LineItemControlNo,
					Charged = sl.Charged.Value,
					HCPCS = sl.ProcedureCode.Code,
					Modifiers = sl.ProcedureCode.ToString("M"),
					ServiceDate = sl.ServiceDate,
					ServiceEndDate = sl.ServiceEndDate,
				};

				ccc.PriorAutho = L2S(sl.PriorAuthoNo);
				ccc.ReferralNo = L2S(sl.ReferralNo);

				if (ccc.PriorAutho == null) ccc.PriorAutho = claim.PriorAuthoNo;
				if (ccc.ReferralNo == null) ccc.ReferralNo = claim.ReferralNo;

				ss.Add(ccc);
			}
			return ss;
		}

		/// <summary>
		/// Joins codes with commas: ["A1","B2"] gives "A1,B2" and ["A1"] gives "A1". A null or
		/// empty list gives null, which is what lets Read fall back to the claim value.
		/// </summary>
		static String L2S( List<String> Codes)
		{
			String s = null;
			if (Codes != null && Codes.Count > 0)
			{
				foreach (String t in Codes)
				{
					if (s != null) s += ",";
					s += t;
				}
			}
			return s;
		}

	}
	


}
