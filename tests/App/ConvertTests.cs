/*
 * Runs the HIPAA export end to end on the data/sef example files: each test turns a file into EDI,
 * builds a HipaaBook under a chosen XlateParameter, and checks the first table of the first
 * worksheet by row and column name. Format, licence and customer settings are set per test, and
 * the customer is reset in a finally block. The 271 column config file that the picker test and
 * the saved-title test write is deleted afterwards, so the next conversion does not read it. The
 * dialog test drives the config forms from Application.Idle on the thread that calls Configure.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Calvirix.Edi.Bin;
using Calvirix.Hipaa.App;
using Calvirix.Hipaa.App.Def;
using Calvirix.Hipaa.App.HipaaExport.Config;
using Xunit;
using HConvert = Calvirix.Hipaa.App.HipaaExport.Convert;

namespace Calvirix.Tests.App
{
    /// <summary>
    /// 015's conversion as the console joins it: Convert.ToEDI (017 parser, 006 schema) then
    /// Convert.ToHipaaBook on the example files of data/sef. In the schema parser's collection:
    /// the parser, the customer, the saved settings and the column config files are global.
    /// </summary>
    [Collection("Schema parser")]
    public class ConvertTests
    {
        /// <summary>
        /// Starts from what HConvert.GetXP returns and turns on the sub-licence flag of all five
        /// standards, so a book is not trimmed the way UnlicensedBookIsTrimmed shows for 835.
        /// </summary>
        static XlateParameter Licensed()
        {
            XlateParameter p = HConvert.GetXP();
            p.H834SubLicensed = p.H835SubLicensed = p.H837PSubLicensed = p.H837ISubLicensed = p.H271SubLicensed = true;
            return p;
        }

        /// <summary>
        /// Runs the console's two steps, ToEDI and then ToHipaaBook; checking the first worksheet's
        /// name catches a wrong export path before any cell is read.
        /// </summary>
        static HipaaTable Table(string file, XlateParameter p, string sheet)
        {
            HipaaBook book = HConvert.ToHipaaBook(HConvert.ToEDI(Path.Combine("data", "sef", file)), p);
            Assert.Equal(sheet, book.WorkSheets[0].Name);
            return book.WorkSheets[0].Tables[0];
        }

        /// <summary>
        /// A table with ColFormats names its columns there, otherwise in Columns; the count check
        /// makes a row shorter or longer than the header fail here rather than return a cell from
        /// the wrong column.
        /// </summary>
        static object Cell(HipaaTable t, int row, string column)
        {
            var names = t.ColFormats != null ? t.ColFormats.Select(c => c.Name).ToList() : t.Columns;
            Assert.Equal(names.Count, t.Rows[row].Cells.Count);
            return t.Rows[row].Cells[names.IndexOf(column)];
        }

        [Theory]
        [InlineData("834.txt", "HIPAA 834", 3, 2, "Member Name", "EMMA DOE")]
        [InlineData("835.txt", "Detail", 3, 1, "Ln Paid", 77.5)]
        [InlineData("837P.txt", "Detail of 1 837s", 3, 1, "Proc Code", "85025")]
        [InlineData("837I.txt", "Detail of 1 837s", 3, 2, "Control No", "PCN20002")]
        [InlineData("271.txt", "HIPAA 271 data", 6, 3, "Member Name", "RICHARD ROE")]
        public void R3BookOfEachStandard(string file, string sheet, int rows, int row, string column, object value)
        {
            HipaaTable t = Table(file, Licensed(), sheet);
            // R3 books name their columns only through ColFormats, so Cell takes the names from
            // there.
            Assert.Null(t.Columns);
            Assert.Equal(rows, t.Rows.Count);
            // Compared as text, so inline data typed as double (77.5 for Ln Paid) matches the cell
            // whatever type it holds.
            Assert.Equal(value.ToString(), Cell(t, row, column).ToString());
        }

        /// <summary>
        /// An edited copy of an example file: a subscriber whose block already lists every
        /// dependent comes once with two dependents.
        /// </summary>
        [Theory]
        [InlineData("271.txt", "III*ZZ*11~", "III*ZZ*11~HL*6*4*23*0~TRN*2*ELIG1004*9877281234~NM1*03*1*ROE*TOM~DMG*D8*20140101*M~INS*N*19~EB*1*FAM*30~",
            "HIPAA 271 data", 7, 6, "Member Name", "RICHARD ROE")]
        public void R3BookOfAnEditedFile(string file, string segments, string replacement, string sheet, int rows, int row, string column, object value)
        {
            // Drops line breaks after each '~' so the searched segments are found whether or not
            // the example wraps its lines.
            string text = Regex.Replace(File.ReadAllText(Path.Combine("data", "sef", file)), @"~\s*", "~");
            Assert.Contains(segments, text);
            // Here the replacement holds seven '~' and the searched text one, so added is 6.
            int added = replacement.Count(c => c == '~') - segments.Count(c => c == '~');
            // SE01 counts the transaction's segments, so it is raised by added (SE*20* would
            // become SE*26*) to keep the edited transaction consistent.
            text = Regex.Replace(text.Replace(segments, replacement), @"SE\*(\d+)\*", m => "SE*" + (int.Parse(m.Groups[1].Value) + added) + "*");
            string edited = Path.GetTempFileName();
            File.WriteAllText(edited, text);
            try
            {
                // The temp path is rooted, so Path.Combine in Table returns it unchanged and
                // ignores the data/sef prefix.
                R3BookOfEachStandard(edited, sheet, rows, row, column, value);
            }
            finally
            {
                File.Delete(edited);
            }
        }

        /// <summary>
        /// The normalized layouts are the customer's; 837I follows its own format setting, not 837P's.
        /// </summary>
        [Theory]
        [InlineData("834.txt", "834 Members", "Last Name", "DOE")]
        [InlineData("835.txt", "Claim Payments Data", "Patient Control #", "PCN10001")]
        [InlineData("837P.txt", "Claim Data", "Control No", "PCN10001")]
        [InlineData("837I.txt", "Claim Data", "Control No", "PCN20001")]
        public void R2BookOfTheCustomer(string file, string table, string column, string value)
        {
            XlateParameter p = Licensed();
            p.H834Rev = H834Format.Normalized;
            p.H835Rev = H835Format.Normalized;
            // For 837I the 837P setting stays at R3, so a normalized 837I table can only come from
            // H837IRev.
            p.H837PRev = file == "837I.txt" ? H837PFormat.R3 : H837PFormat.Normalized;
            p.H837IRev = H837IFormat.Normalized;
            // The customer is static and shared with the collection's other tests, hence the reset
            // to General in finally even when an assertion fails.
            MyCustomer.Company = HipaaCustomer.Calvirix;
            try
            {
                HipaaTable t = Table(file, p, file.StartsWith("834") ? "HIPAA 834" : file.StartsWith("835") ? "Detail" : "Detail of 1 837s");
                Assert.Equal(table, t.Title);
                Assert.Equal(value, Cell(t, 0, column));
            }
            finally
            {
                MyCustomer.Company = HipaaCustomer.General;
            }
        }

        [Fact]
        public void Export837PTakesA5010ProfessionalFile()
        {
            XlateParameter p = Licensed();
            // Export837P.Create is called directly rather than through ToHipaaBook, with the 837
            // format set to R2_0.
            p.H837Rev = H837Format.R2_0;
            HipaaBook book = Calvirix.Hipaa.App.HipaaExport.Hipaa837P.Export837P.Create(HConvert.ToEDI(Path.Combine("data", "sef", "837P.txt")), p);
            Assert.Equal("Detail of 1 837s", book.WorkSheets[0].Name);
        }

        [Fact]
        public void UnlicensedBookIsTrimmed()
        {
            XlateParameter p = Licensed();
            // The licensed baseline of three rows shows that the drop to two below comes from the
            // licence flag alone.
            Assert.Equal(3, Table("835.txt", p, "Detail").Rows.Count);

            p.H835SubLicensed = false;
            HipaaTable t = Table("835.txt", p, "Detail");
            // Unlicensed, one data row (PCN10002) is kept, followed by a row whose first cell
            // reads Trial Version.
            Assert.Equal(2, t.Rows.Count);
            Assert.Equal("PCN10002", Cell(t, 0, "Patient Control #"));
            Assert.Equal("Trial Version", t.Rows[1].Cells[0]);
        }

        /// <summary>
        /// The column picker opened from the config dialog: the 271 columns cut to Member ID and
        /// Member Name, in that order, shape the next 271 book.
        /// </summary>
        [Fact]
        public void UserColumnListReshapesTheTable()
        {
            string cfg = Path.Combine(CalvirixApp.LicenseFolder, "X5010-271-R2.txt");
            Configure(f =>
            {
                // The picker: only Member ID and Member Name stay checked, Member ID is selected
                // and moved up one place so it comes first, and OK closes the picker.
                if (f.Name == "TableConfig")
                {
                    var list = Field<CheckedListBox>(f, "lstColumns");
                    for (int i = 0; i < list.Items.Count; i++)
                    {
                        string name = ((ObjectColumn)list.Items[i]).Name;
                        list.SetItemChecked(i, name == "Member ID" || name == "Member Name");
                        if (name == "Member ID")
                            list.SelectedIndex = i;
                    }
                    Field<Button>(f, "btnUp").PerformClick();
                    Field<Button>(f, "btnOK").PerformClick();
                }
                else if (f.Tag == null)
                {
                    f.Tag = "columns picked";
                    Field<TabControl>(f, "tbc").SelectedTab = Field<TabPage>(f, "tpColumnConfig");
                    Field<Button>(f, "btn271Cols").PerformClick();
                }
                else
                    Field<Button>(f, "btnCancel").PerformClick();
            });
            try
            {
                HipaaTable t = Table("271.txt", Licensed(), "HIPAA 271 data");
                Assert.Equal(new[] { "Member ID", "Member Name" }, t.ColFormats.Select(c => c.Name));
                // Each row now holds only the two picked cells, Member ID first.
                Assert.Equal(new object[] { "W987654300", "RICHARD ROE" }, t.Rows[3].Cells);
            }
            finally
            {
                File.Delete(cfg);
            }
        }

        [Fact]
        public void SavedTitleOfAColumnWithoutDescriptionReachesTheTable()
        {
            string cfg = Path.Combine(CalvirixApp.LicenseFolder, "X5010-271-R2.txt");
            // A first conversion leaves the 271 config file that the next line reads and rewrites.
            Table("271.txt", Licensed(), "HIPAA 271 data");
            string[] sep = { "--x--" };
            // On the Member ID line keeps the name and the next three fields, then adds an empty
            // field and Subscriber No; "Member ID--x--a--x--b--x--c--x--d" becomes "Member
            // ID--x--a--x--b--x--c--x----x--Subscriber No".
            File.WriteAllLines(cfg, File.ReadAllLines(cfg).Select(l => !l.StartsWith("Member ID--x--") ? l
                : string.Join(sep[0], l.Split(sep, StringSplitOptions.None).Take(4)) + "--x----x--Subscriber No"));
            try
            {
                HipaaTable t = Table("271.txt", Licensed(), "HIPAA 271 data");
                Assert.Equal("Subscriber No", t.ColFormats.Single(c => c.Name == "Member ID").Title);
            }
            finally
            {
                File.Delete(cfg);
            }
        }

        /// <summary>
        /// Runs Configure, acting on each dialog that comes up (the top form when the loop goes
        /// idle); a dialog opened from an action is acted on in its own loop.
        /// </summary>
        static void Configure(Action<Form> act)
        {
            Answer(act, HConvert.Configure);
        }

        /// <summary>
        /// Runs run while an Application.Idle handler hands the last open form to act. A form is
        /// skipped when none is open, it is hidden, or act is already running on it: act may show a
        /// modal dialog whose own loop raises Idle again, and the set keeps that loop from
        /// re-entering the outer form while the new dialog is handled. The form leaves the set
        /// after act, so a later idle acts on it again.
        /// </summary>
        internal static void Answer(Action<Form> act, Action run)
        {
            var acting = new System.Collections.Generic.HashSet<Form>();
            EventHandler idle = (s, e) =>
            {
                Form f = Application.OpenForms.Cast<Form>().LastOrDefault();
                if (f == null || !f.Visible || !acting.Add(f))
                    return;
                try { act(f); } finally { acting.Remove(f); }
            };
            Application.Idle += idle;
            // Unhooked in finally so a later message loop is not driven by this act.
            try { run(); } finally { Application.Idle -= idle; }
        }

        /// <summary>
        /// Reads a non-public instance field declared on the form's own type; a wrong name gives a
        /// null FieldInfo and so a NullReferenceException, and a wrong T an InvalidCastException.
        /// </summary>
        internal static T Field<T>(Control f, string name)
        {
            return (T)f.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(f);
        }
    }
}
