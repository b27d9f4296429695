/*
 * Builds a claim payment sheet whose width follows the data. The list overload first collects
 * adjustment codes and the REF count across all input with Max835Count.CountAdjustments, then uses
 * that one object for both rows and headers. Each claim payment yields a parent row of 23 fixed
 * cells plus one cell per claim adjustment code. AppendChildRows joins it to child rows of 12
 * service cells, one cell per service adjustment code and nMaxRefs REF cells. Check number and
 * payment date lead each row, and facility type and frequency are kept in separate columns.
 */
using Calvirix.Hipaa.App.Def;
using Calvirix.Hipaa.Data;
using Calvirix.Hipaa.Data.H835;
using System.Collections.Generic;

namespace Calvirix.Hipaa.App.Hipaa835.Customers
{
    class Wellness835 : C835DetailBase
    {
        public override bool SupportHipaaSheet => true;

        public override HipaaSheet ClaimPayment(List<C835> c835s, bool DuplicateRow)
        {
            // mc is computed once over all files, so every row and the header list share the same
            // adjustment and REF column counts.
            var mc = Max835Count.CountAdjustments(c835s);
            var table = new HipaaTable(2, 1, "Claim Payments Data");

            foreach (var c835 in c835s)
            {
                foreach (var group in c835.ClaimPmtGroups)
                {
                    foreach (var pmt in group.ClaimPmts)
                    {
                        try
                        {
                            var objRows = createClaimPayment(c835, group, pmt, mc, DuplicateRow);
                            table.Rows.AddRange(objRows);
                        }
                        catch (System.Exception ex)
                        {
                            // Only the message text survives, prefixed with "Ex", and the first
                            // failing payment stops the sheet.
                            throw new System.Exception("Ex" + ex.Message);
                        }
                    }
                }
            }

            table.Columns = createColumns(mc);

            var sheet = new HipaaSheet();
            sheet.Tables.Add(table);
            return sheet;
        }

        /// <summary>
        /// Headers follow cell order: 23 claim headers, claim adjustment headers, 12 service
        /// headers, service adjustment headers, then "REF 1" to "REF n".
        /// </summary>
        List<string> createColumns(Max835Count mc)
        {
            List<string> cols = new List<string>();
            cols.AddRange(ClaimCols);
            addAdjustmentColumns(cols, mc.ClaimAdjustmentCodes);

            cols.AddRange(ServiceCols);
            addAdjustmentColumns(cols, mc.ServiceAdjustmentCodes);

            int iCol = 1;
            for (var k = 0; k < mc.nMaxRefs; k++)
            {
                cols.Add("REF " + iCol);
                iCol++;
            }

            return cols;
        }

        /// <summary>
        /// One header per code; PR:1, PR:2 and PR:3 get readable names, and every other code is
        /// shown as "Adj " plus the code.
        /// </summary>
        static void addAdjustmentColumns(List<string> cols, List<string> AdjCodes)
        {
            foreach (var code in AdjCodes)
            {
                string col;
                switch (code)
                {
                    case "PR:1":
                        col = "Deductible";
                        break;
                    case "PR:2":
                        col = "Co-Insurance";
                        break;
                    case "PR:3":
                        col = "Co-Pay";
                        break;
                    default:
                        col = "Adj " + code;
                        break;
                }
                cols.Add(col);
            }
        }
        /// <summary>
        /// Always throws; this layout builds rows only through the list-based ClaimPayment.
        /// </summary>
        internal override List<ObjectRow> ClaimPayment(C835 c835, ClaimPmtGroup group, ClaimPmt pmt, Max835Count mc, bool DuplicateRow)
        {
            throw new System.Exception("This class does not support this overload.");
        }

        /// <summary>
        /// Claim cells are added in ClaimCols order, and the "Claim Status" header receives the raw
        /// status code. A null Payer name, payer IdCode or Payee provider name raises an exception,
        /// which ClaimPayment rewraps.
        /// </summary>
        List<ObjectRow> createClaimPayment(C835 c835, ClaimPmtGroup group, ClaimPmt pmt, Max835Count mc, bool DuplicateRow)
        {
            var ps = new ObjectRow();

            ps.Add(c835.CheckOrEftNo);
            ps.Add(c835.PaymentDate);
            ps.Add(c835.Payer.Name.ToString());
            ps.Add(c835.Payer.Name.IdCode.Code);
            ps.Add(c835.Payee.Provider.Name.ToString());
            ps.Add(IdOrNPI(c835.Payee.Provider.Name.IdCode));

            ps.Add(pmt.PatientControlNo);
            addNM1(ps, pmt.PatientName);
            // Facility type and frequency stay as two cells here instead of one joined
            // type-of-bill value.
            ps.Add(pmt.FacilityTypeCode);
            ps.Add(pmt.FrequencyCode);
            ps.Add(pmt.ChargeAmount);
            ps.Add(pmt.AllowedAmount);
            ps.Add(AdjustmentAmount(pmt.Adjustments));
            ps.Add(pmt.PatientResponsibleAmount);
            ps.Add(pmt.PaymentAmount);
            addNM1(ps, pmt.InsuredName);
            addNM1(ps, pmt.ProviderName);
            ps.Add(pmt.ClaimStatusCode);
            ps.Add(pmt.PayerClaimControlNumber);
            ps.Add(remarkCodes(pmt.RemarkCodes));

            //Adjustments which is limted to each group can be ordered based on AdjustmentColumns
            ps.Cells.AddRange(addAdjustments(pmt.Adjustments, mc.ClaimAdjustmentCodes).Cells);

            // Lines are numbered from 1; with no service lines, a single placeholder row numbered
            // 0 keeps the claim in the output.
            var iLine = 1;
            var objRows = new List<ObjectRow>();
            if (pmt.ServiceLinePmts.Count > 0)
            {
                foreach (var sl in pmt.ServiceLinePmts)
                    objRows.Add(ServiceLinePmt(pmt, iLine++, sl, mc));
            }
            else
            {
                objRows.Add(ServiceLinePmt(pmt, 0, null, mc));
            }

            return ps.AppendChildRows(objRows, DuplicateRow);
        }

        /// <summary>
        /// Child rows have 12 fixed cells plus the service adjustment and REF cells; the
        /// placeholder branch reaches the same width using 6 and 3 empty cells around the claim
        /// dates.
        /// </summary>
        private ObjectRow ServiceLinePmt(ClaimPmt claim, int nLine, ServiceLinePmt sl, Max835Count mc)
        {
            var row = new ObjectRow();
            if (sl == null)
            {
                row.Add(nLine.ToString());
                for (int i = 0; i < 6; i++)
                    row.Add(null);
                row.Add(claim.ServiceStartDate);
                row.Add(claim.ServiceEndDate);
                for (int i = 0; i < 3 + mc.ServiceAdjustmentCodes.Count + mc.nMaxRefs; i++)
                    row.Add(null);
                return row;
            }

            row.Add(nLine.ToString());
            var pc = sl.AdjudicatedPC;
            row.Add(pc.Qualifier + ":" + pc.Code);
            row.Add(pc.Modifiers2String());
            row.Add(sl.ChargedAmount);
            row.Add(sl.AllowedAmount);
            row.Add(AdjustmentAmount(sl.Adjustments));
            row.Add(sl.PaymentAmount);
            // Absent line dates are copied from the claim and stored back on the ServiceLinePmt
            // object.
            if (!sl.ServiceStartDate.HasValue)
                sl.ServiceStartDate = claim.ServiceStartDate;
            if (!sl.ServiceEndDate.HasValue)
                sl.ServiceEndDate = claim.ServiceEndDate;
            row.Add(sl.ServiceStartDate);
            row.Add(sl.ServiceEndDate);
            row.Add(sl.NubcRevenueCode);
            var unit = sl.PaidUoS.HasValue ? sl.PaidUoS.ToString() : "";
            row.Add(unit);
            row.Add(sl.RemarkCodes.ToString());
            //Adjustments which is limted to each group can be ordered based on AdjustmentColumns
            row.Cells.AddRange(addAdjustments(sl.Adjustments, mc.ServiceAdjustmentCodes).Cells);

            // Pads with null up to nMaxRefs; REFs beyond that count are not written.
            for (int k = 0; k < mc.nMaxRefs; k++)
            {
                if (k < sl.REFs.Count)
                    row.Add(sl.REFs[k].ToString());
                else
                    row.Add(null);
            }

            return row;
        }

        ObjectRow addAdjustments(List<PmtAdjustment> adjustments, List<string> AdjColumns)
        {
            ObjectRow row = new ObjectRow();
            foreach (var col in AdjColumns)
            {
                row.Add(getAdjAmount(adjustments, col));
            }
            return row;
        }

        /// <summary>
        /// The first adjustment whose "GroupCode:ReasonCode" equals col wins, later duplicates are
        /// ignored, and no match returns null.
        /// </summary>
        object getAdjAmount(List<PmtAdjustment> adjustments, string col)
        {
            decimal? ret = null;
            foreach (var adj in adjustments)
            {
                if (col == adj.GroupCode + ":" + adj.ReasonCode)
                {
                    ret = adj.Amount;
                    break;
                }
            }
            return ret;
        }

        /// <summary>
        /// 23 claim headers, one per cell added in createClaimPayment before the claim adjustment
        /// cells.
        /// </summary>
        static List<string> ClaimCols = new List<string>() { "Check No", "Chk Date", "Payer", "Payer ID", "Payee (Provider)", "ID (NPI)",
            "Patient Control #", "Patient", "Patient ID", "Fac Code", "Feq", "Claimed", "Allowed", "Total Adjustment", "Patient Amount", "Paid Amount",
            "Insured", "Insured ID",  "Rendering Provider", "Provider NPI",
            "Claim Status",    "Payer Claim Control #", "Remark Code"};

        static List<string> ServiceCols = new List<string>() { "Service Line #", "Proc Code", "Modifiers", "Claimed", "Allowed", "Total Adjustment", "Paid", "Svc Start", "Svc End", "Revenue Code", "Unit Paid", "Remark Code" };



    }
}
