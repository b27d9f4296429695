/*
 * Parses one claim payment loop that starts at CLP, all within the constructor. A local state
 * machine stores the CLP and the optional claim-level segments, collecting the repeating ones into
 * lists. Its final rule cuts the rest of the loop into SVC loops, each of which becomes an
 * Ha835SvcLine. The rules are rebuilt for each instance and are not kept after construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Calvirix.Hipaa.Data.Hipaa835
{
    /// <summary>
    /// The Healthcare claim payment loop (one claim level payment)
    /// </summary>
    public class Ha835Payment
    {
        /// <summary>
        /// The CLP loop this object was built from; its Segments are what the parser walks.
        /// </summary>
        public HLoop MyLoop { get; set; }


        //no matter what ordering... this is the approach that reflects the ordering in standards doc:
        public HSegment CLP { get; set; }


        public HSegment MIA { get; set; }


        public HSegment MOA { get; set; }

        /// <summary>
        /// Segments that may repeat are kept as lists in the order they appear.
        /// </summary>
        public List<HSegment> CASs { get; set; } = new List<HSegment>();


        public List<HSegment> NM1s { get; set; } = new List<HSegment>();


        public List<HSegment> REFs { get; set; } = new List<HSegment>();


        public List<HSegment> DTMs { get; set; } = new List<HSegment>();


        public List<HSegment> PERs { get; set; } = new List<HSegment>();


        public List<HSegment> AMTs { get; set; } = new List<HSegment>();


        public List<HSegment> QTYs { get; set; } = new List<HSegment>();




        /// <summary>
        /// SVC loops
        /// </summary>
        public List<Ha835SvcLine> LinePayments { get; set; } = new List<Ha835SvcLine>();




        /// <summary>
        /// Called by Ha835PaymentGroup once for each CLP loop.
        /// </summary>
        public Ha835Payment(HLoop Loop)
        {
            MyLoop = Loop;

            List<StateRule> _FSM = null;

            // Rule order: CLP, CAS, NM1, MIA, MOA, REF, DTM, PER, AMT, QTY, then the SVC loop
            // rule. The Max values (15 REF, 4 DTM, 2 PER, 13 AMT, 14 QTY) travel with each rule
            // into ctx.Rule.
            _FSM = new List<StateRule>()
            {
                new StateRule()
                {
                    StateAction = CLPst,
                    SegmentID="CLP",Required=true,Max=1,
                },

                new StateRule()
                {
                    StateAction=CASst,
                    SegmentID="CAS",Required=false,Max=999,
                },

                new StateRule()
                {
                    StateAction=NM1st,
                    SegmentID="NM1",Required=false,Max=999,
                },


                new StateRule()
                {
                    StateAction = MIAst,
                    SegmentID="MIA",Required=false,Max=1,
                },

                new StateRule()
                {
                    StateAction = MOAst,
                    SegmentID="MOA",Required=false,Max=1,
                },

                new StateRule()
                {
                    StateAction = REFst,
                    SegmentID="REF",Required=false,Max=15,
                },

                new StateRule()
                {
                    StateAction = DTMst,
                    SegmentID="DTM",Required=false,Max=4,
                },

                new StateRule()
                {
                    StateAction = PERst,
                    SegmentID="PER",Required=false,Max=2,
                },

                new StateRule()
                {
                    StateAction=AMTst,
                    SegmentID="AMT",Required=false,Max=13,
                },


                new StateRule()
                {
                    StateAction = QTYst,
                    SegmentID="QTY",Required=false,Max=14,
                },


                new StateRule()
                {
                    StateAction = SvcLineLoopSt,
                    SegmentID=null,//it is not a segment
                },
            };




            ParserContext ctx = new ParserContext()
            {
                nState = 0,
                Segments = this.MyLoop.Segments,
            };//this is a segment, which has a next

            // Runs until the segments are used up or the SVC rule has advanced past the end of the
            // list.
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

            // Unlike Ha835 and Ha835PaymentGroup, there is no check that every rule ran, so a
            // claim whose segments end before any SVC loop is accepted with LinePayments left
            // empty.
            if(!ctx.EOF)
            {
                throw new Exception("end with NOT EOF");
            }
        }


        #region state actions

        private void CLPst(ParserContext ctx)
        {
            this.CLP = ctx.Check();
        }


        private void CASst(ParserContext ctx)
        {
            // CAS may repeat, so each occurrence is appended to the list.
            ctx.Check(this.CASs);
        }


        private void NM1st(ParserContext ctx)
        {
            ctx.Check(this.NM1s);
        }

        private void MIAst(ParserContext ctx)
        {
            this.MIA = ctx.Check();
        }

        private void MOAst(ParserContext ctx)
        {
            this.MOA = ctx.Check();
        }


        private void REFst(ParserContext ctx)
        {
            ctx.Check(this.REFs);
        }

        private void DTMst(ParserContext ctx)
        {
            ctx.Check(this.DTMs);
        }

        private void PERst(ParserContext ctx)
        {
            ctx.Check(this.PERs);
        }

        private void AMTst(ParserContext ctx)
        {
            ctx.Check(this.AMTs);
        }


        private void QTYst(ParserContext ctx)
        {
            ctx.Check(this.QTYs);
        }




        /// <summary>
        /// Groups segments into loops that begin with SVC, builds one Ha835SvcLine each, then
        /// advances past the last rule, which ends the parse loop.
        /// </summary>
        private void SvcLineLoopSt(ParserContext ctx)
        {
            var svclines = ctx.CheckLoop("SVC");
            foreach(var svcline in svclines)
            {
                this.LinePayments.Add(new Ha835SvcLine(svcline));
            }
            ctx.AdvanceState();
        }
        #endregion

    }
}
