/*
 * Builds a one-table spreadsheet of 835 claim payments in which each claim's own cells are
 * combined with one block of cells per service line. ClaimPayment computes a Max835Count across
 * all input once and walks every claim of every claim group. For each claim, createClaimPayment
 * builds the claim cells and ServiceLinePmt builds the line cells, and AppendChildRows combines
 * them. Adjustment amounts are spread into one column per distinct code, so createColumns and the
 * row builders must add cells in the same order and number, both driven by the same Max835Count.
 */
using Calvirix.Edi.Bin;
using Calvirix.Hipaa.App.Def;
using Calvirix.Hipaa.Data;
using Calvirix.Hipaa.Data.H835;
using System;
using System.Collections.Generic;

namespace Calvirix.Hipaa.App.Hipaa835.Customers
{
    class DranoNix835 : C835DetailBase
    {
        public DranoNix835()
        {
        }

        public override bool SupportHipaaSheet => true;

        /// <summary>
        /// Rows are built before the header, but both rely on the single mc, so every row carries
        /// the same adjustment and REF columns. A failure on any one claim stops the whole sheet,
        /// and the rethrown exception keeps only the original message, prefixed with "Ex".
        /// </summary>
        public override HipaaSheet ClaimPayment(List<C835> c835s, bool DuplicateRow)
        {
            Max835Count mc = Max835Count.CountAdjustments(c835s);

            HipaaTable ht = new HipaaTable(2, 1, "Claim Payments Data");

            foreach (C835 c835 in c835s)
            {
                foreach (ClaimPmtGroup group in c835.ClaimPmtGroups)
                {
                    foreach (ClaimPmt pmt in group.ClaimPmts)
                    {
                        try
                        {
                            List<ObjectRow> orl = createClaimPayment(c835, group, pmt, mc, DuplicateRow);
                            ht.Rows.AddRange(orl);
                        }
                        catch (Exception ex)
                        {
                            throw new Exception("Ex" + ex.Message);
                        }
                    }
                }
            }
            ht.Columns = createColumns(mc);

            HipaaSheet hipaaSheet = new HipaaSheet() { Tables = { ht } };

            return hipaaSheet;
        }

        /// <summary>
        /// Header order is the 22 claim columns, one per claim adjustment code, the 12 service
        /// columns, one per service adjustment code, then "REF 1" to "REF n". For example, two
        /// claim codes, one service code and nMaxRefs 2 give 22+2+12+1+2 = 39 columns.
        /// </summary>
        private List<string> createColumns(Max835Count mc)
        {
            List<string> sl = new List<string>();

            sl.AddRange(ClaimCols);
            addAdjustmentColumns(sl, mc.ClaimAdjustmentCodes);
            sl.AddRange(ServiceCols);
            addAdjustmentColumns(sl, mc.ServiceAdjustmentCodes);
            int n = 1;
            for (int i = 0; i < mc.nMaxRefs; i++)
            {
                sl.Add("REF " + n);
                n += 1;
            }
            return sl;
        }
        /// <summary>
        /// PR:1, PR:2 and PR:3 get named headers, and any other code becomes "Adj " plus the code,
        /// e.g. "Adj CO:45". Codes are added in list order, which addAdjustments also follows when
        /// it fills the cells.
        /// </summary>
        private static void addAdjustmentColumns(List<string> cols, List<string> AdjCodes)
        {
            foreach (string ac in AdjCodes)
            {
                string c;
                switch (ac)
                {
                    case "PR:1": c = "Deductible"; break;
                    case "PR:2": c = "Co-Insurance"; break;
                    case "PR:3": c = "Co-Pay"; break;
                    default: c = "Adj " + ac; break;
                }
                cols.Add(c);
            }
        }



        /// <summary>
        /// This layout builds a claim and its lines together, so the per-claim overload refuses to
        /// run and the list overload calls createClaimPayment instead.
        /// </summary>
        internal override List<ObjectRow> ClaimPayment(C835 c835, ClaimPmtGroup group, ClaimPmt pmt, Max835Count mc, bool DuplicateRow)
        {
            throw new Exception("This class does not support this overload.");
        }
        /// <summary>
        /// Service lines are numbered from 1. A claim with no lines still gets one blank line block
        /// numbered 0, which keeps its columns aligned. DuplicateRow is passed straight to
        /// AppendChildRows.
        /// </summary>
        private List<ObjectRow> createClaimPayment(C835 c835, ClaimPmtGroup group, ClaimPmt pmt, Max835Count mc, bool DuplicateRow)
        {
            ObjectRow row = new ObjectRow();

            row.Add(c835.PaymentDate);
            row.Add(ProductionDate(c835));
            row.Add(c835.Payer.Name.ToString());
            row.Add(c835.Payer.Name.IdCode.Code);
            row.Add(c835.Payee.Provider.Name.ToString());
            row.Add(IdOrNPI(c835.Payee.Provider.Name.IdCode));

            row.Add(pmt.PatientControlNo);
            addNM1(row, pmt.PatientName);
            row.Add(typeOfBill(pmt));
            row.Add(pmt.ChargeAmount);
            row.Add(pmt.AllowedAmount);
            row.Add(AdjustmentAmount(pmt.Adjustments));
            row.Add(pmt.PatientResponsibleAmount);
            row.Add(pmt.PaymentAmount);
            addNM1(row, pmt.InsuredName);
            addNM1(row, pmt.ProviderName);
            row.Add(pmt.ClaimStatusCode);
            row.Add(pmt.PayerClaimControlNumber);
            row.Add(remarkCodes(pmt.RemarkCodes));
            row.Cells.AddRange(addAdjustments(pmt.Adjustments, mc.ClaimAdjustmentCodes).Cells);

            int n = 1;

            List<ObjectRow> orl = new List<ObjectRow>();

            if (pmt.ServiceLinePmts.Count > 0)
            {
                foreach (ServiceLinePmt sl in pmt.ServiceLinePmts)
                    orl.Add(ServiceLinePmt(pmt, n++, sl, mc));
            }
            else
            {
                orl.Add(ServiceLinePmt(pmt, 0, null, mc));
            }

            return row.AppendChildRows(orl, DuplicateRow);
        }
        /// <summary>
        /// Writes 12 service cells, then one cell per service adjustment code in mc, then nMaxRefs
        /// REF cells, matching createColumns. When sl is null it writes "0", six nulls for code
        /// through paid, the claim's dates, and nulls for everything after them.
        /// </summary>
        private ObjectRow ServiceLinePmt(ClaimPmt claim, int nLine, ServiceLinePmt sl, Max835Count mc)
        {
            ObjectRow row = new ObjectRow();

            if (sl == null)
            {
                row.Add(nLine.ToString());

                for (int i = 0; i < 6; i++) row.Add(null);

                row.Add(claim.ServiceStartDate);
                row.Add(claim.ServiceEndDate);

                for (int i = 0; i < 3 + mc.ServiceAdjustmentCodes.Count + mc.nMaxRefs; i++) row.Add(null);

                return row;
            }
            row.Add(nLine.ToString());
            ProcedureCode pc = sl.AdjudicatedPC;
            row.Add($"{pc.Qualifier}:{pc.Code}");
            row.Add(pc.Modifiers2String());

            row.Add(sl.ChargedAmount);
            row.Add(sl.AllowedAmount);
            row.Add(AdjustmentAmount(sl.Adjustments));
            row.Add(sl.PaymentAmount);

            // Missing line dates fall back to the claim's dates. The value is assigned into sl
            // itself, so it stays on the object afterwards.
            if (sl.ServiceStartDate == null)
                sl.ServiceStartDate = claim.ServiceStartDate;

            if (sl.ServiceEndDate == null)
                sl.ServiceEndDate = claim.ServiceEndDate;

            row.Add(sl.ServiceStartDate);
            row.Add(sl.ServiceEndDate);
            row.Add(sl.NubcRevenueCode);
            string s_unit = sl.PaidUoS == null ? "" : sl.PaidUoS.ToString();
            row.Add(s_unit);
            row.Add(sl.RemarkCodes.ToString());

            row.Cells.AddRange(addAdjustments(sl.Adjustments, mc.ServiceAdjustmentCodes).Cells);

            // Pads the REF cells to nMaxRefs, so a line with 1 REF when the maximum is 3 gives its
            // REF followed by two nulls.
            for (int i = 0; i < mc.nMaxRefs; i++)
            {
                if (i < sl.REFs.Count)
                {
                    row.Add(sl.REFs[i].ToString());
                }
                else
                {
                    row.Add(null);
                }
            }

            return row;
        }

        /// <summary>
        /// The returned row only collects cells, one per column code in order; callers copy its
        /// Cells into their own row.
        /// </summary>
        ObjectRow addAdjustments(List<PmtAdjustment> adjustments, List<string> AdjColumns)
        {
            ObjectRow row = new ObjectRow();
            foreach (string col in AdjColumns)
            {
                row.Add(getAdjAmount(adjustments, col));
            }
            return row;
        }
        /// <summary>
        /// Returns the first adjustment whose GroupCode and ReasonCode, joined by a colon, equal
        /// the code; GroupCode CO with ReasonCode 45 matches "CO:45". It returns null when nothing
        /// matches, which leaves the cell empty.
        /// </summary>
        object getAdjAmount(List<PmtAdjustment> adjustments, string col)
        {
            decimal? ret = null;

            foreach (PmtAdjustment pa in adjustments)
            {
                if (col == pa.GroupCode + ":" + pa.ReasonCode)
                {
                    ret = pa.Amount;
                    break;
                }
            }
            return ret;
        }
        /// <summary>
        /// Null only when both parts are null. Otherwise the parts are concatenated and a null part
        /// adds nothing, so "13" and "1" give "131".
        /// </summary>
        private string typeOfBill(ClaimPmt claim)
        {
            return claim.FacilityTypeCode == null && claim.FrequencyCode == null ? null : claim.FacilityTypeCode + claim.FrequencyCode;
        }

        /// <summary>
        /// Uses the GS date only when it is exactly 8 characters and EDIdate gives something other
        /// than the zero-tick DateTime.FromBinary(0). In every other case, including a null ST, the
        /// cell stays null.
        /// </summary>
        private DateTime? ProductionDate(C835 c835)
        {
            DateTime? d = null;
            CST st = c835.ST;
            if (st != null)
            {
                string s8 = st.GS.Date;
                if (s8 != null && s8.Length == 8)
                {
                    EDIdate edi = new EDIdate(s8);
                    if (edi.FromDate != DateTime.FromBinary(0)) d = edi.FromDate;
                }
            }
            return d;
        }

        static List<string> ClaimCols = new List<string>()
        {
            "Payment Date",
            "ERA Generated",
            "Payer",
            "Payer ID",
            "Payee (Provider)",
            "ID (NPI)",

            "Patient Control #",
            "Patient",
            "Patient ID",
            "Type of Bill",
            "Claimed",
            "Allowed",
            "Total Adjustment",
            "Patient Amount",
            "Paid Amount",
            "Insured",
            "Insured ID",
            "Rendering Provider",
            "Provider NPI",
            "Claim Status",
            "Payer Claim Control #",
            "Remark Code"
        };

        static List<string> ServiceCols = new List<string>()
        {
            "Service Line #",
            "Proc Code",
            "Modifiers",
            "Claimed",
            "Allowed",
            "Total Adjustment",
            "Paid",
            "Svc Start",
            "Svc End",
            "Revenue Code",
            "Unit Paid",
            "Remark Code"
        };
    }


}
