/*
 * Builds the payer-level HL object directly from a CHL. It copies the HL's IDs and type and the
 * file's delimiters, and splits each line into an HSegment. Parse checks an HL keyed "20" in
 * element 3 and an NM1 keyed "PR" in element 1, and takes the payer ID qualifier and ID from NM1
 * elements 8 and 9. It then calls Parse on each receiver. Receivers must be assigned first, and
 * parsing then cascades down through providers, patients and claims.
 */
using Calvirix.Edi.Bin;
using System;
using System.Collections.Generic;

namespace Calvirix.Hipaa.Data.NJ277CA {
    class NJ277Source : HipaaHL {
        public HSegment HL { get; set; }
        public HSegment NM1 { get; set; }
        public HSegment TRN { get; set; }
        public HSegment DTPs { get; set; }
        public HEntity SourceInfo { get; set; }

        public string PayerIDQualifier { get; set; }
        public string PayerID { get; set; }

        List<StateRule> _FSM;

        public List<NJ277Receiver> Receivers { get; set; }
        

        private void SetupFSM() {
            _FSM = new List<StateRule>() {
                new StateRule() {StateAction = HLst, SegmentID = "HL", Required=true, Max=1, 
                    Key="20", nDE = 3},
                new StateRule() {StateAction = NM1st, SegmentID = "NM1", Required=true, Max=1, 
                    Key="PR", nDE=1},

            };
        }

        public NJ277Source(CHL hl) {
            MyID = hl.MyID;
            ParentID = hl.ParentID;
            HLType = hl.HlType;
            DeDelimiter = hl.ST.EdiFile.DeDelimiter;
            ComponentDeDelimiter = hl.ST.EdiFile.ComponentDeDelimiter;
            Segments = new List<HSegment>();
            // The file's element and component delimiters are applied to every line, so segments
            // split the same way as the rest of the interchange.
            foreach (string line in hl) {
                Segments.Add(new HSegment(line, DeDelimiter, ComponentDeDelimiter));
            }
        }

        public void Parse() {
            SetupFSM();
            ParserContext ctx = new ParserContext() { nState = 0, Segments = Segments };
            // Two rules only: the loop ends after the NM1 is checked.
            while (!ctx.EOF && ctx.nState < _FSM.Count) {
                ctx.Rule = _FSM[ctx.nState];
                ctx.Rule.StateAction(ctx);
            }

            foreach(NJ277Receiver segment in Receivers) {
                segment.Parse();
            }
        }

        private void HLst(ParserContext ctx) {
            HL = ctx.Check();
        }
        private void NM1st(ParserContext ctx) {
            NM1 = ctx.Check();
            SourceInfo = new HEntity(NM1);
            PayerIDQualifier = NM1.GetDE(8);
            PayerID = NM1.GetDE(9);
        }
    }
}
