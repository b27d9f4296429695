/*
 * Holds one service line group that starts with an SVC segment. The constructor wraps the segments
 * in an HLoop and runs rules in order: SVC, one or more STC, an optional REF keyed "FJ" in element
 * 1, a second optional REF with no key, and a required DTP. ParseData, called by
 * NJ277Claim.ParseData, then fills the procedure code, amounts, revenue code, unit count,
 * statuses, REF values and service date, and throws when a required value is missing.
 */
using System;
using System.Collections.Generic;

namespace Calvirix.Hipaa.Data.NJ277CA {
    class NJ277SvcLine {
        public HLoop SvcLineLoop { get; set; }
        public HSegment SVC { get; set; }
        public List<HSegment> STCs { get; set; } = new List<HSegment>();
        public HSegment REF_LineCtrl { get; set; }
        public HSegment REF_Prescription { get; set; }
        public HSegment DTP { get; set; }

        public ProcedureCode ProcCode { get; set; }
        public decimal ChargedAmount { get; set; }
        public decimal PaidAmount { get; set; }
        public string NUBC { get; set; }
        public decimal UOS { get; set; }
        List<StateRule> _FSM;
        public List<H277STC> Status { get; set; } = new List<H277STC>();

        public string LineControlNo { get; set; }

        public string PrescriptionNo { get; set; }

        public DateTime SvcLineBeginDate { get; set; }
        public DateTime? SvcLineEndDate { get; set; }


        public NJ277SvcLine( List<HSegment> Segments) {
            SetupFSM();
            SvcLineLoop = new HLoop(Segments);
            Parse();
        }

        private void Parse() {
            ParserContext ctx = new ParserContext() { nState = 0, Segments = SvcLineLoop.Segments };
            while (!ctx.EOF && ctx.nState < _FSM.Count) {
                ctx.Rule = _FSM[ctx.nState];
                ctx.Rule.StateAction(ctx);
            }
        }

        private void SetupFSM() {
            _FSM = new List<StateRule>() {
                new StateRule() {StateAction = SVCst, SegmentID = "SVC", Required=true, Max=1 },
                new StateRule() {StateAction = STCst, SegmentID = "STC", Required=true, Max=999},
                new StateRule() {StateAction = REF1st, SegmentID = "REF", Required=false, Max=1, 
                    Key="FJ", nDE = 1},
                new StateRule() {StateAction = REF2st, SegmentID = "REF", Required=false, Max=1},
                new StateRule() {StateAction = DTPst, SegmentID = "DTP", Required=true, Max=1 },  
            };
        }

        private void SVCst(ParserContext ctx) {
            SVC = ctx.Check();
        }
        private void STCst(ParserContext ctx) {
            ctx.Check(STCs);
        }
        private void REF1st(ParserContext ctx) {
            REF_LineCtrl = ctx.Check();
        }
        private void REF2st(ParserContext ctx) {
            REF_Prescription = ctx.Check();
        }
        private void DTPst(ParserContext ctx) {
            DTP = ctx.Check();
        }

        public void ParseData() {
            // The procedure code is read from the SVC at position 1.
            ProcCode = new ProcedureCode(SVC, 1);
            decimal? dd;

            dd = SVC.GetDecimal(2);
            // A missing or non-numeric charged amount in element 2 throws, with the SVC text in
            // the message.
            if (dd == null) { throw new Exception("SVC missing Charged amount:" + SVC?.ToString()); }
            ChargedAmount = (decimal)dd;

            dd = SVC.GetDecimal(3);
            // The paid amount in element 3 is optional. For example, an SVC with no element 3
            // gives PaidAmount 0, while ChargedAmount is still required.
            if (dd != null) { PaidAmount = (decimal)dd; } else { PaidAmount = 0; };

            NUBC = SVC.GetDE(4);

            // The unit of service count in element 7 is required, just like the charged amount.
            dd = SVC.GetDecimal(7);
            if (dd == null) { throw new Exception("SVC missing Unit of Service Count:" + SVC?.ToString()); }
            UOS = (decimal)dd;

            foreach (HSegment seg in STCs) {
                Status.Add(new H277STC(seg));
            }

            // Both numbers are element 2 of their REF and stay null when that REF is absent.
            if (REF_LineCtrl != null) { LineControlNo = REF_LineCtrl.GetDE(2); } 
            if (REF_Prescription != null) { PrescriptionNo = REF_Prescription.GetDE(2); } 

            if(DTP != null) {
                // Only qualifier 472 is accepted for a service line date; any other qualifier
                // throws.
                if (DTP.GetDE(1) != "472") { throw new Exception("DTP for Service Line Date has invalid qualifier: " + DTP.Value); }
                H277CAUtil.ParseDT(DTP.GetDE(2), DTP.GetDE(3), out DateTime? beginDate, out DateTime? endDate);
                if (beginDate == null) { throw new Exception("Service Line Date is missing or invalid: " + DTP.Value); }
                // An RD8 range must have an end date; other formats need only the begin date, so
                // SvcLineEndDate may stay null.
                if (DTP.GetDE(2) == "RD8" && endDate is null) { throw new Exception("Service Line Date is missing or invalid: " + DTP.Value); }
                // The cast cannot fail because a null begin date threw above. If there was no DTP
                // at all, SvcLineBeginDate stays at default(DateTime).
                SvcLineBeginDate = (DateTime)beginDate;
                SvcLineEndDate = endDate;
            }
        }
    }
}
