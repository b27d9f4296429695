/*
 * Builds the spreadsheet tables that show an 835 remittance: a header table of payment, payer and
 * payee fields, one table per claim payment group with its TS3 and TS2 summary values, and a
 * separate provider level adjustment table. Output835Header fills the header and then calls
 * createGroupTables, which stacks the group tables below it by advancing a running start row.
 * Every row is built through newRow from an array of strings. The formatting helpers turn null
 * money, decimal and date values into empty strings, so missing values leave blank cells instead
 * of failing.
 */
using Calvirix.Edi.Bin;
using Calvirix.Hipaa.App.Def;
using Calvirix.Hipaa.Data.H835;
using Calvirix.Util;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Calvirix.Hipaa.App.HipaaExport.R3
{
    static class H835Header
    {
        /// <summary>
        /// Two-column layout shared by the header table and every payment group table; each value,
        /// money or text, arrives as a string already formatted by the helpers below.
        /// </summary>
        static List<ObjectColumn> _HeaderColumns = new List<ObjectColumn>()
            { new ObjectColumn() { Name = "Descripton", ColumnType = ObjectType.String, Description = "Field description" },
              new ObjectColumn() { Name = "Value", ColumnType = ObjectType.Currency, Description = "Field value" }
            };
        /// <summary>
        /// Five-column layout for the provider adjustment table; its order matches the order of the
        /// five strings each adjustment row is built from.
        /// </summary>
        static List<ObjectColumn> _SummaryColumns = new List<ObjectColumn>()
            { new ObjectColumn() { Name = "Provider NPI", ColumnType = ObjectType.String, Description = "Provider NPI" },
              new ObjectColumn() { Name = "Fiscal Period Date", ColumnType = ObjectType.String, Description = "Fiscal Period" },
              new ObjectColumn() { Name = "Adjustment ID", ColumnType = ObjectType.String, Description = "Adjustment ID" },
              new ObjectColumn() { Name = "Reason", ColumnType = ObjectType.String, Description = "Adjustment Reason" },
              new ObjectColumn() { Name = "Amount", ColumnType = ObjectType.Currency, Description = "Adjustment Amount" }
            };
        /// <summary>
        /// Returns the header table first, followed by one table per claim payment group, so
        /// callers get at least one table even when the 835 has no groups.
        /// </summary>
        internal static List<HipaaTable> Output835Header(C835 c835)
        {
            List<HipaaTable> tables = new List<HipaaTable>();

            {
                // The first argument is the starting row, the same slot createGroupTables fills
                // with its running row; the header sits at row 2.
                HipaaTable table = new HipaaTable(2, 1, "HIPAA 835 Header Information");
                table.ColFormats = _HeaderColumns;
                List<ObjectRow> rows = table.Rows;

                rows.Add(newRow(new string[] { "Transaction Handle Code:", c835.TxnHandlingCode }));
                rows.Add(newRow(new string[] { "Total Amount", money2string(c835.PaymentAmount) }));
                rows.Add(newRow(new string[] { "Check or EFT #", c835.CheckOrEftNo }));
                rows.Add(newRow(new string[] { "Payment Date", date2String(c835.PaymentDate) }));
                rows.Add(newRow(new string[] { "Credit Debit", c835.CreditDebitCode }));
                rows.Add(newRow(new string[] { "Payment Method : Format", c835.PaymentMethodCode + " : " + c835.PaymentFormatCode }));
                // Rows with a single space and a null value act as separators between the payment,
                // payer and payee blocks.
                rows.Add(newRow(new string[] { " ", null}));
                rows.Add(newRow(new string[] { "Payer", c835.Payer.Name.ToString() }));
                rows.AddRange(partyAddressRows(c835.Payer.Address));
                rows.Add(newRow(new string[] { "Bank", string.Format("{0}: {1}", c835.PayerDFINumberQualifier, c835.PayerDFINumber) }));
                rows.Add(newRow(new string[] { "Account", string.Format("{0}: {1}", c835.PayerAccountNumberQualifier, c835.PayerAccountNumber) }));
                rows.Add(newRow(new string[] { "Payer ID", string.Format("{0}: {1}", c835.OriginatingCompanyID, c835.OriginatingCompanySupplementalCode) }));
                rows.Add(newRow(new string[] { " ", null }));

                rows.Add(newRow(new string[] { "Payee", c835.Payee.Provider.Name.ToString() }));
                rows.Add(newRow(new string[] { "Bank", string.Format("{0}: {1}", c835.PayeeDFINumberQualifier, c835.PayeeDFINumber) }));
                rows.Add(newRow(new string[] { "Account", string.Format("{0}: {1}", c835.PayeeAccountNumberQualifier, c835.PayeeAccountNumber) }));
                rows.AddRange(partyAddressRows(c835.Payee.Provider.Address));

                // The count row ends the header; with the address helper adding two rows per
                // party, the header holds 20 rows in all, starting at row 2.
                rows.Add(newRow(new string[] { string.Format("835 has total {0} Claim Payment Groups", c835.ClaimPmtGroups.Count), null }));

                tables.Add(table);

                // Group tables begin at row 30, below the 20-row header, and each later table is
                // placed after the one before it.
                List<HipaaTable> cpgTables = createGroupTables(c835, 30);
                tables.AddRange(cpgTables);
            }

            return tables;
        }
        /// <summary>
        /// firstRow is a local copy advanced after each group, so the first table starts at the
        /// given row and each next one starts its predecessor's row count plus five rows later.
        /// </summary>
        static List<HipaaTable> createGroupTables(C835 c835, int firstRow)
        {
            List<HipaaTable> tables = new List<HipaaTable>();
            for (int i = 0; i < c835.ClaimPmtGroups.Count; i++)
            {
                ClaimPmtGroup cpg = c835.ClaimPmtGroups[i];
                // Group numbers in the title are 1-based, e.g. the third of four groups is titled
                // Payment Group 3 of 4.
                HipaaTable table = new HipaaTable(firstRow, 1, $"Payment Group {(i + 1)} of {c835.ClaimPmtGroups.Count} in this transaction");
                table.ColFormats = _HeaderColumns;
                List<ObjectRow> rows = table.Rows;
                rows.Add(newRow(new string[] { "TS3 Data (Provider Summary Information)", null}));
                // Without a TS3 segment, a single No Data row replaces the fourteen TS3 rows, so
                // the section heading is never left alone.
                if (cpg.TS3Present)
                {
                    rows.Add(newRow(new string[] { "Provider ID, TS3 01 ", cpg.ProviderID }));
                    rows.Add(newRow(new string[] { "Facility Type Code, TS3 02 ", cpg.FacilityTypeCode }));
                    rows.Add(newRow(new string[] { "Fiscal Period Date, TS3 03 ", cpg.FiscalPeriod }));
                    rows.Add(newRow(new string[] { "Total Claim Count, TS3 04 ", decimal2string(cpg.TotalClaimCount) }));
                    rows.Add(newRow(new string[] { "Total Claim Charge, TS3 05 ", money2string(cpg.TotalClaimCharge) }));
                    rows.Add(newRow(new string[] { "Total MSP Payer Amount, TS3 13 ", money2string(cpg.TotalMSPPayerAmount) }));
                    rows.Add(newRow(new string[] { "Total Non Lab Charge Amount, TS3 15 ", money2string(cpg.TotalNonLabChargeAmount) }));
                    rows.Add(newRow(new string[] { "Total HCPCS Reported Charge, TS3 17 ", money2string(cpg.TotalHCPCSReportedChargeAmount) }));
                    rows.Add(newRow(new string[] { "Total HCPCS Payable Amount, TS3 18 ", money2string(cpg.TotalHCPCSPayableAmount) }));
                    rows.Add(newRow(new string[] { "Total Professional Component, TS3 20 ", money2string(cpg.TotalProfessionalComponentAmount) }));
                    rows.Add(newRow(new string[] { "Total MSP Patient Liability, TS3 21 ", money2string(cpg.TotalMSPPatientLiabilityNetAmount) }));
                    rows.Add(newRow(new string[] { "Total Patient Reimbursement, TS3 22 ", money2string(cpg.TotalPatientReimbursementAmount) }));
                    rows.Add(newRow(new string[] { "Total PIP Claim Count, TS3 23 ", cpg.TotalPIPClaimCount  }));
                    rows.Add(newRow(new string[] { "Total PIP Adjustment Amount, TS3 24 ", money2string(cpg.TotalPIPAdjustmentAmount) }));
                }
                else
                {
                    rows.Add(newRow(new string[] { "No Data", null }));
                }
                rows.Add(newRow(new string[] { " ", null }));

                rows.Add(newRow(new string[] { "TS2 Data (Provider Supplemental Summary Info)", null}));
                // Same pattern as TS3: nineteen value rows when present, otherwise one No Data
                // row.
                if (cpg.TS2Present)
                {
                    rows.Add(newRow(new string[] { "Total DRG Amount TS2 01", money2string(cpg.TS201) }));                 
                    rows.Add(newRow(new string[] { "Total Federal Specific Amount TS2 02", money2string(cpg.TS202) }));
                    rows.Add(newRow(new string[] { "Total Hospital Specific Amount TS2 03", money2string(cpg.TS203) }));
                    rows.Add(newRow(new string[] { "Total Disproportionate Share Amount TS2 04", money2string(cpg.TS204) }));
                    rows.Add(newRow(new string[] { "Total Capital Amount TS2 05", money2string(cpg.TS205) }));
                    rows.Add(newRow(new string[] { "Total Indirect Medical Education Amount TS2 06", money2string(cpg.TS206) }));
                    rows.Add(newRow(new string[] { "Total Outlier Day Count TS2 07", decimal2string(cpg.TS207) }));
                    rows.Add(newRow(new string[] { "Total Day Outlier Amount TS2 08", money2string(cpg.TS208) }));
                    rows.Add(newRow(new string[] { "Total Cost Outlier Amount TS2 09", money2string(cpg.TS209) }));
                    rows.Add(newRow(new string[] { "Average DRG Length of Stay TS2 10", decimal2string(cpg.TS210) }));
                    rows.Add(newRow(new string[] { "Total Discharge Count TS2 11", decimal2string(cpg.TS211) }));
                    rows.Add(newRow(new string[] { "Total Cost Report Day Count TS2 12", decimal2string(cpg.TS212)}));
                    rows.Add(newRow(new string[] { "Total Covered Day Count TS2 13", decimal2string(cpg.TS213) }));
                    rows.Add(newRow(new string[] { "Total Noncovered Day Count TS2 14", decimal2string(cpg.TS214) }));
                    rows.Add(newRow(new string[] { "Total MSP Pass Through Amount TS2 15", money2string(cpg.TS215) }));
                    rows.Add(newRow(new string[] { "Average DRG Weight TS2 16", decimal2string(cpg.TS216) }));
                    rows.Add(newRow(new string[] { "Total PPS Capital FSP DRG Amount TS2 17", money2string(cpg.TS217) }));
                    rows.Add(newRow(new string[] { "Total PPS Capital HSP DRG Amount TS2 18", money2string(cpg.TS218) }));
                    rows.Add(newRow(new string[] { "Total PPS PRILAVEL DRG AmountTS2 19", money2string(cpg.TS219) }));
                }
                else
                {
                    rows.Add(newRow(new string[] { "No Data", null }));
                }

                // Worked example: with both segments present the table has 1 + 14 + 1 + 1 + 19 =
                // 36 rows, so a group starting at row 30 puts the next at 71; with neither present
                // it has 5 rows and the next starts at 40.
                firstRow += rows.Count + 5;
                tables.Add(table);
            }
            return tables;
        }

        /// <summary>
        /// Builds a standalone table with one row per adjustment, grouped by provider; it has no
        /// rows when the 835 has no provider level adjustments.
        /// </summary>
        internal static HipaaTable Output835ProviderAdjustments(C835 c835)
        {
            HipaaTable table = new HipaaTable(2, 4, "Provider Level Adjustments");
            table.ColFormats = _SummaryColumns;
            List<ObjectRow> rows = table.Rows;

            if (c835.ProviderLevelAdjustments.Count > 0)
            {
                for (int i = 0; i < c835.ProviderLevelAdjustments.Count; i++)
                {
                    ProviderLevelAdjustment pla = c835.ProviderLevelAdjustments[i];
                    for (int a = 0; a < pla.ProviderAdjustments.Count; a++)
                    {
                        string provdierNPI = "";
                        string fiscalPeriod = "";
                        // Provider NPI and fiscal period appear only on the first adjustment row
                        // of each provider, so the group reads as one block; later rows leave
                        // those cells empty.
                        if (a == 0)
                        {
                            provdierNPI = pla.ProviderNPI;
                            fiscalPeriod = pla.FiscalPeriod;
                        }
                        ProviderAdjustment adj = pla.ProviderAdjustments[a];
                        // A missing amount becomes an empty cell, the same rule money2string
                        // applies.
                        string strAmount = (adj.Amount.HasValue) ? (adj.Amount.Value.ToString("C")) : "";
                        rows.Add(newRow(new string[] { provdierNPI, fiscalPeriod, adj.AdjustmentID, adj.Reason, strAmount }));
                    }
                    // A blank separator row follows each provider, even one with no adjustments,
                    // so such a provider shows up only as an empty line.
                    rows.Add(newRow(new string[] { " ", null, null, null, null }));
                }
            }

            table.Rows = rows;

            return table;
        }
        /// <summary>
        /// Each string becomes one entry in order, and row.Add is called for null entries too, so
        /// separator rows still supply one entry per column.
        /// </summary>
        static ObjectRow newRow(params string[] fields)
        {
            ObjectRow row = new ObjectRow();
            foreach (string fld in fields)
                row.Add(fld);
            return row;
        }
        /// <summary>
        /// Always yields two rows; string concatenation treats null parts as empty, so a missing
        /// second address line leaves a trailing space, and City Austin, State TX, Zip 78701 gives
        /// Austin, TX 78701.
        /// </summary>
        static List<ObjectRow> partyAddressRows(Calvirix.Hipaa.Data.USAddress Party)
        {
            List <ObjectRow> rows = new List<ObjectRow>();
            rows.Add(newRow(new string[] { "Address", Party.Address + " " + Party.Address2 }));
            rows.Add(newRow(new string[] { "City, State Zip", Party.City + ", " + Party.State + " " + Party.Zip }));
            return rows;
        }
        /// <summary>
        /// Uses the current culture's currency format, e.g. 1234.5 becomes $1,234.50 under en-US;
        /// null gives an empty string.
        /// </summary>
        static string money2string(decimal? d)
        {
            return (d.HasValue) ? d.Value.ToString("C") : "";
        }
        /// <summary>
        /// Uses the default decimal format, so counts and averages keep the scale the value
        /// carries, e.g. 3.50 stays 3.50.
        /// </summary>
        static string decimal2string(decimal? d)
        {
            return (d.HasValue) ? d.Value.ToString() : "";
        }
        /// <summary>
        /// Only the date part is shown, in the current culture's short date pattern; the time of
        /// day is dropped.
        /// </summary>
        static string date2String(DateTime? d)
        {
            return (d.HasValue) ? d.Value.ToShortDateString() : "";
        }
    }
}
