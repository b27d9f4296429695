/*
 * Exercises the table model behind the exports: ExportCSV writing a HipaaBook to text,
 * ObjectRow.AppendChildRows flattening parent and child rows, the name-based row indexer, and
 * OtTable's side-by-side and prefix joins. Every row is built through Row, so cell order is
 * exactly argument order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Calvirix.Hipaa.App.Def;
using Xunit;

namespace Calvirix.Tests.Def
{
    public class DefModelTests
    {
        /// <summary>
        /// Builds an ObjectRow from the arguments in order; a null argument stays as a null cell,
        /// which the expected ",5" line below depends on.
        /// </summary>
        static ObjectRow Row(params object[] cells)
        {
            var r = new ObjectRow();
            r.AddRange(cells);
            return r;
        }

        [Fact]
        public void ExportCsvWritesTitlesHeadersRowsAndSeparators()
        {
            var names = new HipaaTable(2, 1, "Names, 1") { Columns = new List<string> { "Name", "Note" } };
            names.Rows.Add(Row("Doe, John", "say \"hi\""));
            names.Rows.Add(Row(null, 5m));
            var typed = new HipaaTable(2, 1, "Typed") { Columns = new List<string> { "Amount", "Code" } };
            typed.Rows.Add(Row(12.5m, "A1"));
            var book = new HipaaBook();
            book.WorkSheets.Add(new HipaaSheet { Name = "S", Tables = { names, typed } });
            string file = Path.GetTempFileName();

            ExportCSV.Write(book, file);

            string nl = Environment.NewLine;
            // The expected text traces the quoting rule: a title or cell holding a comma or quote
            // is wrapped in quotes with inner quotes doubled, a null cell writes nothing before
            // its comma, 5m prints as 5, and each table ends with a line of five dashes.
            Assert.Equal("\"Names, 1\"" + nl + "Name,Note" + nl + "\"Doe, John\",\"say \"\"hi\"\"\"" + nl + ",5" + nl + "-----" + nl
                + "Typed" + nl + "Amount,Code" + nl + "12.5,A1" + nl + "-----" + nl, File.ReadAllText(file));
        }

        [Fact]
        public void AppendChildRowsRepeatsParentCellsOnlyWhenAsked()
        {
            var parent = Row("P1", "P2");
            var children = new List<ObjectRow> { Row("c1"), Row("c2") };

            // With true every child row repeats the parent cells; with false (next line) only the
            // first child carries them and later children get nulls in those positions, as the
            // asserts show.
            var dup = parent.AppendChildRows(children, true);
            var once = parent.AppendChildRows(children, 7, false);

            Assert.Equal(new object[] { "P1", "P2", "c2" }, dup[1].Cells);
            Assert.Equal(new object[] { "P1", "P2", "c1" }, once[0].Cells);
            Assert.Equal(new object[] { null, null, "c2" }, once[1].Cells);
            Assert.All(once, r => Assert.Equal(7, r.Group));
            // An empty child list yields a single row that is the parent object itself, not a new
            // row.
            Assert.Same(parent, Assert.Single(parent.AppendChildRows(new List<ObjectRow>(), false)));
        }

        [Fact]
        public void RowIndexerFindsColumnIgnoringCase()
        {
            var table = new HipaaTable(new List<string> { "Last Name", "Charge" });
            var row = new ObjectRow(table, true);

            row["last name"] = "Doe";
            row["CHARGE"] = "12.50";

            Assert.Equal(new object[] { "Doe", "12.50" }, row.Cells);
            Assert.Equal(12.5m, row.GetDecimal("charge"));
            Assert.Throws<ArgumentException>(() => row["missing"]);
        }

        [Fact]
        public void OtTableJoinsPadShorterSidesAndPrefixOnce()
        {
            var left = new OtTable(new List<ObjectColumn> { new ObjectColumn { Name = "L" } });
            left.AddRow(Row("l1"));
            var right = new OtTable(new List<ObjectColumn> { new ObjectColumn { Name = "R1" }, new ObjectColumn { Name = "R2" } });
            right.AddRow(Row("a", "b"));
            right.AddRow(Row("c", "d"));
            var head = new OtTable(new List<ObjectColumn> { new ObjectColumn { Name = "H" } });
            head.AddRow(Row("h"));

            var t = left.AddRight(right).PrefixTable(head, false);
            // The test only requires that Validate does not throw for the padded result.
            t.Validate();

            // PrefixTable puts the head table's columns first; head still has one column
            // afterward, so the joins leave their arguments' column lists unchanged.
            Assert.Equal(new[] { "H", "L", "R1", "R2" }, t.Columns.ConvertAll(c => c.Name));
            Assert.Equal(new object[] { "h", "l1", "a", "b" }, t.Rows[0].Cells);
            // The left and head tables have one row and the right has two, so the second row is
            // padded with nulls on the shorter sides.
            Assert.Equal(new object[] { null, null, "c", "d" }, t.Rows[1].Cells);
            Assert.Single(head.Columns);
        }
    }
}
