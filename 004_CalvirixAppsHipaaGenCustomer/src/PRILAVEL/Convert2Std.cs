/*
 * Converts a customer workbook into the standard 837 layout. PopulateCustomerData reads the
 * Clients, FFS and Attendance sheets into static patient, rate and claim collections. PopulateData
 * then clears the standard book's patient rows and writes one row per procedure code of each
 * claim. The first row of a claim carries the patient fields, and later rows carry only line
 * fields. PopulateData depends on the static state filled by PopulateCustomerData, so that call
 * must come first.
 */
using System;
using System.Collections.Generic;
using Calvirix.Hipaa.App.Def;
using Calvirix.Hipaa.App.DxExcel;
using Calvirix.Apps.HipaaGen.Customer.CalvirixDefault;

namespace Calvirix.Apps.HipaaGen.Customer.PRILAVEL
{
    public class Convert2Std
    {
        /// <summary>
        /// These three fields hold the most recently read customer file, and each call to
        /// PopulateCustomerData replaces them.
        /// </summary>
        private static List<PrilavelClaim> _Claims = new List<PrilavelClaim>();
        private static Dictionary<string, PrilavelPatient> _Patients;
        private static Dictionary<string, PrilavelRate> _Rates;

        public static HipaaBook PopulateCustomerData(string stdFile, string customerFile)
        {
            // open the two files: first standard input file
            var bookStd = DxExcelRead.ReadHipaaBook(stdFile);
            // The Clients sheet supplies patients, FFS supplies rates, and Attendance supplies
            // claims; each is read from its sheet's first table.
            var bookCustomer = DxExcelRead.ReadHipaaBook(customerFile);

            var sheet =  bookCustomer["Clients"];
            _Patients = PrilavelPatient.ReadPatients(sheet.Tables[0]);

            sheet = bookCustomer["FFS"];
            _Rates = PrilavelRate.ReadRates(sheet.Tables[0]);

            sheet = bookCustomer["Attendance"];
            _Claims = PrilavelClaim.ReadClaims(sheet.Tables[0]);

            return PopulateData(bookStd);
        }

        /// <summary>
        /// Use this if the input file is not populated
        /// </summary>
        /// <param name="book"></param>
        /// <returns></returns>
        private static HipaaBook PopulateData(HipaaBook book = null)
        {
            if(book == null)
            {
                book = StdTable.CreateHipaaBook();
            }
            else
            {
                // An existing standard book keeps its sheets but loses its previous Patient rows
                // before new ones are added.
                CleanInputFile(book);
            }

            var sheet = book["Patient"];
            var table = sheet.Tables[0];

            foreach(var claim in _Claims)
            {
                var row = new ObjectRow(table, true);

                // Only the first row of each claim gets billing provider 'BP';
                // Text837ReaderPatient lowercases it to 'bp'.
                row["bp code"] = "BP";

                // Claims are matched to patients by the ID held in AHCCCCID, and an unknown ID
                // stops the whole conversion.
                if(!_Patients.ContainsKey(claim.AHCCCCID))
                {
                    throw new Exception("Patient sheet does not have AHCCCS ID: " + claim.AHCCCCID);
                }

                var pat = _Patients[claim.AHCCCCID];

                row["last name"] = pat.LastName;
                row["first name"] = pat.FirstName;
                row["patient account"] = pat.AHCCCCID;
                row["sex"] = pat.Gender;
                // Dates are written as month/day/year text; S2D parses them back when the book is
                // read.
                row["dob"] = pat.DoB.ToString("MM/dd/yyyy");
                row["address 1"] = pat.Address1;
                row["address 2"] = pat.Address2;
                row["city"] = pat.City;
                row["state"] = pat.State;
                row["zip"] = pat.Zip;

                row["relationship"] = "S";
                row["ins member id"] = pat.AHCCCCID;

                // Only two diagnosis codes come from the customer data, so 'diag code 3' and 'diag
                // code 4' stay unset.
                row["diag code 1"] = CleanDiagnosticCode(claim.DiagCode1);
                row["diag code 2"] = CleanDiagnosticCode(claim.DiagCode2);

                // A blank address, '-', or text shorter than three characters after trimming is
                // cleared; for example, 'NA' becomes null.
                if (string.IsNullOrEmpty(pat.Address1) || pat.Address1 == "-" || pat.Address1.Trim().Length < 3)
                {
                    row["address 1"] = null;
                }

                if(claim.ProcCodes == null)
                {
                    throw new Exception(" procedure code == null in claim");
                }
                else if(claim.ProcCodes.Count == 0)
                {
                    throw new Exception(" procedure code has no code");
                }

                for (int i = 0; i < claim.ProcCodes.Count; i++)
                {
                    // The first procedure code fills the row that already holds the patient
                    // fields. Each later code gets a new row without a last name, so
                    // Text837ReaderPatient reads it as another service line of the same claim.
                    if(i > 0) { row = new ObjectRow(table, true); }

                    // Rates are looked up by the lowercased procedure code.
                    var proc_key = claim.ProcCodes[i].ToLower();

                    if(!_Rates.ContainsKey(proc_key))
                    {
                        throw new Exception("There is not rate defined for procedure code: " + claim.ProcCodes[i]);
                    }

                    var rate = _Rates[proc_key];

                    row["hcpcs"] = rate.ProcCode;
                    row["modifiers"] = rate.Modifier;

                    // optional, "UN""F2""RH"..., 
                    row["unit code"] = "UN";

                    row["facility code"] = rate.PoS;

                    // A flat-fee procedure bills quantity 1 at the full rate; others bill units
                    // times rate. For example, a rate of 25.50 with 4 units gives a quantity of 4
                    // and a charge of 102.00.
                    var dec = rate.FlatFee ? decimal.One : claim.Unit;

                    row["quantity"] = dec.ToString();
                    row["charge"] = (rate.Rate * dec).ToString();
                    row["service date begin"] = claim.DoS.ToString("MM/dd/yyyy");
                    // optional
                    row["service date end"] = null;

                    // Each row is added to the table only after all of its fields are set,
                    // including the first row created above the loop.
                    table.Rows.Add(row);
                }
            }

            return book;
        }

        private static  void CleanInputFile(Calvirix.Hipaa.App.Def.HipaaBook book)
        {
            var sheet = book["patient"];
            var table = sheet.Tables[0];

            table.Rows.Clear();
        }

        /// <summary>
        /// Trims the code and removes dots: 'F32.9 ' becomes 'F329', and null or empty input gives
        /// null.
        /// </summary>
        private static string CleanDiagnosticCode(string code)
        {
            string result = null;
            if(!string.IsNullOrEmpty(code))
            {
                result = code.Trim().Replace(".", "");
            }

            return result;
        }
    }
}
