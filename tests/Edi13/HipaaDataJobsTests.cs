/*
 * Runs the data jobs that work on parsed models: scrambling patient data, adjustment and procedure
 * statistics for 835s, diagnosis and procedure counts for 837s, and the CSV exports of both. Each
 * transaction set's HipaaData is cast to the model type the test expects, and claims are flattened
 * in file order. The class shares the "Schema parser" collection, so xUnit never runs it in
 * parallel with the other schema-parsing tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Calvirix.Edi.Bin;
using Calvirix.Hipaa.App.Def;
using Calvirix.Hipaa.Data;
using Calvirix.Hipaa.Data.H835;
using Calvirix.Hipaa.Data.H837;
using Calvirix.Hipaa.Data.Statistics;
using Xunit;

namespace Calvirix.Tests.Edi13
{
    /// <summary>
    /// 017's jobs on parsed files: scrambling, 835/837 statistics, CSV exports.
    /// </summary>
    [Collection("Schema parser")]
    public class HipaaDataJobsTests
    {
        /// <summary>
        /// Fails the test unless Parser.Parse returns null, which marks success, then hands back
        /// the parsed file.
        /// </summary>
        static CEdiFile Parse(string name)
        {
            Assert.Null(Parser.Parse(Path.Combine("data", "edi13", name), out CEdiFile edi));
            return edi;
        }

        /// <summary>
        /// Casts each ST's HipaaData to T; a transaction of another type throws
        /// InvalidCastException here.
        /// </summary>
        static List<T> Models<T>(CEdiFile edi) => edi.GetSTs().Select(st => (T)st.HipaaData).ToList();

        /// <summary>
        /// Flattens the claim payments of every 835 across all its claim-payment groups, so
        /// claims[0] is the first claim in the file.
        /// </summary>
        static List<ClaimPmt> Claims(CEdiFile edi) =>
            Models<C835>(edi).SelectMany(c => c.ClaimPmtGroups).SelectMany(g => g.ClaimPmts).ToList();

        [Fact]
        public void ScrambleDataHidesPatientNamesAndClaimNumbers()
        {
            var edi = Parse("835.txt");
            ScrambleData.EdiFile(edi);

            var claims = Claims(edi);
            // The scrambled last names are a single letter repeated, and the payer claim control
            // number only has to keep its characters in some order.
            Assert.Equal(new[] { "DDD", "RRR" }, claims.Select(c => c.PatientName.Last));
            Assert.Equal("CLAIM0001".OrderBy(c => c), claims[0].PayerClaimControlNumber.OrderBy(c => c));
        }

        [Fact]
        public void AdjustmentAndHcpcsStatisticsTotalClaimAndLineAmounts()
        {
            var c835s = Models<C835>(Parse("835.txt"));

            var adj = C835StatisticsAdjustments.Collect(c835s).ToDictionary(a => a.Code);
            // Keys join the adjustment group code and reason code with a colon, and Collect
            // returns them in the order CO, OA, PR.
            Assert.Equal(new[] { "CO:45", "OA:23", "PR:2" }, adj.Keys);
            Assert.Equal(3, adj["CO:45"].Count);
            // CO:45 occurs three times for 70 in total with a largest single amount of 50; OA:23's
            // average is its total divided by its count, 10.
            Assert.Equal(70m, adj["CO:45"].TotalAmount);
            Assert.Equal(50m, adj["CO:45"].MaxAmount);
            Assert.Equal(10m, adj["OA:23"].AverageAmount);
            // Each call gets its own table: a later call leaves an earlier one's rows alone.
            HipaaTable table = C835StatisticsAdjustments.CollectHipaaTable(c835s);
            // An empty input gives a table with no rows rather than null.
            Assert.Empty(C835StatisticsAdjustments.CollectHipaaTable(new List<C835>()).Rows);
            Assert.Equal(3, table.Rows.Count);

            var hcpcs = C835StatisticsHCPCS.Collect(c835s).ToDictionary(h => h.Code);
            // Procedure keys use the same qualifier:code form; HC:99213 is on two service lines
            // and its charged and paid totals are summed across them.
            Assert.Equal(2, hcpcs["HC:99213"].Count);
            Assert.Equal(260m, hcpcs["HC:99213"].TotalChargedAmount);
            Assert.Equal(195m, hcpcs["HC:99213"].TotalPaidAmount);
            Assert.Equal(15m, hcpcs["HC:85025"].TotalAdjustedAmount);
        }

        [Fact]
        public void DiagnosisAndProcedureCodeStatisticsCount837Codes()
        {
            var c837s = Models<C837>(Parse("837P.txt"));

            var diag = new C837StatisticsDiagCode();
            c837s.ForEach(diag.Add);
            // Diagnosis keys join the HI qualifier to the code without a dot, so the same code
            // under ABF and ABK is counted separately.
            Assert.Equal(1, diag.DiagCodeSummary["ABK:S31912A"]);
            Assert.Equal(1, diag.DiagCodeSummary["ABF:E1165"]);
            Assert.Equal(1, diag.DiagCodeSummary["ABK:E1165"]);

            // Get gives one entry per procedure key with the number of service lines that carry
            // it.
            var proc = C837StatisticsProcCode.Get(c837s).ToDictionary(p => p.ProcCode, p => p.Count);
            Assert.Equal(2, proc["HC:99213"]);
            Assert.Equal(1, proc["HC:85025"]);
        }

        [Fact]
        public void C835ExportWritesOneRowPerServiceLine()
        {
            var export = new C835Export(true);
            Claims(Parse("835.txt")).ForEach(export.ClaimPayment);

            var rows = export.CSV.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
            // A header row plus one row for each of the three service lines makes four rows.
            Assert.Equal(4, rows.Length);
            Assert.StartsWith("Patient Control #,", rows[0]);
            // rows[3] is the second claim's second service line; it repeats the claim's patient
            // fields, and the fixed offsets checked below pin the column layout, so adding or
            // moving a header column shifts them.
            var cells = rows[3].Split(',');
            Assert.Equal(rows[0].Split(',').Length, cells.Length);
            Assert.Equal(new[] { "PCN002", "ROE", "MARY", "W987654321" }, new[] { cells[0], cells[4], cells[5], cells[6] });
            Assert.Equal(new[] { "OA", "23" }, cells.Skip(10).Take(2));
            Assert.Equal(new[] { "2", "HC", "85025" }, cells.Skip(26).Take(3));
            Assert.Equal(new[] { "PR", "2" }, cells.Skip(39).Take(2));
        }

        [Fact]
        public void C837ExportWritesOneRowPerServiceLine()
        {
            var export = new C837Export(true);
            foreach (var bp in Models<C837>(Parse("837P.txt")).SelectMany(c => c.BillingProviders))
                export.BillingProvider(bp);

            var rows = export.CSV.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
            // Again one header row and three service-line rows.
            Assert.Equal(4, rows.Length);
            Assert.StartsWith("Billing Provider,Subscriber,", rows[0]);
            var cells = rows.Skip(1).Select(r => r.Split(',')).ToList();
            // Rows start with the provider and subscriber fields; cells 7 to 9 hold diagnosis
            // codes, the third empty because this claim has two.
            Assert.Equal(new[] { "RIVERSIDE CLINIC", "JANE DOE", "W123456789", "JANE DOE" }, cells[0].Take(4));
            Assert.Equal(new[] { "S31912A", "E1165", "" }, cells[0].Skip(7).Take(3));
            // Per service line: control number, line number, procedure code.
            Assert.Equal(new[] { "PCN001 1 99213", "PCN001 2 85025", "PCN002 1 99213" }, cells.Select(c => c[5] + " " + c[23] + " " + c[25]));
        }
    }
}
