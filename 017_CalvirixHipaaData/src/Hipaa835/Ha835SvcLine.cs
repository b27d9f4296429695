/*
 * Parses one SVC service line loop of a claim payment in its constructor. A seven-rule state
 * machine stores the SVC segment and collects any DTM, CAS, REF, AMT, QTY and LQ segments into
 * lists, in that order. The Max counts 2, 99, 24, 9, 6 and 99 are attached to those rules. The
 * segments are kept as parsed, with no element values extracted.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Calvirix.Hipaa.Data.Hipaa835
{
    /// <summary>
    /// SVC loops within claim level payment
    /// </summary>
    public class Ha835SvcLine
    {
        /// <summary>
        /// The SVC loop built by Ha835Payment; its Segments are what the state machine walks.
        /// </summary>
        public HLoop MyLoop { get; set; }




        public HSegment SVC { get; set; }

        public List<HSegment> DTMs { get; set; } = new List<HSegment>();

        public List<HSegment> CASs { get; set; } = new List<HSegment>();

        public List<HSegment> REFs { get; set; } = new List<HSegment>();

        public List<HSegment> AMTs { get; set; } = new List<HSegment>();

        public List<HSegment> QTYs { get; set; } = new List<HSegment>();

        public List<HSegment> LQs { get; set; } = new List<HSegment>();




        public Ha835SvcLine(HLoop Loop)
        {
            MyLoop = Loop;
            // Rules live only in this constructor; their order is the order in which the state
            // machine looks for each segment type.
            List<StateRule> _FSM = null;

            _FSM = new List<StateRule>()
             {
                 new StateRule()
                 {
                     StateAction = SVCst,
                     SegmentID="SVC",Required=true,Max=1,
                 },

                 new StateRule()
                 {
                     StateAction = DTMst,
                     SegmentID="DTM",Required=false,Max=2,

                 },

                 new StateRule()
                 {
                     StateAction = CASst,
                     SegmentID="CAS",Required=false,Max=99,
                 },

                  new StateRule()
                  {
                      StateAction = REFst,
                      SegmentID="REF",Required=false,Max=24,
                  },

                   new StateRule()
                   {
                       StateAction = AMTst,
                       SegmentID="AMT",Required=false,Max=9,
                   },

                    new StateRule()
                    {
                        StateAction = QTYst,
                        SegmentID="QTY",Required=false,Max=6,
                    },

                    new StateRule()
                    {
                        StateAction = LQst,
                        SegmentID="LQ",Required=false,Max=99,
                    },

             };

            ParserContext ctx = new ParserContext()
            {
                nState = 0,
                Segments = this.MyLoop.Segments,
            };//this is a segment, which has a next

            // Stops at EOF or after the LQ rule; a line that holds only an SVC ends at EOF after
            // the first rule and is accepted, since there is no check that every rule ran.
            while (!ctx.EOF && ctx.nState < _FSM.Count)
            {
                if (ctx.nState < _FSM.Count)
                {
                    ctx.Rule = _FSM[ctx.nState];
                    ctx.Rule.StateAction(ctx);//this one treats 'loop' as 'state'
                }
                else
                {
                    throw new Exception("Invalid state " + ctx.nState.ToString());
                }
            }

            // If the LQ rule has run and segments still remain, the line holds content the rules
            // do not cover, and construction throws.
            if(!ctx.EOF)
            {
                throw new Exception("end with NOT EOF");
            }

        }


        #region state actions

        private void SVCst(ParserContext ctx)
        {
            this.SVC = ctx.Check();
        }

        private void DTMst(ParserContext ctx)
        {
            ctx.Check(this.DTMs);
        }

        private void CASst(ParserContext ctx)
        {
            // CAS may repeat, so each occurrence is appended rather than replacing a single field.
            ctx.Check(this.CASs);
        }

        private void REFst(ParserContext ctx)
        {
            ctx.Check(this.REFs);
        }

        private void AMTst(ParserContext ctx)
        {
            ctx.Check(this.AMTs);
        }

        private void QTYst(ParserContext ctx)
        {
            ctx.Check(this.QTYs);
        }

        private void LQst(ParserContext ctx)
        {
            ctx.Check(this.LQs);
        }


        #endregion

    }
}
