using System;
using System.Collections.Generic;
using System.Linq;

namespace Calvirix.Hipaa.Data.H277STN
{
    //loop2220D
    class NJ277SvcLine
    {
        List<StateRule> _FSM;

        public HLoop SvcLineLoop { get; set; }
        public HSegment SVC { get; set; }
        /// <summary>
        /// optional service line control number
        /// </summary>
        public HSegment REF_LineCtrl { get; set; }
        /// <summary>
        /// optional prescription number
        /// </summary>
        public HSegment REF_Prescription { get; set; }
        public List<HSegment> STCs { get; set; } = new List<HSegment>();
        public HSegment DTP { get; set; }



        #region extracted data

        public ProcedureCode ProcCode { get; set; }
        /// <summary>
        /// SVC02 - charge amount
        /// </summary>
        public decimal ChargedAmount { get; set; }
        /// <summary>
        /// SVC03 - paid amount
        /// </summary>
        public decimal PaidAmount { get; set; }
        public string NUBC { get; set; }
        /// <summary>
        /// SVC07
        /// </summary>
        public decimal UOS { get; set; }
        /// <summary>
        /// REF from service line
        /// </summary>
        public string LineControlNo { get; set; }
        public string PrescriptionNo { get; set; }
        /// <summary>
        /// date of service for the line
        /// </summary>
        public DateTime SvcLineBeginDate { get; set; }

        /// <summary>
        /// date of service for the line
        /// </summary>
        public DateTime? SvcLineEndDate { get; set; }

        public List<H277STC> Status { get; set; } = new List<H277STC>();

        #endregion



        /// <summary>
        /// Rule order is the order segments must appear in: SVC, one or more STC, optional REF with
        /// FJ, another optional REF, then DTP.
        /// </summary>
        private void SetupFSM()
        {
            _FSM = new List<StateRule>()
            {
                new StateRule()
                {
                    StateAction = SVCst,
                    SegmentID="SVC",Required=true,Max=1,
                },

                new StateRule()
                {
                    StateAction = STCst,
                    SegmentID="STC",Required=true,Max=999,
                },

                new StateRule()
                {
                    StateAction = REF1st,
                    SegmentID="REF",Required=false,Max=1,
                    Key="FJ", nDE=1
                },

                new StateRule()
                {
                    StateAction = REF2st,
                    SegmentID="REF",Required=false,Max=1,
                },

                new StateRule()
                {
                    StateAction = DTPst,
                    SegmentID="DTP",Required=true,Max=1,
                },
            };
        }

        /// <summary>
        /// Parses the loop structure right away; business values are only extracted later by
        /// ParseData.
        /// </summary>
        public NJ277SvcLine(List<HSegment> Segments)
        {
            SetupFSM();

            SvcLineLoop = new HLoop(Segments);

            Parse();
        }



        private void Parse()
        {
            ParserContext ctx = new ParserContext()
            {
                nState = 0,
                Segments = this.SvcLineLoop.Segments,
            };//this is a Loop, which has a NextLoop

            while (!ctx.EOF && ctx.nState < _FSM.Count)
            {
                ctx.Rule = _FSM[ctx.nState];
                ctx.Rule.StateAction(ctx);//this one must treats 'loop' also as 'state'
            }
        }


        #region state actions


        private void SVCst(ParserContext ctx)
        {
            SVC = ctx.Check();
        }

        private void STCst(ParserContext ctx)
        {
            ctx.Check(STCs);
        }

        private void REF1st(ParserContext ctx)
        {
            REF_LineCtrl = ctx.Check();
        }

        private void REF2st(ParserContext ctx)
        {
            REF_Prescription = ctx.Check();
        }

        private void DTPst(ParserContext ctx)
        {
            DTP = ctx.Check();
        }

        #endregion

        /// <summary>
        /// Throws when the charge amount or unit count is missing, while a missing paid amount
        /// becomes 0.
        /// </summary>
        public void ParseData()
        {
            ProcCode = new ProcedureCode(SVC, 1);//SVC01


            decimal? tmp = SVC.GetDecimal(2);
            if (!tmp.HasValue)
            {
                throw new Exception("SVC missing Charged amount:" + this.SVC?.ToString());
            }
            ChargedAmount = tmp.Value;//SVC02

            tmp = SVC.GetDecimal(3);
            if (tmp.HasValue)
            {
                PaidAmount = tmp.Value;//SVC03
            }
            else
            {
                // SVC03 is optional here, so a line with no paid amount reads as zero paid instead
                // of failing.
                PaidAmount = 0;
            }

            NUBC = SVC.GetDE(4);//SVC04

            tmp = SVC.GetDecimal(7);
            if (!tmp.HasValue)
            {
                throw new Exception("SVC missing Unit of Service Count:" + this.SVC?.ToString());
            }
            UOS = tmp.Value;//SVC07


            foreach (HSegment STC in STCs)
            {
                Status.Add(new H277STC(STC));
            }

            if (this.REF_LineCtrl != null)
            {
                LineControlNo = REF_LineCtrl.GetDE(2);
            }

            if(this.REF_Prescription!=null)
            {
                PrescriptionNo = REF_Prescription.GetDE(2);
            }



            /*SVC 2220D may have a separate DTP service line date. It is not clear whether
             it should be on a service line level or service line TOP level. The claims system does
             not plan to use it. We're just going to check if it's there and if we can we will extract it.
             DTP qualifier: '472' date of service
             */
            if (DTP != null)//DTP02=D8,DTP03=yyyyMMdd
            {
                if (DTP.GetDE(1) != "472")
                {
                    throw new Exception("DTP for Service Line Date has invalid qualifier: " + DTP.Value);
                }

                DateTime? begin, end;
                H277CAUtil.ParseDT(DTP.GetDE(2), DTP.GetDE(3), out begin, out end);
                if (!begin.HasValue)
                {
                    //this was a required date
                    throw new Exception("Service Line Date is missing or invalid: " + DTP.Value);
                }

                // An RD8 range must yield both ends, for example 20200101-20200105; a single D8
                // date leaves the end null.
                if (DTP.GetDE(2) == "RD8" && !end.HasValue)
                {
                    throw new Exception("Service Line Date is missing or invalid: " + DTP.Value);
                }

                SvcLineBeginDate = begin.Value;
                SvcLineEndDate = end;
            }
        }

    }
}
