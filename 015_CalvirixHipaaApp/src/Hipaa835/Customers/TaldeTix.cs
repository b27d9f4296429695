/*
 * Builds a single-table spreadsheet of 835 claim payments with its own column layout. ClaimPayment
 * walks every C835, payment group and claim payment and gathers rows through createClaimPayment.
 * Each claim row holds the ClaimCols values and then one cell per claim adjustment code. Each
 * service line row holds the ServiceCols values, one cell per service adjustment code, and then
 * the REF cells. One Max835Count, computed up front, shapes both the headers from createColumns
 * and the cells of every row, so cell positions line up with the header names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Calvirix.Hipaa.App.Def;
using Calvirix.Hipaa.Data;
using Calvirix.Hipaa.Data.H835;

namespace Calvirix.Hipaa.App.Hipaa835.Customers
{
    // This version's column structure is different from defaults...
    internal class TaldeTix : C835DetailBase
    {
        /// <summary>
        /// Header names for the claim part of a row. createClaimPayment adds its cells in this same
        /// order, so adding, removing or reordering an entry here requires the same change there.
        /// </summary>
        static List<string> ClaimCols = new List<string>
        {
            "Payer",
            "Payer ID",
            "Payee (Provider)",
            "ID (NPI)",
            "Patient Control #",
            "Patient Last",
            "First name",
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

        /// <summary>
        /// Header names for the service line part of a row, in the order ServiceLinePmt adds its
        /// cells (12 entries, from line number to remark code).
        /// </summary>
        static List<string> ServiceCols = new List<string>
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

        public TaldeTix() : base()
        {
        }

        public override bool SupportHipaaSheet { get { return true; } }

        /// <summary>
        /// Gathers all rows first and then sets the headers, both driven by the same mc. The result
        /// is one sheet holding one table.
        /// </summary>
        public override HipaaSheet ClaimPayment(List<C835> c835s, bool DuplicateRow)
        {
            // Accumulate the data
            HipaaTable table = new HipaaTable(2, 1, "Claim Payments Data");
            // Computed once across every input file, so every row gets the same number of
            // adjustment and REF cells, whichever file it came from.
            Max835Count mc = Max835Count.CountAdjustments(c835s);
            foreach (var c835 in c835s)
            {
                foreach (var group in c835.ClaimPmtGroups)
                {
                    foreach (var pmt in group.ClaimPmts)
                    {
                        try
                        {
                            var rows = createClaimPayment(c835, group, pmt, mc, DuplicateRow);

                            table.Rows.AddRange(rows);
                        }
                        catch (System.Exception e)
                        {
                            // Any failure while building a payment's rows is rethrown as a plain
                            // Exception whose message is the original message with "Ex" put in
                            // front.
                            throw new Exception("Ex" + e.Message);
                        }
                    }
                }
            }

            table.Columns = createColumns(mc);

            return new HipaaSheet { Tables = { table } };
        }

        /// <summary>
        /// Header order is the claim columns, then the claim adjustment columns, then the service
        /// columns, then the service adjustment columns, then the REF columns. For example,
        /// nMaxRefs = 2 adds "REF 1" and "REF 2".
        /// </summary>
        private List<string> createColumns(Max835Count mc)
        {
            List<string> cols = new List<string>();

            cols.AddRange(ClaimCols);

            addAdjustmentColumns(cols, mc.ClaimAdjustmentCodes);

            cols.AddRange(ServiceCols);

            addAdjustmentColumns(cols, mc.ServiceAdjustmentCodes);

            int nOccurence = 1;
            for (int i = 0; i < mc.nMaxRefs; i++)
            {
                cols.Add("REF " + nOccurence.ToString());
                nOccurence++;
            }

            return cols;
        }

        /// <summary>
        /// Codes arrive as "group:reason". PR:1, PR:2 and PR:3 get readable names, and any other
        /// code is shown with a prefix, e.g. "CO:45" becomes "Adj CO:45". The header order follows
        /// the list, the same order addAdjustments uses for the cells.
        /// </summary>
        private static void addAdjustmentColumns(List<string> cols, List<string> AdjCodes)
        {
            foreach (var c in AdjCodes)
            {
                string cn; // column name
                switch (c)
                {
                    case "PR:1":
                        cn = "Deductible";
                        break;
                    case "PR:2":
                        cn = "Co-Insurance";
                        break;
                    case "PR:3":
                        cn = "Co-Pay";
                        break;
                    default:
                        cn = "Adj " + c;
                        break;
                }
                cols.Add(cn);
            }
        }

        /// <summary>
        /// The base per-payment overload is not used here; this class builds its rows through
        /// createClaimPayment instead.
        /// </summary>
        internal override List<ObjectRow> ClaimPayment(C835 c835, ClaimPmtGroup group, ClaimPmt pmt, Max835Count mc, bool DuplicateRow)
        {
            throw new Exception("This class does not support this overload.");
        }

        /// <summary>
        /// Builds one claim row and its service line rows, then joins them through AppendChildRows
        /// with DuplicateRow passed on.
        /// </summary>
        private List<ObjectRow> createClaimPayment(C835 c835, ClaimPmtGroup group, ClaimPmt pmt, Max835Count mc, bool DuplicateRow)
        {
            ObjectRow cp = new ObjectRow();

            cp.Add(c835.Payer.Name.ToString());
            cp.Add(c835.Payer.Name.IdCode.Code);
            cp.Add(c835.Payee.Provider.Name.ToString());
            cp.Add(IdOrNPI(c835.Payee.Provider.Name.IdCode));
            cp.Add(pmt.PatientControlNo);

            // Patient Info
            if (pmt.PatientName != null)
            {
                cp.Add(pmt.PatientName.Last);
                cp.Add(pmt.PatientName.First);
                if (pmt.PatientName.IdCode != null)
                {
                    cp.Add(pmt.PatientName.IdCode.ToString());
                }
                else
                {
                    cp.Add(null);
                }
            }
            else
            {
                // Three nulls keep the patient cells in place so the later values stay under their
                // headers.
                cp.Add(null);   // last name
                cp.Add(null);   // first name
                cp.Add(null);   // patient id
            }

            // Claim...
            cp.Add(typeOfBill(pmt));
            cp.Add(pmt.ChargeAmount);
            cp.Add(pmt.AllowedAmount);
            cp.Add(AdjustmentAmount(pmt.Adjustments));

            cp.Add(pmt.PatientResponsibleAmount);
            cp.Add(pmt.PaymentAmount);

            addNM1(cp, pmt.InsuredName);
            addNM1(cp, pmt.ProviderName);
            // Add the claim status
            cp.Add(pmt.ClaimStatusCode);
            // Add the claim adjudication reference #
            cp.Add(pmt.PayerClaimControlNumber);
            // Accumulate the remark codes...
            cp.Add(remarkCodes(pmt.RemarkCodes));
            // Adds one cell per claim adjustment code, in mc's order. The cell is null when this
            // payment has no adjustment with that code.
            cp.Cells.AddRange(addAdjustments(pmt.Adjustments, mc.ClaimAdjustmentCodes).Cells); // adjustment codes

            int nLine = 1;
            List<ObjectRow> sls = new List<ObjectRow>();
            foreach (var sl in pmt.ServiceLinePmts)
            {
                // nLine is post-incremented, so service lines are numbered 1, 2, 3 in list order.
                sls.Add(ServiceLinePmt(pmt, nLine++, sl, mc));
            }

            return cp.AppendChildRows(sls, DuplicateRow);
        }

        /// <summary>
        /// Builds one service line row. Its cells match ServiceCols, followed by the service
        /// adjustment cells and the nMaxRefs REF cells.
        /// </summary>
        ObjectRow ServiceLinePmt(ClaimPmt claim, int nLine, ServiceLinePmt sl, Max835Count mc)
        {
            string s;
            ObjectRow line = new ObjectRow();

            line.Add(nLine.ToString());
            ProcedureCode pc = sl.AdjudicatedPC;
            line.Add(pc.Qualifier + ":" + pc.Code);
            line.Add(pc.Modifiers2String());
            line.Add(sl.ChargedAmount);
            line.Add(sl.AllowedAmount);
            line.Add(AdjustmentAmount(sl.Adjustments));
            line.Add(sl.PaymentAmount);

            // A missing service date is taken from the claim. This assignment writes into the
            // ServiceLinePmt object itself, not just into the row.
            if (sl.ServiceStartDate.HasValue == false) sl.ServiceStartDate = claim.ServiceStartDate;
            if (sl.ServiceEndDate.HasValue == false) sl.ServiceEndDate = claim.ServiceEndDate;

            line.Add(sl.ServiceStartDate);
            line.Add(sl.ServiceEndDate);
            line.Add(sl.NubcRevenueCode);

            // PaidUoS is written as an empty string when it has no value.
            s = (sl.PaidUoS.HasValue == false) ? "" : sl.PaidUoS.ToString();
            line.Add(s);

            line.Add(sl.RemarkCodes.ToString());
            line.Cells.AddRange(addAdjustments(sl.Adjustments, mc.ServiceAdjustmentCodes).Cells); // adjustment codes

            // Pads the row to exactly nMaxRefs REF cells. For example, with nMaxRefs = 3 and one
            // REF, the cells are that REF, null, null. Any REFs past nMaxRefs are not written.
            for (int i = 0; i < mc.nMaxRefs; i++)
            {
                if (i < sl.REFs.Count)
                {
                    line.Add(sl.REFs[i].ToString());
                }
                else
                {
                    line.Add(null);
                }
            }
            return line;
        }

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
        /// Returns the amount of the first adjustment whose "group:reason" equals col. A later
        /// adjustment with the same code is ignored, and the result is null when no adjustment
        /// matches.
        /// </summary>
        object getAdjAmount(List<PmtAdjustment> adjustments, string col)
        {
            decimal? d = null;
            foreach (var pmtAdj in adjustments)
            {
                if (col == pmtAdj.GroupCode + ":" + pmtAdj.ReasonCode)
                {
                    d = pmtAdj.Amount;
                    break;
                }
            }
            return d;
        }

        /// <summary>
        /// Returns null only when both codes are null. Otherwise the two are concatenated, with a
        /// null part becoming empty, e.g. "13" and "1" give "131", and null and "1" give "1".
        /// </summary>
        private string typeOfBill(ClaimPmt claim)
        {
            if (claim.FacilityTypeCode == null && claim.FrequencyCode == null)
            {
                return null;
            }
            return claim.FacilityTypeCode + claim.FrequencyCode;
        }
    }
}
