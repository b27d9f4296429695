/*
 * Parses an information receiver HL from the inherited Segments list and then parses each provider
 * in Providers, which must be assigned before Parse. The rules expect an HL keyed "21" in element
 * 3, an NM1 keyed "41" in element 1, one TRN, one to 999 STCs, and up to two QTY and up to two AMT
 * segments, both optional. Repeated segments are collected into their lists, and single ones are
 * kept in their properties.
 */
using Calvirix.Edi.Bin;
using System.Collections.Generic;

namespace Calvirix.Hipaa.Data.NJ277CA {
    class NJ277Receiver : HipaaHL {
        public HSegment HL { get; set; }
        public HSegment NM1 { get; set; }
        public HSegment TRN { get; set; }
        public HEntity ReceiverInfo { get; set; }

        public List<NJ277Provider> Providers { get; set; }

        List<StateRule> _FSM;

        public List<HSegment> STCs { get; set; } = new List<HSegment>();
        public List<HSegment> QTYs { get; set; } = new List<HSegment>();
        public List<HSegment> AMTs { get; set; } = new List<HSegment>();

        public List<H277STC> Status { get; set; } = new List<H277STC>();

        /// <summary>
        /// The rule list is built once in the constructor, unlike the sibling classes that build it
        /// at the start of Parse. Each rule's Required, Max, Key and nDE reach ParserContext.Check
        /// through ctx.Rule.
        /// </summary>
        public NJ277Receiver() {
            _FSM = new List<StateRule>() {
                new StateRule() {StateAction = HLst, SegmentID = "HL", Required=true, Max=1, 
                    Key="21", nDE = 3},
                new StateRule() {StateAction = NM1st, SegmentID = "NM1", Required=true, Max=1, 
                    Key="41", nDE=1},

                new StateRule() {StateAction = TRNst, SegmentID = "TRN", Required=true, Max=1,
                    Key=null },

                new StateRule() {StateAction = STCst, SegmentID="STC", Required=true, Max=999,
                    Key=null},
                new StateRule() {StateAction = QTYst, SegmentID="QTY", Required=false, Max=2,
                    Key=null},
                new StateRule() {StateAction = AMTst, SegmentID="AMT", Required=false, Max=2,
                    Key=null}

            };
        }

        public void Parse() {
            // Parsing starts at the first rule and the first segment for every call.
            ParserContext ctx = new ParserContext() { Segments = Segments, Nth = 0, nState = 0 };
            while (!ctx.EOF && ctx.nState < _FSM.Count) {
                ctx.Rule = _FSM[ctx.nState];
                ctx.Rule.StateAction(ctx);
            }

            foreach (NJ277Provider segment in Providers) {
                segment.Parse();
            }
        }
        private void HLst(ParserContext ctx) {
            HL = ctx.Check();
        }
        private void NM1st(ParserContext ctx) {
            NM1 = ctx.Check();
            ReceiverInfo = new HEntity(NM1);
        }
        private void TRNst(ParserContext ctx) {
            TRN = ctx.Check();
        }
        private void STCst(ParserContext ctx) {
            // The overload that takes a list collects every matching STC into that list instead of
            // returning one segment.
            ctx.Check(STCs);
        }
        private void QTYst(ParserContext ctx) {
            ctx.Check(QTYs);
        }
        private void AMTst(ParserContext ctx) {
            ctx.Check(AMTs);
        }
    }
}
