/*
 * Converts an Excel HIPAA workbook into an 837P file. For a production run, ConvertProductionRun
 * builds a dated, control-numbered file name in the output folder. It refuses to run if a file in
 * that folder already carries the requested control number. ConvertDefaultExcelTo837 first writes
 * the control numbers and usage flag into the workbook's control sheet, then optionally trims
 * patients. Only after that is the workbook read into a CxEdiFile837P, filled into a
 * Hipaa837PConfiguration and written out as built.
 */
using Calvirix.Apps.HipaaGen.Data.H837P;
using Calvirix.Edi.GenLib;

namespace Calvirix.Apps.HipaaGen
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Runtime.CompilerServices;
    using Calvirix.Hipaa.App.Def;
    using Calvirix.Apps.HipaaGen.Data;
    using Calvirix.Apps.DataDef;
    using Data.MSExcel;
    using Calvirix.Hipaa.App.DxExcel;

    static class Commands
    {
        /// <summary>
        /// The duplicate check runs before the workbook is read, so a reused control number fails
        /// fast without touching any file. Production runs always pass bProduction as true, giving
        /// usage "P".
        /// </summary>
        public static void ConvertProductionRun(string InputExcelFile, string OutputFolder, int nControlNo, bool bActiveLicense)
        {
            if (ProductionFileExist(nControlNo, OutputFolder))
                throw new Exception(string.Format("Control number {0} is used in previous run", nControlNo));
            string OutputFile = ProductionFile(nControlNo, OutputFolder);
            var book = DxExcelRead.ReadHipaaBook(InputExcelFile);
            ConvertDefaultExcelTo837(book, OutputFile, nControlNo, true, bActiveLicense);
        }

        public static void ConvertDefaultExcelTo837(HipaaBook book, string OutputFile, int nControlNo, bool bProduction, bool bActiveLicense = false, bool bDebug = false)
        {
            // The control values must be written into the workbook before Ex837P.Read, because the
            // 837 model is taken from the workbook cells.
            SetControlNumbers(book, nControlNo, bProduction);
            if (!bActiveLicense)
            {
                SetTrialData(book);
            }
            CxEdiFile837P c7 = Ex837P.Read(book);

            Hipaa837PConfiguration configuration = new Hipaa837PConfiguration();
            ConvertData.Fill(configuration, c7);
            string s = configuration.Build();
            // The built text is written unchanged, with no line breaks between segments.
            File.WriteAllText(OutputFile, s);
        }

        private static void Write837(string OutputFile, bool bDebug, string s)
        {
            if (bDebug)
            {
                string[] segments = s.Split('~');
                for (int i = 0; i < segments.Length; i++)
                {
                    if (!string.IsNullOrEmpty(segments[i]))
                        segments[i] = string.Concat(segments[i], "~");
                }
                File.WriteAllLines(OutputFile, segments);
            }
            else
            {
                File.WriteAllText(OutputFile, s);
            }

        }
        private static void SetControlNumbers(HipaaBook book, int nControlNo, bool bProduction)
        {
            // Only the first row of the first table on the "control" sheet is changed. The same
            // number goes into the ISA, GS and BHT batch fields.
            var row = book["control"].Tables[0].Rows[0];
            row["isa control no"] = nControlNo.ToString();
            row["gs control no"] = nControlNo.ToString();
            row["bht batch no"] = nControlNo.ToString();

            var isaUsage = bProduction ? "P" : "T";
            row["isa usage"] = isaUsage;
        }
        private static void SetTrialData(HipaaBook book)
        {
            int i = 5;
            var patientTable = book["Patient"].Tables[0];
            if (patientTable != null)
            {
                if (patientTable.Rows.Count > i)
                {
                    patientTable.Rows.RemoveRange(3, patientTable.Rows.Count - i);
                }
            }
        }

        private static string ProductionFile(int ControlNo, string folder)
        {
            // The control number is zero-padded to nine digits and followed by the local date, so
            // 42 gives "H837-000000042-yyyyMMdd.dat".
            return Path.Combine(folder, string.Format("H837-{0:000000000}-{1:yyyyMMdd}.dat", ControlNo, DateTime.Now));
        }

        private static bool ProductionFileExist(int ControlNo, string folder)
        {
            // Any .dat file in the folder counts if its name splits on '-' into exactly three
            // parts with a numeric middle part. The prefix and date part are not checked.
            // "H837-000000042-yyyyMMdd" yields 42, which matches control number 42 whatever the
            // padding.
            string[] files = Directory.GetFiles(folder, "*.dat");
            foreach (var eachfile in files)
            {
                string filename = Path.GetFileNameWithoutExtension(eachfile);
                string[] seg = filename.Split('-');
                if (seg.Length == 3 && int.TryParse(seg[1], out int n))
                {
                    if (ControlNo == n)
                        return true;
                }
            }
            return false;
        }
        #region Simulation
        private static void SetTrialData(List<OtTable> tables)
        {
            int i = 5;
            var patientTable = ExUtil.GetSheet(tables, "Patient");
            if (patientTable != null)
            { 
            if (patientTable.Rows.Count > i)
                {
                    patientTable.Rows.RemoveRange(3, patientTable.Rows.Count - i);
                }
            }
        }
        private static void SetControlNumbers(List<OtTable> tables, int nControlNo, bool bProduction)
        {
            foreach (var eachtable in tables)
            {
                if (eachtable.Title.ToLower() == "control")
                {
                    eachtable.WriteCell("isa control no", 0, nControlNo);
                    eachtable.WriteCell("gs control no", 0, nControlNo);
                    eachtable.WriteCell("bht batch no", 0, nControlNo);
                    var isaUsage = bProduction ? "P" : "T";
                    eachtable.WriteCell("isa usage", 0, isaUsage);
                    return;
                }
            }
            throw new System.ArgumentOutOfRangeException("Control table not found");
        }
        private static List<OtTable> Convert2OtTable(HipaaBook book)
        {
            List<OtTable> tables = new List<OtTable>();
            foreach (var eachwork in book.WorkSheets)
            {
                HipaaTable htable = eachwork.Tables[0];
                List<ObjectColumn> cols = new List<ObjectColumn>();
                foreach (var col in htable.Columns)
                {
                    cols.Add(new ObjectColumn() { Name = col });
                }
                OtTable ot = new OtTable(cols)
                {
                    FirstColumn = 0,
                    FirstRow = 0,
                    Title = htable.Title
                };
                foreach (var row in htable.Rows)
                {
                    var rot = new ObjectRow(ot);
                    foreach (var cell in row.Cells)
                    {
                        rot.Cells.Add(cell);
                    }
                    ot.Rows.Add(rot);
                }
                tables.Add(ot);
            }
            return tables;
        }

        #endregion
    }
}
