/*
 * Splits one claim status loop into its parts with a small state machine, then converts the parts
 * to typed values in a second pass. Parse runs the action of the StateRule at index ctx.nState.
 * Each action consumes the expected segment or segments through ParserContext.Check, in the order
 * TRN, STC, REF, DTP. The first SVC starts the service line section. The last state groups the
 * remaining segments into one list per SVC and builds an HLoop and an NJ277SvcLine for each.
 * ParseData must be called after construction to fill the trace number, statuses, REF values,
 * dates, and each service line's data.
 */
using Calvirix.Edi.Bin;
using System;
using System.Collections.Generic;

namespace Calvirix.Hipaa.Data.NJ277CA {
    class NJ277Claim {
        public List<HSegment> Segments { get; set; }

        public HSegment TRN { get; set; }
        public string TxnTraceNo { get; set; }
        private List<StateRule> _FSM;

        /// <summary>
        /// The rule order is the order in which the segments must appear. The last rule has no
        /// SegmentID because its action handles segment matching itself.
        /// </summary>
        private void SetupFSM() {
            _FSM = new List<StateRule>() {
                new StateRule() {StateAction = TRNst, SegmentID = "TRN", Required=true, Max=1},
                new StateRule() {StateAction = STCst, SegmentID = "STC", Required=true, Max=999},
                new StateRule() {StateAction = REFst, SegmentID = "REF", Required=false, Max=999},
                new StateRule() {StateAction = DTPst, SegmentID = "DTP", Required=true, Max=2},

                new StateRule() {StateAction = SvcLineClaimStatusst, SegmentID = "SVC", Required=true, Max=1 },
                new StateRule() {StateAction = SvcLineClaimStatusLoopst}
            };
        }

        public List<HSegment> STCs { get; set; } = new List<HSegment>();
        public List<HSegment> REFs { get; set; } = new List<HSegment>();
        // Following REFs
        public string PayerControlNo { get; set; }
        public string TOB { get; set; }
        public string PatientControlNo { get; set; }
        public string PerscriptionNo { get; set; }
        public string VoucherNo { get; set; }
        public string ClearingHouseTraceNo { get; set; }

        public List<HSegment> DTPs { get; set; } = new List<HSegment>();
        // Following DTPs
        public DateTime? ClaimSvcBeginDate { get; set; }
        public DateTime? ClaimSvcEndDate { get; set; }
        public DateTime? H837ReceiptDate { get; set; }

        public List<HLoop> SvcLineStatusLoops = new List<HLoop>();
        public List<NJ277SvcLine> SvcLineStatus { get; set; } = new List<NJ277SvcLine>();
        public List<H277STC> Status { get; set; } = new List<H277STC>();
        List<HSegment> _LoopSegments;

        /// <summary>
        /// The structural parse runs here, but the typed properties stay empty until ParseData is
        /// called.
        /// </summary>
        public NJ277Claim(List<HSegment> Segments) {
            SetupFSM();
            this.Segments = Segments;
            Parse();
        }

        private void Parse() {
            ParserContext ctx = new ParserContext() { nState = 0, Segments = Segments };
            // Stops at the end of the segments or once the state index passes the last rule,
            // whichever comes first.
            while (!ctx.EOF && ctx.nState < _FSM.Count) {
                ctx.Rule = _FSM[ctx.nState];
                ctx.Rule.StateAction(ctx);
            }
        }

        private void TRNst(ParserContext ctx) {
            TRN = ctx.Check();
        }
        private void STCst(ParserContext ctx) {
            ctx.Check(STCs);
        }
        private void REFst(ParserContext ctx) {
            ctx.Check(REFs);
        }
        private void DTPst(ParserContext ctx) {
            ctx.Check(DTPs);
        }
        private void SvcLineClaimStatusst(ParserContext ctx) {
            HSegment hs = ctx.Check();
            _LoopSegments = new List<HSegment>() { hs };
        }
        /// <summary>
        /// While the current segment is not SVC, it is added to the open group and the cursor moves
        /// on. At an SVC the open group is closed, and stepping nState back hands the SVC to the
        /// previous rule, which checks it and starts a new group.
        /// </summary>
        private void SvcLineClaimStatusLoopst(ParserContext ctx) {
            HSegment seg = ctx.CurrentSeg;
            string tmpKey = seg[0];
            if (tmpKey == "SVC") {
                // move seg to next loop
                SvcLineStatusLoops.Add(new HLoop(_LoopSegments));
                SvcLineStatus.Add(new NJ277SvcLine(_LoopSegments));
                _LoopSegments = new List<HSegment>();
                _LoopSegments.Add(seg);
                ctx.nState--;
            }
            else {
                _LoopSegments.Add(seg);
                ctx.AdvanceSegment();
                // The last group has no following SVC to close it, so it is closed at end of
                // input. For example, SVC STC DTP SVC STC gives two lines: the first is closed by
                // the second SVC and the second by EOF.
                if (ctx.EOF) {
                    SvcLineStatusLoops.Add(new HLoop(_LoopSegments));
                    SvcLineStatus.Add(new NJ277SvcLine(_LoopSegments));
                }
            }
        }

        public void ParseData() {
            // The trace number is element 2 of the TRN kept by the first state.
            TxnTraceNo = TRN.GetDE(2);

            foreach (HSegment seg in STCs) {
                Status.Add(new H277STC(seg));
            }

            PayerControlNo = GetREF("1K");
            TOB = GetREF("BLT");
            PatientControlNo = GetREF("EJ");
            PerscriptionNo = GetREF("XZ");
            VoucherNo = GetREF("VV");
            ClearingHouseTraceNo = GetREF("D9");

            foreach (HSegment seg in DTPs) {
                // Qualifier 472 gives the claim service date range and 050 the receipt date; DTPs
                // with other qualifiers are skipped.
                switch (seg.GetDE(1)) {
                    case "472":
                        H277CAUtil.ParseDT(seg.GetDE(2), seg.GetDE(3), out DateTime? beginDate, out DateTime? endDate);
                        if (beginDate == null) { throw new Exception("Claim Service Date is missing or invalid: " + seg.Value); }
                        // An RD8 range needs both ends, so a missing end date throws; other
                        // formats only need a begin date.
                        if(seg.GetDE(2) == "RD8" && endDate is null) { throw new Exception("Claim Service Date is missing or invalid: " + seg.Value); }
                        ClaimSvcBeginDate = beginDate;
                        ClaimSvcEndDate = endDate;
                        break;
                    case "050":
                        H837ReceiptDate = H277CAUtil.ParseDT(seg.GetDE(3));
                        break;
                }
            }

            foreach (NJ277SvcLine sl in SvcLineStatus) {
                sl.ParseData();
            }
        }

        /// <summary>
        /// Returns element 2 of the first REF whose element 1 matches, so later duplicates are
        /// ignored; with no match it returns null.
        /// </summary>
        private string GetREF(string Qualifier) {
            string val = null;
            foreach (HSegment seg in REFs) {
                if (seg.GetDE(1) == Qualifier) {
                    return seg.GetDE(2);
                }
            }
            return val;
        }
    }
}
