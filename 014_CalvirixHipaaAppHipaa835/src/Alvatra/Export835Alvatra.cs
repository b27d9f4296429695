/*
 * Turns the 835 payment transactions of a parsed EDI file into a workbook with one sheet per
 * transaction. Each sheet holds a single table: a row for each claim, followed by that claim's
 * service-line rows. Export835Alvatra.Create checks that every functional group and transaction
 * set is an 835 and collects the C835 objects. It then computes one Max835Count across all of
 * them, so every sheet gets the same repeated adjustment and REF columns. Export835DetailAlvatra
 * builds those headers and the matching rows, and both must add cells in the same order and count,
 * padding with nulls where data is absent.
 */
using System.Collections.Generic;
using Calvirix.Hipaa.App.ExportUtil;
using Calvirix.Hipaa.Data;
using Calvirix.Hipaa.Data.H835;

namespace Calvirix.Hipaa.App.Hipaa835.Alvatra
{
    internal static class Export835DetailAlvatra
    {
        /// <summary>
        /// Fixed headers for the claim part of a row: eight payment-level values, the claim values,
        /// then the labels of the first claim adjustment slot, which adjustments always emits even
        /// when no claim has adjustments.
        /// </summary>
        private static List<string> ClaimColumns = new List<string>
        {
            "Total Amount",
            "Chk or EFT#",
            "Pmt Date",
            "Credit Debit",
            "Payer",
            "Pay #",
            "Payee",
            "Payee NPI",
            "Patient Control #",
            "Charged amount",
            "Paid Amount",
            "Patient Amount",
            "Patient Last",
            "First",
            "Patient ID",
            "Insured Last",
            "First",
            "Insured ID",
            "Prvoider Last",
            "Provider First",
            "Claim Status",
            "Payer Claim Control #",
            "Claim Allowed",
            "Remark Code",
            "Claim Adjust Group 1",
            "Reason 1",
            "Amount 1",
            "Qty 1"
        };

        /// <summary>
        /// Fixed headers for a service line, ending with the first service adjustment slot; Columns
        /// appends the later slots and the REF columns.
        /// </summary>
        private static List<string> ServiceColumns = new List<string>
        {
            "Line #",
            "Proc Code Q",
            "Proc Code",
            "M1",
            "M2",
            "M3",
            "M4",
            "Charged",
            "Paid",
            "Revenue Code",
            "Unit Paid",
            "Svc Start",
            "Svc End",
            "Allowed",
            "Remark Code",
            "Line Adjust Group 1",
            "Reason 1",
            "Amount 1",
            "Qty 1"
        };

        /// <summary>
        /// Layout is claim columns, extra claim adjustment slots, service columns, extra service
        /// adjustment slots, then REF columns. The first slot of each kind is already in the static
        /// lists, so each loop adds only nMax - 1 more, numbered from 2. With nMaxClaimAdj = 3 it
        /// adds Group/Reason/Amount/Qty 2 and 3; with 0 or 1 it adds nothing.
        /// </summary>
        internal static List<string> Columns(Max835Count mc)
        {
            List<string> list = new List<string>();
            list.AddRange(ClaimColumns);
            for (int i = mc.nMaxClaimAdj - 1, iGroup = 2; i > 0; --i, ++iGroup)
            {
                list.Add("Group " + iGroup);
                list.Add("Reason " + iGroup);
                list.Add("Amount " + iGroup);
                list.Add("Qty " + iGroup);
            }
            list.AddRange(ServiceColumns);
            for (int i = mc.nMaxServiceAdj - 1, iGroup = 2; i > 0; --i, ++iGroup)
            {
                list.Add("Group " + iGroup);
                list.Add("Reason " + iGroup);
                list.Add("Amount " + iGroup);
                list.Add("Qty " + iGroup);
            }
            // Adds REF 1 through REF nMaxRefs, one per REF cell that ServiceLinePmt writes.
            for (int i = 1, iRef = mc.nMaxRefs; iRef > 0; --iRef, ++i)
            {
                list.Add("REF " + i);
            }
            
            return list;
        }

        /// <summary>
        /// The transaction's check-level values come first and are repeated on every claim row,
        /// followed by the claim's own values and its adjustments padded to mc.nMaxClaimAdj slots.
        /// Service lines are numbered from 1 in list order and passed with the claim row to
        /// AppendChildRows, whose result is returned unchanged.
        /// </summary>
        internal static List<ObjectRow> ClaimPayment(C835 c835, ClaimPmt pmt, Max835Count mc)
        {
            ObjectRow row = new ObjectRow();
            row.Add(money2string(c835.PaymentAmount));
            row.Add(c835.CheckOrEftNo);
            row.Add(date2String(c835.PaymentDate));
            row.Add(c835.CreditDebitCode);
            row.Add(c835.Payer.Name.ToString());
            row.Add(PayerNumber(c835));
            row.Add(c835.Payee.Provider.Name.ToString());
            row.Add(PayeeNPI(c835));

            row.Add(pmt.PatientControlNo);
            row.Add(money2string(pmt.ChargeAmount));
            row.Add(money2string(pmt.PaymentAmount));
            row.Add(money2string(pmt.PatientResponsibleAmount));
            // A missing name still adds its cells as nulls so every later column keeps its
            // position.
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
            row.Add(money2string(pmt.AllowedAmount));
            row.Add(remarkCodes(pmt.RemarkCodes));
            // Only the cells of the padded adjustment row are copied, extending this claim row in
            // place.
            row.Cells.AddRange(adjustments(pmt.Adjustments, mc.nMaxClaimAdj).Cells);

            List<ObjectRow> serviceLines = new List<ObjectRow>();
            int nLine = 1;
            foreach (ServiceLinePmt sl in pmt.ServiceLinePmts)
            {
                serviceLines.Add(ServiceLinePmt(nLine++, sl, mc.nMaxServiceAdj, mc.nMaxRefs));
            }
            return row.AppendChildRows(serviceLines, false);
        }

        /// <summary>
        /// Cells follow ServiceColumns order, then the adjustment slots, then nMaxRefs REF cells; a
        /// line with fewer REFs gets nulls for the rest, and REFs past nMaxRefs are not written.
        /// </summary>
        private static ObjectRow ServiceLinePmt(int nLine, ServiceLinePmt sl, int nMaxAdjustments, int nMaxRefs)
        {
            ObjectRow row = new ObjectRow();
            row.Add("" + nLine);
            
            ProcedureCode pc = sl.AdjudicatedPC;
            row.Add(pc.Qualifier);
            row.Add(pc.Code);
            row.Add(pc.Modifier1);
            row.Add(pc.Modifier2);
            row.Add(pc.Modifier3);
            row.Add(pc.Modifier4);
            row.Add(money2string(sl.ChargedAmount));
            row.Add(money2string(sl.PaymentAmount));
            row.Add(sl.NubcRevenueCode);
            // Missing units and dates become empty strings; service dates use month/day/four-digit
            // year, while the payment date uses the current culture's short date.
            row.Add((sl.PaidUoS == null) ? "" : sl.PaidUoS.ToString());
            row.Add((sl.ServiceStartDate == null) ? "" : string.Format("{0:MM/dd/yyyy}", sl.ServiceStartDate));
            row.Add((sl.ServiceEndDate == null) ? "" : string.Format("{0:MM/dd/yyyy}", sl.ServiceEndDate));
            row.Add(money2string(sl.AllowedAmount));
            row.Add(sl.RemarkCodes.ToString());
            row.Cells.AddRange(adjustments(sl.Adjustments, nMaxAdjustments).Cells);
            for (int i = 0; i < nMaxRefs; i++)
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
        /// Emits four cells (group, reason, amount, quantity) for each of nMaxAdjustments slots.
        /// Existing adjustments fill the first slots in list order, the remaining slots are nulls,
        /// and adjustments past the limit are left out. For example, two adjustments with
        /// nMaxAdjustments = 3 give eight values followed by four nulls.
        /// </summary>
        private static ObjectRow adjustments(List<PmtAdjustment> adjustments, int nMaxAdjustments)
        {
            if (nMaxAdjustments < 1)
            {
                nMaxAdjustments = 1; // We need if we put out the columns label for the first pair!!
            }
            ObjectRow row = new ObjectRow();
            for (int i = 0; i < nMaxAdjustments; i++)
            {
                if (i < adjustments.Count)
                {
                    row.Add(adjustments[i].GroupCode);
                    row.Add(adjustments[i].ReasonCode);
                    row.Add(money2string(adjustments[i].Amount));
                    row.Add(adjustments[i].Quantity);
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
        /// Joins with commas and no spaces, so codes "A" and "B" give "A,B" and an empty list gives
        /// an empty string.
        /// </summary>
        private static string remarkCodes(List<string> remarkCodes)
        {
            string stringValue = "";
            foreach (string s in remarkCodes)
            {
                if (stringValue.Length > 0)
                {
                    stringValue += ",";
                }
                stringValue += s;
            }
            return stringValue;
        }

        /// <summary>
        /// Returns the code of the first payer secondary ID whose qualifier is "2U", or an empty
        /// string when none matches.
        /// </summary>
        private static string PayerNumber(C835 c835)
        {
            string number = "";
            foreach (QuoteCode code in c835.Payer.SecondaryIDs.Codes)
            {
                if (code.Qualifier == "2U")
                {
                    number = code.Code;
                    break;
                }
            }
            return number;
        }

        /// <summary>
        /// Returns the payee provider's ID code only when its qualifier is "XX"; any other
        /// qualifier gives an empty string.
        /// </summary>
        private static string PayeeNPI(C835 c835)
        {
            string npi = "";
            if (c835.Payee.Provider.Name.IdCode.Qualifier == "XX")
            {
                npi = c835.Payee.Provider.Name.IdCode.Code;
            }
            return npi;
        }

        /// <summary>
        /// Uses the current culture's currency format; null gives an empty string rather than a
        /// zero amount.
        /// </summary>
        private static string money2string(decimal? original)
        {
            if (original != null)
            {
                return string.Format("{0:C}", original.Value);
            }
            return "";
        }

        private static string date2String(System.DateTime? d)
        {
            return (d == null) ? "" : d.Value.ToShortDateString();
        }
    }

    public class Export835Alvatra
    {
        /// <summary>
        /// Walks interchanges, functional groups and transaction sets in file order. It throws on
        /// the first group whose standard is neither 835 value, or on the first transaction set
        /// whose parsed data is not a C835, so no book is returned in either case.
        /// </summary>
        public static HipaaBook Create(Calvirix.Edi.Bin.CEdiFile edi835)
        {
            HipaaBook book = new HipaaBook(edi835.Name, "HIPAA 835 data exported to Excel", "");
            List<C835> c835s = new List<C835>();
            foreach (Calvirix.Edi.Bin.CISA isa in edi835)
            {
                foreach (Calvirix.Edi.Bin.CGS gs in isa)
                {
                    if (gs.Hipaa_Std != Calvirix.Edi.Bin.HIPAA_STD.CT835_ && gs.Hipaa_Std != Calvirix.Edi.Bin.HIPAA_STD.ENH835_)
                    {
                        throw new System.Exception("Functional group is not an 835." + gs.Hipaa_Std);
                    }
                    foreach (Calvirix.Edi.Bin.CST st in gs)
                    {
                        C835 c835 = st.HipaaData as C835;
                        if (c835 == null)
                        {
                            throw new System.Exception("Transaction set is not an 835.");
                        }
                        c835s.Add(c835);
                    }
                }
            }
            // The counts are taken over all transactions together so every sheet shares one column
            // layout.
            Max835Count mc = Export835.countAdjustments(c835s);
            for (int i = 0; i < c835s.Count; i++)
            {
                HipaaSheet sheet = convert835DetailAlvatra(c835s[i], mc);
                // Sheet numbers are 1-based and follow the order in which the transactions appear
                // in the file.
                sheet.Name = "835 Header and Detail " + (i + 1);
                sheet.Title = string.Format("HIPAA 835 Transaction ({0} of {1} in file: {2})", i + 1, c835s.Count, edi835.Name);
                book.WorkSheets.Add(sheet);
            }
            return book;
        }

        /// <summary>
        /// Flattens every claim payment group into one list and appends each claim's rows to a
        /// single table whose headers are built by Columns from the same counts.
        /// </summary>
        private static HipaaSheet convert835DetailAlvatra(C835 c835, Max835Count mc)
        {
            HipaaSheet sheet = new HipaaSheet();
            HipaaTable summaryTable = new HipaaTable(2, 1, "Claim Payments Data");
            summaryTable.Columns = Export835DetailAlvatra.Columns(mc);
            List<ObjectRow> rows = summaryTable.Rows;
            List<ClaimPmt> allClaimPmts = new List<ClaimPmt>();
            foreach (ClaimPmtGroup cliamPmtGroup in c835.ClaimPmtGroups)
            {
                allClaimPmts.AddRange(cliamPmtGroup.ClaimPmts);
            }
            foreach (ClaimPmt pmt in allClaimPmts)
            {
                rows.AddRange(Export835DetailAlvatra.ClaimPayment(c835, pmt, mc));
            }
            sheet.Tables.Add(summaryTable);
            return sheet;
        }
    }
}
