/*
 * Builds the non-detail tables of an 835 export and the file-wide counts that the detail export is
 * sized from. OutputDetail emits a header table of payment, payer and payee fields, followed by
 * one table per claim payment group, which createGroupTables stacks beneath it from row 30.
 * OutputProviderAdjustments lists provider-level adjustments in per-provider blocks. Max835Count
 * scans a list of transactions for the largest adjustment and reference counts and for the
 * distinct adjustment codes, placing deductible, copay and coinsurance codes first. Nullable
 * values go through helpers that return an empty string for null.
 */
namespace Calvirix.Hipaa.App.Hipaa835
{
    using System;
    using System.Collections.Generic;
    using Calvirix.Hipaa.App.Def;
    using Calvirix.Hipaa.Data;
    using Calvirix.Hipaa.Data.H835;

    internal static class Export835Header
    {
        /// <summary>
        /// Returns the header table first, then the group tables in ClaimPmtGroups order; the
        /// header table is always present.
        /// </summary>
        internal static List<HipaaTable> OutputDetail(C835 c835)
        {
            List<HipaaTable> hts = new List<HipaaTable>();

            // The first constructor argument is the start row, as createGroupTables shows by
            // advancing it. This table starts at 2 and gets 20 rows: 16 single rows plus two
            // two-row addresses.
            HipaaTable ht = new HipaaTable(2, 1, "HIPAA 835 Header Information");
            ht.Columns = new List<string> { "Descripton", "Value" };
            List<ObjectRow> rows = ht.Rows;

            rows.Add(newRow("Transaction Handle Code:", c835.TxnHandlingCode));
            rows.Add(newRow("Total Amount", money2string(c835.PaymentAmount)));
            rows.Add(newRow("Check or EFT #", c835.CheckOrEftNo));
            rows.Add(newRow("Payment Date", date2String(c835.PaymentDate)));
            rows.Add(newRow("Credit Debit", c835.CreditDebitCode));
            // Method and format codes share one cell as "method : format"; string concatenation
            // renders a null code as empty text.
            rows.Add(newRow("Payment Method : Format", c835.PaymentMethodCode + " : " + c835.PaymentFormatCode));
            // A one-cell row holding a space separates the sections.
            rows.Add(newRow(" "));
            
            rows.Add(newRow("Payer" ,c835.Payer.Name.ToString()));
            rows.AddRange(partyAddressRows(c835.Payer.Address));
            // Each bank, account or ID row pairs its two values as "qualifier: number".
            rows.Add(newRow("Bank", string.Format("{0}: {1}", c835.PayerDFINumberQualifier, c835.PayerDFINumber)));
            rows.Add(newRow("Account", string.Format("{0}: {1}", c835.PayerAccountNumberQualifier, c835.PayerAccountNumber)));
            rows.Add(newRow("Payer ID", string.Format("{0}: {1}", c835.OriginatingCompanyID, c835.OriginatingCompanySupplementalCode)));
            rows.Add(newRow(" "));
            
            rows.Add(newRow("Payee", c835.Payee.Provider.Name.ToString()));
            rows.Add(newRow("Bank", string.Format("{0}: {1}", c835.PayeeDFINumberQualifier, c835.PayeeDFINumber)));
            rows.Add(newRow("Account", string.Format("{0}: {1}", c835.PayeeAccountNumberQualifier, c835.PayeeAccountNumber)));
            rows.AddRange(partyAddressRows(c835.Payee.Provider.Address));
            // The closing row is a single cell, e.g. "835 has total 2 Claim Payment Groups".
            rows.Add(newRow(string.Format("835 has total {0} Claim Payment Groups", c835.ClaimPmtGroups.Count)));
            hts.Add(ht);

            // Group tables start at row 30, clear of the header table's 20 rows that begin at row
            // 2.
            List<HipaaTable> cpghts = createGroupTables(c835, 30);
            hts.AddRange(cpghts);


            return hts;

        }

        /// <summary>
        /// firstRow is the start row of the first group table and is advanced after each table so
        /// the next one lands below it. Each table always carries the TS3 and TS2 headings, with a
        /// "No Data" row in place of a segment's fields when that segment is absent.
        /// </summary>
        private static List<HipaaTable> createGroupTables(C835 c835, int firstRow)
        {
            List<HipaaTable> hts = new List<HipaaTable>();
            for (int i = 0; i < c835.ClaimPmtGroups.Count; i++)
            {
                ClaimPmtGroup cpg = c835.ClaimPmtGroups[i];

                HipaaTable ht = new HipaaTable(firstRow, 1, string.Format("Payment Group {0} of {1} in this transaction", i+1, c835.ClaimPmtGroups.Count));
                ht.Columns = new List<string> { "Description", "Value" };
                List<ObjectRow> rows = ht.Rows;

                rows.Add(newRow("TS3 Data (Provider Summary Information)"));
                // TS3 fields are written only when the segment was present. Amounts use currency
                // format, counts use plain decimal text, and null values become empty cells.
                if (cpg.TS3Present)
                {
                    rows.Add(newRow("Provider ID, TS3 01 ", cpg.ProviderID));
                    rows.Add(newRow("Facility Type Code, TS3 02 ", cpg.FacilityTypeCode));
                    rows.Add(newRow("Fiscal Period Date, TS3 03 ", cpg.FiscalPeriod));
                    rows.Add(newRow("Total Claim Count, TS3 04 ", decimal2string(cpg.TotalClaimCount)));
                    rows.Add(newRow("Total Claim Charge, TS3 05 ", money2string(cpg.TotalClaimCharge)));
                    rows.Add(newRow("Total MSP Payer Amount, TS3 13 ", money2string(cpg.TotalMSPPayerAmount)));
                    rows.Add(newRow("Total Non Lab Charge Amount, TS3 15 ", money2string(cpg.TotalNonLabChargeAmount)));
                    rows.Add(newRow("Total HCPCS Reported Charge, TS3 17 ", money2string(cpg.TotalHCPCSReportedChargeAmount)));
                    rows.Add(newRow("Total HCPCS Payable Amount, TS3 18 ", money2string(cpg.TotalHCPCSPayableAmount)));
                    rows.Add(newRow("Total Professional Component, TS3 20 ", money2string(cpg.TotalProfessionalComponentAmount)));
                    rows.Add(newRow("Total MSP Patient Liability, TS3 21 ", money2string(cpg.TotalMSPPatientLiabilityNetAmount)));
                    rows.Add(newRow("Total Patient Reimbursement, TS3 22 ", money2string(cpg.TotalPatientReimbursementAmount)));
                    rows.Add(newRow("Total PIP Claim Count, TS3 23 ", cpg.TotalPIPClaimCount));
                    rows.Add(newRow("Total PIP Adjustment Amount, TS3 24 ", money2string(cpg.TotalPIPAdjustmentAmount)));
                }
                else
                {
                    rows.Add(newRow("No Data"));
                }
     
                rows.Add(newRow(" "));
                rows.Add(newRow("TS2 Data (Provider Supplemental Summary Info)"));
                if (cpg.TS2Present)
                {

                    rows.Add(newRow("Total DRG Amount TS2 01", money2string(cpg.TS201)));
                    rows.Add(newRow("Total Federal Specific Amount TS2 02", money2string(cpg.TS202)));
                    rows.Add(newRow("Total Hospital Specific Amount TS2 03", money2string(cpg.TS203)));
                    rows.Add(newRow("Total Disproportionate Share Amount TS2 04", money2string(cpg.TS204)));
                    rows.Add(newRow("Total Capital Amount TS2 05", money2string(cpg.TS205)));
                    rows.Add(newRow("Total Indirect Medical Education Amount TS2 06", money2string(cpg.TS206)));
                    rows.Add(newRow("Total Outlier Day Count TS2 07", decimal2string(cpg.TS207)));
                    rows.Add(newRow("Total Day Outlier Amount TS2 08", money2string(cpg.TS208)));
                    rows.Add(newRow("Total Cost Outlier Amount TS2 09", money2string(cpg.TS209)));
                    rows.Add(newRow("Average DRG Length of Stay TS2 10", decimal2string(cpg.TS210)));
                    rows.Add(newRow("Total Discharge Count TS2 11", decimal2string(cpg.TS211)));
                    rows.Add(newRow("Total Cost Report Day Count TS2 12", decimal2string(cpg.TS212)));
                    rows.Add(newRow("Total Covered Day Count TS2 13", decimal2string(cpg.TS213)));
                    rows.Add(newRow("Total Noncovered Day Count TS2 14", decimal2string(cpg.TS214)));
                    rows.Add(newRow("Total MSP Pass Through Amount TS2 15", money2string(cpg.TS215)));
                    rows.Add(newRow("Average DRG Weight TS2 16", decimal2string(cpg.TS216)));
                    rows.Add(newRow("Total PPS Capital FSP DRG Amount TS2 17", money2string(cpg.TS217)));
                    rows.Add(newRow("Total PPS Capital HSP DRG Amount TS2 18", money2string(cpg.TS218)));
                    rows.Add(newRow("Total PPS PRILAVEL DRG AmountTS2 19", money2string(cpg.TS219)));

                }
                else
                {
                    rows.Add(newRow("No Data"));

                }
               
                // The next table starts rows.Count + 5 rows later. With both segments present, a
                // table has 36 rows (two headings, 14 TS3, 19 TS2, one spacer), so a table at 30
                // pushes the next to 71. With neither present it has 5 rows, and the next starts
                // 10 rows on.
                firstRow += (rows.Count + 5);
                hts.Add(ht);

           
            }
            return hts;

        }
        /// <summary>
        /// Produces one table with a row per adjustment across all providers; when there are no
        /// provider-level adjustments, the table has columns but no rows.
        /// </summary>
        internal static HipaaTable OutputProviderAdjustments(C835 c835)
        {
            HipaaTable ht = new HipaaTable(2, 4, "Provider Level Adjustments");
            ht.Columns = new List<string> { "Provider NPI", "Fiscal Period Date", "adjustment ID", "Reason", "Amount" };
            List<ObjectRow> rows = ht.Rows;
            if (c835.ProviderLevelAdjustments.Count > 0)
            {
                for (int i = 0; i < c835.ProviderLevelAdjustments.Count; i++)
                {
                    ProviderLevelAdjustment pla = c835.ProviderLevelAdjustments[i];
                    for (int j = 0; j < pla.ProviderAdjustments.Count; j++)
                    {
                        string npi = "";
                        string fiscal = "";
                        // NPI and fiscal period appear only on a provider's first adjustment row
                        // and stay blank on the rest, so each provider reads as a block. For
                        // example, three adjustments give the NPI once, followed by two rows whose
                        // first two cells are empty.
                        if (j == 0)
                        {
                            npi = pla.ProviderNPI;
                            fiscal = pla.FiscalPeriod;
                        }
                        ProviderAdjustment pa = pla.ProviderAdjustments[j];
                        // A missing amount yields an empty cell; otherwise "C" formats it as
                        // currency for the current culture.
                        string sAmt = !(pa.Amount != null) ? "" : pa.Amount.Value.ToString("C");
                        rows.Add(newRow(npi, fiscal, pa.AdjustmentID, pa.Reason, sAmt));
                    }
                    // A spacer row closes each provider's block, including the last one.
                    rows.Add(newRow(" "));
                }
            }

            ht.Rows = rows;
            return ht;
        }

        /// <summary>
        /// Each argument becomes one cell in the given order, so the cell count equals the number
        /// of strings passed.
        /// </summary>
        private static ObjectRow newRow(params string[] fields)
        {
            ObjectRow row = new ObjectRow();
            foreach (string field in fields)
            {
                row.Add(field);
            }
            return row;
        }
        /// <summary>
        /// Always produces two rows: the street lines joined by a space, then city, state and zip
        /// as "City, State Zip".
        /// </summary>
        private static List<ObjectRow> partyAddressRows(USAddress Party)
        {
            List<ObjectRow> rows = new List<ObjectRow>();
            rows.Add(newRow("Address", Party.Address + " " + Party.Address2));
            rows.Add(newRow("City, State Zip", Party.City + ", " + Party.State + " " + Party.Zip));
            return rows;
        }

        /// <summary>
        /// Null maps to an empty string so absent amounts leave blank cells; otherwise the value
        /// takes the current culture's currency format.
        /// </summary>
        private static string money2string(Nullable<decimal> d)
        {
            if (d != null)
            {
                return d.Value.ToString("C");
            }
            return "";
        }

        private static string decimal2string(Nullable<decimal> d)
        {
            if (d != null)
            {
                return d.Value.ToString();
            }
            return "";
        }

        private static string date2String(Nullable<DateTime> d)
        {
            if (d != null)
            {
                return d.Value.ToShortDateString();
            }
            return "";
        }
        private static string integer2string(Nullable<int> i)
        {
            if (i != null)
            {
                return i.Value.ToString();
            }
            return "";
        }

    }

    /// <summary>
    /// Holds statistics gathered across every transaction in a file by CountAdjustments. The
    /// presence flags are false as CountAdjustments returns them.
    /// </summary>
    class Max835Count
    {
        internal int nMaxClaimAdj { get; set; }
        internal int nMaxServiceAdj { get; set; }
        internal int nMaxRefs { get; set; }

        internal List<string> ClaimAdjustmentCodes { get; private set; }
        internal List<string> ServiceAdjustmentCodes { get; private set; }

        internal bool PatientPresent { get; set; }
        internal bool InsuredPresent { get; set; }
        internal bool RenderingProviderPresent { get; set; }
        internal bool CorrectedPatientOrInsuredPresent { get; set; }
        internal bool CrossoverCarrierPresent { get; set; }
        internal bool CorrectedPriorityPayerPresent { get; set; }
        internal bool OtherSubscriberPresent { get; set; }

        /// <summary>
        /// Keys use the same "GroupCode:ReasonCode" form that CountAdjustments builds, so they
        /// match entries in the collected code lists.
        /// </summary>
        internal class AdjustmentKey
        {
            internal static string Deductible { get { return "PR:1"; } }
            internal static string CoInsurance { get { return "PR:2"; } }
            internal static string CoPay { get { return "PR:3"; } }
            internal static string Denied { get { return "CO:45"; } }
        }

        /// <summary>
        /// Walks every claim payment and service line of all given transactions. It keeps the
        /// highest claim adjustment count, service adjustment count and service-line REF count,
        /// plus the distinct adjustment codes in first-seen order. An empty list yields zeros and
        /// empty code lists.
        /// </summary>
        internal static Max835Count CountAdjustments(List<C835> c835s)
        {
            Max835Count mc = new Max835Count();
            mc.nMaxClaimAdj = 0;
            mc.nMaxServiceAdj = 0;
            mc.nMaxRefs = 0;
            mc.ClaimAdjustmentCodes = new List<string>();
            mc.ServiceAdjustmentCodes = new List<string>();

            foreach (C835 c835 in c835s)
            {
                foreach (ClaimPmtGroup cpg in c835.ClaimPmtGroups)
                {
                    foreach (ClaimPmt pmt in cpg.ClaimPmts)
                    {
                        if (pmt.Adjustments.Count > mc.nMaxClaimAdj)
                        {
                            mc.nMaxClaimAdj = pmt.Adjustments.Count;
                        }
                        foreach (PmtAdjustment pa in pmt.Adjustments)
                        {
                            // Group PR with reason 2 gives "PR:2"; the Contains check keeps each
                            // key once.
                            string s = pa.GroupCode + ":" + pa.ReasonCode;
                            if (!mc.ClaimAdjustmentCodes.Contains(s))
                            {
                                mc.ClaimAdjustmentCodes.Add(s);
                            }
                        }

                        foreach (ServiceLinePmt slp in pmt.ServiceLinePmts)
                        {
                            if (slp.Adjustments.Count > mc.nMaxServiceAdj)
                            {
                                mc.nMaxServiceAdj = slp.Adjustments.Count;
                            }
                            // REF counts are taken from service lines only.
                            if (slp.REFs.Count > mc.nMaxRefs)
                            {
                                mc.nMaxRefs = slp.REFs.Count;
                            }
                            foreach (PmtAdjustment pa in slp.Adjustments)
                            {
                                string s = pa.GroupCode + ":" + pa.ReasonCode;
                                if (!mc.ServiceAdjustmentCodes.Contains(s))
                                {
                                    mc.ServiceAdjustmentCodes.Add(s);
                                }
                            }
                        }
                    }
                }

            }

            // Reordering runs after all transactions are scanned, so the fixed codes lead the
            // lists for the whole file.
            mc.ClaimAdjustmentCodes = rearrangeAdjustment(mc.ClaimAdjustmentCodes);
            mc.ServiceAdjustmentCodes = rearrangeAdjustment(mc.ServiceAdjustmentCodes);
            
            mc.PatientPresent = false;
            mc.InsuredPresent = false;
            mc.RenderingProviderPresent = false;
            mc.CorrectedPatientOrInsuredPresent = false;
            mc.CrossoverCarrierPresent = false;
            mc.CorrectedPriorityPayerPresent = false;
            mc.OtherSubscriberPresent = false;
            return mc;
        }
        /// <summary>
        /// Moves deductible, then copay, then coinsurance to the front when present, and keeps the
        /// rest in their original order. Those entries are removed from the list passed in, so only
        /// the returned list is complete. Example: ["CO:45", "PR:2", "PR:1"] becomes ["PR:1",
        /// "PR:2", "CO:45"].
        /// </summary>
        private static List<string> rearrangeAdjustment(List<string> adjustments)
        {
            List<string> arranged = new List<string>();
            string adj = AdjustmentKey.Deductible;
            if (adjustments.Contains(adj))
            {
                arranged.Add(adj);
                adjustments.Remove(adj);
            }

            adj = AdjustmentKey.CoPay;
            if (adjustments.Contains(adj))
            {
                arranged.Add(adj);
                adjustments.Remove(adj);
            }

            adj = AdjustmentKey.CoInsurance;
            if (adjustments.Contains(adj))
            {
                arranged.Add(adj);
                adjustments.Remove(adj);
            }

            arranged.AddRange(adjustments);

            return arranged;
        }
    }

}
