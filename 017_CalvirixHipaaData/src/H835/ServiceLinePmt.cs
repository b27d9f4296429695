/*
 * Builds one service-line payment from a Loop 2110 node. The SVC segment gives the adjudicated and
 * original procedure codes, the amounts and the units. DTM dates, CAS adjustments, REF references,
 * AMT amounts, QTY quantities and LQ remark codes are then read in turn from segments under the
 * same node. REF lookup depends on the file's HIPAA standard, as in ClaimPmt, and adjustment
 * lookup reuses ClaimPmt.GetAdjustment.
 */
using System;
using System.Collections.Generic;
using Calvirix.Edi.Bin;
using Calvirix.Hipaa.Data.Segment;

namespace Calvirix.Hipaa.Data.H835
{
    public class ServiceLinePmt
    {
        public ProcedureCode AdjudicatedPC { get; set; }
        public Decimal? ChargedAmount { get; set; }
        public Decimal? PaymentAmount { get; set; }

        public String NubcRevenueCode { get; set; }
        public Double? PaidUoS { get; set; }

        public ProcedureCode OriginalPC { get; set; }
        public Double? OriginalUoS { get; set; }

        public DateTime? ServiceStartDate { get; set; }
        public DateTime? ServiceEndDate { get; set; }
        public String LineControlNo { get; set; }

        public Decimal? AllowedAmount { get; set; }

        public List<REF> REFs { get; set; }
        public List<AMT> AMTs { get; set; } // 額外金額
        public List<QTY> QTYs { get; set; }
        public List<PmtAdjustment> Adjustments { get; set; }
        public QuoteCodes RemarkCodes { get; set; }

        public ServiceLinePmt(clsNodeD ndRoot)
        {
            // Without an SVC segment the procedure codes, amounts, revenue code and units all stay
            // null.
            clsNodeD nd = CUtil.LocateSegment(ndRoot, "SVC");
            if (nd != null)
            {
                // Elements 1 and 6 are composite procedure codes, which ProcedureCode parses from
                // the given position.
                this.AdjudicatedPC = new ProcedureCode(nd, 1);
                this.ChargedAmount = CUtil.GetDeAsDecimal(nd, 2);
                this.PaymentAmount = CUtil.GetDeAsDecimal(nd, 3);
                this.NubcRevenueCode = CUtil.GetDE(nd, 4);
                this.PaidUoS = CUtil.GetDeAsDouble(nd, 5);
                this.OriginalPC = new ProcedureCode(nd, 6);
                this.OriginalUoS = CUtil.GetDeAsDouble(nd, 7);
            }
            List<clsNodeD> nds;
            // 取服務日期
            foreach (var nd1 in CUtil.LocateSegments(ndRoot, "DTM"))
            {
                String q = CUtil.GetDE(nd1, 1);
                // A 472 date sets both start and end and ends the scan, so later DTM segments are
                // ignored. A 472 that comes after a 150 or 151 overwrites both values. 150 and 151
                // set only the start or only the end.
                if (q == "472")  // 服務日期
                {
                    this.ServiceStartDate = CUtil.GetDeAsDateTime(nd1, 2);
                    this.ServiceEndDate = this.ServiceStartDate;
                    break;
                }
                else if (q == "150")  // 服務開始日
                {
                    this.ServiceStartDate = CUtil.GetDeAsDateTime(nd1, 2);
                }
                else if (q == "151")  // 服務結束日
                {
                    this.ServiceEndDate = CUtil.GetDeAsDateTime(nd1, 2);
                }
            }

            // 取 CAS Segment
            nds = CUtil.LocateSegments(ndRoot, "CAS");
            this.Adjustments = CAS.ParseAdjustments(nds);

            // REF Segment
            if (ndRoot.EdiFile.HipaaStd == HIPAA_STD.X4010_835)
            {
                this.REFs = new List<REF>();
                nds = CUtil.LocateSegments(ndRoot, "REF");
                foreach (var node in nds)
                {
                    this.REFs.Add(REF.Create(node));
                }
            }
            else
            {
                this.REFs = Segments.Read<REF>(ndRoot, "Reference", "REF", REF.Create);
            }
            // The line control number is the REF with qualifier 6R, looked up after REFs has been
            // filled in either branch.
            this.LineControlNo = REF.GetIdValue(this.REFs, "6R");

            // AMT
            this.AMTs = new List<AMT>();
            this.AllowedAmount = null;
            nds = CUtil.LocateSegments(ndRoot, "AMT");
            foreach (var nd1 in nds)
            {
                AMT amt = AMT.Create(nd1);
                // Service lines take the allowed amount from qualifier B6, whereas the claim level
                // uses AU. If B6 appears more than once, the last value is kept, and all other
                // AMTs are kept in order.
                if (amt.Qualifier == "B6")
                {
                    this.AllowedAmount = amt.Amount;
                }
                else
                    this.AMTs.Add(amt);
            }


            // QTY
            this.QTYs = new List<QTY>();
            nds = CUtil.LocateSegments(ndRoot, "QTY");
            foreach (var nd1 in nds)
            {
                this.QTYs.Add(QTY.Create(nd1));
            }


            // 解析 LQ Remarkcodes
            this.RemarkCodes = new QuoteCodes();
            foreach (var node in CUtil.LocateSegments(ndRoot, "LQ"))
            {
                String qualifier = CUtil.GetDE(node, 1);
                // LQ segments with an empty qualifier are dropped; the qualifier in element 1 is
                // stored with the remark code in element 2.
                if (!String.IsNullOrEmpty(qualifier))
                    this.RemarkCodes.Add(qualifier, CUtil.GetDE(node, 2));
            }

        }

        /// <summary>
        /// Uses the same "GroupCode:ReasonCode" key as the claim level, for example "PR:2". Returns
        /// null when no line adjustment matches.
        /// </summary>
        public Decimal? GetAdjustmentAmount(String key)
        {
            var adj = ClaimPmt.GetAdjustment(this.Adjustments, key);
            return adj?.Amount;
        }

    }
}
