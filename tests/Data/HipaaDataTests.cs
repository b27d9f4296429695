/*
 * Checks the HIPAA data layer on example files under data/sef and data/data: the schema parser's
 * models for 835, 837P, 837I, 834 and 271, the 835 balance check, and the 277 readers that build
 * tables or CSV directly. Variants are made by editing an example's text and writing it to a temp
 * file, which the test deletes at its end; the 271 variant also raises the SE segment count. Parse
 * asserts that the parser reports no error, so a parse failure stops a test at once with the
 * parser's message.
 */
using System;
using System.IO;
using System.Globalization;
using System.Linq;
using System.Threading;
using Calvirix.Edi.Bin;
using Calvirix.Hipaa.Data;
using Calvirix.Hipaa.Data.H270;
using Calvirix.Hipaa.Data.H834;
using Calvirix.Hipaa.Data.H835;
using Calvirix.Hipaa.Data.H837;
using Calvirix.Hipaa.Data.Statistics;
using Calvirix.Hipaa.Data.Xlate;
using Xunit;

namespace Calvirix.Tests.Data
{
    /// <summary>
    /// 017's jobs: a file parses into its model (Parser.Parse for the schema-based models,
    /// File2Hipaa for the 277CA state machines), and 835 balancing. The schema parser keeps static
    /// state, so its tests share one collection and never run at the same time.
    /// </summary>
    [Collection("Schema parser")]
    public class HipaaDataTests
    {
        /// <summary>
        /// Example files sit under data/&lt;folder&gt;, relative to the working directory.
        /// </summary>
        static string Data(string folder, string name) => Path.Combine("data", folder, name);

        /// <summary>
        /// Parser.Parse returns an error text, null on success, and hands the parsed file out
        /// through edi.
        /// </summary>
        static CEdiFile Parse(string file)
        {
            string err = Parser.Parse(file, out CEdiFile edi);
            Assert.Null(err);
            return edi;
        }

        [Fact]
        public void Parses835IntoPaymentsClaimsAndLines()
        {
            // The 835 model hangs off the first ST; claims are spread over payment groups, hence
            // SelectMany.
            C835 c = (C835)Parse(Data("sef", "835.txt")).GetSTs()[0].HipaaData;
            Assert.Equal(237.50m, c.PaymentAmount);
            Assert.Equal("SUNRISE HEALTH PLAN", c.Payer.Name.Last);
            var claims = c.ClaimPmtGroups.SelectMany(g => g.ClaimPmts).ToList();
            Assert.Equal(new[] { "PCN10001", "PCN10002" }, claims.Select(p => p.PatientControlNo));
            Assert.Equal(220m, claims[0].ChargeAmount);
            Assert.Equal(172.5m, claims[0].PaymentAmount);
            Assert.Equal("DOE", claims[0].PatientName.Last);
            Assert.Equal(new DateTime(2026, 11, 1), claims[0].ServiceStartDate);
            Assert.Equal(new[] { "99213", "85025" }, claims[0].ServiceLinePmts.Select(l => l.AdjudicatedPC.Code));
            Assert.Equal(95m, claims[0].ServiceLinePmts[0].PaymentAmount);
        }

        /// <summary>
        /// The same 835 under a culture that writes decimals with a comma: amounts read as written.
        /// </summary>
        [Fact]
        public void Parses835UnderACommaDecimalCulture()
        {
            // Culture is per thread, so the old one is kept for finally to restore for the tests
            // that follow on this thread.
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // de-DE writes decimals with ',' and groups digits with '.', so an amount such as 2.50
            // read through the current culture would come out as 250.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                // Every 835 assertion runs again under the comma culture.
                Parses835IntoPaymentsClaimsAndLines();
                C835 c = (C835)Parse(Data("sef", "835.txt")).GetSTs()[0].HipaaData;
                Assert.Equal(2.5m, c.ClaimPmtGroups[0].ClaimPmts[0].ServiceLinePmts[1].Adjustments[0].Amount);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void C835BalanceAcceptsBalancedAndRejectsUnbalancedCheck()
        {
            string text = File.ReadAllText(Data("sef", "835.txt"));
            // The unedited file balances, so Check must not throw.
            C835Balance.Check(Parse(Data("sef", "835.txt")));

            string file = Path.GetTempFileName();
            // Raising the BPR payment from 237.50 to 240 leaves the claim payments as they were,
            // so the totals no longer agree.
            File.WriteAllText(file, text.Replace("BPR*I*237.50*", "BPR*I*240*"));
            // Assert.Throws requires exactly System.Exception, not a subclass.
            var ex = Assert.Throws<Exception>(() => C835Balance.Check(Parse(file)));
            Assert.StartsWith("835 Transcation doesn't balance", ex.Message);
            File.Delete(file);
        }

        /// <summary>
        /// Casts the first transaction's model; a wrong T throws InvalidCastException.
        /// </summary>
        static T Model<T>(string name) where T : class
        {
            return (T)Parse(Data("sef", name)).GetSTs()[0].HipaaData;
        }

        [Fact]
        public void Parses837PIntoSubscribersPatientsAndClaims()
        {
            C837 c = Model<C837>("837P.txt");
            // Single fails if the example ever has more than one billing provider.
            var subs = c.BillingProviders.Single().Subscribers;
            Assert.Equal("1234567893", c.BillingProviders[0].Provider.NPI);
            // Subscriber 1 is the patient (SBR02 18); subscriber 2's patient has its own HL.
            var claims = subs.SelectMany(s => s.Patients).SelectMany(p => p.Claims).ToList();
            Assert.Equal(new[] { "DOE", "ROE" }, subs.Select(s => s.Patients.Single().Person.Name.Last));
            Assert.Equal("MARY", subs[1].Patients[0].Person.Name.First);
            // Professional files give ClaimP claims; 837I gives ClaimI below.
            Assert.All(claims, cl => Assert.IsType<ClaimP>(cl));
            Assert.Equal(new decimal?[] { 220m, 95m }, claims.Select(cl => cl.TotalCharge));
            Assert.Equal("J069", claims[0].PrincipalDiagCode().Code);
            Assert.Equal(new[] { "99213", "85025" }, claims[0].ServiceLines.Select(l => l.ProcedureCode.Code));
            Assert.Equal(100m, claims[0].ServiceLines[1].Charged);
            Assert.Equal(new DateTime(2026, 11, 1), claims[0].ServiceLines[0].ServiceDate);
        }

        [Fact]
        public void Parses837IIntoInstitutionalClaims()
        {
            C837 c = Model<C837>("837I.txt");
            var claims = c.BillingProviders.Single().Subscribers.SelectMany(s => s.Patients).SelectMany(p => p.Claims).ToList();
            // IsType checks the exact type and returns the claim cast, so institutional fields can
            // be read.
            ClaimI claim = Assert.IsType<ClaimI>(claims[0]);
            Assert.Equal(new[] { "PCN20001", "PCN20002" }, claims.Select(cl => cl.PatientControlNo));
            Assert.Equal(4250m, claim.TotalCharge);
            Assert.Equal("1", claim.AdmissionTypeCode);
            Assert.Equal(new DateTime(2026, 11, 2), claim.StatementBeginDate);
            // Kept as text, so the leading zeros of 0120 and 0250 survive.
            Assert.Equal(new[] { "0120", "0250" }, claim.ServiceLines.Select(l => l.NUBC));
            Assert.Equal(new decimal?[] { 3600m, 650m }, claim.ServiceLines.Select(l => l.Charged));
            // The line date sits in a group of date segments; the 472 range gives both ends.
            Assert.Equal(new DateTime(2026, 11, 4), claim.ServiceLines[0].ServiceEndDate);
        }

        [Fact]
        public void Parses834IntoMembersAndCoverages()
        {
            C834 c = Model<C834>("834.txt");
            Assert.Equal(new[] { "JOHN", "EMMA" }, c.Members.Select(m => m.Person.Name.First));
            Assert.Equal(new[] { "18", "19" }, c.Members.Select(m => m.RelationshipCode));
            Assert.Equal(new[] { "HLT", "DEN" }, c.Members[0].HealthCoverages.Select(h => h.InsuranceLineCode));
            Assert.Equal(new DateTime(2026, 12, 1), c.Members[0].HealthCoverages[0].BenefitBeginDate);
            Assert.Equal(new DateTime(2010, 9, 20), c.Members[1].Person.DOB);
        }

        [Fact]
        public void Parses271IntoSubscribersAndEligibility()
        {
            C271 c = Model<C271>("271.txt");
            // One information source with one receiver holds both subscribers in the unedited
            // file.
            var source = c.InfoSources.Single();
            Assert.Equal("SUNRISE HEALTH PLAN", source.BenefitPayer.Name.Last);
            var subs = source.InfoReceivers.Single().Subscribers;
            Assert.Equal(new[] { "DOE", "ROE" }, subs.Select(s => s.Person.Name.Last));
            Assert.Equal(3, subs[0].Eligibilities.Count);
            Assert.Equal(500m, subs[0].Eligibilities[1].EBSegment.BenefitAmount);
            // Only the second subscriber has a dependent in the example.
            Assert.Single(subs[1].Dependents);
        }

        /// <summary>
        /// Each source and receiver shows its own payer and provider.
        /// </summary>
        [Fact]
        public void Parses271WithTwoSourcesAndTwoReceivers()
        {
            string file = Path.GetTempFileName();
            string text = System.Text.RegularExpressions.Regex.Replace(File.ReadAllText(Data("sef", "271.txt")), @"~\s*", "~");
            // Twelve segments: HL 9 is a receiver (level 21) under HL 1 with subscriber HL 10
            // below it; HL 11 has no parent and starts a second source (level 20) with receiver HL
            // 12 and subscriber HL 13.
            string added = "HL*9*1*21*1~NM1*1P*2*LAKE CLINIC*****XX*1111111112~HL*10*9*22*0~NM1*IL*1*POE*ANN****MI*W1~EB*1*IND*30~"
                + "HL*11**20*1~NM1*PR*2*NORTH PLAN*****PI*88001~HL*12*11*21*1~NM1*1P*2*HILL CLINIC*****XX*2222222224~HL*13*12*22*0~NM1*IL*1*COE*BEN****MI*W2~EB*1*IND*30~";
            // The block goes just before SE, whose count rises by the twelve segments added.
            File.WriteAllText(file, System.Text.RegularExpressions.Regex.Replace(text, @"SE\*(\d+)\*",
                m => added + "SE*" + (int.Parse(m.Groups[1].Value) + 12) + "*"));
            C271 c = Model<C271>(file);
            Assert.Equal(new[] { "SUNRISE HEALTH PLAN", "NORTH PLAN" }, c.InfoSources.Select(s => s.BenefitPayer.Name.Last));
            Assert.Equal(new[] { "VALLEY FAMILY CLINIC", "LAKE CLINIC", "HILL CLINIC" }, c.InfoSources.SelectMany(s => s.InfoReceivers).Select(r => r.Provider.Name.Last));
            File.Delete(file);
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
            // Every '*' and ':' in the copy, the envelope's included, becomes '|' and '>', so the
            // same rows can only come out if the reader takes its separators from the file.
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
                // Line columns are found from the Line # header; the next three cells hold HC,
                // 99213 and 25, and eight places on come three more line values.
                int line = table.Columns.IndexOf("Line #");
                Assert.Equal(new object[] { "1", "HC", "99213", "25" }, row.Skip(line).Take(4));
                Assert.Equal(new object[] { "0450", "1", "LINE0001" }, row.Skip(line + 8).Take(3));
                Assert.Equal("MARY ROE", table.Rows[1].Cells[4]);
                Assert.Equal("0", table.Rows[1].Cells[line]);
            }
            File.Delete(other);
        }

        /// <summary>
        /// A claim with its payer, patient and bill type REFs, three in a row, reads like the
        /// others in both 277 readers.
        /// </summary>
        [Fact]
        public void Reads277ClaimsWithThreeReferences()
        {
            string file = Path.GetTempFileName();
            // A REF*BLT after the patient REF gives the claim three REFs in a row; the row count
            // must not change.
            File.WriteAllText(file, File.ReadAllText(Data("data", "277ca.txt")).Replace("REF*EJ*PCN10001~", "REF*EJ*PCN10001~REF*BLT*131~"));
            Assert.Equal(2, File2Hipaa.Convert(file).WorkSheets.Single().Tables.Single().Rows.Count);
            // The same insert in a 277STN file, read by Convert277STN, must still give four rows.
            File.WriteAllText(file, File.ReadAllText(Data("sef", "277STN.txt")).Replace("REF*EJ*ACCT10001~", "REF*EJ*ACCT10001~REF*BLT*131~"));
            Assert.Equal(4, File2Hipaa.Convert277STN(file).WorkSheets.Single().Tables.Single().Rows.Count);
            File.Delete(file);
        }

        [Fact]
        public void Converts277CAClaimWithTwoServiceLinesIntoARowEach()
        {
            string file = Path.GetTempFileName();
            string text = System.Text.RegularExpressions.Regex.Replace(File.ReadAllText(Data("data", "277ca.txt")), @"~\s*", "~");
            // Guards the splice: if this text were missing, Replace would change nothing and the
            // assertions below would test the unedited file.
            Assert.Contains("DTP*472*D8*20261101~HL*5", text);
            // Adds a second SVC with its STC and REF*FJ after the first line, giving that claim
            // two lines.
            File.WriteAllText(file, text.Replace("DTP*472*D8*20261101~HL*5", "DTP*472*D8*20261101~SVC*HC:85025*100*0*0300***1~STC*A7:453*20261201*U~REF*FJ*LINE0002~HL*5"));
            var table = File2Hipaa.Convert(file).WorkSheets.Single().Tables.Single();
            int line = table.Columns.IndexOf("Line #");
            // Line numbers run per claim: 1 and 2 for the edited claim, while the other claim's
            // row keeps 0.
            Assert.Equal(new object[] { "1", "2", "0" }, table.Rows.Select(r => r.Cells[line]));
            // Two cells past Line # is the procedure code, here 85025 from SVC*HC:85025.
            Assert.Equal("85025", table.Rows[1].Cells[line + 2]);
            File.Delete(file);
        }

        [Fact]
        public void Reads277ClaimTraceNumbers()
        {
            string csv = Path.GetTempFileName();
            // ParseFile writes its CSV to the temp file and fills the static H277Sources read on
            // the next line.
            Calvirix.Hipaa.Viewer.Alvatra.H277.ParseFile(Data("sef", "277STN.txt"), csv);
            var sub = Calvirix.Hipaa.Viewer.Alvatra.H277.H277Sources.Single().Receivers.Single().Providers.Single().Subs[0];
            Assert.Equal(new[] { "PCN10001", "PCN10003" }, sub.ClaimStatus.Select(c => c.TxnTraceNo));
            File.Delete(csv);
        }

        [Fact]
        public void Rejects277CAClaimWithoutRequiredStatus()
        {
            string file = Path.GetTempFileName();
            // Putting a REF where the STC stood leaves that claim without the status segment the
            // reader requires.
            File.WriteAllText(file, File.ReadAllText(Data("data", "277ca.txt")).Replace("STC*A2:20:PR*20261201*WQ*95", "REF*EJ*PCN10002"));
            // ThrowsAny accepts Exception or any subclass of it.
            var ex = Assert.ThrowsAny<Exception>(() => File2Hipaa.Convert(file));
            Assert.StartsWith("Required segment STC not found", ex.Message);
            File.Delete(file);
        }
    }
}
