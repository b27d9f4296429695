/*
 * Flattens one claim payment of an 835 remittance into spreadsheet-style rows, with Columns
 * building the matching header list. ClaimPayment fills a claim-level row, builds one row per
 * service line through ServiceLinePmt, and hands both to ObjectRow.AppendChildRows. The
 * adjustments helper pads or trims adjustment cells to a fixed count, and the service-line REF
 * loop does the same for REF cells. Columns and ClaimPayment must get the same Max835Count, since
 * its maximums fix how many cells each row has and how many headers exist.
 */
using Calvirix.Hipaa.App.Def;
using Calvirix.Hipaa.Data;
using Calvirix.Hipaa.Data.H835;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Calvirix.Hipaa.App.Hipaa835.Alvatra
{
    internal static class Export835DetailAlvatra
    {
        /// <summary>
        /// Claim-level headers in the exact order ClaimPayment adds cells: 27 claim fields plus the
        /// first adjustment group of four, making 31 entries.
        /// </summary>
        static List<string> ClaimColumns = new List<string>() { "Total Amount", "Chk or EFT#", "Pmt Date", "Credit Debit", "Payer", "Pay #",
                "Payee", "Qualifier", "Payee NPI", "Patient Control #", "Charged amount", "Paid Amount", "Patient Amount", "Patient Last", "First",
                "Patient ID", "Insured Last", "First", "Insured ID", "Provider Last", "Provider First", "Claim Status",
                "Payer Claim Control #", "Claim Allowed", "Remark Code", "Claim Svc Start", "Svc End", "Claim Adjust Group 1",
                "Reason 1", "Amount 1", "Qty 1" };

        /// <summary>
        /// Service-line headers in the order ServiceLinePmt adds cells: 15 line fields plus the
        /// first adjustment group of four.
        /// </summary>
        static List<string> ServiceColumns = new List<string>() { "Line #", "Proc Code Q", "Proc Code", "M1", "M2", "M3", "M4",
                "Charged", "Paid", "Revenue Code", "Unit Paid", "Svc Start", "Svc End", "Allowed", "Remark Code",
                "Line Adjust Group 1", "Reason 1", "Amount 1", "Qty 1"};


        internal static List<string> Columns(Max835Count mc)
        {
            List<string> columns = new List<string>();
            columns.AddRange(ClaimColumns);

            // The first adjustment group is already in ClaimColumns, so numbering starts at 2 and
            // nMaxClaimAdj - 1 more groups are added. For nMaxClaimAdj = 3, groups 2 and 3 are
            // added, giving 12 adjustment headers. A value of 0 or 1 adds none, which matches
            // adjustments() clamping to one group.
            int nAdjs = mc.nMaxClaimAdj - 1;
            int nAdj = 2;
            while (nAdjs > 0)
            {
                columns.Add("Group " + nAdj.ToString());
                columns.Add("Reason " + nAdj.ToString());
                columns.Add("Amount " + nAdj.ToString());
                columns.Add("Qty " + nAdj.ToString());
                nAdj++;
                nAdjs--;
            }

            columns.AddRange(ServiceColumns);
            nAdjs = mc.nMaxServiceAdj - 1;
            nAdj = 2;
            while (nAdjs > 0)
            {
                columns.Add("Group " + nAdj.ToString());
                columns.Add("Reason " + nAdj.ToString());
                columns.Add("Amount " + nAdj.ToString());
                columns.Add("Qty " + nAdj.ToString());
                nAdj++;
                nAdjs--;
            }

            // REF headers are numbered from 1 because ServiceColumns has none. Their count equals
            // the nMaxRefs cells that ServiceLinePmt always appends.
            nAdj = 1;
            int nRefs = mc.nMaxRefs;
            while (nRefs > 0)
            {
                columns.Add("REF " + nAdj.ToString());
                nAdj++;
                nRefs--;
            }
            return columns;
        }
        /// <summary>
        /// Claim-level cells come from the remittance header (c835) first, then from the claim
        /// payment. Absent patient, insured or provider names become null cells so that the later
        /// columns keep their positions.
        /// </summary>
        internal static List<ObjectRow> ClaimPayment(C835 c835, ClaimPmt pmt, Max835Count mc, bool DuplicateRow)
        {
            ObjectRow row = new ObjectRow();
            row.Add(c835.PaymentAmount);
            row.Add(c835.CheckOrEftNo);
            row.Add(c835.PaymentDate);
            row.Add(c835.CreditDebitCode);
            row.Add(c835.Payer.Name.ToString());
            row.Add(PayerNumber(c835));
            row.Add(c835.Payee.Provider.Name.ToString());
            row.Add(c835.Payee.Provider.Name.IdCode.Qualifier);
            row.Add(c835.Payee.Provider.Name.IdCode.Code);
            row.Add(pmt.PatientControlNo);
            row.Add(pmt.ChargeAmount);
            row.Add(pmt.PaymentAmount);
            row.Add(pmt.PatientResponsibleAmount);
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
                row.Add(pmt.ProviderName.Last);
                row.Add(pmt.ProviderName.First);
            }
            else
            {
                row.Add(null);
                row.Add(null);
            }

            row.Add(pmt.ClaimStatusCode);
            row.Add(pmt.PayerClaimControlNumber);
            row.Add(pmt.AllowedAmount);
            row.Add(remarkCodes(pmt.RemarkCodes));
            row.Add(pmt.ServiceStartDate);
            row.Add(pmt.ServiceEndDate);
            // The claim adjustment cells are appended last so they line up with the "Claim Adjust
            // Group 1" headers and the generated Group/Reason/Amount/Qty headers.
            row.Cells.AddRange(adjustments(pmt.Adjustments, mc.nMaxClaimAdj).Cells);


            List<ObjectRow> rows = new List<ObjectRow>();
            // Service lines are numbered 1, 2, 3… in list order for the "Line #" column.
            int nLine = 1;
            foreach (ServiceLinePmt sl in pmt.ServiceLinePmts)
            {
                rows.Add(ServiceLinePmt(nLine++, sl, mc.nMaxServiceAdj, mc.nMaxRefs));
            }

            // Combining the claim row with the service rows, including the DuplicateRow choice, is
            // left to AppendChildRows.
            return row.AppendChildRows(rows, DuplicateRow);
        }

        static ObjectRow ServiceLinePmt(int nLine, ServiceLinePmt sl, int nMaxAdjustments, int nMaxRefs)
        {
            ObjectRow row = new ObjectRow();
            row.Add(nLine.ToString());
            ProcedureCode pc = sl.AdjudicatedPC;
            row.Add(pc.Qualifier);
            row.Add(pc.Code);
            row.Add(pc.Modifier1);
            row.Add(pc.Modifier2);
            row.Add(pc.Modifier3);
            row.Add(pc.Modifier4);
            row.Add(sl.ChargedAmount);
            row.Add(sl.PaymentAmount);
            row.Add(sl.NubcRevenueCode);
            // A null paid unit count becomes an empty string rather than a null cell.
            string str = sl.PaidUoS == null ? "" : sl.PaidUoS.ToString();
            row.Add(str);
            row.Add(sl.ServiceStartDate);
            row.Add(sl.ServiceEndDate);
            row.Add(sl.AllowedAmount);
            row.Add(sl.RemarkCodes.ToString());
            
            row.Cells.AddRange(adjustments(sl.Adjustments, nMaxAdjustments).Cells);

            // Emits exactly nMaxRefs cells. Missing REFs become null, and REFs past nMaxRefs are
            // dropped. With nMaxRefs = 3 and two REFs, the cells are REF1, REF2, null.
            for (int ix = 0; ix < nMaxRefs; ix++)
            {
                if (ix < sl.REFs.Count)
                {
                    row.Add(sl.REFs[ix].ToString());
                }
                else
                {
                    row.Add(null);
                }
            }

            return row;
        }

        /// <summary>
        /// Always returns four cells per slot (group, reason, amount, quantity) for nMaxAdjustments
        /// slots. Adjustments beyond that count are dropped, and empty slots are null.
        /// </summary>
        static ObjectRow adjustments(List<PmtAdjustment> adjustments, int nMaxAdjustments)
        {
            // At least one group is emitted because the header lists always contain a "Group 1"
            // set, even when the maximum is 0.
            if (nMaxAdjustments < 1)
            {
                nMaxAdjustments = 1;
            }
            ObjectRow row = new ObjectRow();
            for (int ix = 0; ix < nMaxAdjustments; ix++)
            {
                if (ix < adjustments.Count)
                {
                    row.Add(adjustments[ix].GroupCode);
                    row.Add(adjustments[ix].ReasonCode);
                    row.Add(adjustments[ix].Amount);
                    row.Add(adjustments[ix].Quantity);
                }
                else
                {
                    row.Add(null);
                    row.Add(null);
                    row.Add(null);
                    row.Add(null);
                }
            }
            return row;
        }

        /// <summary>
        /// Joins the codes with commas and no spaces, for example ["N1","M2"] gives "N1,M2". An
        /// empty list gives "".
        /// </summary>
        static string remarkCodes(List<string> remarkCodes)
        {
            string str = "";
            foreach (string code in remarkCodes)
            {
                if (str.Length > 0) str += ",";
                str += code;
            }
            return str;
        }

        /// <summary>
        /// Returns the code of the first payer secondary ID whose qualifier is "2U", or "" if there
        /// is none. This fills the "Pay #" column.
        /// </summary>
        static string PayerNumber(C835 c835)
        {
            string str = "";
            foreach(QuoteCode code in c835.Payer.SecondaryIDs.Codes)
            {
                if (code.Qualifier == "2U")
                {
                    str = code.Code;
                    break;
                }
            }

            return str;
        }
    }
}
