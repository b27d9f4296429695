/*
 * Runs HipaaConvert's Program.Main in-process with the switches a user would type and checks the
 * printed text and the files it writes. xUnit builds a new instance for each test, so each test
 * works in its own random temp folder, fed with samples copied from data/sef. Dialogs that Main
 * opens are answered through ConvertTests.Answer, which runs a callback on each form shown while
 * Main runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Calvirix.Hipaa.App.DxExcel;
using Calvirix.Hipaa.App.HipaaExport.Config;
using Calvirix.Tests.App;
using Calvirix.Tests.Util;
using Xunit;

namespace Calvirix.Tests.Console
{
    /// <summary>
    /// HipaaConvert.exe's modes, each run through Program.Main with the switches a user types.
    /// </summary>
    [Collection("Schema parser")]
    public class HipaaConvertTests
    {
        /// <summary>
        /// Main is static and non-public, so it is found by reflection once for the class, and its
        /// single string[] parameter is passed wrapped in an object array.
        /// </summary>
        static readonly MethodInfo Main = Assembly.Load("HipaaConvert")
            .GetType("Calvirix.Hipaa.App.Hipaa2ExcelConsole.Program")
            .GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic);

        readonly string _dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;

        /// <summary>
        /// Console.Out is swapped for a StringWriter so all Main prints comes back as a string, and
        /// finally restores it even when Main throws.
        /// </summary>
        string Run(params string[] args)
        {
            var output = new StringWriter();
            TextWriter saved = System.Console.Out;
            System.Console.SetOut(output);
            try { Main.Invoke(null, new object[] { args }); }
            finally { System.Console.SetOut(saved); }
            return output.ToString();
        }

        string Copy(string name)
        {
            string file = Path.Combine(_dir, name);
            File.Copy(Path.Combine("data", "sef", name), file);
            return file;
        }

        [Theory]
        [InlineData("/Help", "HipaaConvert.exe /Input=")]
        [InlineData("/License", "No license found.")]
        [InlineData("/Bogus", "Invalid parameter:invalid parameter: /Bogus")]
        [InlineData("/Input=missing|file.txt", "Invalid parameter:Input file does not exist: missing file.txt")]
        public void PrintsWhatEachSwitchAsks(string args, string expected)
        {
            // The pipe separates arguments, so "/Input=missing|file.txt" becomes "/Input=missing"
            // and "file.txt", which the expected message shows joined by a space.
            string text = Run(args.Split('|'));

            Assert.Contains(expected, text);
            // Every invalid-parameter message must also point the user to /Help.
            if (text.StartsWith("Invalid parameter"))
                Assert.Contains("type 'HipaaConvert.exe /Help' to show help info.", text);
        }

        /// <summary>
        /// Unlicensed, every standard converts in demo mode: the output keeps a trial sample. A 277
        /// gives one row per claim and service line (trace number, patient control number, line
        /// number, procedure code), of which demo mode keeps the last half.
        /// </summary>
        [Theory]
        [InlineData("834.txt")]
        [InlineData("835.txt")]
        [InlineData("837P.txt")]
        [InlineData("837I.txt")]
        [InlineData("271.txt")]
        [InlineData("277CA.txt", "PCN10002,,0,")]
        [InlineData("277STN.txt", "PCN10002,ACCT10002,0,", "PCN10004,ACCT10004,1,99214")]
        public void ConvertsEachStandardToCsvAndXlsx(string name, params string[] rows)
        {
            string input = Copy(name);
            string csv = Path.Combine(_dir, "out.csv"), xlsx = Path.Combine(_dir, "out.xlsx");

            string text = Run("/Input=" + input, "/Output=" + csv, "/Log=" + _dir);
            // Both runs share one /Log folder, and the Single() check below requires that they
            // leave exactly one Log-*.txt there.
            Run("/Input=" + input, "/Output=" + xlsx, "/Excel", "/Log=" + _dir);

            Assert.Contains("conversion is for demo only", text);
            Assert.Contains("Trial Version,Records are removed", File.ReadAllText(csv));
            Assert.DoesNotContain("Exception", File.ReadAllText(Directory.GetFiles(_dir, "Log-*.txt").Single()));
            Assert.NotEmpty(DxExcelRead.ReadHipaaBook(xlsx).WorkSheets[0].Tables[0].Rows);
            if (rows.Length > 0)
            {
                string[] lines = File.ReadAllLines(csv), head = lines[1].Split(',');
                int[] at = new[] { "Trace Number", "Patient Ctrl No", "Line #", "Proc Code" }.Select(c => Array.IndexOf(head, c)).ToArray();
                Assert.Equal(rows, lines.Skip(2).Take(rows.Length).Select(l => string.Join(",", at.Select(i => l.Split(',')[i]))));
                // The trial marker must follow right after the expected rows, so demo mode kept
                // exactly that many of them.
                Assert.StartsWith("Trial Version", lines[2 + rows.Length]);
            }
        }

        /// <summary>
        /// /R2 picks the normalized layout (837P: one "Claim Data" table) over the default R3 one.
        /// </summary>
        [Fact]
        public void R2SwitchWritesTheNormalizedLayout()
        {
            string input = Copy("837P.txt");
            string r2 = Path.Combine(_dir, "r2.csv"), r3 = Path.Combine(_dir, "r3.csv");

            Run("/Input=" + input, "/Output=" + r2, "/R2", "/Log=" + _dir);
            Run("/Input=" + input, "/Output=" + r3, "/Log=" + _dir);

            Assert.StartsWith("Claim Data", File.ReadAllText(r2));
            Assert.StartsWith("Patient,Dob,Sex,", File.ReadAllText(r3));
        }

        [Fact]
        public void Csv835WithHeaderIsSplitPerTransaction()
        {
            string input = Copy("835.txt");

            Run("/Input=" + input, "/Output=" + Path.Combine(_dir, "pay.csv"), "/OutputHeader", "/Log=" + _dir);

            // Ordinal order puts "pay----…" before "pay.csv" because '-' sorts before '.'.
            var files = Directory.GetFiles(_dir, "pay*.csv").Select(Path.GetFileName).OrderBy(f => f, StringComparer.Ordinal).ToList();
            Assert.Equal(new[] { "pay----Group 1.csv", "pay----Header.csv", "pay----Provider Adj.csv", "pay.csv" }, files);
            Assert.StartsWith("HIPAA 835 Header Information", File.ReadAllText(Path.Combine(_dir, "pay----Header.csv")));
        }

        [Fact]
        public void WildcardBatchConvertsAndLogsEveryFile()
        {
            Copy("834.txt");
            Copy("837P.txt");
            string outDir = Path.Combine(_dir, "out");

            // With a wildcard input the output is a folder, and each input gets a CSV named after
            // it.
            Run("/Input=" + Path.Combine(_dir, "*.txt"), "/Output=" + outDir, "/OverWrite=Yes", "/Log=" + _dir);

            Assert.True(File.Exists(Path.Combine(outDir, "834.csv")));
            Assert.True(File.Exists(Path.Combine(outDir, "837P.csv")));
            string log = File.ReadAllText(Directory.GetFiles(_dir, "Log-*.txt").Single());
            Assert.Contains("Convert " + Path.Combine(_dir, "834.txt"), log);
            Assert.Contains("Convert " + Path.Combine(_dir, "837P.txt"), log);
        }

        /// <summary>
        /// /Config saves a semicolon as CSV delimiter, and the next conversion writes it.
        /// </summary>
        [Fact]
        public void ConfiguredCsvDelimiterReachesTheNextConversion()
        {
            // This object is built before the dialog changes anything, and it is written back in
            // finally so the semicolon set here does not reach later tests.
            var saved = new HipaaOuputConfig();
            try
            {
                // Two forms appear. The CSV options form gets delimiter index 2, which the
                // assertion expects to be the semicolon, and is closed with OK. The other form
                // opens those options first and then saves.
                Answer(f =>
                {
                    if (f.Name == "CsvOptions")
                    {
                        Field<ComboBox>(f, "cboDelimiter").SelectedIndex = 2;
                        Field<Button>(f, "btnOK").PerformClick();
                        return;
                    }
                    Field<Button>(f, "btnCsvMore").PerformClick();
                    Field<Button>(f, "btnSave").PerformClick();
                }, "/Config");
                string csv = Path.Combine(_dir, "out.csv");
                Run("/Input=" + Copy("834.txt"), "/Output=" + csv, "/Log=" + _dir);

                Assert.StartsWith("Master Policy;Member Name;", File.ReadAllText(csv));
            }
            finally
            {
                saved.Write();
            }
        }

        /// <summary>
        /// Activation logs on at the licence server (the refusing stand-in) and ends with the
        /// refusal shown; nothing restarts the program.
        /// </summary>
        [Fact]
        public void ActivationEndsWithTheRefusalShown()
        {
            // Makes sure LicenseTests' static constructor has run before activation, without
            // creating an instance.
            RuntimeHelpers.RunClassConstructor(typeof(LicenseTests).TypeHandle);
            var shown = new List<string>();

            Answer(f =>
            {
                var buttons = f.Controls.OfType<Button>().ToList();
                var boxes = f.Controls.OfType<TextBox>().ToList();
                // Only a form with exactly two text boxes is filled in, with an e-mail and a
                // password.
                if (boxes.Count == 2)
                {
                    boxes[0].Text = "a@b.example";
                    boxes[1].Text = "pwd";
                }
                // Forms without a private msgbox_text field are recorded as their title followed
                // by ": " alone.
                shown.Add(f.Text + ": " + f.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(f));
                // Ampersand accelerators are stripped before matching. First throws, failing the
                // test, if a form has neither a Yes nor an OK button.
                buttons.First(b => b.Text.Replace("&", "") == "Yes" || b.Text == "OK").PerformClick();
            }, "/Activate835");

            Assert.Contains(shown, s => s.StartsWith("Warning: ") && s.Contains("License refused"));
            // The last form shown must be the warning, so nothing follows the refusal.
            Assert.Equal("Warning", shown.Last().Split(':')[0]);
        }

        /// <summary>
        /// ConvertTests.Answer runs the callback on each form shown while Run executes these
        /// arguments.
        /// </summary>
        void Answer(Action<Form> act, params string[] args)
        {
            ConvertTests.Answer(act, () => Run(args));
        }

        static T Field<T>(Control f, string name) => ConvertTests.Field<T>(f, name);
    }
}
