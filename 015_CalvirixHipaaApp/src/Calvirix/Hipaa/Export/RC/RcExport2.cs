/*
 * Builds the reconciliation workbook: one sheet holding one table whose 18 columns are the claim
 * section, the 837 service line section and the 835 service line section, in that order.
 * CreateClaim writes claims in list order and takes each claim once, even when it appears once per
 * payment. ClaimPmtRows builds one block per claim and payment, or a single block when the claim
 * has no payment list. A block is a claim header row prefixed to service line rows. The rows are
 * paired by line control number when both sides carry one; otherwise the claim's lines and the
 * payment's lines are built as separate squares and joined with AppendSquareRight. Rows of one
 * claim share a group number.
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
	public class RcExport2
	{
		public static HipaaBook CreateFromFolder(string Folder)
		{
			RcJob job = RcJob.CreateJobFromFolder(Folder);
			if (job.Errors.Count > 0)
			{
				// The messages of all job errors are joined, each followed by a newline, into one
				// exception.
				String s = null;
				
				foreach( String t in job.Errors )
					s = s + t + Environment.NewLine;

				throw new Exception(s);
			}
			return Create(job.Claims);
		}

		public static HipaaBook Create(List<RcClaim> Claims)
		{
			HipaaTable table = CreateClaim(Claims);

			HipaaSheet sheet = new HipaaSheet
			{
				Name="Claims and Payments",
				Title = "HIPAA 837 and 835 Reconcilation",

				Tables = new List<HipaaTable>
				{
					table
				}
			};

			HipaaBook book = new HipaaBook
			{
				WorkSheets = new List<HipaaSheet>
				{
					sheet
				}
			};

			return book;
		}

		/// <summary>
		/// Gives the same three sections in the same order as the table built by CreateClaim, 8 + 6
		/// + 4 = 18 columns.
		/// </summary>
		public static List<ObjectColumn> AllColumns()
		{
			List<ObjectColumn> cols = new List<ObjectColumn>();
			cols.AddRange(_ColumnsClaim);
			cols.AddRange(_ColumnsClaimSvcLine);
			cols.AddRange(_Columns835SvcLine);
			return cols;
		}

		/// <summary>
		/// Claim section: eight columns matching the eight header cells that ClaimPmtRows adds.
		/// </summary>
		static private List<ObjectColumn> _ColumnsClaim = new List<ObjectColumn>
		{
			new ObjectColumn { Name="Patient", 		ColumnType=ObjectType.String, Description="Patient Name" },
			new ObjectColumn { Name="Patient Acc No", 	ColumnType=ObjectType.String, Description="Patient Account or Control Number" },

			new ObjectColumn { Name="File Date", 		ColumnType=ObjectType.Date, Description="Claim Filing Date" },
			new ObjectColumn { Name="Claim Amt", 		ColumnType=ObjectType.Double, Description="Claim amount in 837" },
			new ObjectColumn { Name="Patient Amt", 		ColumnType=ObjectType.Double, Description="Patient paid amount"},
			new ObjectColumn { Name="Claim Adjustments",	ColumnType=ObjectType.String, Description="Claim level adjustments"},
			new ObjectColumn { Name="835 Claim Status", 	ColumnType=ObjectType.String, Description="Claim status in 835"},
			new ObjectColumn { Name="835 Paid Amt", 		ColumnType=ObjectType.Double, Description="Claim Paid in 835" },
		};

		/// <summary>
		/// The Count of this list and of the 835 line list also sizes the blank rows and the null
		/// padding in the row builders, so cells and columns change together.
		/// </summary>
		static private List<ObjectColumn> _ColumnsClaimSvcLine = new List<ObjectColumn>
		{
			new ObjectColumn { Name="Line No", 		ColumnType=ObjectType.Int32, Description="Claim Line Number, 837, 2400, LX " },
			new ObjectColumn { Name="HCPCS", 		ColumnType=ObjectType.String, Description="HCPCS Code" },
			new ObjectColumn { Name="Charge Amt", 	ColumnType=ObjectType.Double, Description="Line Charge Amount" },
			new ObjectColumn { Name="Svc Start", 	ColumnType=ObjectType.Date, Description="Service Start Date" },
			new ObjectColumn { Name="Svc End",		ColumnType=ObjectType.Date, Description="Service End Date" },
			new ObjectColumn { Name="Ln Ctrl No", 	ColumnType=ObjectType.String, Description="Service line Control Number" },
		};

		static private List<ObjectColumn> _Columns835SvcLine = new List<ObjectColumn>
		{
			new ObjectColumn { Name="835 Ln Ctrl No",	ColumnType=ObjectType.String,  Description="Service line Control Number" },
			new ObjectColumn { Name="835 Paid Amt", 		ColumnType=ObjectType.Double,  Description="Line Paid Amount" },
			new ObjectColumn { Name="835 Line Adjustments",ColumnType=ObjectType.String, Description="Line level adjustments" },
			new ObjectColumn { Name="835 Remarks", 		ColumnType=ObjectType.String,  Description="Line Remarks" },
		};


		static HipaaTable CreateClaim(List<RcClaim> Claims)
		{
			List<ObjectColumn> columns = new List<ObjectColumn>();
			columns.AddRange(_ColumnsClaim);
			columns.AddRange(_ColumnsClaimSvcLine);
			columns.AddRange(_Columns835SvcLine);

			HipaaTable table = new HipaaTable(0,0,"")
			{
				ColFormats = columns,
			};


			int nGroup=0;
			foreach( RcClaim claim in Claims )
			{
				// A claim with no payment list still gets one block, with null status and paid
				// cells.
				if( claim.RvPayments== null )
				{
					ObjectSquare sq0 = ClaimPmtRows( claim, null, nGroup);
					table.Rows.AddRange( sq0.Rows);

				}
				else
				{
					// RcJob.Flatten repeats the claim once per payment; its first copy writes the
					// blocks of all of them.
					if( claim.Payment != null && claim.Payment != claim.RvPayments[0] )
						continue;
					// When RvPayments is empty and Payment is null, this loop adds no rows, yet
					// the claim still uses up a group number.
					foreach( RcPay p in claim.RvPayments )
					{
						ObjectSquare sq = ClaimPmtRows( claim, p, nGroup);
					table.Rows.AddRange( sq.Rows);
					}
				}
				// Copies skipped by continue never reach this line, so group numbers stay
				// consecutive per distinct claim.
				nGroup++;
			}

			return table;
		}

		

		static ObjectSquare ClaimPmtRows( RcClaim claim, RcPay pmt, int nGroup )
		{
			ObjectRow row = new ObjectRow();

			// Eight header cells. Missing names give ", ", and a null pmt leaves the 835 status
			// and paid cells null.
			row.Add(claim.Last + ", " + claim.First);
			row.Add(claim.PatientControlNo);
			row.Add(claim.FileDate);
			row.Add(claim.TotalCharge);
			row.Add(claim.PatientAmountPaid);
			row.Add(claim.ClaimAdjustments);
			row.Add( pmt?.ClaimStatusCode);
			row.Add( pmt?.Paid);

			// Matching needs a payment and at least one non-empty control number on each side.
			// When the claim lines carry control numbers but the payment's lines carry none, the
			// two lists are built separately instead.
			if( Need2MatchSvcLine( claim, pmt ) )
			{
				// MatchedSvcLineClaimPmt removes matched entries from a copy of pmt.SlinePmts, so the
				// payment's line list is left as it is.
				ObjectSquare sq = GenerateSvcLineRows( MatchedSvcLineClaimPmt( claim.RvSLines, pmt.SlinePmts)  );

				sq.PrefixSquareWithRow( row, true );
				foreach( ObjectRow r in sq.Rows )
					r.Group = nGroup;

				return sq;
			}
			else
			{
				ObjectSquare svcLines = ClaimSvcLineRows(claim.RvSLines);

				// PmtSvcLineRows accepts a null pmt and then gives a single row built with the 835
				// section's column count.
				ObjectSquare sqp = PmtSvcLineRows(pmt);

				svcLines.AppendSquareRight( sqp );

				svcLines.PrefixSquareWithRow( row, true );
				foreach( ObjectRow r in svcLines.Rows )
					r.Group = nGroup;

				return svcLines;
			}
		}


		static ObjectSquare ClaimSvcLineRows(List<RcClaimSLine> SLines)
		{
			ObjectSquare sq = new ObjectSquare();
			
			// An empty or null list yields one row built with the section's column count rather
			// than no rows, so the block always has a service line row.
			if( SLines == null || SLines.Count == 0)
			{
                ObjectRow row = new ObjectRow(_ColumnsClaimSvcLine.Count); 
				sq.AddRow(row);
			}

			else 
			{
				foreach (RcClaimSLine s in SLines)
				{
					ObjectRow row = new ObjectRow();
					row.Add(s.LineNumber);
					row.Add(s.HCPCS);
					row.Add(s.Charged);
					row.Add(s.ServiceDate);
					row.Add(s.ServiceEndDate);
					row.Add(s.LineItemControlNo);

					sq.AddRow(row);
				}
			}
			
			return sq;

		}

		static ObjectSquare PmtSvcLineRows(RcPay Pmt)
		{
			ObjectSquare sq = new ObjectSquare();
			List<RcPaySLine> slines = Pmt?.SlinePmts;
			
			if( slines == null || slines.Count == 0)
			{
                ObjectRow row = new ObjectRow(_Columns835SvcLine.Count);
				sq.AddRow(row);
			}

			else 
			{
				foreach (RcPaySLine s in slines)
				{
					ObjectRow row = new ObjectRow();
					row.Add(s.LineControlNo);
					row.Add(s.Paid);
					row.Add(s.AdjustmentString);
					row.Add(s.Remarks);

					sq.AddRow(row);
				}
			}
			
			return sq;

		}

		/// <summary>
		/// Returns false for a null claim or payment. Otherwise it counts the lines with a
		/// non-empty control number on each side and needs both counts above zero: 3 numbered claim
		/// lines and 2 payment lines without numbers give false.
		/// </summary>
		static bool Need2MatchSvcLine(RcClaim claim, RcPay pmt)
		{
			if( claim == null ||  pmt == null) return false;

			int ncClaimLnSvc = 0;
			foreach( RcClaimSLine slc in claim.RvSLines )
			{
				if( !String.IsNullOrEmpty( slc.LineItemControlNo ) )
					ncClaimLnSvc++;
			}

			int ncPaySvc = 0;
			foreach( RcPaySLine slp in pmt.SlinePmts )
			{
				if( !String.IsNullOrEmpty( slp.LineControlNo ) )
					ncPaySvc++;
			}

			return ncClaimLnSvc > 0 && ncPaySvc > 0;
		}

		/// <summary>
		/// Returns claim lines in order, each with its first payment line of equal control number,
		/// then the unmatched payment lines with a null claim side. Matched payment lines are
		/// removed from a local copy of pmtLines, so each pays at most one claim line.
		/// </summary>
		static List<SvcClaimPmt> MatchedSvcLineClaimPmt(List<RcClaimSLine> clmLines, List<RcPaySLine> pmtLines)
		{
			List<SvcClaimPmt> sl = new List<SvcClaimPmt>();
			pmtLines = new List<RcPaySLine>(pmtLines);

			// For claim lines A, B and payment lines B, C the result is (A, none), (B, B), (none,
			// C).
			foreach( RcClaimSLine cld in clmLines )
			{
				SvcClaimPmt scp = new SvcClaimPmt{ Claim=cld};
				foreach( RcPaySLine pmd in pmtLines )
				{
					if( cld.LineItemControlNo == pmd.LineControlNo )
					{
						scp.Pmt = pmd;
						break;
					}
				}

				if( scp.Pmt != null )
					pmtLines.Remove(scp.Pmt);

				sl.Add(scp);
			}

			foreach( RcPaySLine scp in pmtLines )
			{
				sl.Add( new SvcClaimPmt{ Claim= null, Pmt=scp});
			}

			return sl;

		}

		/// <summary>
		/// Each row has ten cells, six for the claim line and four for the payment line. A missing
		/// side is padded with as many nulls as its section has columns, so later cells stay in
		/// their columns.
		/// </summary>
		static ObjectSquare GenerateSvcLineRows(List<SvcClaimPmt> mList)
		{
			ObjectSquare sq = new ObjectSquare();

			foreach( SvcClaimPmt scp in mList )
			{
				ObjectRow row = new ObjectRow();

				if( scp.Claim == null )
				{
					for( int x=0; x< _ColumnsClaimSvcLine.Count; x++)
						row.Add(null);
				}
				else 
				{
					row.Add(scp.Claim.LineNumber);
					row.Add(scp.Claim.HCPCS);
					row.Add(scp.Claim.Charged);
					row.Add(scp.Claim.ServiceDate);
					row.Add(scp.Claim.ServiceEndDate);
					row.Add(scp.Claim.LineItemControlNo);
				}
			
				if( scp.Pmt == null )
				{
					for( int x=0; x< _Columns835SvcLine.Count; x++)
						row.Add(null);
				}
				else 
				{
					row.Add(scp.Pmt.LineControlNo);
					row.Add(scp.Pmt.Paid);
					row.Add(scp.Pmt.AdjustmentString);
					row.Add(scp.Pmt.Remarks);
				}
			

				sq.AddRow(row);
			}

			return sq;

		}


		/// <summary>
		/// Pairs a claim service line with its payment line. MatchedSvcLineClaimPmt leaves Pmt null
		/// for an unpaid claim line and Claim null for an unmatched payment line.
		/// </summary>
		class SvcClaimPmt
		{
			public RcClaimSLine Claim { get; set; }
			public RcPaySLine Pmt { get; set; }
		}

	}
}
