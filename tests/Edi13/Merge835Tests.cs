/*
 * Tests the jobs that combine several 835 files: EdiUtil.MergeFiles writing one interchange, a
 * customer merge that scans files before converting one into a detail sheet, and a customer book
 * built from all files. The second input copies the sample with its transaction renumbered, so
 * each job sees two distinct transactions holding the same payment.
 */
using System.IO;
using System.Linq;
using Calvirix.Edi.Bin;
using Calvirix.Hipaa.App;
using Calvirix.Hipaa.App.Def;
using Calvirix.Hipaa.App.Hipaa835;
using Calvirix.Hipaa.App.Hipaa835.Customers;
using Calvirix.Hipaa.Data;
using Xunit;
using CyvirelMerge = Calvirix.Hipaa.App.Hipaa835.Customers.CYVIREL.MergeFiles;

namespace Calvirix.Tests.Edi13
{
    /// <summary>
    /// 015's multi-file 835 jobs: EdiUtil.MergeFiles, the CYVIREL scan/convert and the TalsaTor book.
    /// </summary>
    [Collection("Schema parser")]
    public class Merge835Tests
    {
        static readonly string File1 = Path.Combine("data", "edi13", "835.txt");

        /// <summary>The same payment under transaction control number 0002.</summary>
        static string SecondFile()
        {
            string file = Path.GetTempFileName();
            // Both the ST and SE control numbers change, since they must match within one
            // transaction set; the SE count stays because no segment is added.
            File.WriteAllText(file, File.ReadAllText(File1).Replace("ST*835*0001", "ST*835*0002").Replace("SE*27*0001", "SE*27*0002"));
            return file;
        }

        [Fact]
        public void MergeFilesWritesOneInterchangeWithAllTransactions()
        {
            string outFile = Path.GetTempFileName();
            Assert.Null(EdiUtil.MergeFiles(new[] { File1, SecondFile() }, outFile));

            Assert.Null(Parser.Parse(outFile, out CEdiFile merged));
            Assert.Equal(1, merged.IsaCount);
            Assert.Equal(new[] { "0001", "0002" }, merged.GetSTs().Select(st => st.ControlNumber));
            // Two transaction sets under one functional group give GE*2*1: the count of sets, then
            // the group control number.
            Assert.Equal("GE*2*1", merged.Segments[merged.Segments.Count - 2]);
        }

        [Fact]
        public void CyvirelScanThenConvertGivesDetailSheet()
        {
            var merge = new CyvirelMerge();
            // Both Scan calls come before Convert, and each of Scan and Convert returns null on
            // success.
            Assert.Null(merge.Scan(File1));
            Assert.Null(merge.Scan(SecondFile()));

            Assert.Null(merge.Convert(File1, out HipaaBook book));
            HipaaSheet sheet = book.WorkSheets.Single();
            Assert.Equal("Detail", sheet.Name);
            HipaaTable table = sheet.Tables.Single();
            // One row per service line; the adjustment columns come from all scanned files.
            string[] cols = { "Patient Control #", "Proc Code", "Adj OA:23", "Adj CO:45" };
            Assert.All(table.Rows, r => Assert.Equal(table.Columns.Count, r.Cells.Count));
            // PCN001 has no OA:23 amount, so that cell is empty and the join leaves two spaces
            // before 50.
            Assert.Equal(new[] { "PCN001 HC:99213  50", "PCN002 HC:99213 10 15", "PCN002 HC:85025 10 5" },
                table.Rows.Select(r => string.Join(" ", cols.Select(c => r.Cells[table.Columns.IndexOf(c)]))));
        }

        [Fact]
        public void TalsaTorCombinesThe835sOfAllFiles()
        {
            // The customer is static shared state, set only around the call and restored in
            // finally so later tests see the general customer even if the build throws.
            MyCustomer.Company = HipaaCustomer.TalsaTor;
            HipaaBook book;
            try
            {
                book = C835Customers.CreateTalsaTor(new[] { File1, SecondFile() }, true, true);
            }
            finally
            {
                MyCustomer.Company = HipaaCustomer.General;
            }

            HipaaSheet sheet = book.WorkSheets.Single();
            Assert.Equal("Detail of combined 2 835s", sheet.Name);
            var rows = sheet.Tables.SelectMany(t => t.Rows).ToList();
            // Both files carry claim PCN001, so the combined rows hold it once for each file.
            Assert.Equal(2, rows.Count(r => r.Cells.Contains("PCN001")));
        }
    }
}
