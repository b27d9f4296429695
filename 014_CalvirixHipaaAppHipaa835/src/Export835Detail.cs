/*
 * Builds the column headings and data rows of the claim payment detail table. Both depend on the
 * same Max835Count, so every row lines up with the headings. A claim row has 16 fixed cells plus
 * three cells per claim adjustment slot. Each service line row has 11 fixed cells, three cells per
 * service adjustment slot, and one cell per REF slot. The service rows are then attached to their
 * claim row.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Calvirix.Hipaa.Data.H835;
using Calvirix.Hipaa.App.ExportUtil;

namespace Calvirix.Hipaa.App.Hipaa835
{
    static class Export835Detail
    {
        /// <summary>
        /// The fixed lists already contain adjustment slot 1, so the loops add only slots 2 and up.
        /// For example, nMaxClaimAdj 3 adds "Adj 2/Amount 2/Qty 2" and "Adj 3/Amount 3/Qty 3". A
        /// maximum of 0 adds nothing, which matches adjustments padding to one empty slot. nMaxRefs
        /// 2 adds "REF 1" and "REF 2".
        /// </summary>
        internal static List<string> Columns(Max835Count mc)
        {
            List<string> rows = new List<string>();

            rows.AddRange(ClaimColumns);
            int i = mc.nMaxClaimAdj - 1;
            int nCount = 2;
            while (i > 0)
            {
                rows.Add("Adj " + nCount);
                rows.Add("Amount " + nCount);
                rows.Add("Qty " + nCount);
                nCount++;
                i--;
            }
            rows.AddRange(ServiceColumns);
            i = mc.nMaxServiceAdj - 1;
            nCount = 2;
            while (i > 0)
            {
                rows.Add("Adj " + nCount);
                rows.Add("Amount " + nCount);
                rows.Add("Qty " + nCount);
                nCount++;
                i--;
            }
            nCount = 1;
            i = mc.nMaxRefs;
            while (i > 0)
            {
                rows.Add("REF " + nCount);
                nCount++;
                i--;
            }
            return rows;
        }

        internal static List<ObjectRow> ClaimPayment(ClaimPmt pmt, Max835Count mc, bool DuplicateRow)
        {
            ObjectRow row = new ObjectRow();

            row.Add(pmt.PatientControlNo);
            row.Add(money2string(pmt.ChargeAmount));
            row.Add(money2string(pmt.PaymentAmount));
            row.Add(money2string(pmt.PatientResponsibleAmount));
            // Three nulls stand in for the missing name so later cells stay under the correct
            // headings. The insured and provider blocks below do the same with three and two
            // cells.
            if (pmt.PatientName != null)
            {
                row.Add(pmt.PatientName.Last);
                row.Add(pmt.PatientName.First);
                row.Add(pmt.PatientName.IdCode.Code);
            }
            else
            {
                row.Add(null);
                row.Add(null);
                row.Add(null);
            }
            if (pmt.InsuredName != null)
            {
                row.Add(pmt.InsuredName.Last);
                row.Add(pmt.InsuredName.First);
                row.Add(pmt.InsuredName.IdCode.Code);
            }
            else
            {
                row.Add(null);
                row.Add(null);
                row.Add(null);
            }
            if (pmt.ProviderName != null)
            {
                row.Add(pmt.ProviderName.ToString());
                row.Add(pmt.ProviderName.IdCode.Code);
            }
            else
            {
                row.Add(null);
                row.Add(null);
            }
            row.Add(pmt.ClaimStatusCode);
            row.Add(pmt.PayerClaimControlNumber);
            row.Add(money2string(pmt.AllowedAmount));
            row.Add(remarkCodes(pmt.RemarkCodes));
            row.Cells.AddRange(adjustments(pmt.Adjustments, mc.nMaxClaimAdj).Cells);

            List<ObjectRow> datas = new List<ObjectRow>();
            int nCount = 1;
            // Service lines are numbered from 1 in their list order. They are passed with the
            // DuplicateRow flag to AppendChildRows, which decides how they combine with the claim
            // row.
            foreach (ServiceLinePmt spmt in pmt.ServiceLinePmts)
            {
                datas.Add(ServiceLinePmt(nCount++, spmt, mc.nMaxServiceAdj, mc.nMaxRefs));
            }
            return row.AppendChildRows(datas, DuplicateRow);;
        }

        /// <summary>
        /// The cell order here must match ServiceColumns followed by the adjustment and REF
        /// headings that Columns adds.
        /// </summary>
        private static ObjectRow ServiceLinePmt(int nLine, ServiceLinePmt sl, int nMaxAdjustments, int nMaxRefs)
        {
            ObjectRow row = new ObjectRow();
            row.Add(nLine.ToString());
            var pc = sl.AdjudicatedPC;
            row.Add(pc.Qualifier + ":" + pc.Code);
            row.Add(pc.Modifiers2String());
            row.Add(money2string(sl.ChargedAmount));
            row.Add(money2string(sl.PaymentAmount));
            row.Add(sl.NubcRevenueCode);
            row.Add(sl.PaidUoS == null ? "" : sl.PaidUoS.ToString());
            // Dates use MM/dd/yyyy; a null date becomes an empty string rather than a null cell.
            row.Add(sl.ServiceStartDate == null ? "" : String.Format("{0:MM/dd/yyyy}", sl.ServiceStartDate));
            row.Add(sl.ServiceEndDate == null ? "" : String.Format("{0:MM/dd/yyyy}", sl.ServiceEndDate));
            row.Add(money2string(sl.AllowedAmount));
            row.Add(sl.RemarkCodes.ToString());
            row.Cells.AddRange(adjustments(sl.Adjustments, nMaxAdjustments).Cells);
            // REF cells are padded with nulls up to nMaxRefs. For example, a line with 1 REF when
            // the maximum is 3 gets one value and two nulls.
            for (int i = 0; i < nMaxRefs; i++)
            {
                if (i < sl.REFs.Count)
                    row.Add(sl.REFs[i].ToString());
                else
                    row.Add(null);
            }
            return row;
        }

        /// <summary>
        /// The slot count is raised to at least 1 because the fixed column lists always include
        /// slot 1. Each slot adds group:reason, amount and quantity, or three nulls past the end of
        /// the list.
        /// </summary>
        private static ObjectRow adjustments(List<PmtAdjustment> adjustments, int nMaxAdjustments)
        {
            if (nMaxAdjustments < 1)
                nMaxAdjustments = 1;
            ObjectRow row = new ObjectRow();
            for (int i = 0; i < nMaxAdjustments; i++)
            {
                if (i < adjustments.Count)
                {
                    row.Add(adjustments[i].GroupCode + ":" + adjustments[i].ReasonCode);
                    row.Add(money2string(adjustments[i].Amount));
                    row.Add(adjustments[i].Quantity);
                }
                else
                {
                    row.Add(null);
                    row.Add(null);
                    row.Add(null);
                }
            }
            return row;
        }

        /// <summary>
        /// Joins codes with commas and no spaces. For example, ["A","B"] gives "A,B"; an empty list
        /// gives "".
        /// </summary>
        private static string remarkCodes(List<string> remarkCodes)
        {
            string str = "";
            foreach (string s in remarkCodes)
            {
                if (str.Length > 0)
                    str += ",";
                str += s;
            }
            return str;
        }

        /// <summary>
        /// Formats with the current culture's currency format; null becomes "".
        /// </summary>
        private static string money2string(decimal? original)
        {
            if (original != null)
                return string.Format("{0:C}", original.Value);
            else
                return "";
        }

        static List<string> ClaimColumns = new List<string>
        {
            "Patient Control #", "Charged amount", "Paid Amount", "Patient Amount",
            "Patient Last", "First", "Patient ID",
            "Insured Last", "First", "Insured ID",
            "Prvoider", "Provider ID",
            "Claim Status", "Payer Claim Control #", "Claim Allowed", "Remark Code",
            "Claim Adj 1", "Amount 1", "Qty 1",  
        };
        static List<string> ServiceColumns = new List<string>
        {
            "Line #", "Proc Code", "Modifiers", "Charged", "Paid", "Revenue Code",
            "Unit Paid", "Svc Start", "Svc End", "Allowed", "Remark Code",
            "Line Adj 1", "Amount 1", "Qty 1", 
        };
    }
}
