/*
 * Runs HipaaGen's 837 generation on the standard workbook and checks the segments it writes. One
 * test checks the envelope, the HL tree, the claims and the service lines, then re-parses the
 * output against the 5010 837P schema and expects no errors. Further tests cover a trial
 * (unlicensed) run, the ini-text path, the customer-workbook conversion and the 837I filler. All
 * the 837P runs use control number 42, so each control value can be predicted.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Calvirix.Apps.DataDef;
using Calvirix.Apps.HipaaGen;
using Calvirix.Apps.HipaaGen.Customer.PRILAVEL;
using Calvirix.Apps.HipaaGen.Data.MSExcel;
using Calvirix.Edi.Bin;
using Calvirix.Edi.GenLib;
using Calvirix.Hipaa.App.DxExcel;
using Xunit;

namespace Calvirix.Tests.Gen
{
    /// <summary>
    /// HipaaGen's 837 jobs, run on the standard workbook and the ini text that ship with the app
    /// (input/ConfigText): two billing providers, four patients, seven service lines. The schema
    /// parse keeps static state, hence the shared collection.
    /// </summary>
    [Collection("Schema parser")]
    public class HipaaGenTests
    {
        static readonly string StdWorkbook = Path.Combine("input", "ConfigText", "H837Claims.xlsx");

        /// <summary>
        /// Splitting on '~' and on line breaks, with empty entries dropped, gives the same segment
        /// list whether or not the writer puts a newline after each terminator.
        /// </summary>
        static string[] Segments(string file)
        {
            return File.ReadAllText(file).Split(new[] { '~', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
        }

        static string[] Run837(bool licensed)
        {
            string file = Path.GetTempFileName();
            // The last argument is the licence flag; the standard run passes true, and the trial
            // run passes false.
            Commands.ConvertDefaultExcelTo837(DxExcelRead.ReadHipaaBook(StdWorkbook), file, 42, false, licensed);
            return Segments(file);
        }

        [Fact]
        public void TestRunWrites837WithEnvelopeHLTreeClaimsAndLines()
        {
            string file = Path.GetTempFileName();
            Commands.ConvertDefaultExcelTo837(DxExcelRead.ReadHipaaBook(StdWorkbook), file, 42, false, true);
            var seg = Segments(file);

            // ISA13 to ISA15: the control number 42 padded to nine digits, then acknowledgment not
            // requested ("0") and test usage ("T").
            var isa = seg[0].Split('*');
            Assert.Equal(new[] { "000000042", "0", "T" }, isa.Skip(13).Take(3));
            Assert.StartsWith("GS*HC*CALVIRIX*ACME01*", seg[1]);
            Assert.Equal("ST*837*420001*005010X222A1", seg[2]);
            int se = Array.FindIndex(seg, s => s.StartsWith("SE*"));
            // ST sits at index 2, so the segments from ST through SE number se - 1; for example,
            // SE at index 40 must read SE*39.
            Assert.Equal($"SE*{se - 1}*420001", seg[se]);
            // The GE group control is 42 and IEA repeats ISA13; nothing may follow IEA.
            Assert.Equal(new[] { "GE*1*42", "IEA*1*000000042" }, seg.Skip(se + 1));

            // Each billing provider is followed by its subscribers; HL numbers run in that order.
            Assert.Equal(new[] { "HL*1**20*1", "HL*2*1*22*0", "HL*3*1*22*0", "HL*4**20*1", "HL*5*4*22*0", "HL*6*4*22*0" },
                seg.Where(s => s.StartsWith("HL*")));
            // A claim ID is 42 padded to six digits followed by the claim's sequence padded to
            // six.
            Assert.Equal(new[] { "000042000001", "000042000002", "000042000003", "000042000004" },
                seg.Where(s => s.StartsWith("CLM*")).Select(s => s.Split('*')[1]));
            // LX numbering restarts for each claim: 2 + 1 + 3 + 1 gives seven lines over four
            // claims.
            Assert.Equal(new[] { "1", "2", "1", "1", "2", "3", "1" }, seg.Where(s => s.StartsWith("LX*")).Select(s => s.Substring(3)));
            Assert.Contains("PRV*PE*PXC*103T00000X", seg);
            Assert.Contains("REF*0B*PSY1234", seg);
            Assert.Contains("SV1*HC:99213:25:59*95.50*UN*1*11**1", seg);

            // 006's schema parse (as 017's Parser.Parse calls it) finds no segment in error.
            var edi = new CEdiFile(file);
            Assert.Equal(HIPAA_STD.X5010_837P, edi.HipaaStd);
            var tvS = new TreeView();
            BinUI.BuildSchemaTree(tvS, new HipaaSchema(edi.HipaaStd).HipaaPrivateSchema(), false, edi.HipaaStd.ToString());
            clsTreeD2.PartialBuild(edi, new TreeView(), tvS);
            CST st = edi.GetSTs().Single();
            clsTreeD.Parse(st.DocNode, null, null);
            // A negative position means no invalid segment was found; on failure the message shows
            // that segment.
            Assert.True(st.InvalidSegmentPosition < 0, st.InvalidSegment);
            Assert.Empty(st.Ack.SegmentErrors);
        }

        [Fact]
        public void TrialRunKeepsFivePatientRows()
        {
            // Unlicensed run with the same control number and inputs.
            var seg = Run837(false);

            // Rows 0-2 and the last two of seven stay: the lines of Doe, Roe and Lee; Poe's rows go.
            Assert.Equal(new[] { "DOE", "ROE", "LEE" }, seg.Where(s => s.StartsWith("NM1*IL")).Select(s => s.Split('*')[3]));
            Assert.Equal(5, seg.Count(s => s.StartsWith("LX*")));
        }

        [Fact]
        public void IniTextReaderGivesTheSame837()
        {
            var std = Run837(true);
            string file = Path.GetTempFileName();
            // Same control number 42 and flags as the standard run, so only the time fields may
            // differ.
            Command837Run.Execute(null, file, 42, false, true, true);

            // ISA, GS and BHT carry the time of the run.
            Func<string[], string[]> timeless = s => s.Where(x => !x.StartsWith("ISA") && !x.StartsWith("GS") && !x.StartsWith("BHT")).ToArray();
            Assert.Equal(timeless(std), timeless(Segments(file)));
        }

        [Fact]
        public void PrilavelConversionFillsTheStandardPatientSheet()
        {
            var book = Convert2Std.PopulateCustomerData(StdWorkbook, Path.Combine("data", "gen", "prilavel.xlsx"));
            var rows = book["Patient"].Tables[0].Rows;

            // A padded client ID still finds its claims; the trailing total row is skipped.
            Assert.Equal(3, rows.Count);
            // The second row's last name is empty; it is mapped to null before comparing.
            Assert.Equal(new[] { "GREEN", null, "BROWN" }, rows.Select(r => r["last name"]).Select(s => string.IsNullOrEmpty(s) ? null : s));
            Assert.Equal("AMY", rows[0]["first name"]);
            Assert.Equal(new[] { "H2014", "T1020", "S5151" }, rows.Select(r => r["hcpcs"]));
            Assert.Equal(new[] { 42m, 80m, 55m }, rows.Select(r => r.GetDecimal("charge").Value));
        }

        [Fact]
        public void Filler837IWritesInstitutionalClaims()
        {
            // The 837P workbook read is reused as the source for the institutional filler.
            var c7 = Ex837P.Read(DxExcelRead.ReadHipaaBook(StdWorkbook));
            var config = new Hipaa837IConfiguration { ExchangeControlNumber = 7 };
            Calvirix.Apps.HipaaGen.Data.H837I.ConvertData.Fill(config, c7);
            // Build returns the whole interchange as one '~'-joined string; control number 7 gives
            // ST02 "70001".
            var seg = config.Build().Split('~');

            Assert.Equal("ST*837*70001*005010X223A2", seg[2]);
            Assert.Equal(new[] { "HL*1**20*1", "HL*2*1*22*0", "HL*3*1*22*0", "HL*4**20*1", "HL*5*4*22*0", "HL*6*4*22*0" },
                seg.Where(s => s.StartsWith("HL*")));
            Assert.Equal(new[] { "1", "2", "1", "1", "2", "3", "1" }, seg.Where(s => s.StartsWith("LX*")).Select(s => s.Substring(3)));
        }
    }
}
