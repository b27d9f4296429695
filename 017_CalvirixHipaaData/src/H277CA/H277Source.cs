/*
 * Wraps one HL level of a 277CA transaction as its source (payer) level and reads its leading
 * segments. The constructor copies the CHL's segments into HSegments using the owning file's
 * delimiters. Parse builds a two-rule table (HL, then NM1) and steps a ParserContext through it,
 * each state action storing the segment returned by ctx.Check(). Parse then calls Parse on every
 * receiver, so Receivers must be non-null before Parse runs.
 */
using Calvirix.Edi.Bin;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Calvirix.Hipaa.Data.H277CA
{
    class H277Source : HipaaHL
    {
        /// <summary>
        /// Ordered rule table; ctx.nState indexes it, so list position is the expected segment
        /// order. SetupFSM fills it at the start of each Parse.
        /// </summary>
        List<StateRule> _FSM;

        #region HL Data
        public HSegment HL { get; set; }// SR01
        #endregion

        #region Information Source - Insurer
        public HSegment NM1 { get; set; }                 //INFORMATION SOURCE NAME (REQ/1)
        //Information Source Name
        public HEntity SourceInfo { get; set; }         // Additional Source Info (REQ/1)
        //Payer Identification
        public string PayerIDQualifier { get; set; } //PI Qualifier
        public string PayerID { get; set; }          //Insurer Code
        public HSegment TRN { get; set; }                 //PAYER CLAIM CONTROL NUMBER
        #endregion

        public HSegment DTPs { get; set; } // SYSTEM MAINTENANCE DATE

        public List<H277Receiver> Receivers { get; set; }

        private void SetupFSM()
        {
            _FSM = new List<StateRule>()
            {
                new StateRule() {StateAction = HLst, SegmentID = "HL", Required = true, Max = 1, Key="20", nDE=3},
                new StateRule() {StateAction = NM1st, SegmentID = "NM1", Required = true, Max = 1, Key="PR", nDE=1}
           };
        }

        /// <summary>
        /// Transaction complete Value Constructor
        /// </summary>
        public H277Source(CHL hl)
        {
            this.MyID = hl.MyID;
            this.ParentID = hl.ParentID;
            this.HLType = hl.HlType;
            // Delimiters come from the EDI file reached through hl.ST, so hl.ST and its EdiFile
            // must be set before construction.
            this.DeDelimiter = hl.ST.EdiFile.DeDelimiter;
            this.ComponentDeDelimiter = hl.ST.EdiFile.ComponentDeDelimiter;
            this.Segments = new List<HSegment>();
            foreach (var each in hl)
            {
                this.Segments.Add(new HSegment(each, DeDelimiter, ComponentDeDelimiter));
            }
        }
        public void Parse()
        {
            SetupFSM();
            ParserContext ctx = new ParserContext() { nState = 0, Segments = this.Segments };

            // The loop ends only when ctx reports EOF or nState moves past the last rule, so each
            // state action must move one of them through ctx.
            while (!ctx.EOF && ctx.nState < _FSM.Count)
            {
                ctx.Rule = this._FSM[ctx.nState];
                ctx.Rule.StateAction(ctx);
            }
            // Receiver parsing starts only after this level's HL and NM1 have been read.
            foreach (var each in Receivers) { each.Parse();}
        }

        //HL Level
        void HLst(ParserContext ctx)
        {
            this.HL = ctx.Check();
        }
        //Information Source - Insurer
        //NM1, N2*1, N3, N4
        void NM1st(ParserContext ctx)
        {
            this.NM1 = ctx.Check();
            this.SourceInfo = new HEntity(this.NM1);
            // Payer ID qualifier and payer ID are taken from NM1 elements 8 and 9 of the segment
            // just stored.
            PayerIDQualifier = NM1.GetDE(8);
            PayerID = NM1.GetDE(9);
        }
    }
}
