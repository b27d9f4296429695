using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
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

        [Fact]
        public void ReconReadsClaimsAndPaymentLines()
        {
            var claims = Calvirix.Hipaa.App.Recon.RcClaim.Read(Path.Combine(Folder, "837P.txt"));
            Assert.Equal(new[] { "PCN10001:235", "PCN10003:80", "PCN10002:95" }, claims.Select(c => c.ControlNumber + ":" + c.ClaimAmount));
            Assert.Equal(new[] { "LINE0001", "LINE0002", "LINE0004" }, claims[0].SLines.Select(l => l.ControlNo));

            var payments = new Calvirix.Hipaa.App.Recon.H835.RcPaymentFile(Path.Combine(Folder, "835.txt")).Payments;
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
            File.WriteAllText(unbalanced, File.ReadAllText(file).Replace("BPR*I*237.50*", "BPR*I*247.50*"));
            try
            {
                var ex = Assert.Throws<Exception>(() => new Calvirix.Hipaa.App.Recon.RcPaymentFile(unbalanced).CheckBalancing());
                Assert.Contains("not balanced", ex.Message);
            }
            finally
            {
                File.Delete(unbalanced);
            }
        }

    }
}
