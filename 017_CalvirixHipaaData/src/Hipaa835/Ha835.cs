/*
 * Parses one 835 ST–SE transaction by walking its segment list with a state machine in which each
 * rule is either a single segment or a whole loop. Header segments are stored directly. The payer
 * and payee N1 loops are gathered by scanning ahead to the next boundary segment. The LX section
 * is cut out and split into Ha835PaymentGroup objects, which in turn build Ha835Payment and
 * Ha835SvcLine objects. All parsing happens in the constructor, which throws unless the segments
 * run out exactly when the SE rule has been handled.
 */
using Calvirix.Edi.Bin;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Calvirix.Hipaa.Data.Hipaa835
{
    //one ST-SE
    class Ha835 : HipaaST
    {
        /// <summary>
        /// Rule order is fixed: ST, BPR, TRN, CUR, REF, DTM, payer N1, payee N1, LX, PLB, SE, at
        /// indexes 0 to 10; the loop actions below advance by counting on these positions.
        /// </summary>
        List<StateRule> _FSM;

        public HSegment BPR { get; set; }

        public HSegment TRN { get; set; }

        public HSegment CUR { get; set; }

        /// <summary>
        /// Up to two REF segments, gathered by REFst.
        /// </summary>
        public List<HSegment> REFs { get; set; } = new List<HSegment>();

        public HSegment DTM { get; set; }


        /// <summary>
        /// Hold the N1-started segment runs collected by PayerLoopSt and PayeeLoopSt; each stays
        /// null if the transaction ends before its boundary segment is found.
        /// </summary>
        public HLoop PayerLoop { get; set; }
        public HLoop PayeeLoop { get; set; }
        public List<Ha835PaymentGroup> PmtGroups { get; set; } = new List<Ha835PaymentGroup>();
        public List<HSegment> PLBs { get; set; } = new List<HSegment>();


        public Ha835(List<HSegment> HipaaSegments)
        {
            /*
             * use 'big-loop being a state', as opposed to 
             * use every segment to be a state.
             * Good bc it does not require the HipaaSegments to be strictly in the standardized order,
             * or to have all segments, only the required ones.
            */
            _FSM = new List<StateRule>()
            {
                new StateRule()
                {
                    StateAction = STst,
                    SegmentID="ST",Required=true,Max=1,
                },


                new StateRule()
                {
                    StateAction = BPRst,
                    SegmentID="BPR",Required=true,Max=1,
                },


                new StateRule()
                {
                    StateAction = TRNst,
                    SegmentID="TRN",Required=true,Max=1,
                },

                new StateRule()
                {
                    StateAction= CURst,
                    SegmentID="CUR",Required=false,Max=1
                },

                new StateRule()
                {
                    StateAction = REFst,
                    SegmentID="REF",Required=false,Max=2
                },

                new StateRule()
                {
                    StateAction= DTMst,
                    SegmentID="DTM",Required=false,Max=1
                },

                new StateRule()
                {
                    StateAction= PayerLoopSt,
                    SegmentID="N1",Required=true,Max=1,
                    Key="PR", nDE=1,
                },

                new StateRule()
                {
                    StateAction = PayeeLoopSt,
                    SegmentID="N1",Required=true,Max=1,
                    Key="PE", nDE=1,
                },

                new StateRule()
                {
                    StateAction = PmtGroupLoopSt,
                    SegmentID="LX",Required=true,Max=1,
                    Key="PE", nDE=1,
                },


                new StateRule()
                {
                    StateAction= PLBst,
                    SegmentID="PLB",Required=false,Max=999999,
                },

                new StateRule()
                {
                    StateAction=SEst,
                    SegmentID="SE",Required=true,Max=1,
                },
            };


            ParserContext ctx = new ParserContext()
            {
                nState = 0,
                Segments = HipaaSegments,
            };//this is a segment, which has a next

            // Each pass runs the rule at nState; the loop stops at EOF or after the SE rule, so
            // every action must move the context.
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

            // Segments left over after SE mean the transaction holds more than the rules describe.
            if(!ctx.EOF)
            {
                throw new Exception("end with NOT EOF");
            }

            // Reaching EOF early lands here, for example when a payer loop never meets the payee
            // N1 and nState stays below 11.
            if(ctx.nState!=_FSM.Count)
            {
                throw new Exception("end with more state to go");
            }
        }

        #region state actions

        private void STst(ParserContext ctx)
        {
            ST = ctx.Check();
        }

        private void BPRst(ParserContext ctx)
        {
            BPR = ctx.Check();
        }

        private void TRNst(ParserContext ctx)
        {
            TRN = ctx.Check();
        }

        private void CURst(ParserContext ctx)
        {
            CUR = ctx.Check();
        }

        private void REFst(ParserContext ctx)
        {
            ctx.Check(REFs);
        }

        private void DTMst(ParserContext ctx)
        {
            DTM = ctx.Check();
        }

        private void PayerLoopSt(ParserContext ctx)
        {

            //A simple loop (no looping segments), ID by qualifier 
            List<HSegment> seglist = new List<HSegment>();
            // The opening N1 goes into the loop first; Check moves past it, and RollbackState puts
            // the state index back so this action keeps control until the loop ends.
            seglist.Add(ctx.CurrentSeg);
            ctx.Check();
            ctx.RollbackState();//time traveller

            while (!ctx.EOF)
            {
                // The next N1 begins the payee loop, so the payer loop ends just before it and the
                // state moves on to the payee rule.
                if (ctx.CurrentSeg.ID == "N1")
                {
                    PayerLoop = new HLoop(seglist);
                    ctx.AdvanceState();

                    return;
                }


                seglist.Add(ctx.CurrentSeg);
                ctx.AdvanceSegment();
            }

        }

        private void PayeeLoopSt(ParserContext ctx)
        {
            List<HSegment> seglist = new List<HSegment>();
            seglist.Add(ctx.CurrentSeg);
            ctx.Check();
            ctx.RollbackState();//time traveller


            while (!ctx.EOF)
            {
                // After the payee loop the transaction may go straight to LX, PLB or SE, and the
                // state is moved to match.
                if (ctx.CurrentSeg.ID == "LX" || ctx.CurrentSeg.ID == "PLB" || ctx.CurrentSeg.ID == "SE")
                {
                    PayeeLoop = new HLoop(seglist);

                    // Starting from the payee state (index 7), one AdvanceState reaches the LX
                    // rule (8), two reach PLB (9) and three reach SE (10).
                    switch (ctx.CurrentSeg.ID)
                    {
                        case "LX":
                            ctx.AdvanceState();
                            return;
                        case "PLB":
                            ctx.AdvanceState();
                            ctx.AdvanceState();
                            return;
                        default://SE
                            ctx.AdvanceState();
                            ctx.AdvanceState();
                            ctx.AdvanceState();
                            return;
                    }

                }


                seglist.Add(ctx.CurrentSeg);
                ctx.AdvanceSegment();
            }
        }


        private void PmtGroupLoopSt(ParserContext ctx)
        {
            //this is a loop, with LX loop segments right after.

            ParserContext loopctx = new ParserContext()
            {
                Nth = 0,
                Segments = new List<HSegment>(),
            };

            // Every segment before the first PLB or SE belongs to the payment groups, and the
            // outer context moves past them here.
            while(!ctx.EOF)
            {
                if(ctx.CurrentSeg.ID=="PLB" || ctx.CurrentSeg.ID=="SE")
                {
                    break;
                }

                loopctx.Segments.Add(ctx.CurrentSeg);
                ctx.AdvanceSegment();
            }

            // Reaching the end without a PLB or SE means the transaction has no trailer.
            if(ctx.EOF)
            {
                throw new Exception("Unexpected EOF. No SE segment found.");
            }

            // Splits the collected run into loops that each start at an LX segment.
            List<HLoop> PmtGroupLoops = loopctx.CheckLoop("LX");
            foreach (HLoop loop in PmtGroupLoops)
            {
                PmtGroups.Add( new Ha835PaymentGroup(loop));
            }

            // Moves from the LX rule to the PLB rule; if the boundary was SE, a second step skips
            // the optional PLB rule.
            ctx.AdvanceState(); //at PLB

            if(ctx.CurrentSeg.ID=="SE")
            {
                ctx.AdvanceState();
            }
        }


        private void PLBst(ParserContext ctx)
        {
            // PLB may repeat, so every occurrence is added to PLBs.
            ctx.Check(PLBs);
        }

        private void SEst(ParserContext ctx)
        {
            SE = ctx.Check();
        }

        #endregion
    }
}
