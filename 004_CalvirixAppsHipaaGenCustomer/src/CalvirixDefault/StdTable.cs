/*
 * Defines the standard workbook layout as nine named sheets, each with a fixed list of lowercase
 * column headers. CreateHipaaBook rebuilds the sheet list and turns each entry into one worksheet
 * holding a single table with those columns. CreateExcel writes that book to disk after removing
 * any existing file. Text837ReaderPatient and Convert2Std read and write the Patient columns by
 * these exact names.
 */
using Calvirix.Hipaa.App.Def;
using Calvirix.Hipaa.App.DxExcel;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace Calvirix.Apps.HipaaGen.Customer.CalvirixDefault
{
    /// <summary>
    /// Each instance pairs a worksheet name with the column headers of that sheet's only table.
    /// </summary>
    public class StdTable
    {
        public string Name { get; set; }
        public List<string> Columns { get; set; }

        /// <summary>
        /// Stays null until InitStdTable runs; CreateHipaaBook replaces it on every call.
        /// </summary>
        private static List<StdTable> _Tables;
        /// <summary>
        /// The order of the Add calls here is the order in which worksheets are added to the book.
        /// </summary>
        static void InitStdTable()
        {
            _Tables = new List<StdTable>();

            _Tables.Add(new StdTable
            {
                Name = "Patient",
                Columns = _patients
            });

            _Tables.Add(new StdTable
            {
                Name = "Billing Provider",
                Columns = _billingProviders
            });

            _Tables.Add(new StdTable()
            {
                Name = "Provider",
                Columns = _providers
            });

            _Tables.Add(new StdTable()
            {
                Name = "Payer",
                Columns = _payers
            });

            _Tables.Add(new StdTable()
            {
                Name = "Sender",
                Columns = _sender
            });

            _Tables.Add(new StdTable()
            {
                Name = "Receiver",
                Columns = _receiver
            });
            _Tables.Add(new StdTable()
            {
                Name = "Control",
                Columns = _control
            });
            _Tables.Add(new StdTable()
            {
                Name = "Insured",
                Columns = _insureds
            });
            _Tables.Add(new StdTable()
            {
                Name = "Patient Default",
                Columns = _patientDefault
            });
        }

        /// <summary>
        /// One row per service line: patient identity, insured details, up to four diagnosis codes
        /// and the line fields share the row. Continuation rows leave the patient columns blank.
        /// </summary>
        private static List<string> _patients = new List<string>()
        {
            "code", "last name","first name", "middle name", "suffix",
            "patient account", "sex", "dob", "dod", "weight", "ssn",
            "address 1", "address 2", "city", "state", "zip",
            "rp code", "bp code",
            "relationship", "ins last name", "ins first name", "ins middle name", "ins name suffix",
            "ins address 1", "ins address 2", "ins city", "ins state", "ins zip",
            "ins member id", "payer code",
            "claim specific info in clm", "diag code 1", "diag code 2", "diag code 3", "diag code 4",
            "hcpcs", "modifiers", "unit code",
            "quantity", "charge", "facility code", "diag code pointers", "service date begin", "service date end",
            "other line specific info",
            "ins payer seq", "ins filing code"
        };

        private static List<string> _billingProviders = new List<string>()
        {
            "code", "last name", "first name", "middle name", "npi", "taxonomy",
            "address 1", "address 2", "city", "state", "zip",
            "ein", "ssn"

        };

        private static List<string> _providers = new List<string>()
        {
            "code", "last name", "first name", "middle name",
            "suffix", "npi",
            "ein", "ssn", "taxonomy code", "state license",
            "address 1", "address 2", "city", "state", "zip"
        };

        private static List<string> _payers = new List<string>()
        {
            "code", "name", "payer id",
            "address 1","address 2","city", "state", "zip"
        };

        private static List<string> _sender = new List<string>()
        {
            "code", "last name", "first name", "middle name", "etin",
            "contact person", "email", "phone", "fax"
        };

        private static List<string> _receiver = new List<string>()
        {
            "code", "name", "etin"
        };

        /// <summary>
        /// Envelope settings as column names; they differ from the key names that Text837Reader
        /// reads from its edicontrol section.
        /// </summary>
        private static List<string> _control = new List<string>()
        {
            "segment separator", "data element separator","composite separator", "repeat separator",
            "isa autho qualifier", "isa autho", "isa security qualifier", "isa security",
            "isa sender qualifier","isa sender id", "isa receiver qualifier","isa receiver id",
            "isa date", "isa time","isa version", "isa control no", "isa ack", "isa usage",
            "gs function id","gs sender app id", "gs receiver app id","gs control no", "gs agency", "gs version",
            "st txn id", "st control no","st txn reference",
            "bht batch no","bht purpose", "bht type"
        };

        private static List<string> _insureds = new List<string>()
        {
            "code", "last name", "first name", "middle name","ssn",
            "address 1","address 2","city", "state", "zip"
        };

        /// <summary>
        /// Holds the same sixteen fields as Text837Reader.ReadPatientDefault, written in lower
        /// case.
        /// </summary>
        private static List<string> _patientDefault = new List<string>()
        {
            "facility code", "frequency", "provider sof", "provider accept assignment", "benefit assignment",
            "roi", "patient signaure", "delay reason", "hcpcs qualifier", "uom", "emr", "epsdt",
            "family planning", "copay status", "ins payer seq", "ins filing code"
        };

        public static void CreateExcel(string file)
        {
            // An existing file is deleted first. Otherwise the directory is created if needed; a
            // bare file name has an empty directory name, so nothing is created for it.
            if (File.Exists(file))
            {
                File.Delete(file);
            }
            else
            {
                var dirName = Path.GetDirectoryName(file);
                if (!string.IsNullOrEmpty(dirName) && !Directory.Exists(dirName))
                {
                    Directory.CreateDirectory(dirName);
                }
            }

            var book = CreateHipaaBook();

            // Builds the writer with a null first argument and no cancellation.
            var writer = new DxExcelFileAsync(null, CancellationToken.None);

            // WriteAsync writes the whole file before it returns.
            writer.WriteAsync(book, file, ExcelOutputFormat.Table);
        }

        public static HipaaBook CreateHipaaBook()
        {
            // Rebuilding the list on each call means repeated calls give the same nine sheets, not
            // duplicates.
            InitStdTable();

            var book = new HipaaBook();

            foreach (var table in _Tables)
            {
                // Each sheet holds exactly one table, which matches the readers' use of Tables[0].
                var t1 = new HipaaTable(table.Columns, null);

                var sheet = new HipaaSheet
                {
                    Name = table.Name,
                    Tables = new List<HipaaTable> { t1 }
                };

                book.WorkSheets.Add(sheet);
            }

            return book;
        }
    }
}
