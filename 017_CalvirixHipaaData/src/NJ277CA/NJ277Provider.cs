/*
 * Parses a provider HL from the inherited Segments list. It checks an HL keyed "19" in element 3
 * and an NM1 keyed "85" in element 1, then takes the ID qualifier and NPI from NM1 elements 8 and
 * 9. Parse then parses each patient in Patients, which has no initializer here and must be
 * assigned before Parse is called.
 */
using Calvirix.Edi.Bin;
using System.Collections.Generic;

namespace Calvirix.Hipaa.Data.NJ277CA {
    class NJ277Provider : HipaaHL {
        public HSegment HL { get; set; }
        public HSegment NM1 { get; set; }
        public HEntity ProviderInfo { get; set; }
        public string ProviderIDQualifier { get; set; }
        public string NPI { get; set; }

        public List<NJ277Patient> Patients { get; set; }

        List<StateRule> _FSM;

        public List<HSegment> STCs { get; set; } = new List<HSegment>();
        public List<H277STC> Status { get; set; } = new List<H277STC>();

        private void SetupFSM() {
            _FSM = new List<StateRule>() {
                new StateRule() {StateAction = HLst, SegmentID = "HL", Required=true, Max=1, 
                    Key="19", nDE = 3},
                new StateRule() {StateAction = NM1st, SegmentID = "NM1", Required=true, Max=1, 
                    Key="85", nDE=1},

            };
        }

        public void Parse() {
            SetupFSM();
            ParserContext ctx = new ParserContext() { nState = 0, Segments = Segments };
            // With only two rules, the loop ends once the NM1 rule is past, and later segments are
            // not read by this class.
            while (!ctx.EOF && ctx.nState < _FSM.Count) {
                ctx.Rule = _FSM[ctx.nState];
                ctx.Rule.StateAction(ctx);
            }

            foreach(NJ277Patient segment in Patients) {
                segment.Parse();
            }
        }

        private void HLst(ParserContext ctx) {
            HL = ctx.Check();
        }
        private void NM1st(ParserContext ctx) {
            NM1 = ctx.Check();
            ProviderInfo = new HEntity(NM1);
            ProviderIDQualifier = NM1.GetDE(8);
            NPI = NM1.GetDE(9);
        }
    }
}
