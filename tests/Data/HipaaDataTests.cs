using System;
using System.IO;
using System.Linq;
using Calvirix.Edi.Bin;
using Calvirix.Hipaa.Data;
using Calvirix.Hipaa.Data.H835;
using Calvirix.Hipaa.Data.Statistics;
using Calvirix.Hipaa.Data.Xlate;
using Xunit;

namespace Calvirix.Tests.Data
{
    /// <summary>
    /// 017's jobs: a file parses into its model (Parser.Parse for the schema-based models,
    /// File2Hipaa for the 277CA state machines), and 835 balancing.
    /// </summary>
    public class HipaaDataTests
    {
        static string Data(string folder, string name) => Path.Combine("data", folder, name);

        static CEdiFile Parse(string file)
        {
            string err = Parser.Parse(file, out CEdiFile edi);
            Assert.Null(err);
            return edi;
        }

        /// <summary>
        /// One row per claim (and service line) with as many cells as the header names; the same
        /// file written with other delimiters gives the same rows.
        /// </summary>
        [Fact]
        public void Converts277CAIntoClaimStatusRows()
        {
            string file = Data("data", "277ca.txt");
            string other = Path.GetTempFileName();
            File.WriteAllText(other, File.ReadAllText(file).Replace('*', '|').Replace(':', '>'));
            foreach (string f in new[] { file, other })
            {
                var table = File2Hipaa.Convert(f).WorkSheets.Single().Tables.Single();
                Assert.Equal(2, table.Rows.Count);
                Assert.All(table.Rows, r => Assert.Equal(table.Columns.Count, r.Cells.Count));
                var row = table.Rows[0].Cells;
                Assert.Equal(new object[] { "SUNRISE HEALTH PLAN", "VALLEY BILLING", "VALLEY FAMILY CLINIC" }, row.Take(3));
                Assert.Equal("JOHN DOE", row[4]);
                Assert.Equal(new object[] { "PCN10001", "A7E1" }, row.Skip(6).Take(2));
                Assert.Equal("U", row[14]);
                Assert.Equal(new object[] { "A7", "562", "85" }, row.Skip(17).Take(3));
                int line = table.Columns.IndexOf("Line #");
                Assert.Equal(new object[] { "1", "HC", "99213", "25" }, row.Skip(line).Take(4));
                Assert.Equal(new object[] { "0450", "1", "LINE0001" }, row.Skip(line + 8).Take(3));
                Assert.Equal("MARY ROE", table.Rows[1].Cells[4]);
                Assert.Equal("0", table.Rows[1].Cells[line]);
            }
            File.Delete(other);
        }

        [Fact]
        public void Rejects277CAClaimWithoutRequiredStatus()
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, File.ReadAllText(Data("data", "277ca.txt")).Replace("STC*A2:20:PR*20261201*WQ*95", "REF*EJ*PCN10002"));
            var ex = Assert.ThrowsAny<Exception>(() => File2Hipaa.Convert(file));
            Assert.StartsWith("Required segment STC not found", ex.Message);
            File.Delete(file);
        }
    }
}
