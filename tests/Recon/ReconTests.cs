/*
 * Checks the reconciliation of the 837P claims in data/recon against the 835 that pays them. The
 * two exports each return a book with one worksheet holding one table, with one row per claim
 * service line in the 837P's claim order, showing which lines a payment covers. The other tests
 * read claims and payments directly, run the 835 balance check on an edited copy, and map claims
 * to CMS-1500 form fields. Files written to the temp folder are deleted in finally blocks, so they
 * go even when an assertion fails.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Calvirix.Hipaa.App.Def;
using Calvirix.Hipaa.Export.RC;
using Xunit;

namespace Calvirix.Tests.Recon
{
    /// <summary>
    /// data/recon holds an 837P with claims PCN10001 (three lines), PCN10003 (one line) and PCN10002 (one line),
    /// and the 835 that pays PCN10001's first two lines and PCN10002; PCN10003 is not paid.
    /// </summary>
    [Collection("Schema parser")]
    public class ReconTests
    {
        const string Folder = "data/recon";

        /// <summary>
        /// Formats with the invariant culture so amounts read "77.5" on any machine; a null cell
        /// becomes an empty string, which is why unpaid rows end in a trailing space.
        /// </summary>
        static string Cell(ObjectRow r, int n) => Convert.ToString(r.Cells[n], System.Globalization.CultureInfo.InvariantCulture);

        [Fact]
        public void RcExportListsEachClaimLineAsPaidOrUnpaid()
        {
            HipaaBook book = RcExport.Create(Folder);
            // Single() also asserts that the book has exactly one worksheet and one table.
            var rows = book.WorkSheets.Single().Tables.Single().Rows;
            // Account No, Matched, Line Ctrl No, Paid
            Assert.Equal(new[]
            {
                "PCN10001 xxx LINE0001 95", "PCN10001 xxx LINE0002 77.5", "PCN10001 --- LINE0004 ",
                "PCN10003 --- LINE0005 ",
                "PCN10002 xxx LINE0003 75",
            }, rows.Select(r => string.Join(" ", Cell(r, 1), Cell(r, 7), Cell(r, 9), Cell(r, 13))));
            // Only the first row's width is checked here; the four cells read above sit at indexes
            // 1, 7, 9 and 13.
            Assert.Equal(17, rows[0].Cells.Count);
        }

        [Fact]
        public void RcExport2PairsClaimLinesWithPaymentLines()
        {
            // The claim's paid total repeats on each of its lines: 95 + 77.5 gives the 172.5 shown
            // on all three PCN10001 rows, including the unpaid LINE0004.
            HipaaBook book = RcExport2.CreateFromFolder(Folder);
            var rows = book.WorkSheets.Single().Tables.Single().Rows;
            // Patient Acc No, 835 Paid Amt, Ln Ctrl No, 835 Ln Ctrl No, 835 line Paid Amt
            Assert.Equal(new[]
            {
                "PCN10001 172.5 LINE0001 LINE0001 95", "PCN10001 172.5 LINE0002 LINE0002 77.5", "PCN10001 172.5 LINE0004  ",
                "PCN10003  LINE0005  ",
                "PCN10002 75 LINE0003 LINE0003 75",
            }, rows.Select(r => string.Join(" ", Cell(r, 1), Cell(r, 7), Cell(r, 13), Cell(r, 14), Cell(r, 15))));
            Assert.All(rows, r => Assert.Equal(RcExport2.AllColumns().Count, r.Cells.Count));
        }

        [Fact]
        public void ClaimPaidByTwoRemittancesShowsEachPaymentOnce()
        {
            string dir = Path.Combine(Path.GetTempPath(), "recon-two-835");
            Directory.CreateDirectory(dir);
            try
            {
                foreach (string f in Directory.GetFiles(Folder))
                    File.Copy(f, Path.Combine(dir, Path.GetFileName(f)), true);
                // A second copy of the same 835 under another name gives two remittances for the
                // same claims.
                File.Copy(Path.Combine(Folder, "835.txt"), Path.Combine(dir, "835-second.txt"), true);

                var rows = RcExport.Create(dir).WorkSheets[0].Tables[0].Rows;
                // Nine rows: the three PCN10001 lines appear once per remittance (six rows),
                // unpaid PCN10003 stays a single row, and PCN10002's line appears twice.
                Assert.Equal("xxx xxx --- xxx xxx --- --- xxx xxx", string.Join(" ", rows.Select(r => Cell(r, 7))));
                var rows2 = RcExport2.CreateFromFolder(dir).WorkSheets[0].Tables[0].Rows;
                // Cell 14 holds the 835 line control number; a null cell is shown as "-" so
                // unmatched lines stay visible in the joined string.
                Assert.Equal("LINE0001 LINE0002 - LINE0001 LINE0002 - - LINE0003 LINE0003", string.Join(" ", rows2.Select(r => r.Cells[14] ?? "-")));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void ReconReadsClaimsAndPaymentLines()
        {
            var claims = Calvirix.Hipaa.App.Recon.RcClaim.Read(Path.Combine(Folder, "837P.txt"));
            Assert.Equal(new[] { "PCN10001:235", "PCN10003:80", "PCN10002:95" }, claims.Select(c => c.ControlNumber + ":" + c.ClaimAmount));
            // Line control numbers are not consecutive within a claim: PCN10001's third line is
            // LINE0004, while LINE0003 belongs to PCN10002.
            Assert.Equal(new[] { "LINE0001", "LINE0002", "LINE0004" }, claims[0].SLines.Select(l => l.ControlNo));

            var payments = new Calvirix.Hipaa.App.Recon.H835.RcPaymentFile(Path.Combine(Folder, "835.txt")).Payments;
            // Only paid claims have payments, so PCN10003 is absent.
            Assert.Equal(new[] { "PCN10001", "PCN10002" }, payments.Select(p => p.ControlNo));
            Assert.Equal(47.5M, payments[0].LineAdjustment);
            Assert.Equal(new[] { null, "HE:N130" }, payments[0].RcLinePayments.Select(l => l.RemarkCodes));
        }

        [Fact]
        public void BalanceCheckAcceptsBalanced835AndRejectsUnbalanced()
        {
            string file = Path.Combine(Folder, "835.txt");
            new Calvirix.Hipaa.App.Recon.RcPaymentFile(file).CheckBalancing();

            string unbalanced = Path.Combine(Path.GetTempPath(), "recon-unbalanced.835");
            // Raises the BPR amount by 10 so it no longer agrees with the rest of the file; if the
            // searched text were missing, Replace would leave the copy unchanged and the Throws
            // assertion below would fail.
            File.WriteAllText(unbalanced, File.ReadAllText(file).Replace("BPR*I*237.50*", "BPR*I*247.50*"));
            try
            {
                // Assert.Throws<Exception> passes only when the thrown type is exactly Exception,
                // not a subclass.
                var ex = Assert.Throws<Exception>(() => new Calvirix.Hipaa.App.Recon.RcPaymentFile(unbalanced).CheckBalancing());
                Assert.Contains("not balanced", ex.Message);
            }
            finally
            {
                File.Delete(unbalanced);
            }
        }

        [Fact]
        public void Cms1500FieldsOfProfessionalClaims()
        {
            // Fully qualified, because a bare Convert here resolves to System.Convert, as used in
            // Cell.
            var claims = Calvirix.Hipaa.App.HipaaExport.Convert.Read837Ps(Path.Combine(Folder, "837P.txt"));
            Assert.Equal(new[] { "PCN10001", "PCN10003", "PCN10002" }, claims.Select(c => c.ControlNumber));

            var f = claims[0].GetFormField();
            var expected = new Dictionary<string, string>
            {
                ["1a"] = "W123456789", ["6"] = "Self", ["3Sex"] = "M", ["11"] = "GRP5500",
                ["14Month"] = "10", ["14Date"] = "25", ["14Year"] = "2026", ["14Qualifier"] = "431",
                ["21a"] = "J069", ["21b"] = "R509", ["23"] = "AUTH7788",
                ["24aFromMonth1"] = "11", ["24aFromDate1"] = "01", ["24b1"] = "11", ["24dCPT1"] = "99213", ["24e1"] = "AB",
                ["24fDollar1"] = "120", ["24fCent1"] = "00", ["24jNPI1"] = "1987654320", ["24dCPT3"] = "36415",
                ["25"] = "370123456", ["26"] = "PCN10001", ["27"] = "Yes", ["28Dollar"] = "235", ["28Cent"] = "00",
                ["20"] = "No", ["33a"] = "1234567893",
            };
            // Comparing key=value strings makes a failure name the field that differs, and absent
            // keys show as "(missing)"; keys of f that are not listed in expected are not checked.
            Assert.Equal(expected.Select(e => e.Key + "=" + e.Value), expected.Select(e => e.Key + "=" + (f.TryGetValue(e.Key, out var v) ? v : "(missing)")));

            // claims[2] is PCN10002, the third claim in the file.
            var child = claims[2].GetFormField();
            Assert.Equal("Child", child["6"]);
            Assert.Equal("Yes", child["11d"]);
        }
    }
}
