/*
 * Flattens parsed 835 remittance data into one spreadsheet table, with the claim-level cells
 * placed ahead of each service-line row. ClaimPayment walks every file, claim payment group and
 * claim payment in order. For each payment, createClaimPayment builds the claim cells,
 * ServiceLinePmt builds one child row per service line, and AppendChildRows joins the two. The
 * caller supplies a Max835Count whose adjustment code lists and nMaxRefs fix how many adjustment
 * and REF cells each row carries. createColumns derives the headers from that same object, which
 * keeps row width and header count equal.
 */
using System;
using System.Collections.Generic;
using Calvirix.Hipaa.App.Def;
using Calvirix.Hipaa.Data;
using Calvirix.Hipaa.Data.H835;
using Calvirix.Hipaa.Data.Codes;

namespace Calvirix.Hipaa.App.Hipaa835.Customers.CYVIREL
{
    internal class Hipaa835X
    {
        public Hipaa835X()
        {
        }

        /// <summary>
        /// Header names for the 30 claim-level cells, in the same position order as the Add calls
        /// in createClaimPayment; some names, such as "Rendering Provider" and "Claim Status",
        /// appear twice because two cells share a label.
        /// </summary>
        static List<string> ClaimCols = new List<string>() {  "Payer" , "Payer ID" , "Payee" , "Payee ID" , "Claim Status Code" , "Claim Status" ,
        "Filing Indcator" , "Payer Ctrl NO." , "Type of Bill" , "Patient Control #" , "Patient" , "Patient ID" , "Corrected Patient" , "Corrected Patient ID" ,
        "Crossover Carrier" , "Crossover Carrier ID" , "Rendering Provider" , "Rendering Provider ID", "Claimed" , "Allowed" , "Total Adjustment" , "Patient Amount" ,
        "Paid Amount", "Insured" , "Insured ID",  "Rendering Provider" , "Provider NPI" , "Claim Status",    "Payer Claim Control #" , "Remark Code"};
        /// <summary>
        /// Headers for the 12 fixed service-line cells; ServiceLinePmt fills them in this order on
        /// both its normal path and its placeholder path.
        /// </summary>
        static List<string> ServiceCols = new List<string>() {"Service Line #", "Proc Code", "Modifiers", "Claimed", "Allowed", "Total Adjustment", "Paid", "Svc Start", "Svc End", "Revenue Code", "Unit Paid", "Remark Code"};
        public HipaaSheet ClaimPayment(List<C835> c835s, bool DuplicateRow, Max835Count mc)
        {
            var table = new HipaaTable(2, 1, "Claim Payments Data");
            
            // Rows are appended in input order (files, then groups, then payments), and a failure
            // on any payment aborts the whole sheet.
            foreach (var c835 in c835s)
            {
                foreach (var group in c835.ClaimPmtGroups)
                {
                    foreach (var pmt in group.ClaimPmts)
                    {
                        try
                        {
                            var objRows = createClaimPayment(c835, 
                                group, 
                                pmt, 
                                mc,
                                DuplicateRow);
                            table.Rows.AddRange(objRows);
                        }
                        catch(Exception ex)
                        {
                            // The rethrown exception carries only the original message prefixed
                            // with "Ex"; the original exception is not attached as its inner
                            // exception.
                            throw new Exception("Ex" + ex.Message);
                        }
                    }
                }
            }

            // Headers are set from the same mc used for the rows, so their count is 30 + claim
            // codes + 12 + service codes + nMaxRefs, the width of every row.
            table.Columns =  createColumns(mc);

            var sheet = new HipaaSheet();
            sheet.Tables.Add(table);
            return sheet;
        }

        /// <summary>
        /// Header order mirrors cell order: claim cells, claim adjustment columns, service cells,
        /// service adjustment columns, then the REF columns.
        /// </summary>
        List<string> createColumns(Max835Count mc)
        {
            List<string> cols = new List<string>();
            cols.AddRange(ClaimCols);
            addAdjustmentColumns(cols, mc.ClaimAdjustmentCodes);

            cols.AddRange(ServiceCols);
            addAdjustmentColumns(cols, mc.ServiceAdjustmentCodes);

            int iCol = 1;
            // With nMaxRefs of 2 this adds "REF 1" and "REF 2"; with 0 no REF column appears.
            for(var k =0; k < mc.nMaxRefs;k++)
            {
                cols.Add("REF "+ iCol);
                iCol++;
            }

            return cols;
        }

        /// <summary>
        /// Each code yields exactly one header, so the header count equals AdjCodes.Count; the
        /// three PR codes get readable names, and any other code, such as "OA:23", becomes "Adj
        /// OA:23".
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
        /// Builds the claim cells once and pairs them with every service row; a null Payer name,
        /// payer IdCode or Payee provider name raises an exception here, which ClaimPayment
        /// rewraps.
        /// </summary>
        List<ObjectRow> createClaimPayment(C835 c835, ClaimPmtGroup group, ClaimPmt pmt, Max835Count mc, bool DuplicateRow)
        {
            var ps = new ObjectRow();

            ps.Add(c835.Payer.Name.ToString());
            ps.Add(c835.Payer.Name.IdCode.Code);
            ps.Add(c835.Payee.Provider.Name.ToString());
            ps.Add(IdOrNPI(c835.Payee.Provider.Name.IdCode));
            ps.Add(pmt.ClaimStatusCode);
            ps.Add(ClaimStatus.Code(pmt.ClaimStatusCode));
            ps.Add(pmt.FilingCode);
            ps.Add(pmt.PayerClaimControlNumber);
            ps.Add(typeOfBill(pmt));

            ps.Add(pmt.PatientControlNo);
            // Each addUSName call adds two cells, name and id code, even when the name is null, so
            // later cells keep their positions.
            addUSName(ps, pmt.PatientName);
            addUSName(ps, pmt.CorrectedPatientOrInsuredName);
            addUSName(ps, pmt.CrossoverCarrierName);
            addUSName(ps, pmt.ProviderName);
            ps.Add(pmt.ChargeAmount);
            ps.Add(pmt.AllowedAmount);
            // Total Adjustment sums every claim adjustment regardless of group; the per-code
            // breakdown follows after Remark Code.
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


            // Lines are numbered from 1 in list order; a claim with no service lines still yields
            // one child row numbered 0, so it appears in the sheet.
            var iLine = 1;
            var objRows = new List<ObjectRow>();
            if (pmt.ServiceLinePmts.Count > 0)
            {
                foreach (var sl in pmt.ServiceLinePmts)
                    objRows.Add(ServiceLinePmt(pmt,iLine++, sl, mc));
            }
            else
            {
                objRows.Add(ServiceLinePmt(pmt, 0, null, mc));
            }

            return ps.AppendChildRows(objRows, DuplicateRow);
        }

        /// <summary>
        /// Returns the 12 service cells, then one cell per service adjustment code, then nMaxRefs
        /// REF cells, so every child row has the same width.
        /// </summary>
        private ObjectRow ServiceLinePmt(ClaimPmt claim, int nLine, ServiceLinePmt sl, Max835Count mc)
        {
            var row = new ObjectRow();
            // Placeholder path: the line number, six empty cells for Proc Code through Paid, the
            // claim's own service dates, then empty cells for Revenue Code, Unit Paid and Remark
            // Code (the 3), every service adjustment column and every REF column.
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
            // Proc Code is written as qualifier and code joined by a colon; a null AdjudicatedPC
            // throws here.
            row.Add(pc.Qualifier + ":" + pc.Code);
            row.Add(pc.Modifiers2String());
            row.Add(sl.ChargedAmount);
           row.Add(sl.AllowedAmount);
            row.Add(AdjustmentAmount(sl.Adjustments));
            row.Add(sl.PaymentAmount);
            // Missing line dates are filled from the claim dates, and the fill is written back
            // into the ServiceLinePmt object itself, not only into the row.
            if (!sl.ServiceStartDate.HasValue)
                sl.ServiceStartDate = claim.ServiceStartDate;
            if (!sl.ServiceEndDate.HasValue)
                sl.ServiceEndDate = claim.ServiceEndDate;
            row.Add(sl.ServiceStartDate);
            row.Add(sl.ServiceEndDate);
            row.Add(sl.NubcRevenueCode);
            // Unit Paid is an empty string rather than null when PaidUoS has no value.
            var unit = sl.PaidUoS.HasValue ? sl.PaidUoS.ToString() : "";
            row.Add(unit);
            row.Add(sl.RemarkCodes.ToString());
            //Adjustments which is limted to each group can be ordered based on AdjustmentColumns
            row.Cells.AddRange(addAdjustments(sl.Adjustments, mc.ServiceAdjustmentCodes).Cells);

            // REFs beyond nMaxRefs are dropped and shorter lists are padded with null; for
            // nMaxRefs 3 and two REFs the cells are REF[0], REF[1], null.
            for(int k = 0; k < mc.nMaxRefs; k++)
            {
                if (k < sl.REFs.Count)
                    row.Add(sl.REFs[k].ToString());
                else
                    row.Add(null);
            }

            return row;
        }

        /// <summary>
        /// One cell per entry in AdjColumns, in that order, so the cells line up with the headers
        /// from addAdjustmentColumns whatever order the adjustments have in the data.
        /// </summary>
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
        /// Matches on "GroupCode:ReasonCode" text and returns only the first match's amount, so a
        /// second PR:1 entry in the same list is not added; no match gives null and an empty cell.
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
        /// Concatenates facility type and frequency codes, so "13" and "1" give "131"; the result
        /// is null only when both are null, since concatenation treats a single null part as empty.
        /// </summary>
        private string typeOfBill(ClaimPmt claim)
        {
            if (claim.FacilityTypeCode == null && claim.FrequencyCode == null)
                return null;
            return claim.FacilityTypeCode + claim.FrequencyCode;
        }
        private void addUSName(ObjectRow row, USName name)
        {
            row.Add(name?.ToString());
            row.Add(name?.IdCode?.Code);
        }


        /// <summary>
        /// With qualifier "XX" only the bare code is returned; any other qualifier uses QuoteCode's
        /// own ToString form, and a null input gives null.
        /// </summary>
        protected string IdOrNPI(QuoteCode qc)
        {
            string id = null;
            if (qc != null)
            {
                if (qc.Qualifier == "XX")
                {
                    id = qc.Code;
                }
                else
                {
                    id = qc.ToString();
                }
            }
            return id;
        }

        /// <summary>
        /// Unlike addUSName, the id cell uses IdCode.ToString() rather than its Code, and a
        /// non-null name with a null IdCode throws; a null name still adds two null cells.
        /// </summary>
        protected void addNM1(ObjectRow row, USName name)
        {
            if (name != null)
            {
                row.Add(name.ToString());
                row.Add(name.IdCode.ToString());
            }
            else
            {
                row.Add(null);
                row.Add(null);
            }
        }

        /// <summary>
        /// Starts at 0, so a null or empty list yields 0 rather than null, and null amounts are
        /// skipped; amounts 10, null and 5 give 15.
        /// </summary>
        protected decimal? AdjustmentAmount(List<PmtAdjustment> adjustments)
        {
            decimal? v = 0;
            if (adjustments != null)
            {
                foreach (var a in adjustments)
                {
                    if (a.Amount != null)
                        v += a.Amount;
                }
            }
            return v;
        }

        /// <summary>
        /// Joins codes with commas and no spaces, so ["M1","N2"] becomes "M1,N2"; an empty list
        /// gives an empty string.
        /// </summary>
        protected string remarkCodes(List<string> remarkCodes)
        {
            string v = "";
            foreach (var code in remarkCodes)
            {
                if (v.Length > 0)
                    v += ",";
                v += code;
            }
            return v;
        }


    }
}
