/*
 * Splits one 277 transaction set into a tree of HL levels rooted at each payer. The constructor
 * takes ST and BHT from a small segment context. It then sorts every HL by level code and links
 * payers to receivers, receivers to providers and providers to patients by matching ParentID.
 * Parse must come after construction, because H277Sources is filled there; it passes parsing down
 * to each payer.
 */
using Calvirix.Edi.Bin;
using System;
using System.Collections.Generic;

namespace Calvirix.Hipaa.Data.H277STN
{
	class C277STN
	{
		public CST ST_SE { get; set; }
		public HSegment ST { get; set; }
		public HSegment BHT { get; set; }

		List<StateRule> _FSM;
		public List<NJ277Source> H277Sources { get; set; }


		void SetupFSM()
		{
			_FSM = new List<StateRule>()
			{
				new StateRule() { StateAction = STstx, SegmentID = "ST", Required = true, Max = 1 },
				new StateRule() { StateAction = BHTstx, SegmentID = "BHT", Required = true, Max = 1 },
				new StateRule() { StateAction = Detailstx, SegmentID = null },
			};
		}

		public C277STN(CST st)
		{
			ST_SE = st;
			SetupFSM();
			ParserContext Ctx = SetupCtx();
			// The loop ends only when nState reaches the rule count, so each state action has to
			// move nState forward; Detailstx does this with AdvanceState.
			while (Ctx.nState < _FSM.Count)
			{
				if (Ctx.nState < _FSM.Count)
				{
					Ctx.Rule = _FSM[Ctx.nState];
					Ctx.Rule.StateAction(Ctx);
				}
				else
				{
					throw new Exception("Invalid state " + Ctx.nState);
				}
			}
		}

		public void Parse()
		{
			foreach (var nj in H277Sources)
				nj.Parse();
		}

		/// <summary>
		/// Builds one T for each HL whose ParentID equals myID, copying its IDs, type and
		/// delimiters and re-splitting its segments with the file's delimiters. For example, a
		/// payer with MyID "1" gets every HL whose ParentID is "1"; if none match, the list is
		/// empty.
		/// </summary>
		List<T> GetChildren<T>(string myID, IEnumerable<CHL> HLs) where T : HipaaHL, new()
		{
			List<T> Kids = new List<T>();
			foreach (var hl in HLs)
			{
				if (hl.ParentID == myID)
				{
					var child = new T();
					child.MyID = hl.MyID;
					child.ParentID = hl.ParentID;
					child.HLType = hl.HlType;
					child.DeDelimiter = hl.ST.EdiFile.DeDelimiter;
					child.ComponentDeDelimiter = hl.ST.EdiFile.ComponentDeDelimiter;
					child.Segments = new List<HSegment>();
					foreach (string loopSeg in hl)
					{
						child.Segments.Add(new HSegment(loopSeg, child.DeDelimiter, child.ComponentDeDelimiter));
					}
					Kids.Add(child);
				}
			}
			return Kids;
		}

		void STstx(ParserContext ctx)
		{
			ST = ctx.Check();
		}

		void BHTstx(ParserContext ctx)
		{
			BHT = ctx.Check();
		}

		void Detailstx(ParserContext ctx)
		{
			List<CHL> HLs = new List<CHL>();
			List<CHL> Payers = new List<CHL>();
			// Any HL code other than the four below stops construction with an exception.
			foreach (CHL hl in ST_SE.HLXs.Values)
			{
				HLs.Add(hl);
				switch (hl.HlType)
				{
					case "20":  // Payer
						Payers.Add(hl);
						break;
					case "21":  // Receiver
						break;
					case "19":  // Provider
						break;
					case "PT":  // Patient
						break;
					default:
						throw new Exception("Unknown HL type:" + hl.HlType);
				}
			}

			H277Sources = new List<NJ277Source>();
			foreach (var p in Payers)
			{
				var nj = new NJ277Source(p);
				nj.Receivers = GetChildren<NJ277Receiver>(p.MyID, HLs);
				foreach (var r in nj.Receivers)
				{
					r.Providers = GetChildren<NJ277Provider>(r.MyID, HLs);
					foreach (var prov in r.Providers)
					{
						prov.Patients = GetChildren<NJ277Patient>(prov.MyID, HLs);
					}
				}
				H277Sources.Add(nj);
			}

			ctx.AdvanceState();
		}

		/// <summary>
		/// Reads at most the first three segments and stops early after an HL; ST and BHT come from
		/// this short list. With fewer than three segments and no earlier HL, the list indexer
		/// throws.
		/// </summary>
		private ParserContext SetupCtx()
		{
			List<HSegment> segs = new List<HSegment>();
			List<string> lstSegments = ST_SE.GetSegments();
			for (int ndx = 0; ndx < 3; ndx++)
			{
				var hs = new HSegment(lstSegments[ndx], ST_SE.EdiFile.DeDelimiter, ST_SE.EdiFile.ComponentDeDelimiter);
				segs.Add(hs);
				if (hs.ID == "HL")
					break;
			}
			var Ctx = new ParserContext() { Segments = segs, Nth = 0 };
			return Ctx;
		}

	}
}
