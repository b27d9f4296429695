/*
 * Parses one patient HL level. It checks HL and NM1, keeps the NM1 entity and patient ID, then
 * splits the remaining segments into claim-status loops at each TRN. Each loop becomes an
 * NJ277Claim, which parses its structure when constructed, and Parse then calls ParseData on every
 * claim.
 */
using Calvirix.Edi.Bin;
using System.Collections.Generic;

namespace Calvirix.Hipaa.Data.H277STN
{
	class NJ277Patient : HipaaHL
	{
		List<StateRule> _FSM;
		List<HSegment> _LoopSegments = null;

		public HSegment HL { get; set; }
		public HSegment NM1 { get; set; }
		public HEntity PatientInfo { get; set; }
		public string PatientIDQualifier { get; set; }
		public string PatientID { get; set; }
		public List<HLoop> ClaimStatusLoops = new List<HLoop>();
		public List<NJ277Claim> ClaimStatus { get; set; } = new List<NJ277Claim>();

		void SetupFSM()
		{
			_FSM = new List<StateRule>()
			{
				new StateRule() { StateAction = HLst, SegmentID = "HL", Required = true,  Max = 1, Key ="PT", nDE = 3},
				new StateRule() { StateAction = NM1st, SegmentID = "NM1", Required = true,  Max = 1, Key ="QC", nDE = 1},
				new StateRule() { StateAction = ClaimStatusst, SegmentID = "TRN", Required = true,  Max = 1, Key = null},
				new StateRule() { StateAction = ClaimStatusLoopst},
			};
		}

		public void Parse()
		{
			SetupFSM();
			ParserContext Ctx = new ParserContext() { nState = 0, Segments = Segments };
			while (!Ctx.EOF && Ctx.nState < _FSM.Count)
			{
				Ctx.Rule = _FSM[Ctx.nState];
				Ctx.Rule.StateAction(Ctx);
			}

			// Runs after the state machine, so every claim has been built by now, including the
			// one closed at the end of the segments.
			foreach (var claim in ClaimStatus)
			{
				claim.ParseData();
			}
		}

		void HLst(ParserContext ctx)
		{
			HL = ctx.Check();
		}

		void NM1st(ParserContext ctx)
		{
			NM1 = ctx.Check();
			PatientInfo = new HEntity(NM1);
			PatientIDQualifier = NM1[8];    // MI
			PatientID = NM1[9];     // Subscriber Member Number
		}

		void ClaimStatusst(ParserContext ctx)
		{
			HSegment seg = ctx.Check();
			_LoopSegments = new List<HSegment>() { seg };
		}

		/// <summary>
		/// Uses the same boundary logic as the service-line loop in NJ277Claim. Each later TRN
		/// closes the current claim and is handed, still unconsumed, back to ClaimStatusst by
		/// stepping nState back, where it opens the next claim. The last claim is closed when the
		/// segments run out.
		/// </summary>
		void ClaimStatusLoopst(ParserContext ctx)
		{
			HSegment seg = ctx.CurrentSeg;
			if (seg.ID == "TRN")
			{
				// end
				ClaimStatusLoops.Add(new HLoop(_LoopSegments));
				ClaimStatus.Add(new NJ277Claim(_LoopSegments));
				_LoopSegments = new List<HSegment>();
				_LoopSegments.Add(seg);

				ctx.nState--;
				return;
			}

			_LoopSegments.Add(seg);
			ctx.AdvanceSegment();
			if (ctx.EOF)
			{
				ClaimStatusLoops.Add(new HLoop(_LoopSegments));
				ClaimStatus.Add(new NJ277Claim(_LoopSegments));
			}
		}
	}
}
