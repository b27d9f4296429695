/*
 * Holds one service-line loop of a 277CA and reads it in two steps. The constructor wraps the
 * segments in an HLoop and at once runs a five-rule table (SVC, up to 999 STC, REF keyed FJ, an
 * optional REF, DTP), storing each matched segment. ParseData is a separate later step that turns
 * the stored segments into typed amounts, codes and dates. It throws when SVC lacks a charged
 * amount or unit count, or when DTP has the wrong qualifier or an unreadable date.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Calvirix.Hipaa.Data.H277CA
{
    class H277SvcLine
    {
        List<StateRule> _FSM;

        public HLoop SvcLineLoop { get; set; }
        public HSegment SVC { get; set; }

        /// <summary>
        /// Created up front so STCst can hand the list to ctx.Check, which appends each repeated
        /// STC segment.
        /// </summary>
        public List<HSegment> STCs { get; set; } = new List<HSegment>();
        public HSegment REF_LineCtrl { get; set; }
        public HSegment REF_Prescription { get; set; }
        public HSegment DTP { get; set; }

        /// <summary>
        /// ParseData appends one H277STC per stored STC without clearing, so a second call repeats
        /// every entry.
        /// </summary>
        public List<H277STC> Status { get; set; } = new List<H277STC>();

        public ProcedureCode ProcCode { get; set; }
        public decimal ChargedAmount { get; set; }
        public decimal PaidAmount { get; set; }
        public string NUBC { get; set; }
        public decimal UOS { get; set; }
        public string LineControlNo { get; set; }
        public string PrescriptionNo { get; set; }
        public DateTime SvcLineBeginDate { get; set; }
        public DateTime? SvcLineEndDate { get; set; }

        private void SetupFSM()
        {
            // Two REF rules in a row: the first is required and keyed FJ, the second is optional;
            // order here is the order segments must appear.
            _FSM = new List<StateRule>()
            {
                new StateRule() {StateAction = SVCst, SegmentID = "SVC", Required = true, Max = 1},
                new StateRule() {StateAction = STCst, SegmentID = "STC", Required = true, Max = 999},
                new StateRule() {StateAction = REF1st, SegmentID = "REF", Required = true, Max = 1, Key = "FJ", nDE=1},
                new StateRule() {StateAction = REF2st, SegmentID = "REF", Required = false, Max = 1},
                new StateRule() {StateAction = DTPst, SegmentID = "DTP", Required = true, Max = 1}
            };
        }

        public H277SvcLine(List<HSegment> Segments)
        {
            // SetupFSM must run before Parse, which indexes _FSM.
            SetupFSM();
            this.SvcLineLoop = new HLoop(Segments);
            this.Parse();
        }
        private void Parse()
        {
            ParserContext ctx = new ParserContext() { nState = 0, Segments = SvcLineLoop.Segments };
            while (!ctx.EOF && ctx.nState < _FSM.Count)
            {
                ctx.Rule = this._FSM[ctx.nState];
                ctx.Rule.StateAction(ctx);
            }
        }

        void SVCst(ParserContext ctx)
        {
            this.SVC = ctx.Check();
        }
        void STCst(ParserContext ctx)
        {
            // Unlike the other states, STC passes its list so several segments can be collected
            // under one rule.
            ctx.Check(STCs);
        }
        void REF1st(ParserContext ctx)
        {
            this.REF_LineCtrl = ctx.Check();
        }
        void REF2st(ParserContext ctx)
        {
            this.REF_Prescription = ctx.Check();
        }
        void DTPst(ParserContext ctx)
        {
            this.DTP = ctx.Check();
        }

        public void ParseData()
        {
            //Charge
            ProcCode = new ProcedureCode(SVC, 1);

            // Charged Amount
            decimal? dec1 = SVC.GetDecimal(2);
            // SVC element 2 is required; a missing or non-numeric value stops the whole line.
            if (dec1 == null) { throw new Exception("SVC missing Charged amount:" + SVC); }
            ChargedAmount = dec1.Value;

            // SVC element 3 is optional and defaults to zero.
            dec1 = SVC.GetDecimal(3);
            if (dec1 != null) { PaidAmount = dec1.Value; }
            else { PaidAmount = decimal.Zero; }

            NUBC = SVC.GetDE(4);

            // SVC element 7 is required like the charged amount.
            dec1 = SVC.GetDecimal(7);
            if (dec1 == null) { throw new Exception("SVC missing Unit of Service Count:" + SVC); }
            UOS = dec1.Value;

            foreach (var each in STCs) { this.Status.Add(new H277STC(each)); }

            // Both REF values come from element 2; either stays null when its segment was absent.
            if (REF_LineCtrl != null) { LineControlNo = REF_LineCtrl.GetDE(2); }
            if (REF_Prescription != null) { this.PrescriptionNo = REF_Prescription.GetDE(2); }
            if (DTP != null)
            {
                // Only qualifier 472 is accepted; any other qualifier throws instead of being
                // ignored.
                if (DTP.GetDE(1) != "472")
                {
                    throw new Exception("DTP for Service Line Date has invalid qualifier: " + DTP.Value);
                }
                DateTime? dt, dt2;
                // Element 2 is the date format qualifier and element 3 the date text; ParseDT
                // returns a begin date and, for a range, an end date.
                H277CAUtil.ParseDT(DTP.GetDE(2), DTP.GetDE(3), out dt, out dt2);

                if (dt == null)
                {
                    throw new Exception("Service Line Date is missing or invalid: " + DTP.Value);
                }

                // With format RD8 a range is expected, so a missing end date throws; for other
                // formats dt2 may be null and is kept as is.
                if (DTP.GetDE(2) == "RD8" && dt2 == null)
                {
                    throw new Exception("Service Line Date is missing or invalid: " + DTP.Value);
                }
                // When DTP is absent the begin date keeps DateTime's default value and the end
                // date stays null.
                this.SvcLineBeginDate = dt.Value;
                this.SvcLineEndDate = dt2;
            }
        }
    }
}
