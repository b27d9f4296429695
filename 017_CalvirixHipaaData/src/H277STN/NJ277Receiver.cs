/*
 * Parses one receiver HL level (HL, NM1, one TRN, STC segments and optional QTY and AMT segments)
 * and then parses each provider below it.
 */
using Calvirix.Edi.Bin;
using System.Collections.Generic;

namespace Calvirix.Hipaa.Data.H277STN
{
	class NJ277Receiver : HipaaHL
	{
		List<StateRule> _FSM;

		public HSegment HL { get; set; }
		public HSegment NM1 { get; set; }
		public HSegment TRN { get; set; }
		public List<HSegment> STCs { get; set; } = new List<HSegment>();
		public List<HSegment> QTYs { get; set; } = new List<HSegment>();
		public List<HSegment> AMTs { get; set; } = new List<HSegment>();

		public List<H277STC> Status { get; set; } = new List<H277STC>();
		public HEntity ReceiverInfo { get; set; }

		public List<NJ277Provider> Providers { get; set; }

		/// <summary>
		/// Parse walks these rules in list order, so the segments are expected as HL, NM1, TRN,
		/// STC, QTY and then AMT.
		/// </summary>
		public NJ277Receiver()
		{
			_FSM = new List<StateRule>()
			{
				new StateRule() { StateAction = HLst, SegmentID = "HL", Required = true,  Max = 1, Key ="21", nDE = 3},
				new StateRule() { StateAction = NM1st, SegmentID = "NM1", Required = true,  Max = 1, Key ="41", nDE = 1},
				new StateRule() { StateAction = TRNst, SegmentID = "TRN", Required = true, Max = 1, Key = null },
				new StateRule() { StateAction = STCst, SegmentID = "STC", Required = true, Max = 999, Key = null },
				new StateRule() { StateAction = QTYst, SegmentID = "QTY", Required = false, Max = 2, Key = null },
				new StateRule() { StateAction = AMTst, SegmentID = "AMT", Required = false, Max = 2, Key = null },
			};
		}

		public void Parse()
		{
			// Providers must be assigned before Parse, as C277STN.Detailstx does. The loop ends at
			// the last rule or at the end of the segments, whichever comes first.
			ParserContext Ctx = new ParserContext() { Segments = Segments, Nth = 0, nState = 0 };
			while (!Ctx.EOF && Ctx.nState < _FSM.Count)
			{
				Ctx.Rule = _FSM[Ctx.nState];
				Ctx.Rule.StateAction(Ctx);
			}

			foreach (var prov in Providers)
				prov.Parse();
		}

		void HLst(ParserContext ctx)
		{
			HL = ctx.Check();
		}

		void NM1st(ParserContext ctx)
		{
			NM1 = ctx.Check();
			// ReceiverInfo wraps NM1 as an entity; unlike the provider and patient levels, no ID
			// is pulled out.
			ReceiverInfo = new HEntity(NM1);
		}

		void TRNst(ParserContext ctx)
		{
			TRN = ctx.Check();
		}

		void STCst(ParserContext ctx)
		{
			ctx.Check(STCs);
		}

		void QTYst(ParserContext ctx)
		{
			ctx.Check(QTYs);
		}

		void AMTst(ParserContext ctx)
		{
			ctx.Check(AMTs);
		}
	}
}
