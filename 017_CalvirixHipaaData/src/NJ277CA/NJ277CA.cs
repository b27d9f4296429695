using Calvirix.Edi.Bin;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Calvirix.Hipaa.Data.NJ277CA
{
    //one ST-SE
    class NJ277CA
    {
        List<StateRule> _FSM;


        public CST ST_SE { get; set; }

        public HSegment ST { get; set; }

        public HSegment BHT { get; set; }


        public List<NJ277Source> H277Sources { get; set; }





        private void SetupFSM()
        {
            _FSM = new List<StateRule>()
            {
                new StateRule()
                {
                    StateAction = STstx,
                    SegmentID="ST",Required=true,Max=1,
                },

                new StateRule()
                {
                    StateAction=BHTstx,
                    SegmentID="BHT",Required=true,Max=1,
                },

                new StateRule()
                {
                    StateAction=Detailstx,
                    SegmentID=null,//because it is not a segment, it is a structure
                },
            };
        }


        /// <summary>
        /// Parses only ST, BHT and the HL tree; business data inside the HL loops waits for Parse.
        /// </summary>
        public NJ277CA(CST st)
        {
            ST_SE = st;
            SetupFSM();


            ParserContext ctx = SetupCtx();


            //parse the ST-BHT, up to the HL loop that follows,
            //the actions are in State because BHT is a real segment
            while (ctx.nState < this._FSM.Count)
            {
                if (ctx.nState < _FSM.Count)
                {
                    ctx.Rule = _FSM[ctx.nState];
                    ctx.Rule.StateAction(ctx);
                }
                else
                {
                    throw new Exception("Invalid state " + ctx.nState.ToString());
                }
            }
        }


        public void Parse()
        {
            foreach (NJ277Source src in H277Sources)
            {
                src.Parse();
            }

        }


        #region utils


        /// <summary>
        /// Get all the child loops (wraped in a type T) of myID, from the pool of all HLs, where T is a HipaaHL based loop,
        /// e.g. NJ277Source, NJ277Receiver, NJ277Provider NJ277Patient
        /// </summary>
        /// <typeparam name="T">HipaaHL based loop class, e.g. NJ277Source, NJ277Receiver, NJ277Provider NJ277Patient</typeparam>
        private List<T> GetChildren<T>(string myID, IEnumerable<Calvirix.Edi.Bin.CHL> HLs) where T:HipaaHL,new()
        {
            List<T> Ls = new List<T>();

            foreach (Calvirix.Edi.Bin.CHL HL in HLs)
            {
                if (HL.ParentID == myID)
                {
                    T L = new T
                    {
                        MyID = HL.MyID,
                        ParentID = HL.ParentID,
                        HLType = HL.HlType,
                        DeDelimiter = HL.ST.EdiFile.DeDelimiter,
                        ComponentDeDelimiter = HL.ST.EdiFile.ComponentDeDelimiter,

                        Segments = new List<HSegment>(),
                    };
                    foreach (string seg in HL)
                    {
                        L.Segments.Add(new HSegment(seg, L.DeDelimiter, L.ComponentDeDelimiter));
                    }

                    Ls.Add(L);
                }
            }


            return Ls;

        }

        #endregion


        #region state actions


        private void STstx(ParserContext ctx)
        {
            ST = ctx.Check();
        }

        private void BHTstx(ParserContext ctx)
        {

            BHT = ctx.Check();
        }

        /// <summary>
        /// The HLs are linked by ID and parent ID because their order in the file cannot be relied
        /// on; 20 HLs become top loops and lower levels are found by parent ID.
        /// </summary>
        private void Detailstx(ParserContext ctx)
        {
            /*
                The 277 is all tied to HL ID/PID, no order (or cannot be relied upon the order). 
                1. go thru the HLs, get all
                2. get the '20' HL, these will become the top level loop, and the segments are the raw loop bodys
                3. get the lower level loops in a nested tree
            */

            List<Calvirix.Edi.Bin.CHL> allHLs = new List<Calvirix.Edi.Bin.CHL>();
            List<Calvirix.Edi.Bin.CHL> payers = new List<Calvirix.Edi.Bin.CHL>();

            foreach (Calvirix.Edi.Bin.CHL hl in this.ST_SE.HLXs.Values)
            {
                allHLs.Add(hl);//all HLs

                switch (hl.HlType)
                {
                    case "20":
                        payers.Add(hl);
                        break;
                    case "21"://we will find them on demand
                    case "19":
                    case "PT":
                        break;
                    // Only HL types 20, 21, 19 and PT are accepted; any other type fails the whole
                    // transaction.
                    default:
                        throw new Exception("Unknown HL type:" + hl.HlType);
                }
            }


            //per payer (top loop)
            this.H277Sources = new List<NJ277Source>();
            foreach (Calvirix.Edi.Bin.CHL payer in payers)
            {
                NJ277Source source = new NJ277Source(payer);

                //receiver loops
                source.Receivers = this.GetChildren<NJ277Receiver>(payer.MyID, allHLs);

                //provider loops
                foreach (var rvc in source.Receivers)
                {
                    rvc.Providers= this.GetChildren<NJ277Provider>(rvc.MyID, allHLs);

                    //patient
                    foreach (var prv in rvc.Providers)
                    {
                        prv.Patients = this.GetChildren<NJ277Patient>(prv.MyID, allHLs);
                    }
                }

                this.H277Sources.Add(source);


            }

            // Moves past the last state so the constructor loop ends.
            ctx.AdvanceState();
        }


        #endregion




        /// <summary>
        /// Reads at most the first three segments and stops at the first HL, which is enough for ST
        /// and BHT.
        /// </summary>
        private ParserContext SetupCtx()
        {
            /**
             * ST-BHT parser setup:
             * only parse until ST-BHT
             * treat the first three Segment as a segment List, and make a parser context
             */
            var lhs = new List<HSegment>();
            var strs = this.ST_SE.GetSegments();
            // Assumes at least three segments; fewer would make strs[i] throw.
            for (int i = 0; i < 3; i++)
            {
                var s = new HSegment(strs[i], ST_SE.EdiFile.DeDelimiter, ST_SE.EdiFile.ComponentDeDelimiter);
                lhs.Add(s);
                if (s.ID == "HL")
                {
                    break;
                }
            }

            return new ParserContext()
            {
                Segments = lhs,
                Nth = 0,
            };

        }

    }
}
