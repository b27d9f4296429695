/*
 * Covers purchase-order (850) handling: parsing each transaction set into Edi850Data, the error
 * for a missing BEG, scrambling, export to a HipaaBook, and the PoForm window that lists orders,
 * shows the selected order's items and saves a masked Excel workbook. Parse walks the interchange,
 * group and transaction levels of EdiFile, building one order per transaction set.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Calvirix.Edi.Commerce.PO2Excel;
using Calvirix.Edi.Export.Edi850;
using Calvirix.Edi.Parser;
using Calvirix.Edi.Parser.PO850;
using Calvirix.Hipaa.App.Def;
using OfficeOpenXml;
using Xunit;

namespace Calvirix.Tests.PO850
{
    public class PO850Tests
    {
        static readonly string File850 = Path.Combine("data", "po850", "two_po.edi");

        static List<Edi850Data> Parse(string file)
        {
            // EdiFile enumerates interchanges, each interchange its groups and each group its
            // transaction sets, so the two SelectMany calls yield every set in file order.
            return new EdiFile(file).SelectMany(isa => isa).SelectMany(gs => gs)
                .Select(st => new Edi850(st).Parse()).ToList();
        }

        [Fact]
        public void ParsesTwoOrdersWithPartiesItemsAndDestinations()
        {
            var pos = Parse(File850);

            Assert.Equal(new[] { "PO1001", "PO1002" }, pos.Select(p => p.Number));
            Assert.Equal(new DateTime(2026, 11, 15), pos[0].PoDate.DateValue);
            // The second order has no date, so PoDate reports no value instead of a default date.
            Assert.False(pos[1].PoDate.HasValue);
            Party shipTo = pos[0].Parties[0];
            Assert.Equal(new[] { "ST", "Main Store", "1 Main St", "Springfield", "62701" }, new[] { shipTo.ID, shipTo.Name, shipTo.Address, shipTo.City, shipTo.Zip });
            PoItem item = pos[0].PoItems[0];
            Assert.Equal("Blue widget large", item.Description2String());
            Assert.Equal(2.50m, item.UnitPrice);
            // The first item's destinations keep the store code and quantity pairs, S1 with 4 and
            // S2 with 6.
            Assert.Equal(new[] { "S1:4", "S2:6" }, item.Destinations[0].Destinations.Select(d => d.Qualifier + ":" + d.Code));
            Assert.Equal(2, pos[0].PoItems.Count);
        }

        [Fact]
        public void MissingBegNamesTheSegmentLine()
        {
            string file = Path.GetTempFileName();
            // Replacing the second order's BEG leaves a transaction without its header, and the
            // message gives the line of the segment found in its place.
            File.WriteAllText(file, File.ReadAllText(File850).Replace("BEG*00*SA*PO1002~", "REF*XX*1~"));

            var ex = Assert.Throws<Exception>(() => Parse(file));
            Assert.Equal("Expecting BEG segment at line:18", ex.Message);
        }

        [Fact]
        public void ExportsOneRowPerItemWithoutEmptyColumns()
        {
            var pos = Parse(File850);
            // With true the scramble leaves order numbers, addresses and descriptions readable, as
            // the asserts show; the next test passes false and gets masked values.
            Edi850Scramble.Execute(true, pos);

            HipaaBook book = Edi850Export.Convert(pos);

            HipaaTable table = book.WorkSheets.Single().Tables.Single();
            Assert.Equal(new[] { "PO #", "PO Date", "Type Code", "Purpose Code", "Ship To", "Ship to Address", "Buyer", "Buyer Address",
                "Item Line No.", "Item ID", "Unit Price", "Qty", "UoM", "Description",
                "SDQ UoM", "SDQ ID Qualifier", "ID 1", "Qty1", "ID 2", "Qty2" }, table.Columns);
            Assert.Equal(3, table.Rows.Count);
            // Every row has all 20 cells, including items with no destinations.
            Assert.All(table.Rows, r => Assert.Equal(20, r.Cells.Count));
            // The second row is the first order's second item: the address is joined as street,
            // city, then state and zip, and the destination cells are null for an item without SDQ
            // data.
            Assert.Equal(new object[] { "PO1001", "1 Main St,Springfield,IL 62701", "2", "Red box", null, null },
                new[] { 0, 5, 8, 13, 14, 16 }.Select(i => table.Rows[1].Cells[i]));
            Assert.Equal(new object[] { "EA", "92", "S1", "4", "S2", "6" }, table.Rows[0].Cells.Skip(14));
            // An order without a date exports an empty string in the date column, not null.
            Assert.Equal("", table.Rows[2].Cells[1]);
        }

        [Fact]
        public void UnlicensedExportIsMasked()
        {
            var pos = Parse(File850);
            Edi850Scramble.Execute(false, pos);

            HipaaTable table = Edi850Export.Convert(pos).WorkSheets[0].Tables[0];

            // With false, order numbers keep their first characters followed by xxx, descriptions
            // become xxx and prices are changed.
            Assert.Equal("PO1xxx", table.Rows[0].Cells[0]);
            Assert.Equal("xxx", table.Rows[0].Cells[table.Columns.IndexOf("Description")]);
            Assert.NotEqual(2.50m, table.Rows[0].Cells[table.Columns.IndexOf("Unit Price")]);
        }

        static IEnumerable<object> Column(DataGridView dgv, int col)
        {
            // Reads the displayed values of one column in grid row order.
            return dgv.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[col].Value);
        }

        [Fact]
        public void StartShowsOrdersAndSelectedItemsAndSavesMaskedWorkbook()
        {
            string book = Path.Combine(Path.GetTempPath(), "po850-" + Guid.NewGuid().ToString("N") + ".xlsx");

            using (var form = new PoForm(new[] { File850 }))
            {
                // The grids are filled by the time Show returns, so they are read directly
                // afterward.
                form.Show();
                Assert.Equal(new object[] { "PO1001", "PO1002" }, Column(form.dgvPo, 0));
                Assert.Equal(new object[] { new DateTime(2026, 11, 15), null }, Column(form.dgvPo, 1));
                Assert.Equal(new[] { "Item ID", "Unit Price", "Quantity", "Discription" }, form.dgvItem.Columns.Cast<DataGridViewColumn>().Select(c => c.HeaderText));
                Assert.Equal(DataGridViewAutoSizeColumnMode.Fill, form.dgvItem.Columns[3].AutoSizeMode);
                Assert.Equal(new object[] { "Blue widget large", "Red box" }, Column(form.dgvItem, 3));

                // Making a cell of another order current refreshes the item grid with that order's
                // items.
                form.dgvPo.CurrentCell = form.dgvPo.Rows[1].Cells[0];
                Assert.Equal(new object[] { "Green cup" }, Column(form.dgvItem, 3));

                form.Save(book);
                // Save writes masked values to the workbook but leaves the order numbers shown in
                // the grid as they were.
                Assert.Equal("PO1001", form.dgvPo.Rows[0].Cells[0].Value);
            }
            using (var package = new ExcelPackage(new FileInfo(book)))
            {
                var sheet = package.Workbook.Worksheets["Detail"];
                // Sheet rows 2 to 6 of column 1 hold the header, three masked order numbers, then
                // an empty cell, so the Detail table starts at row 2.
                Assert.Equal(new[] { "PO #", "PO1xxx", "PO1xxx", "PO1xxx", "" }, Enumerable.Range(2, 5).Select(r => sheet.Cells[r, 1].Text));
            }
        }
    }
}
