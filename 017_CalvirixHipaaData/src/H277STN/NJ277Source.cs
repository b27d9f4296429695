/*
 * Wraps one payer HL of a 277 status transaction. The constructor copies the HL's IDs and type,
 * and it splits each raw segment string using the file's delimiters. Parse then runs a two-rule
 * state machine (the HL, then the NM1 carrying PR) and afterwards parses each receiver loop.
 * Receivers is assigned from outside, so it has to be set before Parse runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Calvirix.Hipaa.Data.H277STN
{
    //loop 2100A
    class NJ277Source : HipaaHL
    {
        /// <summary>
        /// Rebuilt by SetupFSM on every Parse call; ctx.nState indexes into it.
        /// </summary>
        List<StateRule> _FSM;

        public HSegment HL { get; set; }
        public HSegment NM1 { get; set; }
        public HSegment TRN { get; set; }
        public HSegment DTPs { get; set; }


        #region extracted data

        /// <summary>
        /// Built from NM1 in NM1st, so it stays null until Parse has run.
        /// </summary>
        public HEntity SourceInfo { get; set; }

        /// <summary>
        /// Generally PI
        /// </summary>
        public string PayerIDQualifier { get; set; }

        public string PayerID { get; set; }

        #endregion


        #region child loops

        public List<NJ277Receiver> Receivers { get; set; }

        #endregion



        private void SetupFSM()
        {
            _FSM = new List<StateRule>()
            {
                new StateRule()
                {
                    // Key "20" at element 3 is the HL type code that the 277 transaction parser
                    // uses to pick payer HLs.
                    StateAction = HLst,
                    SegmentID="HL",Required=true,Max=1,
                    Key="20", nDE=3,
                },

                new StateRule()
                {
                    StateAction = NM1st,
                    SegmentID="NM1",Required=true,Max=1,
                    Key="PR", nDE=1,
                },
            };
        }


        public NJ277Source(Calvirix.Edi.Bin.CHL hl)
        {
            MyID = hl.MyID;
            ParentID = hl.ParentID;
            HLType = hl.HlType;
            DeDelimiter = hl.ST.EdiFile.DeDelimiter;
            ComponentDeDelimiter = hl.ST.EdiFile.ComponentDeDelimiter;

            Segments = new List<HSegment>();

            foreach (string seg in hl)
            {
                Segments.Add(new HSegment(seg, DeDelimiter, ComponentDeDelimiter));
            }
        }


        public void Parse()
        {
            SetupFSM();

            ParserContext ctx = new ParserContext()
            {
                nState = 0,
                Segments = this.Segments,
            };//this is a segment, which has a next

            // Ends at EOF or once both rules have run; each state action must move the context
            // forward, or the same rule would run again.
            while (!ctx.EOF && ctx.nState < _FSM.Count)
            {
                ctx.Rule = _FSM[ctx.nState];
                ctx.Rule.StateAction(ctx);//this one treats 'loop' as 'state'
            }

            foreach (var rcvr in Receivers)
            {
                rcvr.Parse();
            }

        }

        #region state actions


        private void HLst(ParserContext ctx)
        {
            HL = ctx.Check();
        }

        private void NM1st(ParserContext ctx)
        {
            NM1 = ctx.Check();
            SourceInfo = new HEntity(NM1);
            PayerIDQualifier = NM1.GetDE(8);//NM108
            PayerID = NM1.GetDE(9);//NM109
        }


        #endregion

    }
}
