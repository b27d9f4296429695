/*
 * Turns an X12 file into a HipaaBook. ToEDI parses the file into a CEdiFile, and ToHipaaBook picks
 * a builder from the file's HIPAA standard and the format chosen in XlateParameter. Normalized
 * 834, 835 and 837 output goes to the per-type exporters. R3 output and the 271 and 277 replies go
 * through ConvertR3, which checks the table configuration before building and reshapes the book
 * after. Every built book is then structure-checked by Check and trimmed by ExportLicense when
 * unlicensed. Read837Ps is a separate path that reads 837P claims as CMS1500 claim objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sql = System.Data.SqlClient;
using System.IO;
using wf = System.Windows.Forms;
using Calvirix.Util;
using Calvirix.Edi.Bin;
using Calvirix.Hipaa.Data;
using Calvirix.Hipaa.Data.H837;
using Calvirix.Hipaa.Data.Codes;
using Calvirix.Hipaa.App.Def;
using Calvirix.Hipaa.App.Hipaa834;
using Calvirix.Hipaa.App.Hipaa837;
using Calvirix.Hipaa.App.Hipaa835;
using Calvirix.Hipaa.Data.H834;
using Calvirix.Hipaa.Data.H835;
using Calvirix.Hipaa.App.HipaaExport.Config;
using Calvirix.Hipaa.App.HipaaExport.CMS1500;
using Calvirix.Hipaa.App.HipaaExport.R3;

namespace Calvirix.Hipaa.App.HipaaExport
{
    public static class Convert
    {
        public static void Configure()
        {
            OutputConfig.Display();
        }

        /// <summary>
        /// Translation settings come from the stored output configuration, the same one Configure
        /// displays.
        /// </summary>
        public static XlateParameter GetXP()
        {
            return HipaaOuputConfig.FromConfig();
        }

        public static CEdiFile ToEDI(string infile, bool Async = false)
        {
            string err;
            CEdiFile edi;
            // Both branches make the same Parse call, so Async does not change how the file is
            // read.
            if (Async)
                err = Parser.Parse(infile, out edi);
            else
                err = Parser.Parse(infile, out edi);
            // A returned error message is raised before the null check, so it takes precedence.
            if (!String.IsNullOrEmpty(err))
                throw new Exception(err);
            if (edi == null)
                throw new Exception("Could not parse input file (edi=null).");
            return edi;
        }

        public static HipaaBook ToHipaaBook(CEdiFile edi, XlateParameter p)
        {
            HipaaBook book = null;
            switch (edi.HipaaStd)
            {

                #region H834

                case HIPAA_STD.X4010_834:
                case HIPAA_STD.X5010_834:
                    // Any format other than Normalized, such as R3, takes the ConvertR3 path for
                    // this standard.
                    if(p.H834Rev == H834Format.Normalized)
                        book = Export834.Create(edi, p.CombineSTs, p.DuplicateRow, p.H834Rev);
                    else
                        book = ConvertR3(edi, p);
                    break;

                #endregion

                #region H835

                case HIPAA_STD.X4010_835:
                case HIPAA_STD.X5010_835:
                    if(p.H835Rev == H835Format.Normalized)
                        book = C835Customers.Create(edi, p.CombineSTs, p.DuplicateRow);
                    else
                        book = ConvertR3(edi, p);
                    break;

                #endregion

                #region H837p

                // 837P and 837I share Export837 when normalized; only the format setting consulted
                // differs.
                case HIPAA_STD.X4010_837P:
                case HIPAA_STD.X5010_837P:
                    if(p.H837PRev == H837PFormat.Normalized)
                        book = Export837.Create(edi, p.CombineSTs, p.DuplicateRow);
                    else
                        book = ConvertR3(edi, p);
                    break;

                case HIPAA_STD.X4010_837I:
                case HIPAA_STD.X5010_837I:
                    if(p.H837IRev == H837IFormat.Normalized)
                        book = Export837.Create(edi, p.CombineSTs, p.DuplicateRow);
                    else
                        book = ConvertR3(edi, p);
                    break;

                #endregion

                #region R3

                case HIPAA_STD.X5010_271:
                    book = ConvertR3(edi, p);
                   break;

                case HIPAA_STD.X5010_277CA:
                    book = ConvertR3(edi, p);
                    break;

                case HIPAA_STD.X5010_277STN:
                    book = ConvertR3(edi, p);
                    break;

                #endregion
            }

            // Standards missing from the switch, for example a 4010 271, leave book null and raise
            // this error listing the standard and all four format settings.
            if (book == null)
                throw new Exception(String.Format("File not supported: {0}, {1}, {2}, {3}, {4}", edi.HipaaStd, 
                    p.H834Rev, p.H835Rev, p.H837PRev, p.H837IRev));
            // Validation runs on the complete book before ExportLicense may remove rows and append
            // its marker row.
            Check(book, edi, p);
            ExportLicense.Check(edi, book, p);
            return book;
        }

        /// <summary>
        /// Builds the R3-style book for any standard listed here, including 4010 834, 835 and 837
        /// files sent here when their format is not Normalized.
        /// </summary>
        private static HipaaBook ConvertR3(CEdiFile edi, XlateParameter p)
        {
            // 277 replies have no column configuration.
            bool configured = edi.HipaaStd != HIPAA_STD.X5010_277CA && edi.HipaaStd != HIPAA_STD.X5010_277STN;
            // For 277CA and 277STN both the configuration check and the reshape are skipped; every
            // other standard gets both.
            if (configured)
                CheckTableConfig.CheckIt(edi.HipaaStd);

            HipaaBook book = null;
            switch (edi.HipaaStd)
            {
                case HIPAA_STD.X4010_834:
                case HIPAA_STD.X5010_834:
                    book = H834.Create(edi, p);
                    break;

                case HIPAA_STD.X4010_835:
                case HIPAA_STD.X5010_835:
                    book = H835.Create(edi, p);
                    break;

                case HIPAA_STD.X4010_837P:
                case HIPAA_STD.X5010_837P:
                case HIPAA_STD.X4010_837I:
                case HIPAA_STD.X5010_837I:
                    book = H837.Create(edi, p);
                    break;

                case HIPAA_STD.X5010_271:
                    book = H271.Create(edi, p);
                    break;

                case HIPAA_STD.X5010_277CA:
                    book = H277CA.Create(edi, p);
                    break;

                case HIPAA_STD.X5010_277STN:
                    book = H277STN.Create(edi, p);
                    break;
            }
            if (configured)
                ConfigFile.ReshapeBook(book, edi.HipaaStd);
            return book;
        }

        /// <summary>
        /// Only 5010 files in R3 format and all 271 files are checked; 4010 files and 277 replies
        /// return at once. Each table is expected to have no Columns list, a non-empty ColFormats
        /// list, rows whose cell count equals the ColFormats count, and unique column names.
        /// </summary>
        private static void Check(HipaaBook book, CEdiFile edi, XlateParameter p)
        {
            bool R3 = false;
            if (edi.HipaaStd == HIPAA_STD.X5010_834 && p.H834Rev == H834Format.R3)
                R3 = true;
            if (edi.HipaaStd == HIPAA_STD.X5010_835 && p.H835Rev == H835Format.R3)
                R3 = true;
            if (edi.HipaaStd == HIPAA_STD.X5010_837P && p.H837PRev == H837PFormat.R3)
                R3 = true;
            if (edi.HipaaStd == HIPAA_STD.X5010_837I && p.H837IRev == H837IFormat.R3)
                R3 = true;
            if (edi.HipaaStd == HIPAA_STD.X5010_271)
                R3 = true;
            if (!R3)
                return;

            foreach (var sheet in book.WorkSheets)
                foreach (var table in sheet.Tables)
                {
                    if (table.Columns != null)
                        ProgFatal.Report("Extra Column Format defined in table:" + table.Title);
                    if (table.ColFormats == null || table.ColFormats.Count == 0)
                        ProgFatal.Report("No Column Format defined in table:" + table.Title);
                    int colCount = table.ColFormats.Count;
                    // A table with 4 column formats and a row of 3 cells is reported with both
                    // counts in the message.
                    foreach (var row in table.Rows)
                    {
                        if (row.Cells.Count != colCount)
                            ProgFatal.Report(String.Format("Table '{0}' is invalid. It has {1} Columns defined and a data row has {2} cells.", table.Title, colCount, row.Cells.Count));
                    }
                    // The dictionary serves only as a set of names already seen in this table.
                    Dictionary<string, int> names = new Dictionary<string, int>();
                    foreach (var col in table.ColFormats)
                    {
                        if (names.ContainsKey(col.Name))
                            ProgFatal.Report("Duplicate column name: " + col.Name + " defined in table " + table.Title);
                        names.Add(col.Name, 1);
                    }
                }
        }

        #region Others not 834, 835, 837, 271

        /// <summary>
        /// Async defaults to true here but false in ToEDI; both values lead to the same Parse call.
        /// </summary>
        public static List<CMS1500Claim> Read837Ps(string infile, bool Async = true)
        {
            string err = null;
            CEdiFile edi = null;
            if (Async)
                err = Parser.Parse(infile, out edi);
            else
                err = Parser.Parse(infile, out edi);
            if (!String.IsNullOrEmpty(err))
                throw new Exception(err);
            if (edi == null)
                throw new Exception("Could not parse input file (edi=null).");
            // The loop after reading fills two display fields on each claim from its own data.
            var cc = C1500.ReadClaims(edi);
            foreach (var claim in cc)
            {
                // Patient is the string form of the person's name, and ControlNumber is the
                // claim's patient control number, or null when claim.Claim is null.
                claim.Patient = ((object)claim.Pat.Person.Name).ToString();
                claim.ControlNumber = ((Claim)claim.Claim)?.PatientControlNo;
            }
            return cc;
        }

        #endregion
    }


}
