/*
 * Parses one provider HL level by checking its HL and NM1 segments and keeping the NM1 as an
 * entity with its ID qualifier and ID. It then parses each patient below it.
 */
using Calvirix.Edi.Bin;
using System.Collections.Generic;

namespace Calvirix.Hipaa.Data.H277STN
{
	class NJ277Provider : HipaaHL
	{
		List<StateRule> _FSM;

		public HSegment HL { get; set; }
		public HSegment NM1 { get; set; }
		public HEntity ProviderInfo { get; set; }
		public string ProviderIDQualifier { get; set; }
		public string NPI { get; set; }
		public List<HSegment> STCs { get; set; } = new List<HSegment>();
		public List<H277STC> Status { get; set; } = new List<H277STC>();
		public List<NJ277Patient> Patients { get; set; }

		void SetupFSM()
		{
			_FSM = new List<StateRule>()
			{
				new StateRule() { StateAction = HLst, SegmentID = "HL", Required = true,  Max = 1, Key ="19", nDE = 3},
				new StateRule() { StateAction = NM1st, SegmentID = "NM1", Required = true,  Max = 1, Key ="1P", nDE = 1},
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

			// Patients must be assigned before Parse, as C277STN.Detailstx does; a null list
			// throws here.
			foreach (var nj in Patients)
				nj.Parse();
		}

		void HLst(ParserContext ctx)
		{
			HL = ctx.Check();
		}

		void NM1st(ParserContext ctx)
		{
			NM1 = ctx.Check();
			ProviderInfo = new HEntity(NM1);
			ProviderIDQualifier = NM1.GetDE(8);	// XX
			NPI = NM1.GetDE(9); // provider address, NPI if XX or Taxpayer ID if FI
		}
	}
}
