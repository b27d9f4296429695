/*
 * Flattens parsed EDI 850 purchase orders into a single "Purchase Orders" table inside a one-sheet
 * workbook. Convert is the entry point: getMaxCount first scans every order for the largest number
 * of header SAC, item SAC, item CTP and item SDQ entries. Edi850OutputColumns then repeats each
 * column group that many times, and convert850 and PoItemRow pad every row with null cells to the
 * same widths, so cells line up with headers. After the table is built,
 * TableCheck.RemoveEmptyColumns drops any column that stayed empty in all rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Calvirix.Edi.Parser.PO850;
using Calvirix.Hipaa.App.Def;
using Calvirix.Hipaa.App.ExportUtil;
using Calvirix.Edi.Parser;

namespace Calvirix.Edi.Export.Edi850
{
    public class Edi850Export
    {
        /// <summary>
        /// Holds the widest repeat count of each segment kind seen across all orders; zero means
        /// the group gets no columns at all.
        /// </summary>
        internal class MaxCount
        {
            public int maxPoSAC
            {
                get;
                set;
            }
            public int maxPoItemSAC
            {
                get;
                set;
            }
            public int maxPoItemSDQ
            {
                get;
                set;
            }
            public int maxPoItemCTP
            {
                get;
                set;
            }

            public MaxCount()
            {
                maxPoSAC = 0;
                maxPoItemSAC = 0;
                maxPoItemSDQ = 0;
                maxPoItemCTP = 0;
            }
        }

        static List<string> Edi850HeaderColumns = new List<string>()
        {
            "PO #", "PO Date", "Type Code", "Purpose Code",
            "Ship To", "Ship to Address", "Bill To", "Bill to Address",
            "Buyer", "Buyer Address", "Seller", "Seller Address",
            "Agent", "Agent Address", "Factory", "Factory Address"
        };

        static List<string> Edi850DetailColumns = new List<string>()
        {
            "Item Line No.", "Item ID", "Unit Price", "Qty", "UoM", "Description"
        };
        static List<string> SACColumns = new List<string>()
        {
            "SAC 01", "SAC 02", "SAC 03", "SAC 04", "SAC 05 Amount",
            "SAC 06", "SAC 07", "SAC 08", "SAC 09", "SAC 10", 
            "SAC 11", "SAC 12", "SAC 13", "SAC 14", "SAC 15", "SAC 16"
        };
        static List<string> CTPColumns = new List<string>()
        {
            "CTP 01", "CTP 02", "CTP 03", "CTP 04", "CTP 05 Amount",
            "CTP 06", "CTP 07", "CTP 08", "CTP 09", "CTP 10", "CTP 11"
        };

        /// <summary>
        /// The sheet is added to the book before RemoveEmptyColumns runs, because that pass walks
        /// book.WorkSheets and would not see a sheet added afterwards.
        /// </summary>
        public static HipaaBook Convert(List<Edi850Data> pos)
        {
            HipaaSheet detailSheet = convert850s(pos);
            detailSheet.Name = "Detail";
            detailSheet.Title = string.Format("EDI 850 Data");

            HipaaBook book = new HipaaBook("", "EDI 850 Purchase Orders", "");
            book.WorkSheets.Add(detailSheet);

            TableCheck.RemoveEmptyColumns(book);

            return book;
        }

        static HipaaSheet convert850s(List<Edi850Data> pos)
        {
            // The counts must be known before any row is built, since both the header and every
            // row are sized from the same MaxCount.
            MaxCount mc = getMaxCount(pos);
            HipaaTable table = new HipaaTable(2, 1, "Purchase Orders");
            table.Columns = Edi850OutputColumns(pos, mc);
            foreach (Edi850Data po in pos)
            {
                table.Rows.AddRange(convert850(po, mc));
            }

            HipaaSheet sheet = new HipaaSheet();
            sheet.Tables.Add(table);
            return sheet;
        }

        /// <summary>
        /// Only the first SdqDestination of each item is measured, matching PoItemRow, which also
        /// reads only the first one.
        /// </summary>
        static MaxCount getMaxCount(List<Edi850Data> pos)
        {
            MaxCount mc = new MaxCount();
            foreach (Edi850Data po in pos)
            {
                if (po.SACs.Count > mc.maxPoSAC)
                    mc.maxPoSAC = po.SACs.Count;

                foreach (PoItem item in po.PoItems)
                {
                    if (item.SACs.Count > mc.maxPoItemSAC)
                        mc.maxPoItemSAC = item.SACs.Count;

                    if (item.CTPs.Count > mc.maxPoItemCTP)
                        mc.maxPoItemCTP = item.CTPs.Count;

                    if (item.Destinations.Count > 0)
                        if (item.Destinations[0].Destinations.Count > mc.maxPoItemSDQ)
                            mc.maxPoItemSDQ = item.Destinations[0].Destinations.Count;
                }
            }

            return mc;
        }

        /// <summary>
        /// The group order here must match the cell order written by convert850 and then PoItemRow.
        /// For example, maxPoSAC 1, maxPoItemCTP 0, maxPoItemSAC 2 and maxPoItemSDQ 3 give 16 + 16
        /// + 6 + 0 + 32 + 2 + 6 = 78 columns.
        /// </summary>
        static List<string> Edi850OutputColumns(List<Edi850Data> pos, MaxCount mc)
        {
            List<string> cols = new List<string>();
            cols.AddRange(Edi850HeaderColumns);
            for (int i = 0; i < mc.maxPoSAC; i++)
                cols.AddRange(SACColumns);
            cols.AddRange(Edi850DetailColumns);
            for (int i = 0; i < mc.maxPoItemCTP; i++)
                cols.AddRange(CTPColumns);
            for (int i = 0; i < mc.maxPoItemSAC; i++)
                cols.AddRange(SACColumns);

            // The two shared SDQ columns appear only when at least one item has destinations; each
            // destination then adds an ID and a quantity column.
            if (mc.maxPoItemSDQ > 0)
            {
                cols.Add("SDQ UoM");
                cols.Add("SDQ ID Qualifier");
                for (int i = 0; i < mc.maxPoItemSDQ; i++)
                {
                    string n = (i + 1).ToString();
                    cols.Add("ID " + n);
                    cols.Add("Qty" + n);
                }
            }

            return cols;
        }

        internal static List<ObjectRow> convert850(Edi850Data po, MaxCount mc)
        {
            ObjectRow row = new ObjectRow();
            row.Add(po.Number);
            row.Add(po.PoDate.ToString());
            row.Add(po.TypeCode);
            row.Add(po.TSPurposeCode);
            // Each call writes exactly two cells, a name and an address, in the same order as the
            // header's party pairs.
            PartyNameAddress(po, "ST", row);
            PartyNameAddress(po, "BT", row);
            PartyNameAddress(po, "BY", row);
            PartyNameAddress(po, "SE", row);
            PartyNameAddress(po, "AG", row);
            PartyNameAddress(po, "MF", row);

            // An order with fewer SACs than the maximum gets whole 16-cell blocks of nulls, so
            // later columns keep their positions.
            for (int i = 0; i < mc.maxPoSAC; i++)
            {
                if (i < po.SACs.Count)
                    addSegment(row, po.SACs[i], 16);
                else
                    addSegment(row, null, 16);
            }

            List<ObjectRow> items = new List<ObjectRow>();
            // Item line numbers restart at 1 for each purchase order.
            int nLine = 1;
            foreach (PoItem poItem in po.PoItems)
                items.Add(PoItemRow(nLine++, poItem, mc));

            return row.AppendChildRows(items, true);
        }

        static ObjectRow PoItemRow(int nLine, PoItem poItem, MaxCount mc)
        {
            ObjectRow row = new ObjectRow();
            row.Add(nLine.ToString());
            row.Add(poItem.ID);
            row.Add(poItem.UnitPrice);
            row.Add(poItem.Qty);
            row.Add(poItem.UoM);
            row.Add(poItem.Description2String());
            // CTP blocks are 11 cells and SAC blocks 16, matching the lengths of CTPColumns and
            // SACColumns.
            for (int i = 0; i < mc.maxPoItemCTP; i++)
            {
                if (i < poItem.CTPs.Count)
                    addSegment(row, poItem.CTPs[i], 11);
                else
                    addSegment(row, null, 11);
            }
            for (int i = 0; i < mc.maxPoItemSAC; i++)
            {
                if (i < poItem.SACs.Count)
                    addSegment(row, poItem.SACs[i], 16);
                else
                    addSegment(row, null, 16);
            }
            // SDQ cells are padded to the maximum, so an item with fewer destinations, or none,
            // keeps the row width.
            if (mc.maxPoItemSDQ > 0)
            {
                SdqDestination sdq = poItem.Destinations.Count > 0 ? poItem.Destinations[0] : null;
                row.Add(sdq?.UoM);
                row.Add(sdq?.IDQualifier);
                for (int i = 0; i < mc.maxPoItemSDQ; i++)
                {
                    QuoteCode q = sdq != null && i < sdq.Destinations.Count ? sdq.Destinations[i] : null;
                    row.Add(q?.Qualifier);
                    row.Add(q?.Code);
                }
            }

            return row;
        }

        /// <summary>
        /// Segment elements are read from index 1 through count. A null segment still writes count
        /// null cells, so a missing segment takes the same width as a present one.
        /// </summary>
        static void addSegment(ObjectRow r, EdiSegment sac, int count)
        {
            if (sac == null)
            {
                for (int i = 1; i <= count; i++)
                    r.Add(null);
                return;
            }
            for (int i = 1; i <= count; i++)
                r.Add(sac[i]);
        }

        /// <summary>
        /// The first party whose ID matches wins. When no party matches, two null cells hold the
        /// place.
        /// </summary>
        static void PartyNameAddress(Edi850Data po, string ID, ObjectRow row)
        {
            Party p = null;
            foreach (Party pt in po.Parties)
                if (pt.ID == ID)
                {
                    p = pt;
                    break;
                }

            if (p != null)
            {
                row.Add(p.Name);
                row.Add(getAddress(p));
            }
            else
            {
                row.Add(null);
                row.Add(null);
            }
        }

        /// <summary>
        /// Fields are joined as they are, so Address "A", City "C", State "S" and Zip "Z" give
        /// "A,C,S Z".
        /// </summary>
        static string getAddress(Party p)
        {
            return p.Address + "," + p.City + "," + p.State + " " + p.Zip;
        }
    }
}
