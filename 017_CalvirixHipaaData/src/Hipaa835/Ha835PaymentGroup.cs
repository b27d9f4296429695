/*
 * Parses one LX payment group loop in its constructor. The LX header and the optional TS3 and TS2
 * summary segments are stored. The remaining segments are then split into CLP loops, each becoming
 * an Ha835Payment. Parsing throws unless the segments end exactly after the last rule has run.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Calvirix.Hipaa.Data.Hipaa835
{
    public class Ha835PaymentGroup
    {

        /// <summary>
        /// The LX loop cut out by Ha835; its Segments are what the state machine walks.
        /// </summary>
        public HLoop MyLoop { get; set; }

        public HSegment LX { get; set; }

        public HSegment TS3 { get; set; }

        public HSegment TS2 { get; set; }



        public List<Ha835Payment> Payments { get; set; } = new List<Ha835Payment>();




        public Ha835PaymentGroup(HLoop Loop)
        {
            this.MyLoop = Loop;


            List<StateRule> _FSM = null;

            _FSM = new List<StateRule>()
            {
                new StateRule()
                {
                    StateAction = LXst,
                    SegmentID="LX",Required=true,Max=1,
                },

                new StateRule()
                {
                    StateAction = TS3st,
                    SegmentID="TS3",Required=false,Max=1,
                },

                new StateRule()
                {
                    StateAction = TS2st,
                    SegmentID="TS2",Required=false,Max=1,
                },

                new StateRule()
                {
                    StateAction = PaymentLoopSt,
                    SegmentID=null//it is not a segment, it is a loop
                },

            };

            ParserContext loopctx = new ParserContext()
            {
                nState = 0,
                Segments = this.MyLoop.Segments,
            };

            // Rules run in turn: LX, TS3, TS2, then the CLP loop rule.
            while (!loopctx.EOF && loopctx.nState < _FSM.Count)
            {
                if (loopctx.nState < _FSM.Count)
                {
                    loopctx.Rule = _FSM[loopctx.nState];
                    loopctx.Rule.StateAction(loopctx);//this one treats 'loop' as 'state'
                }
                else
                {
                    throw new Exception("Invalid state " + loopctx.nState.ToString());
                }
            }

            if(!loopctx.EOF)
            {
                throw new Exception("end with NOT EOF");
            }
            // A group whose segments run out before the CLP loop rule runs fails here, because
            // nState stays below 4.
            if(loopctx.nState!= _FSM.Count)
            {
                throw new Exception("end with more state to go");
            }
        }


        #region state actions

        private void LXst(ParserContext ctx)
        {
            this.LX = ctx.Check();
        }

        private void TS3st(ParserContext ctx)
        {
            this.TS3 = ctx.Check();
        }

        private void TS2st(ParserContext ctx)
        {
            this.TS2 = ctx.Check();
        }

        private void PaymentLoopSt(ParserContext ctx)
        {
            // Each loop begins at a CLP segment; AdvanceState then moves past the final rule and
            // ends the parse loop.
            var Loops = ctx.CheckLoop("CLP");
            foreach(HLoop loop in Loops)
            {
                this.Payments.Add(new Ha835Payment(loop));
            }
            ctx.AdvanceState();
        }


        #endregion


    }
}
