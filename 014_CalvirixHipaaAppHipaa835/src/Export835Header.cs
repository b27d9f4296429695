/*
 * Builds the tables for one transaction's header sheet. The first is a two-column
 * description/value table of payment, payer and payee details. Then comes one table per claim
 * payment group with its TS3 and TS2 summary values, and finally a table of provider-level
 * adjustments. The group tables are stacked with a running first-row value so each starts below
 * the previous one. Small helpers turn nullable money, numbers and dates into strings, with an
 * empty string for null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Calvirix.Hipaa.Data.H835;
using Calvirix.Hipaa.App.ExportUtil;
using Calvirix.Hipaa.Data;

namespace Calvirix.Hipaa.App.Hipaa835
{
    static class Export835Header
    {
        /// <summary>
        /// The main table holds 20 rows. The group tables are placed from row 30, below it.
        /// </summary>
        internal static List<HipaaTable> OutputDetail(C835 c835)
        {
            List<HipaaTable> tables = new List<HipaaTable>();
            HipaaTable table = new HipaaTable(2, 1, "HIPAA 835 Header Information");
            table.Columns = new List<string>
            {
                 "Descripton", "Value",
            };
            List<ObjectRow> rows = table.Rows;

            rows.Add(newRow(new string[] { "Transaction Handle Code:", c835.TxnHandlingCode}));
            rows.Add(newRow(new string[] { "Total Amount", money2string(c835.PaymentAmount) }));
            rows.Add(newRow(new string[] { "Check or EFT #", c835.CheckOrEftNo }));
            rows.Add(newRow(new string[] { "Payment Date", date2String(c835.PaymentDate) }));
            rows.Add(newRow(new string[] { "Credit Debit", c835.CreditDebitCode }));
            rows.Add(newRow(new string[] { "Payment Method : Format", c835.PaymentMethodCode + " : " + c835.PaymentFormatCode}));
            // Rows holding a single space act as blank separators between sections.
            rows.Add(newRow(new string[]{" "}));
            // Payer, its Name and its Address must be set; the code reads them without null
            // checks.
            rows.Add(newRow(new string[] { "Payer", c835.Payer.Name.ToString()}));
            rows.AddRange(partyAddressRows(c835.Payer.Address));
            rows.Add(newRow(new string[] { "Bank", String.Format("{0}: {1}", c835.PayerDFINumberQualifier, c835.PayerDFINumber) }));
            rows.Add(newRow(new string[] { "Account", String.Format("{0}: {1}", c835.PayerAccountNumberQualifier, c835.PayerAccountNumber) }));
            rows.Add(newRow(new string[] { "Payer ID", String.Format("{0}: {1}", c835.OriginatingCompanyID, c835.OriginatingCompanySupplementalCode)}));
            rows.Add(newRow(new string[] { " " }));
            // Payee.Provider with its Name and Address must likewise be non-null here.
            rows.Add(newRow(new string[] { "Payee", c835.Payee.Provider.Name.ToString()}));
            rows.Add(newRow(new string[] { "Bank", String.Format("{0}: {1}", c835.PayeeDFINumberQualifier, c835.PayeeDFINumber) }));
            rows.Add(newRow(new string[] { "Account", String.Format("{0}: {1}", c835.PayeeAccountNumberQualifier, c835.PayeeAccountNumber) }));
            rows.AddRange(partyAddressRows(c835.Payee.Provider.Address));
            rows.Add(newRow(new string[] { String.Format("835 has total {0} Claim Payment Groups", c835.ClaimPmtGroups.Count)}));
            tables.Add(table);

            List<HipaaTable> groupTables = createGroupTables(c835, 30);
            tables.AddRange(groupTables);
            return tables;
        }

        /// <summary>
        /// Each table is created at the current firstRow, which is then moved past it. With both
        /// TS3 and TS2 present a table has 36 rows, so a start of 30 moves to 30 + 36 + 5 = 71.
        /// With neither present it has 5 rows, so 30 moves to 40.
        /// </summary>
        private static List<HipaaTable> createGroupTables(C835 c835, int firstRow)
        {
            List<HipaaTable> groupTables = new List<HipaaTable>();
            for (int i = 0; i < c835.ClaimPmtGroups.Count; i++)
            {
                ClaimPmtGroup group = c835.ClaimPmtGroups[i];
                HipaaTable groupTable = new HipaaTable(firstRow, 1, String.Format("Payment Group {0} of {1} in this transaction", i+1, c835.ClaimPmtGroups.Count));
                groupTable.Columns = new List<string>
                {
                     "Description", "Value",
                };
                List<ObjectRow> groupRow = groupTable.Rows;
                groupRow.Add(newRow(new string[] { "TS3 Data (Provider Summary Information)" }));
                // Without a TS3 segment a single "No Data" row replaces the 14 value rows. This
                // changes the row count used for the next table's position.
                if (group.TS3Present)
                {
                    groupRow.Add(newRow(new string[] { "Provider ID, TS3 01 ", group.ProviderID }));
                    groupRow.Add(newRow(new string[] { "Facility Type Code, TS3 02 ", group.FacilityTypeCode }));
                    groupRow.Add(newRow(new string[] { "Fiscal Period Date, TS3 03 ", group.FiscalPeriod }));
                    groupRow.Add(newRow(new string[] { "Total Claim Count, TS3 04 ", decimal2string(group.TotalClaimCount) }));
                    groupRow.Add(newRow(new string[] { "Total Claim Charge, TS3 05 ", money2string(group.TotalClaimCharge) }));
                    groupRow.Add(newRow(new string[] { "Total MSP Payer Amount, TS3 13 ", money2string(group.TotalMSPPayerAmount) }));
                    groupRow.Add(newRow(new string[] { "Total Non Lab Charge Amount, TS3 15 ", money2string(group.TotalNonLabChargeAmount) }));
                    groupRow.Add(newRow(new string[] { "Total HCPCS Reported Charge, TS3 17 ", money2string(group.TotalHCPCSReportedChargeAmount) }));
                    groupRow.Add(newRow(new string[] { "Total HCPCS Payable Amount, TS3 18 ", money2string(group.TotalHCPCSPayableAmount) }));
                    groupRow.Add(newRow(new string[] { "Total Professional Component, TS3 20 ", money2string(group.TotalProfessionalComponentAmount) }));
                    groupRow.Add(newRow(new string[] { "Total MSP Patient Liability, TS3 21 ", money2string(group.TotalMSPPatientLiabilityNetAmount) }));
                    groupRow.Add(newRow(new string[] { "Total Patient Reimbursement, TS3 22 ", money2string(group.TotalPatientReimbursementAmount) }));
                    groupRow.Add(newRow(new string[] { "Total PIP Claim Count, TS3 23 ", group.TotalPIPClaimCount }));
                    groupRow.Add(newRow(new string[] { "Total PIP Adjustment Amount, TS3 24 ", money2string(group.TotalPIPAdjustmentAmount) }));
                }
                else
                {
                    groupRow.Add(newRow(new string[] { "No Data" }));
                }
                groupRow.Add(newRow(new string[] { " " }));
                groupRow.Add(newRow(new string[] { "TS2 Data (Provider Supplemental Summary Info)" }));
                // TS2 values are read only when the segment was present; otherwise one "No Data"
                // row is written.
                if (group.TS2Present)
                {
                    groupRow.Add(newRow(new string[] { "Total DRG Amount TS2 01", money2string(group.TS201) }));
                    groupRow.Add(newRow(new string[] { "Total Federal Specific Amount TS2 02", money2string(group.TS202) }));
                    groupRow.Add(newRow(new string[] { "Total Hospital Specific Amount TS2 03", money2string(group.TS203) }));
                    groupRow.Add(newRow(new string[] { "Total Disproportionate Share Amount TS2 04", money2string(group.TS204) }));
                    groupRow.Add(newRow(new string[] { "Total Capital Amount TS2 05", money2string(group.TS205) }));
                    groupRow.Add(newRow(new string[] { "Total Indirect Medical Education Amount TS2 06", money2string(group.TS206) }));
                    groupRow.Add(newRow(new string[] { "Total Outlier Day Count TS2 07", decimal2string(group.TS207) }));
                    groupRow.Add(newRow(new string[] { "Total Day Outlier Amount TS2 08", money2string(group.TS208) }));
                    groupRow.Add(newRow(new string[] { "Total Cost Outlier Amount TS2 09", money2string(group.TS209) }));
                    groupRow.Add(newRow(new string[] { "Average DRG Length of Stay TS2 10", decimal2string(group.TS210) }));
                    groupRow.Add(newRow(new string[] { "Total Discharge Count TS2 11", decimal2string(group.TS211) }));
                    groupRow.Add(newRow(new string[] { "Total Cost Report Day Count TS2 12", decimal2string(group.TS212) }));
                    groupRow.Add(newRow(new string[] { "Total Covered Day Count TS2 13", decimal2string(group.TS213) }));
                    groupRow.Add(newRow(new string[] { "Total Noncovered Day Count TS2 14", decimal2string(group.TS214) }));
                    groupRow.Add(newRow(new string[] { "Total MSP Pass Through Amount TS2 15", money2string(group.TS215) }));
                    groupRow.Add(newRow(new string[] { "Average DRG Weight TS2 16", decimal2string(group.TS216) }));
                    groupRow.Add(newRow(new string[] { "Total PPS Capital FSP DRG Amount TS2 17", money2string(group.TS217) }));
                    groupRow.Add(newRow(new string[] { "Total PPS Capital HSP DRG Amount TS2 18", money2string(group.TS218) }));
                    groupRow.Add(newRow(new string[] { "Total PPS PRILAVEL DRG AmountTS2 19", money2string(group.TS219) }));
                }
                else
                {
                    groupRow.Add(newRow(new string[] { "No Data" }));
                }
                // The update happens after this table was constructed, so it affects only the next
                // group's starting row.
                firstRow += groupRow.Count + 5;

                // Each group table gets a right-alignment format on column 1.
                HippaFormat format = new HippaFormat();
                format.Align = HipaaTextAlign.Right;
                format.Column = 1;
                groupTable.Formats.Add(format);
                groupTables.Add(groupTable);
            }
            return groupTables;
        }

        /// <summary>
        /// Only the first row of each provider block shows the NPI and fiscal period; the later
        /// rows leave them empty. A spacer row follows every provider block, including one with no
        /// adjustments. With no provider adjustments the table has headings but no rows.
        /// </summary>
        internal static HipaaTable OutputProviderAdjustments(C835 c835)
        {
            HipaaTable table = new HipaaTable(2, 4, "Provider Level Adjustments");
            table.Columns = new List<string>
            {
                "Provider NPI", "Fiscal Period Date", "adjustment ID", "Reason", "Amount",
            };
            List<ObjectRow> rows = table.Rows;
            if (c835.ProviderLevelAdjustments.Count > 0)
            {
                for (int i = 0; i < c835.ProviderLevelAdjustments.Count; i++)
                {
                    ProviderLevelAdjustment pls = c835.ProviderLevelAdjustments[i];
                    for (int j = 0; j < pls.ProviderAdjustments.Count; j++)
                    {
                        string strNpi = "";
                        string strDate = "";
                        if (j == 0)
                        {
                            strNpi = pls.ProviderNPI;
                            strDate = pls.FiscalPeriod;
                        }
                        ProviderAdjustment adj = pls.ProviderAdjustments[j];
                        // A missing amount shows as an empty cell; otherwise it is formatted as
                        // currency.
                        string strAmount = adj.Amount == null ? "" : adj.Amount.Value.ToString("C");
                        rows.Add(newRow(new string[] { strNpi, strDate, adj.AdjustmentID, adj.Reason, strAmount }));
                    }
                    rows.Add(newRow(new string[] { " " }));
                }
            }
            table.Rows = rows;
            return table;
        }
        /// <summary>
        /// Adds one cell per string in order. A one-element array yields a single-cell heading or
        /// spacer row.
        /// </summary>
        private static ObjectRow newRow(params string[] fields)
        {
            ObjectRow row = new ObjectRow();

            foreach (string s in fields)
            {
                row.Add(s);
            }
            return row;
        }

        /// <summary>
        /// Produces exactly two rows. A null Address2, City, State or Zip joins as an empty string,
        /// but a null Party throws.
        /// </summary>
        private static List<ObjectRow> partyAddressRows(Calvirix.Hipaa.Data.USAddress Party)
        {
            return new List<ObjectRow>
            {
                newRow(new string[] { "Address", Party.Address + " " + Party.Address2}),
                newRow(new string[] { "City, State Zip", Party.City + ", " + Party.State + " " + Party.Zip }),
             };
        }

        /// <summary>
        /// Uses the current culture's currency format; null becomes "".
        /// </summary>
        private static string money2string(decimal? d)
        {
            if (d != null)
                return d.Value.ToString("C");
            else
                return "";
        }

        /// <summary>
        /// Uses the default decimal formatting; null becomes "".
        /// </summary>
        private static string decimal2string(decimal? d)
        {
            if (d != null)
                return d.Value.ToString();
            else
                return "";
        }

        /// <summary>
        /// Uses the current culture's short date pattern; null becomes "".
        /// </summary>
        private static string date2String(DateTime? d)
        {
            if (d != null)
                return d.Value.ToShortDateString();
            else
                return "";
        }

        /// <summary>
        /// Null becomes ""; otherwise the default integer text is returned.
        /// </summary>
        private static string integer2string(int? i)
        {
            if (i != null)
                return i.Value.ToString();
            else
                return "";
        }
    }
}
