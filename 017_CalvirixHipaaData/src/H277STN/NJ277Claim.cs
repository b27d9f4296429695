/*
 * Parses one claim-status loop, which opens at a TRN, into its TRN, STC, REF and DTP segments and
 * a list of service-line loops that each open at an SVC. The constructor runs the state machine at
 * once. ParseData must be called afterwards to turn those segments into status objects, reference
 * numbers and dates, and it also parses each service line.
 */
using Calvirix.Edi.Bin;
using System;
using System.Collections.Generic;

namespace Calvirix.Hipaa.Data.H277STN
{
	class NJ277Claim
	{
		List<StateRule> _FSM;
		public List<HSegment> Segments { get; set; }
		List<HSegment> _LoopSegments;
		public HSegment TRN { get; set; }
		public List<HSegment> STCs { get; set; } = new List<HSegment>();
		public List<H277STC> Status { get; set; } = new List<H277STC>();
		public List<HSegment> REFs { get; set; } = new List<HSegment>();
		public List<HSegment> DTPs { get; set; } = new List<HSegment>();
		public List<HLoop> SvcLineStatusLoops = new List<HLoop>();
		public List<NJ277SvcLine> SvcLineStatus { get; set; } = new List<NJ277SvcLine>();

		public string TxnTraceNo { get; set; }
		public string PayerControlNo { get; set; }
		public string TOB { get; set; }
		public string PatientControlNo { get; set; }
		public string PerscriptionNo { get; set; }
		public string VoucherNo { get; set; }
		public string ClearingHouseTraceNo { get; set; }
		public DateTime? ClaimSvcBeginDate { get; set; }
		public DateTime? ClaimSvcEndDate { get; set; }
		public DateTime? H837ReceiptDate { get; set; }


		void SetupFSM()
		{
			_FSM = new List<StateRule>()
			{
				new StateRule() { StateAction = TRNst, SegmentID = "TRN", Required = true, Max = 1 },
				new StateRule() { StateAction = STCst, SegmentID = "STC", Required = true, Max = 999 },
				new StateRule() { StateAction = REFst, SegmentID = "REF", Required = false, Max = 999},
				new StateRule() { StateAction = DTPst, SegmentID = "DTP", Required = true, Max = 2},
				new StateRule() { StateAction = SvcLineClaimStatusst, SegmentID = "SVC", Required = true, Max = 1},
				new StateRule() { StateAction = SvcLineClaimStatusLoopst },
			};
		}

		public NJ277Claim(List<HSegment> Segments)
		{
			SetupFSM();
			this.Segments = Segments;
			// Because parsing runs here, TRN, STCs, REFs, DTPs and SvcLineStatus are filled as
			// soon as the object exists.
			Parse();
		}

		private void Parse()
		{
			ParserContext Ctx = new ParserContext() { nState = 0, Segments = Segments };
			// Stops at the end of the segments even when later states have not run.
			while (!Ctx.EOF && Ctx.nState < _FSM.Count)
			{
				Ctx.Rule = _FSM[Ctx.nState];
				Ctx.Rule.StateAction(Ctx);
			}
		}

		void TRNst(ParserContext ctx)
		{
			TRN = ctx.Check();
		}

		void STCst(ParserContext ctx)
		{
			ctx.Check(STCs);
		}

		void REFst(ParserContext ctx)
		{
			ctx.Check(REFs);
		}

		void DTPst(ParserContext ctx)
		{
			ctx.Check(DTPs);
		}

		/// <summary>
		/// Opens a new service-line buffer with the SVC segment; the next state appends the
		/// segments that follow it.
		/// </summary>
		void SvcLineClaimStatusst(ParserContext ctx)
		{
			HSegment seg = ctx.Check();
			_LoopSegments = new List<HSegment>() { seg };
		}

		/// <summary>
		/// Collects the segments after an SVC until the next SVC or the end, and records a service
		/// line only at one of those two points.
		/// </summary>
		void SvcLineClaimStatusLoopst(ParserContext ctx)
		{
			HSegment seg = ctx.CurrentSeg;
			// A new SVC closes the current line. Stepping nState back without advancing the
			// segment hands this same SVC to the SVC rule, which opens the next buffer and
			// replaces the one built here.
			if (seg[0] == "SVC")
			{
				// end
				SvcLineStatusLoops.Add(new HLoop(_LoopSegments));
				SvcLineStatus.Add(new NJ277SvcLine(_LoopSegments));
				_LoopSegments = new List<HSegment>();
				_LoopSegments.Add(seg);

				ctx.nState--;
				return;
			}

			_LoopSegments.Add(seg);
			ctx.AdvanceSegment();
			// No later SVC will close the last line, so it is recorded here.
			if (ctx.EOF)
			{
				SvcLineStatusLoops.Add(new HLoop(_LoopSegments));
				SvcLineStatus.Add(new NJ277SvcLine(_LoopSegments));
			}
		}

		/// <summary>
		/// Needs the TRN found by the constructor's parse; TxnTraceNo is TRN element 2.
		/// </summary>
		public void ParseData()
		{
			TxnTraceNo = TRN.GetDE(2);

			// STCs
			foreach (var stc in STCs)
			{
				Status.Add(new H277STC(stc));
			}

			// REFs
			PayerControlNo = GetREF("1K");
			TOB = GetREF("BLT");
			PatientControlNo = GetREF("EJ");
			PerscriptionNo = GetREF("XZ");
			VoucherNo = GetREF("VV");
			ClearingHouseTraceNo = GetREF("D9");

			// DTPs
			foreach (var dtp in DTPs)
			{
				// Qualifier 472 is the claim service date, and a later 472 overwrites an earlier
				// one. Format RD8 needs both begin and end to parse; other formats need only
				// begin.
				if (dtp.GetDE(1) == "472")
				{
					H277CAUtil.ParseDT(dtp.GetDE(2), dtp.GetDE(3), out DateTime? beginDT, out DateTime? endDT);
					if (!beginDT.HasValue)
						throw new Exception("Claim Service Date is missing or invalid: " + dtp.Value);
					if (dtp.GetDE(2) == "RD8" && !endDT.HasValue)
						throw new Exception("Claim Service Date is missing or invalid: " + dtp.Value);
					ClaimSvcBeginDate = beginDT.Value;
					ClaimSvcEndDate = endDT;
				}
				else if (dtp.GetDE(1) == "050")
				{
					// Qualifier 050 fills H837ReceiptDate from element 3 alone.
					H837ReceiptDate = H277CAUtil.ParseDT(dtp.GetDE(3));
				}
			}

			foreach (var svc in SvcLineStatus)
				svc.ParseData();

		}

		/// <summary>
		/// Returns element 2 of the first REF whose element 1 equals Qualifier, or null if none
		/// matches; later duplicates are ignored.
		/// </summary>
		private string GetREF(string Qualifier)
		{
			string ret = null;
			foreach (var REF in REFs)
			{
				if (REF.GetDE(1) == Qualifier)
				{
					return REF.GetDE(2);
				}
			}
			return ret;
		}
	}
}
