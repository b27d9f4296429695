/*
 * Turns a parsed EDI file into a HipaaBook of worksheets for HIPAA 835 payment data. Create walks
 * the interchanges, their functional groups and their transaction sets, and collects each 835
 * payload. It then computes the largest adjustment and REF counts over all of them, so every
 * detail sheet shares one column layout. The Export835Detail and Export835Header helpers supply
 * the columns, rows and tables. A combined export yields one detail sheet for the whole file.
 * Otherwise each transaction gets its own detail sheet followed by its header sheet.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Calvirix.Edi.Bin;
using Calvirix.Hipaa.Data;
using Calvirix.Hipaa.Data.H835;
using Calvirix.Hipaa.App.ExportUtil;

namespace Calvirix.Hipaa.App.Hipaa835
{
    public class Export835
    {
        public static HipaaBook Create(CEdiFile edi835, bool combine835, bool DuplicateRow)
        {
            List<C835> c835s = new List<C835>();
            foreach (CISA cisa in edi835)
            {
                foreach (CGS cgs in cisa)
                {
                    // A group under either of the two accepted standards passes; any other throws.
                    // That aborts the whole export before any sheet is built.
                    if (cgs.Hipaa_Std != HIPAA_STD.v5010 && cgs.Hipaa_Std != HIPAA_STD.X221)
                        throw new Exception("Functional group is not an 835." + cgs.Hipaa_Std.ToString());
                    foreach (CST cst in cgs)
                    {
                        // The `as` cast yields null when a transaction set carries some other kind
                        // of data. That case is rejected the same way.
                        C835 c835 = cst.HipaaData as C835;
                        if (c835 == null)
                            throw new Exception("Transaction set is not an 835.");
                        c835s.Add(c835);
                    }
                }
            }
            
            // The maxima are taken over every transaction, even when sheets are separate. This
            // lets each detail sheet have the same columns.
            Max835Count mc = countAdjustments(c835s);

            HipaaBook book = new HipaaBook(edi835.Name, "HIPAA 835 data exported to Excel", "");
            if (combine835)
            {
                HipaaSheet datasheet = convertCombined835Detail(c835s, mc, DuplicateRow);
                datasheet.Name = "Detail";
                // The suffix appears only for more than one transaction. For example, three give
                // "Detail of combined 3 835s", while one leaves just "Detail".
                if (c835s.Count > 1)
                    datasheet.Name += " of combined " + c835s.Count.ToString() + " 835s";
                // In combined mode no header sheets are produced; only this one detail sheet is
                // added.
                datasheet.Title = string.Format("HIPAA 835 Transaction Detail of {0} 835 in file: {1})", c835s.Count, edi835.Name);
                book.WorkSheets.Add(datasheet);
            }
            else
            {
                // Sheets are added in pairs, so the workbook order is Detail 1, Header 1, Detail
                // 2, Header 2, and so on.
                for (int i = 0; i < c835s.Count; i++)
                {
                    HipaaSheet datasheet = convert835Detail(c835s[i], mc, DuplicateRow);
                    datasheet.Name = "Detail " + (i + 1).ToString();
                    datasheet.Title = string.Format("HIPAA 835 Transaction Detail ({0} of {1} in file: {2})", (i + 1), c835s.Count, edi835.Name);
                    book.WorkSheets.Add(datasheet);                 

                    HipaaSheet headersheet = convert835Header(c835s[i]);
                    headersheet.Name = "Header " + (i + 1).ToString();
                    headersheet.Title = string.Format("HIPAA 835 Transaction Header ({0} of {1} in file: {2})", (i + 1), c835s.Count, edi835.Name);
                    book.WorkSheets.Add(headersheet);
                }
            }
            return book;
        }

        /// <summary>
        /// Every maximum starts at 0 and stays 0 when there are no claims, adjustments or REFs. For
        /// example, claims with 2 and 3 adjustments give nMaxClaimAdj 3. Service adjustments and
        /// REFs are maximised over all service lines of all claims.
        /// </summary>
        internal static Max835Count countAdjustments(List<C835> c835s)
        {
            Max835Count mc = new Max835Count();
            mc.nMaxClaimAdj = 0;
            mc.nMaxServiceAdj = 0;
            mc.nMaxRefs = 0;
            foreach (C835 c835 in c835s)
            {
                foreach (ClaimPmtGroup g in c835.ClaimPmtGroups)
                {
                    foreach (ClaimPmt p in g.ClaimPmts)
                    {
                        if (p.Adjustments.Count > mc.nMaxClaimAdj)
                        {
                            mc.nMaxClaimAdj = p.Adjustments.Count;
                        }
                        foreach (ServiceLinePmt s in p.ServiceLinePmts)
                        {
                            if (s.Adjustments.Count > mc.nMaxServiceAdj)
                            {
                                mc.nMaxServiceAdj = s.Adjustments.Count;
                            }
                            if (s.REFs.Count > mc.nMaxRefs)
                            {
                                mc.nMaxRefs = s.REFs.Count;
                            }
                        }
                    }
                }
            }
            return mc;
        }

        /// <summary>
        /// Claims from all payment groups are flattened in group order. Each claim then adds one or
        /// more rows through Export835Detail.ClaimPayment.
        /// </summary>
        private static HipaaSheet convert835Detail(C835 c835, Max835Count mc, bool DuplicateRow)
        {
            HipaaSheet sheet = new HipaaSheet();

            HipaaTable table = new HipaaTable(2, 1, "Claim Payments Data");
            table.Columns = Export835Detail.Columns(mc);
            List<ObjectRow> rows = table.Rows;
            List<ClaimPmt> claimPmts = new List<ClaimPmt>();
            foreach (ClaimPmtGroup g in c835.ClaimPmtGroups)
            {
                claimPmts.AddRange(g.ClaimPmts);
            }
            foreach (ClaimPmt pmt in claimPmts)
            {
                table.Rows.AddRange(Export835Detail.ClaimPayment(pmt, mc, DuplicateRow));
            }
            sheet.Tables.Add(table);
            return sheet;
        }

        /// <summary>
        /// Claims from every transaction go into one table, in file order and group order. The
        /// table uses the same column builder as the per-transaction sheet.
        /// </summary>
        private static HipaaSheet convertCombined835Detail(List<C835> c835s, Max835Count mc, bool DuplicateRow)
        {
            List<ClaimPmt> claimPmts = new List<ClaimPmt>();
            foreach (C835 c835 in c835s)
            {
                foreach (ClaimPmtGroup g in c835.ClaimPmtGroups)
                {
                    claimPmts.AddRange(g.ClaimPmts);
                }
            }

            HipaaTable table = new HipaaTable(2, 1, "Claim Payments Data");
            table.Columns = Export835Detail.Columns(mc);
            foreach (ClaimPmt pmt in claimPmts)
            {
                table.Rows.AddRange(Export835Detail.ClaimPayment(pmt, mc, DuplicateRow));
            }

            HipaaSheet sheet = new HipaaSheet();
            sheet.Tables.Add(table);
            return sheet;
        }

        /// <summary>
        /// The header sheet holds the summary and payment-group tables first, then the
        /// provider-level adjustment table.
        /// </summary>
        private static HipaaSheet convert835Header(C835 c835)
        {
            HipaaSheet sheet = new HipaaSheet();
            sheet.Tables.AddRange(Export835Header.OutputDetail(c835));
            sheet.Tables.Add(Export835Header.OutputProviderAdjustments(c835));
            return sheet;
        }
    }
}
