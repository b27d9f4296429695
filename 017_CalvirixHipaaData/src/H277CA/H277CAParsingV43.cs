/*
 * Turns one 277CA transaction set into an object tree and then parses each level's segments.
 * C277CA reads the ST and BHT headers with a small state machine, then links the set's HL levels
 * by parent ID into source, receiver, provider and patient lists. H277CAFile builds one C277CA per
 * ST across every ISA and GS envelope, then by default calls Parse, which walks source, receiver,
 * provider and patient in that order. Each level runs its own ordered StateRule list over a
 * ParserContext. Patients cut their trailing segments into H277Claim objects at each TRN, and
 * claims cut their service lines at each SVC.
 */
using Calvirix.Edi.Bin;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Calvirix.Hipaa.Data.H277CA
{
	/// <summary>
	/// Holds one transaction set: its ST and BHT header segments and the source levels with their
	/// child levels attached. Construction only builds this tree; segments below the header are
	/// read when Parse runs.
	/// </summary>
	internal class C277CA
	{
		public CST ST_SE { get; set; }
		public HLoop MyLoop { get; set; }
		public HSegment ST { get; set; }
		public HSegment BHT { get; set; }
		public List<H277Source> H277Sources { get; set; }

		/// <summary>
		/// Rules run in list order. The third rule has no segment ID because Detailstx works from
		/// ST_SE.HLXs rather than from the context's segment list.
		/// </summary>
		List<StateRule> _FSM;
		private void SetupFSM()
		{
			_FSM = new List<StateRule>()
			{
				new StateRule() { StateAction = STstx, SegmentID = "ST", Required = true, Max = 1 },
				new StateRule() { StateAction = BHTstx, SegmentID = "BHT", Required = true, Max = 1 },
				new StateRule() { StateAction = Detailstx, SegmentID = null }
			};
		}

		public C277CA(CST st)
		{
			ST_SE = st;
			MyLoop = H277CAUtil.SetupSegments(st);

			var ctx = new ParserContext()
			{
				Segments = MyLoop.Segments,
				Nth = 0
			};

			// The rules must exist before the loop reads _FSM.Count and indexes into it.
			SetupFSM();

			// Runs the rule at the context's state index until the segments run out or the index
			// passes the last rule. After Detailstx advances the state, the index equals
			// _FSM.Count and the loop ends.
			while (!ctx.EOF && ctx.nState < _FSM.Count)
			{
				if (ctx.nState < _FSM.Count)
				{
					ctx.Rule = _FSM[ctx.nState];
					ctx.Rule.StateAction(ctx);
				}
				else
				{
					throw new Exception("Invalid state " + ctx.nState.ToString());
				}
			}
		}

		/// <summary>
		/// H277Sources is assigned only in Detailstx, so this depends on the constructor having
		/// reached that rule; otherwise the list is null and the foreach throws.
		/// </summary>
		public void Parse()
		{
			foreach (var source in H277Sources)
			{
				source.Parse();
			}
		}

		/// <summary>
		/// Scans every HL and keeps those whose ParentID equals myID. For each one it copies the
		/// IDs, the type and the file's delimiters into a new T, then re-splits each raw line of
		/// the HL into an HSegment. The HL type is not checked, so the caller picks T by depth in
		/// the tree. Example: HL 2 and HL 3 have parent 1 and HL 4 has parent 2; GetChildren("1",
		/// ...) returns two items, for HLs 2 and 3, in stream order.
		/// </summary>
		List<T> GetChildren<T>(string myID, IEnumerable<CHL> HLs) where T : HipaaHL, new()
		{
			var children = new List<T>();

			foreach (var HL in HLs)
			{
				if (HL.ParentID == myID)
				{
					var a = new T()
					{
						MyID = HL.MyID,
						ParentID = HL.ParentID,
						HLType = HL.HlType,
						DeDelimiter = HL.ST.EdiFile.DeDelimiter,
						ComponentDeDelimiter = HL.ST.EdiFile.ComponentDeDelimiter,
						Segments = new List<HSegment>()
					};
					foreach (var line in HL)
					{
						a.Segments.Add(new HSegment(line, a.DeDelimiter, a.ComponentDeDelimiter));
					}
					children.Add(a);
				}
			}

			return children;
		}

		void STstx(ParserContext ctx)
		{
			ST = ctx.Check();
		}

		void BHTstx(ParserContext ctx)
		{
			BHT = ctx.Check();
		}

		/// <summary>
		/// Every HL goes into HLStream so that children can be searched. Only type 20 levels start
		/// a branch of the tree. Types 21, 19 and PT are accepted and reached through parent links,
		/// and any other type throws. Example: HL 1 type 20, HL 2 type 21 under 1, HL 3 type 19
		/// under 2 and HL 4 type PT under 3 yield one source with one receiver, one provider and
		/// one patient.
		/// </summary>
		void Detailstx(ParserContext ctx)
		{
			var HLStream = new List<CHL>();
			var HLSources = new List<CHL>();
			foreach (var HL in ST_SE.HLXs.Values)
			{
				HLStream.Add(HL);
				switch (HL.HlType)
				{
					case "20": HLSources.Add(HL); break;
					case "21": break;
					case "19": break;
					case "PT": break;
					default:
						throw new Exception("Unknown HL type:" + HL.HlType);
				}
			}

			H277Sources = new List<H277Source>();
			// Each GetChildren call is a full scan of HLStream, so the work grows with the number
			// of parents times the number of HLs.
			foreach (var Source in HLSources)
			{
				var HLSource = new H277Source(Source);
				HLSource.Receivers = GetChildren<H277Receiver>(Source.MyID, HLStream);
				foreach (var receiver in HLSource.Receivers)
				{
					receiver.Providers = GetChildren<H277Provider>(receiver.MyID, HLStream);
					foreach (var provider in receiver.Providers)
					{
						provider.Patients = GetChildren<H277Patient>(provider.MyID, HLStream);
					}
				}
				H277Sources.Add(HLSource);
			}

			// Moving past the last rule ends the constructor's loop.
			ctx.AdvanceState();
		}

		ParserContext SetupCtx()
		{
			var segments = new List<HSegment>();
			var raw = ST_SE.GetSegments();
			for (var i = 0; i < 3; ++i)
			{
				var segment = raw[i];
				var segHL = new HSegment(segment, ST_SE.EdiFile.DeDelimiter, ST_SE.EdiFile.ComponentDeDelimiter);
				segments.Add(segHL);
				if (segHL.ID == "HL") { break; }
			}

			return new ParserContext()
			{
				Segments = segments,
				Nth = 0
			};
		}
	}

	/// <summary>
	/// Loads an EDI file and keeps one C277CA per transaction set, in file order. With ParseData
	/// false the sets are built but not parsed, so the caller must call Parse on each one before
	/// reading level data.
	/// </summary>
	internal class H277CAFile
	{
		public CEdiFile EdiFile { get; set; }
		public List<C277CA> H277s { get; set; } = new List<C277CA>();

		public H277CAFile(string file, bool ParseData = true)
		{
			EdiFile = new CEdiFile(file);

			foreach (var isa in EdiFile)
			{
				foreach (var gs in isa)
				{
					foreach (var st in gs)
					{
						H277s.Add(new C277CA(st));
					}
				}
			}
			if (!ParseData) { return; }
			foreach (var H277 in H277s)
			{
				H277.Parse();
			}
		}

		/// <summary>
		/// Builds and parses a single transaction set without a file wrapper.
		/// </summary>
		public static C277CA ParseST(CST st)
		{
			var x = new C277CA(st);
			x.Parse();
			return x;
		}
	}

    /// <summary>
    /// This class contains the data of the same claim
    /// but with different service line numbers
    /// </summary>
    internal class H277Claim
    {
        /// <summary>
        /// _LoopSegments gathers the segments of the service line being read; it is replaced each
        /// time a new SVC starts one.
        /// </summary>
        List<StateRule> _FSM;
        List<HSegment> _LoopSegments;

        public List<HSegment> Segments { get; set; }
        public HSegment TRN { get; set; }
        public string TxnTraceNo { get; set; }
        public List<HSegment> STCs { get; set; } = new List<HSegment>();

        public List<HSegment> REFs { get; set; } = new List<HSegment>();
        public string PayerControlNo { get; set; }
        public string TOB { get; set; }
        public string PatientControlNo { get; set; }
        public string PerscriptionNo { get; set; }
        public string VoucherNo { get; set; }
        public string ClearingHouseTraceNo { get; set; }
        public List<HSegment> DTPs { get; set; } = new List<HSegment>();

        public DateTime? ClaimSvcBeginDate { get; set; }
        public DateTime? ClaimSvcEndDate { get; set; }

        public DateTime? H837ReceiptDate { get; set; }
        /// <summary>
        /// SvcLineStatusLoops and SvcLineStatus are filled together from the same segment list, so
        /// their entries line up by index.
        /// </summary>
        public List<HLoop> SvcLineStatusLoops = new List<HLoop>();
        public List<H277SvcLine> SvcLineStatus { get; set; } = new List<H277SvcLine>();

        public List<H277STC> Status { get; set; } = new List<H277STC>();

        /// <summary>
        /// The split into header segments and service lines happens here in the constructor. Trace
        /// number, references and dates are filled only when ParseData is called.
        /// </summary>
        public H277Claim(List<HSegment> Segments)
        {
            SetupFSM();
            this.Segments = Segments;
            Parse();
        }

        private void Parse()
        {
            var ctx = new ParserContext()
            {
                nState = 0,
                Segments = Segments
            };

            while (!ctx.EOF && ctx.nState < _FSM.Count)
            {
                ctx.Rule = _FSM[ctx.nState];
                ctx.Rule.StateAction(ctx);
            }
        }

        /// <summary>
        /// Rule order follows segment order: one TRN, repeating STC, up to two REF, up to two DTP,
        /// and then the first SVC, which opens service-line collection. The last rule has no
        /// segment ID and stays active, adding every later segment to the current service line.
        /// </summary>
        private void SetupFSM()
        {
            _FSM = new List<StateRule>()
            {
                new StateRule() { StateAction = TRNst, SegmentID = "TRN", Required = true, Max = 1 },
                new StateRule() { StateAction = STCst, SegmentID = "STC", Required = true, Max = 999 },
                new StateRule() { StateAction = REFst, SegmentID = "REF", Required = false, Max = 2 },
                new StateRule() { StateAction = DTPst, SegmentID = "DTP", Required = false, Max = 2 },
                new StateRule() { StateAction = SvcLineClaimStatusst, SegmentID = "SVC", Required = true, Max = 1 },
                new StateRule() { StateAction = SvcLineClaimStatusLoopst }
            };
        }

        private void TRNst(ParserContext ctx)
        {
            TRN = ctx.Check();
        }

        private void STCst(ParserContext ctx)
        {
            ctx.Check(STCs);
        }

        private void REFst(ParserContext ctx)
        {
            ctx.Check(REFs);
        }

        private void DTPst(ParserContext ctx)
        {
            ctx.Check(DTPs);
        }

        /// <summary>
        /// Starts the first service line's segment list from the segment returned by this SVC
        /// rule's Check.
        /// </summary>
        private void SvcLineClaimStatusst(ParserContext ctx)
        {
            var segLX = ctx.Check();
            _LoopSegments = new List<HSegment>() { segLX };
        }

        /// <summary>
        /// When another SVC arrives, the finished line is stored both as an HLoop and as an
        /// H277SvcLine. nState is then stepped back one, so the previous rule checks this SVC and
        /// opens the next list from it. Any other segment joins the current line, and reaching EOF
        /// stores the last line, since no further SVC will close it.
        /// </summary>
        private void SvcLineClaimStatusLoopst(ParserContext ctx)
        {
            var segment = ctx.CurrentSeg;
            if (segment[0] == "SVC")
            {
                // End loop
                SvcLineStatusLoops.Add(new HLoop(_LoopSegments));
                SvcLineStatus.Add(new H277SvcLine(_LoopSegments));

                _LoopSegments = new List<HSegment>();
                _LoopSegments.Add(segment);
                ctx.nState--;
                return;
            }

            _LoopSegments.Add(segment);
            ctx.AdvanceSegment();
            if (ctx.EOF)
            {
                SvcLineStatusLoops.Add(new HLoop(_LoopSegments));
                SvcLineStatus.Add(new H277SvcLine(_LoopSegments));
            }
        }

        public void ParseData()
        {
            // TRN element 2 becomes the transaction trace number.
            TxnTraceNo = TRN.GetDE(2);

            foreach (var stc in STCs)
            {
                Status.Add(new H277STC(stc));
            }

            // Each identifier comes from the first REF with that qualifier, or is null when none
            // matches.
            PayerControlNo = GetREF("1K");
            TOB = GetREF("BLT");
            PatientControlNo = GetREF("EJ");
            PerscriptionNo = GetREF("XZ");
            VoucherNo = GetREF("VV");
            ClearingHouseTraceNo = GetREF("D9");

            foreach (var dtp in DTPs)
            {
                // Qualifier 472 is the claim service date: element 2 names the date format and
                // element 3 holds the value. A missing start date throws, and so does an RD8 range
                // without an end date. When there are two 472 segments, the later one wins.
                if (dtp.GetDE(1) == "472")
                {
					H277CAUtil.ParseDT(dtp.GetDE(2), dtp.GetDE(3), out var startDate, out var endDate);
					if (!startDate.HasValue) {  throw new Exception("Claim Service Date is missing or invalid: " + dtp.Value); }
					if (dtp.GetDE(2) == "RD8" && !endDate.HasValue)
					{
						throw new Exception("Claim Service Date is missing or invalid: " + dtp.Value);
					}
					ClaimSvcBeginDate = startDate.Value;
					ClaimSvcEndDate = endDate;
                }
				else if (dtp.GetDE(1) == "050")
                {
					// Qualifier 050 carries the 837 receipt date as a single date in element 3.
					H837ReceiptDate = H277CAUtil.ParseDT(dtp.GetDE(3));
				}
			}

            // Service lines parse their own data after the claim-level fields are set.
            foreach (var svc in SvcLineStatus)
            {
                svc.ParseData();
            }
        }

        /// <summary>
        /// Linear scan in REF order; it returns the first match, so any later REF with the same
        /// qualifier is ignored.
        /// </summary>
        private string GetREF(string Qualifier)
        {
            var value = (string)null;
            foreach (var seg in REFs)
            {
                if (seg.GetDE(1) == Qualifier)
                {
                    return seg.GetDE(2);
                }
            }

            return value;
        }
    }

    /// <summary>
    /// Patient level: an HL of type PT, a QC NM1, and then one or more claim sections, each opened
    /// by a TRN.
    /// </summary>
    internal class H277Patient : HipaaHL
    {
        List<StateRule> _FSM;
        List<HSegment> _LoopSegments;

        public HSegment HL { get; set; }
        public HSegment NM1 { get; set; }
        public HEntity PatientInfo { get; set; }
        public string PatientIDQualifier { get; set; }
        public string PatientID { get; set; }

        public List<HLoop> ClaimStatusLoops = new List<HLoop>();
        public List<H277Claim> ClaimStatus { get; set; } = new List<H277Claim>();

        private void SetupFSM()
        {
            // The HL rule's key PT is the same level code that Detailstx accepts for patients; the
            // TRN rule opens the first claim.
            _FSM = new List<StateRule>()
            {
                new StateRule() { StateAction = HLst, SegmentID = "HL", Required = true, Max = 1, Key = "PT", nDE = 3 },
                new StateRule() { StateAction = NM1st, SegmentID = "NM1", Required = true, Max = 1, Key = "QC", nDE = 1 },
                new StateRule() { StateAction = ClaimStatusst, SegmentID = "TRN", Required = true, Max = 1, Key = null },
                new StateRule() { StateAction = ClaimStatusLoopst }
            };
        }

        /// <summary>
        /// Runs the rules over this level's own segments and then parses every claim built along
        /// the way, so ParseData only ever sees complete claim sections.
        /// </summary>
        public void Parse()
        {
            SetupFSM();

            var ctx = new ParserContext()
            {
                nState = 0,
                Segments = Segments,
            };

            while (!ctx.EOF && ctx.nState < _FSM.Count)
            {
                ctx.Rule = _FSM[ctx.nState];
                ctx.Rule.StateAction(ctx);
            }

            foreach (var t in ClaimStatus)
            {
                t.ParseData();
            }
        }

        private void HLst(ParserContext ctx)
        {
            HL = ctx.Check();
        }

        private void NM1st(ParserContext ctx)
        {
            NM1 = ctx.Check();
            PatientInfo = new HEntity(NM1);

            // NM1 elements 8 and 9 hold the ID qualifier and the patient ID.
            PatientIDQualifier = NM1[8];
            PatientID = NM1[9];
        }

        private void ClaimStatusst(ParserContext ctx)
        {
            var segTRN = ctx.Check();
            _LoopSegments = new List<HSegment>() { segTRN };
        }

        /// <summary>
        /// Each later TRN closes the current claim and, through the same one-step move back of
        /// nState, starts the next claim. Other segments join the current claim, and EOF closes the
        /// last one.
        /// </summary>
        private void ClaimStatusLoopst(ParserContext ctx)
        {
            var segment = ctx.CurrentSeg;
            if (segment.ID == "TRN")
            {
                // End loop
                ClaimStatusLoops.Add(new HLoop(_LoopSegments));
                ClaimStatus.Add(new H277Claim(_LoopSegments));

                _LoopSegments = new List<HSegment>();
                _LoopSegments.Add(segment);
                ctx.nState--;
                return;
            }

            _LoopSegments.Add(segment);
            ctx.AdvanceSegment();
            if (ctx.EOF)
            {
                ClaimStatusLoops.Add(new HLoop(_LoopSegments));
                ClaimStatus.Add(new H277Claim(_LoopSegments));
            }
        }
    }

    /// <summary>
    /// Provider level: reads its HL (type 19) and its 1P NM1 from its own segments, then hands off
    /// to its patients.
    /// </summary>
    internal class H277Provider : HipaaHL
    {
        List<StateRule> _FSM;

        public HSegment HL { get; set; }
        public HSegment NM1 { get; set; }
        public HEntity ProviderInfo { get; set; }
        public string ProviderIDQualifier { get; set; }
        public string NPI { get; set; }
        public List<HSegment> STCs { get; set; } = new List<HSegment>();
        public List<H277STC> Status { get; set; } = new List<H277STC>();
        public List<H277Patient> Patients { get; set; }

        private void SetupFSM()
        {
            _FSM = new List<StateRule>()
            {
                new StateRule() { StateAction = HLst, SegmentID = "HL", Required = true, Max = 1, Key = "19", nDE = 3 },
                new StateRule() { StateAction = NM1st, SegmentID = "NM1", Required = true, Max = 1, Key = "1P", nDE = 1 }
            };
        }

        /// <summary>
        /// Patients is assigned in C277CA.Detailstx; it must be set before this runs, or the
        /// foreach throws.
        /// </summary>
        public void Parse()
        {
            SetupFSM();

            var ctx = new ParserContext()
            {
                nState = 0,
                Segments = Segments
            };

            while (!ctx.EOF && ctx.nState < _FSM.Count)
            {
                ctx.Rule = _FSM[ctx.nState];
                ctx.Rule.StateAction(ctx);
            }

            foreach (var p in Patients)
            {
                p.Parse();
            }
        }

        private void HLst(ParserContext ctx)
        {
            HL = ctx.Check();
        }

        private void NM1st(ParserContext ctx)
        {
            NM1 = ctx.Check();
            ProviderInfo = new HEntity(NM1);

            // NM1 elements 8 and 9 give the ID qualifier and the provider ID, which is stored as
            // NPI.
            ProviderIDQualifier = NM1.GetDE(8);
            NPI = NM1.GetDE(9);
        }
    }

    /// <summary>
    /// Receiver level: an HL of type 21, a 41 NM1, one TRN, repeating STC, and up to two QTY and
    /// two AMT segments.
    /// </summary>
    internal class H277Receiver : HipaaHL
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
        public List<H277Provider> Providers { get; set; }

        /// <summary>
        /// The rules are built here, and GetChildren's new() call runs this constructor, so Parse
        /// needs no separate setup step.
        /// </summary>
        public H277Receiver()
        {
            _FSM = new List<StateRule>()
            {
                new StateRule() { StateAction = HLst, SegmentID = "HL", Required = true, Max = 1, Key = "21", nDE = 3 },
                new StateRule() { StateAction = NM1st, SegmentID = "NM1", Required = true, Max = 1, Key = "41", nDE = 1 },
                new StateRule() { StateAction = TRNst, SegmentID = "TRN", Required = true, Max = 1, Key = null },
                new StateRule() { StateAction = STCst, SegmentID = "STC", Required = true, Max = 999, Key = null },
                new StateRule() { StateAction = QTYst, SegmentID = "QTY", Required = false, Max = 2, Key = null },
                new StateRule() { StateAction = AMTst, SegmentID = "AMT", Required = false, Max = 2, Key = null }
            };
        }

        /// <summary>
        /// Parses this level, then each provider, which in turn parses its patients, so one call
        /// covers the whole subtree. Providers must already be assigned by C277CA.Detailstx.
        /// </summary>
        public void Parse()
        {
            var ctx = new ParserContext()
            {
                Segments = Segments,
                Nth = 0,
                nState = 0
            };

            while (!ctx.EOF && ctx.nState < _FSM.Count)
            {
                ctx.Rule = _FSM[ctx.nState];
                ctx.Rule.StateAction(ctx);
            }

            foreach (var provider in Providers)
            {
                provider.Parse();
            }
        }

        private void HLst(ParserContext ctx)
        {
            HL = ctx.Check();
        }

        private void NM1st(ParserContext ctx)
        {
            NM1 = ctx.Check();
            ReceiverInfo = new HEntity(NM1);
        }

        private void TRNst(ParserContext ctx)
        {
            TRN = ctx.Check();
        }

        private void STCst(ParserContext ctx)
        {
            ctx.Check(STCs);
        }

        private void QTYst(ParserContext ctx)
        {
            ctx.Check(QTYs);
        }

        private void AMTst(ParserContext ctx)
        {
            ctx.Check(AMTs);
        }
    }
}
