/*
 * Parses one patient HL from the inherited Segments list, which must be filled before Parse. The
 * rules require an HL keyed "PT" in element 3 and an NM1 keyed "QC" in element 1, then one or more
 * TRN-led claim groups. Each TRN starts a group that is closed by the next TRN or the end of
 * input, and becomes an HLoop and an NJ277Claim that parses its own structure when constructed.
 * Parse then calls ParseData on every claim, so a bad claim date throws out of Parse.
 */
using Calvirix.Edi.Bin;
using System;
using System.Collections.Generic;

namespace Calvirix.Hipaa.Data.NJ277CA {
    class NJ277Patient : HipaaHL {
        public HSegment HL { get; set; }
        public HSegment NM1 { get; set; }
        public HEntity PatientInfo { get; set; }
        public string PatientIDQualifier { get; set; }
        public string PatientID { get; set; }
        List<StateRule> _FSM;

        private void SetupFSM() {
            _FSM = new List<StateRule>() {
                new StateRule() {StateAction = HLst, SegmentID = "HL", Required=true, Max=1, 
                    Key="PT", nDE = 3},
                new StateRule() {StateAction = NM1st, SegmentID = "NM1", Required=true, Max=1, 
                    Key="QC", nDE=1},

                new StateRule() {StateAction = ClaimStatusst, SegmentID = "TRN", Required=true, Max=1,
                    Key=null },
                new StateRule() {StateAction = ClaimStatusLoopst},
            };
        }

        public void Parse() {
            SetupFSM();
            ParserContext ctx = new ParserContext() { nState = 0, Segments = Segments };
            while (!ctx.EOF && ctx.nState < _FSM.Count) {
                ctx.Rule = _FSM[ctx.nState];
                ctx.Rule.StateAction(ctx);
            }

            foreach(NJ277Claim claim in ClaimStatus) {
                claim.ParseData();
            }
        }

        private void HLst(ParserContext ctx) {
            HL = ctx.Check();
        }
        private void NM1st(ParserContext ctx) {
            NM1 = ctx.Check();
            PatientInfo = new HEntity(NM1);
            // The qualifier and ID come from the NM1 indexer at positions 8 and 9, where the
            // provider and source classes use GetDE for the same positions.
            PatientIDQualifier = NM1[8];
            PatientID = NM1[9];
        }
        List<HSegment> _LoopSegments;

        private void ClaimStatusst(ParserContext ctx) {
            HSegment hs = ctx.Check();
            _LoopSegments = new List<HSegment>() { hs };
        }
        /// <summary>
        /// Uses the same grouping as the NJ277Claim service line state, but on seg.ID and the TRN
        /// segment.
        /// </summary>
        private void ClaimStatusLoopst(ParserContext ctx) {
            HSegment seg = ctx.CurrentSeg;
            string tmpKey = seg.ID;
            if (tmpKey == "TRN") {
                // move seg to next loop
                ClaimStatusLoops.Add(new HLoop(_LoopSegments));
                ClaimStatus.Add(new NJ277Claim(_LoopSegments));
                _LoopSegments = new List<HSegment>();
                _LoopSegments.Add(seg);
                // Stepping back returns to ClaimStatusst, which checks the TRN and opens the next
                // group with it.
                ctx.nState--;
            }
            else {
                _LoopSegments.Add(seg);
                ctx.AdvanceSegment();
                if (ctx.EOF) {
                    // Closes the final claim group, which has no later TRN to trigger it.
                    ClaimStatusLoops.Add(new HLoop(_LoopSegments));
                    ClaimStatus.Add(new NJ277Claim(_LoopSegments));
                }
            }
        }

        public List<HLoop> ClaimStatusLoops = new List<HLoop>();
        public List<NJ277Claim> ClaimStatus { get; set; } = new List<NJ277Claim>();
    }
}
