/*
 * Represents one LX-numbered group of claims in an 835 file. The constructor reads the LX line
 * number and the optional TS3 and TS2 provider summary segments, then builds one ClaimPmt for each
 * "Loop 2100" child node. TS3Present and TS2Present let callers tell a missing summary segment
 * apart from one whose fields came back null. Because ClaimPmt throws when a claim loop has no CLP
 * segment, such a claim stops construction of the whole group.
 */
using System;
using System.Collections.Generic;
using Calvirix.Edi.Bin;

namespace Calvirix.Hipaa.Data.H835
{
    public class ClaimPmtGroup
    {
        /// <summary>
        /// Null when the group has no LX segment.
        /// </summary>
        public Int32? LineNumber { get; set; }

        public Boolean TS3Present { get; set; }

        public String ProviderID { get; set; }
        public String FacilityTypeCode { get; set; }
        public String FiscalPeriod { get; set; }
        public Decimal? TotalClaimCount { get; set; }
        public Decimal? TotalClaimCharge { get; set; }
        public Decimal? TotalMSPPayerAmount { get; set; }
        public Decimal? TotalNonLabChargeAmount { get; set; }
        public Decimal? TotalHCPCSReportedChargeAmount { get; set; }
        public Decimal? TotalHCPCSPayableAmount { get; set; }
        public Decimal? TotalProfessionalComponentAmount { get; set; }
        public Decimal? TotalMSPPatientLiabilityNetAmount { get; set; }
        public Decimal? TotalPatientReimbursementAmount { get; set; }
        /// <summary>
        /// Kept as the raw element text, unlike the other TS3 totals, which are read as decimals.
        /// </summary>
        public String TotalPIPClaimCount { get; set; }
        public Decimal? TotalPIPAdjustmentAmount { get; set; }


        public Boolean TS2Present { get; set; }
        /// <summary>
        /// TS201 to TS219 hold TS2 elements 1 through 19 in order, each read as a nullable decimal.
        /// </summary>
        public Decimal? TS201 { get; set; }
        public Decimal? TS202 { get; set; }
        public Decimal? TS203 { get; set; }
        public Decimal? TS204 { get; set; }
        public Decimal? TS205 { get; set; }
        public Decimal? TS206 { get; set; }
        public Decimal? TS207 { get; set; }
        public Decimal? TS208 { get; set; }
        public Decimal? TS209 { get; set; }
        public Decimal? TS210 { get; set; }
        public Decimal? TS211 { get; set; }
        public Decimal? TS212 { get; set; }
        public Decimal? TS213 { get; set; }
        public Decimal? TS214 { get; set; }
        public Decimal? TS215 { get; set; }
        public Decimal? TS216 { get; set; }
        public Decimal? TS217 { get; set; }
        public Decimal? TS218 { get; set; }
        public Decimal? TS219 { get; set; }

        public List<ClaimPmt> ClaimPmts { get; set; }

        public ClaimPmtGroup(clsNodeD ndRoot)
        {
            this.ClaimPmts = new List<ClaimPmt>();
            clsNodeD node = CUtil.LocateSegment(ndRoot, "LX");
            if (node != null)
                this.LineNumber = CUtil.GetDeAsInt(node, 1);

            this.TS3Present = false;
            // Only TS3 elements 1–5, 13, 15, 17, 18 and 20–24 are kept; the elements between them
            // are not read.
            node = CUtil.LocateSegment(ndRoot, "TS3");
            if (node != null)
            {
                this.TS3Present = true;
                this.ProviderID = CUtil.GetDE(node, 1);
                this.FacilityTypeCode = CUtil.GetDE(node, 2);
                this.FiscalPeriod = CUtil.GetDE(node, 3);
                this.TotalClaimCount = CUtil.GetDeAsDecimal(node, 4);
                this.TotalClaimCharge = CUtil.GetDeAsDecimal(node, 5);
                this.TotalMSPPayerAmount = CUtil.GetDeAsDecimal(node, 13);
                this.TotalNonLabChargeAmount = CUtil.GetDeAsDecimal(node, 15);
                this.TotalHCPCSReportedChargeAmount = CUtil.GetDeAsDecimal(node, 17);
                this.TotalHCPCSPayableAmount = CUtil.GetDeAsDecimal(node, 18);
                this.TotalProfessionalComponentAmount = CUtil.GetDeAsDecimal(node, 20);
                this.TotalMSPPatientLiabilityNetAmount = CUtil.GetDeAsDecimal(node, 21);
                this.TotalPatientReimbursementAmount = CUtil.GetDeAsDecimal(node, 22);
                this.TotalPIPClaimCount = CUtil.GetDE(node, 23);
                this.TotalPIPAdjustmentAmount = CUtil.GetDeAsDecimal(node, 24);
            }

            // 解析 TS2
            this.TS2Present = false;
            node = CUtil.LocateSegment(ndRoot, "TS2");
            if (node != null)
            {
                this.TS2Present = true;
                this.TS201 = CUtil.GetDeAsDecimal(node, 1);
                this.TS202 = CUtil.GetDeAsDecimal(node, 2);
                this.TS203 = CUtil.GetDeAsDecimal(node, 3);
                this.TS204 = CUtil.GetDeAsDecimal(node, 4);
                this.TS205 = CUtil.GetDeAsDecimal(node, 5);
                this.TS206 = CUtil.GetDeAsDecimal(node, 6);
                this.TS207 = CUtil.GetDeAsDecimal(node, 7);
                this.TS208 = CUtil.GetDeAsDecimal(node, 8);
                this.TS209 = CUtil.GetDeAsDecimal(node, 9);
                this.TS210 = CUtil.GetDeAsDecimal(node, 10);
                this.TS211 = CUtil.GetDeAsDecimal(node, 11);
                this.TS212 = CUtil.GetDeAsDecimal(node, 12);
                this.TS213 = CUtil.GetDeAsDecimal(node, 13);
                this.TS214 = CUtil.GetDeAsDecimal(node, 14);
                this.TS215 = CUtil.GetDeAsDecimal(node, 15);
                this.TS216 = CUtil.GetDeAsDecimal(node, 16);
                this.TS217 = CUtil.GetDeAsDecimal(node, 17);
                this.TS218 = CUtil.GetDeAsDecimal(node, 18);
                this.TS219 = CUtil.GetDeAsDecimal(node, 19);
            }


            // Claims are appended in the order FindNodes returns the loops, each parsed by its own
            // ClaimPmt constructor.
            foreach (var nd in CUtil.FindNodes(ndRoot, "Loop 2100"))
            {
                this.ClaimPmts.Add(new ClaimPmt(nd));
            }

        }
    }
}
