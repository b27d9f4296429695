/*
 * Turns parsed 835 remittance transactions into a HipaaBook of worksheets for export. Both entry
 * points walk the ISA, GS and ST levels, reject any group that is not a 4010 or 5010 835, and
 * collect each transaction's C835 data in file order. Adjustment maxima are counted once over all
 * collected transactions and passed to every detail sheet. The detail layout depends on the global
 * MyCustomer.Company setting. A customer class either builds the whole sheet itself or supplies
 * columns and per-claim-payment rows for one generic table.
 */
using System;
using System.Collections.Generic;
using Calvirix.Hipaa.Data.H835;
using Calvirix.Hipaa.Data;
using Calvirix.Edi.Bin;
using Calvirix.Hipaa.App.Def;
using Calvirix.Hipaa.Data.H834;
using System.Windows.Forms;
using Calvirix.Hipaa.App.Hipaa835.Customers;
using Calvirix.Util;
using Calvirix.Hipaa.App.HipaaExport.Hipaa835.Customers;
using Calvirix.Hipaa.Data.H270;

namespace Calvirix.Hipaa.App.Hipaa835
{
    static public class C835Customers
    {
        /// <summary>
        /// Parses each path in turn and pools the transactions from all files. The result is always
        /// one detail sheet, built by CreateBook4TN, with no header sheets.
        /// </summary>
        static public HipaaBook CreateTalsaTor(IEnumerable<String> InFiles, bool combine835, bool DuplicateRow)
        {
            List<C835> c835s = new List<C835>();

            foreach(var inFile in InFiles)
            {
                CEdiFile myEdi;
                // Parse returns error text and hands back the parsed file through the out
                // argument. Only a null or empty error lets processing continue, and the exception
                // names the failing file.
                String error = Parser.Parse(inFile, out myEdi);
                if (string.IsNullOrEmpty(error) == false) { throw new Exception("Parser error:" + error + " in file:" + inFile ); }

                foreach (CISA isa in myEdi)
                {
                    foreach (CGS gs in isa)
                    {
                        // Only 835 groups (4010 or 5010) are accepted. Any other group in any
                        // file stops the export.
                        if (gs.Hipaa_Std != HIPAA_STD.X4010_835 &&  gs.Hipaa_Std != HIPAA_STD.X5010_835)
                        { throw new Exception("Invalid HIPAA file type in file:" + inFile); }

                        foreach (CST st in gs)
                        {
                            C835 c835 = st.HipaaData as C835;
                            // A transaction set that carries no C835 data throws instead of being
                            // skipped.
                            if (c835 == null) { throw new Exception("No 835 data found in file:" + inFile ); }
                            c835s.Add(c835);
                        }
                    }
                }
            }

            return CreateBook4TN(c835s, DuplicateRow);
        }
        /// <summary>
        /// Builds a book with exactly one detail sheet. For example, three transactions produce the
        /// name "Detail of combined 3 835s", while one transaction leaves it as "Detail". The title
        /// carries no file name because the transactions may come from several files.
        /// </summary>
        static HipaaBook CreateBook4TN(List<C835> c835s, bool DuplicateRow)
        {
            // The maxima cover every transaction, so the single sheet's layout fits the largest
            // one.
            Max835Count mc = Max835Count.CountAdjustments(c835s);
            HipaaBook book = new HipaaBook();

            HipaaSheet sheet = convert835Detail(c835s, mc, DuplicateRow);
            sheet.Name = "Detail";
            if (c835s.Count > 1) { sheet.Name += " of combined " + c835s.Count.ToString() + " 835s"; }
            sheet.Title = string.Format("HIPAA 835 Transaction Detail of {0} 835", c835s.Count);

            book.WorkSheets.Add(sheet);

            return book;
        }

        /// <summary>
        /// Takes an already-parsed file and applies the same group and transaction checks as the
        /// path-based entry point. combine835 chooses between one pooled detail sheet and a
        /// detail/header pair for each transaction.
        /// </summary>
        static public HipaaBook Create(CEdiFile edi835, bool combine835, bool DuplicateRow)
        {
            List<C835> c835s = new List<C835>();

            foreach (CISA isa in edi835)
            {
                foreach (CGS gs in isa)
                {
                    if (gs.Hipaa_Std != HIPAA_STD.X4010_835 && gs.Hipaa_Std != HIPAA_STD.X5010_835)
                    { throw new Exception("Functional group is not an 835." + gs.Hipaa_Std.ToString()); }

                    foreach (CST st in gs)
                    {
                        C835 c835 = st.HipaaData as C835;
                        if (c835 == null) { throw new Exception("Transaction set is not an 835."); }
                        c835s.Add (c835);
                    }
                }
            }
            // Counted over all transactions even when sheets are split, so every per-transaction
            // detail sheet is built against the same maxima.
            Max835Count mc = Max835Count.CountAdjustments(c835s);
            HipaaBook book = new HipaaBook();

            if (combine835)
            {
                HipaaSheet sheet = convert835Detail(c835s, mc, DuplicateRow);
                sheet.Name = "Detail";
                if (c835s.Count > 1) { sheet.Name += " of combined " + c835s.Count.ToString() + " 835s"; }
                sheet.Title = string.Format("HIPAA 835 Transaction Detail of {0} 835 in file: {1})", c835s.Count, edi835.Name);

                book.WorkSheets.Add(sheet);
            }
            else
            {
                // Sheets are added in pairs, numbered from 1. For two transactions the order is
                // Detail 1, Header 1, Detail 2, Header 2.
                for (int i = 0; i < c835s.Count; i++)
                {
                    // Wrapping the single transaction in a list lets the same detail conversion
                    // serve both the combined and the split paths.
                    HipaaSheet sheet1 = convert835Detail(new List<C835>(2) { c835s[i] }, mc, DuplicateRow);
                    sheet1.Name = "Detail " + (i+1).ToString();
                    sheet1.Title = string.Format("HIPAA 835 Transaction Detail ({0} of {1} in file: {2})", i+1, c835s.Count, edi835.Name);
                    book.WorkSheets.Add(sheet1);

                    sheet1 = convert835Header(c835s[i]);
                    sheet1.Name = "Header " + (i+1).ToString();
                    sheet1.Title = string.Format("HIPAA 835 Transaction Header ({0} of {1} in file: {2})", i + 1, c835s.Count, edi835.Name);
                    book.WorkSheets.Add(sheet1);
                }
            }
            return book;
        }
        /// <summary>
        /// Picks the layout class for the configured customer and builds one detail sheet covering
        /// every transaction in the list. mc and DuplicateRow are passed through to the layout
        /// class.
        /// </summary>
        static HipaaSheet convert835Detail(List<C835> c835s, Max835Count mc, bool DuplicateRow)
        {
            C835DetailBase customer;
            // The customer setting fixes the detail layout. Alvatra and any unlisted value throw
            // instead of falling back to a default.
            switch(MyCustomer.Company)
            {
                case HipaaCustomer.Calvirix           : customer = new Hipaa835.Customers.Calvirix835();                         break;
                case HipaaCustomer.Alvatra       : throw new Exception("Invalid customer Alvatra");
                case HipaaCustomer.BellaDex    : customer = new Hipaa835.Customers.BellaDex835();                  break;
                case HipaaCustomer.TalsaTor     : customer = new Hipaa835.Customers.TalsaTor835();                   break;
                case HipaaCustomer.SyteRex       : customer = new Hipaa835.Customers.SyteRex835();                     break;
                case HipaaCustomer.TorroLix   : customer = new Hipaa835.Customers.TorroLix835();                 break;

                case HipaaCustomer.NotSet        : customer = new Hipaa835.Customers.Default835Old();                  break;
                case HipaaCustomer.EldeRo   : customer = new Hipaa835.Customers.EldeRo();                     break;
                case HipaaCustomer.ConsumerDirect: customer = new Hipaa835.Customers.TaldeTix();              break;
                case HipaaCustomer.Ralberen          : customer = new HipaaExport.Hipaa835.Customers.Ralberen835();            break;
                case HipaaCustomer.BridaBex        : customer = new Hipaa835.Customers.BridaBex835();                      break;
                case HipaaCustomer.SydaDex    : customer = new Hipaa835.Customers.SydaDex();                     break;
                case HipaaCustomer.CYVIREL_OldFormat : customer = new Hipaa835.Customers.CYVIREL835R1();                       break;
                case HipaaCustomer.CYVIREL_NewFormat : customer = new Hipaa835.Customers.CYVIREL835R2();                       break;
                case HipaaCustomer.Garvivik       : customer = new Hipaa835.Customers.Garvivik835();                     break;
                case HipaaCustomer.Wellness      : customer = new Hipaa835.Customers.Wellness835();                    break;
                case HipaaCustomer.DranoNix  : customer = new Hipaa835.Customers.DranoNix835();                break;
                case HipaaCustomer.TelnoNor  : customer = new Hipaa835.Customers.TelnoNor835();                    break;
                default: throw new Exception("Invalid customer");
            }

            HipaaSheet sheet = null;
            // When the layout class supports whole sheets, it receives the full list and builds
            // the sheet itself, and mc is not passed to it.
            if (customer.SupportHipaaSheet)
            {
                sheet = customer.ClaimPayment(c835s, DuplicateRow);
            }
            else
            {
                // On the generic path the columns come from the layout class and depend on the
                // counted maxima.
                HipaaTable table = new HipaaTable(2, 1, "Claim Payments Data");
                table.Columns = customer.Columns(mc);

                foreach (C835 c835 in c835s)
                {
                    foreach (ClaimPmtGroup cpg in c835.ClaimPmtGroups)
                    {
                        foreach (ClaimPmt cp in cpg.ClaimPmts)
                        {
                            // Each claim payment yields a list of rows, and those rows are
                            // appended in traversal order: by transaction, then claim payment
                            // group, then claim payment.
                            List<ObjectRow> rows = customer.ClaimPayment(c835, cpg, cp, mc, DuplicateRow);
                            table.Rows.AddRange(rows);
                        }
                    }
                }
                sheet = new HipaaSheet();
                sheet.Tables.Add(table);
            }
            return sheet;
        }

        /// <summary>
        /// Builds the header sheet from the detail tables of Export835Header, followed by its
        /// provider-adjustments table, all for the single given transaction.
        /// </summary>
        static HipaaSheet convert835Header(C835 c835)
        {
            HipaaSheet sheet = new HipaaSheet();
            sheet.Tables.AddRange(Export835Header.OutputDetail(c835));
            sheet.Tables.Add(Export835Header.OutputProviderAdjustments(c835));

            return sheet;
        }
    }
}
