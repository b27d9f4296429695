/*
 * Writes a translated HipaaBook to disk through the DxExcel async writer. For 835 input with CSV
 * output and more than one sheet, Write835Csv splits the book into many CSV files. It walks the
 * EDI envelopes (ISA, GS, ST) in step with the book's sheets. Each CSV is made by wrapping one
 * table in a one-sheet book. Every other case writes the whole book to the single output name, and
 * each write blocks until the async writer finishes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Calvirix.Edi.Bin;
using Calvirix.Hipaa.App.Def;
using Calvirix.Hipaa.Data.H835;
using Calvirix.Hipaa.App.DxExcel;

namespace Calvirix.Hipaa.App.Hipaa2ExcelConsole
{
    class ExcelFile
    {
        public static void Write(CEdiFile edi, HipaaBook book, string outfile, XlateParameter p)
        {
            bool ExcelXlsx = p.OutputFormat != ExcelOutputFormat.CSV;
            // The split needs a second sheet because sheet 0 holds only the control information
            // and the transaction sheets start at index 1.
            if (edi != null && (edi.HipaaStd == HIPAA_STD.X4010_835 || edi.HipaaStd == HIPAA_STD.X5010_835) &&
                book.WorkSheets.Count > 1 && !ExcelXlsx)
            {   // Write CSV files, one file for each Payment Group
                Write835Csv(edi, book, outfile, p);
            }
            else
            {
                var excel = new DxExcelFileAsync(null, default); 
                // The async writer is run on the thread pool and waited on; a failure surfaces
                // wrapped in an AggregateException. The parameters carry the CSV options.
                Task.Run(() => excel.WriteAsync(book, outfile, p)).Wait();
            }
        }

        public static void Write835Csv(CEdiFile edi, HipaaBook book, string outfile, XlateParameter p)
        {
            edi.GetSTs();

            // Output Control Information
            //
            HipaaTable header = book.WorkSheets[0]?.Tables[0];
            WriteCsvFile(header, outfile, p);

            string folder = Path.GetDirectoryName(outfile);
            string basefn = Path.GetFileNameWithoutExtension(outfile);
            // Control numbers are dropped from file names at any level with a single envelope. For
            // example, one ISA and one GS holding STs 0001 and 0002 give transCN "--0001", so the
            // first header file is "out--0001-Header.csv".
            bool singleISA = edi.IsaCount == 1;
            // One sheet counter across all ISA/GS/ST.
            int wsIndex = 1;
            foreach (var isa in edi)
            {
                string isaCN = (singleISA) ? null : isa.ControlNumber;

                foreach (var gs in isa)
                {
                    string gsCN = (isa.GsCount == 1) ? null : gs.ControlNumber;

                    foreach (var st in gs)
                    {
                        C835 c = st.HipaaData as C835;
                        if (c != null)
                        {
                            string stCN = (gs.StCount == 1) ? null : st.ControlNumber;
                            string transCN = isaCN + "-" + gsCN + "-" + stCN;
                            HipaaSheet sheet = book.WorkSheets[wsIndex++];
                            string fn = basefn + "-" + transCN + "-Header.csv";
                            Write835CsvFile(sheet, "Header Information", Path.Combine(folder, fn), p);

                            int pgIndex = 1;
                            // Groups without a LineNumber get no file, but each group has its
                            // table, so pgIndex counts every group.
                            foreach (var pg in c.ClaimPmtGroups)
                            {
                                if (pg.LineNumber != null)
                                {
                                    // The file name uses the group's LineNumber, while the table
                                    // is looked up by the running group position. For example, the
                                    // second group with LineNumber 3 reads table "Payment Group 2"
                                    // and writes "out---Group 3.csv" when basefn is "out" and
                                    // transCN is "--".
                                    string pgName = string.Format("{0}-{1}-Group {2}.{3}",
                                            basefn, transCN, pg.LineNumber.Value, "csv");
                                    Write835CsvFile(sheet, string.Format("Payment Group {0}", pgIndex), 
                                        Path.Combine(folder, pgName), p);
                                }
                                pgIndex++;
                            }

                            string adjName = basefn + "-" + transCN + "-Provider Adj.csv";
                            Write835CsvFile(sheet, "Provider Level Adjustments", Path.Combine(folder, adjName), p);
                        }
                    } // foreach st
                }
            } // foreach isa
        }

        /// <summary>
        /// Picks the first table of the sheet whose title contains Title, ignoring case and
        /// surrounding spaces. When no table matches, no file is written and no error is raised.
        /// </summary>
        static void Write835CsvFile(HipaaSheet sheet, string Title, string outfile, XlateParameter p)
        {
            string find = Title.Trim().ToLower();
            foreach (var t in sheet.Tables)
            {
                // A table with a null Title gives a null comparison, which is false, so that table
                // is skipped.
                if (t.Title?.ToLower().IndexOf(find) >= 0)
                {
                    WriteCsvFile(t, outfile, p);
                    return;
                }
            }
        }

        /// <summary>
        /// The single-table book is written with the caller's parameters, so the output format
        /// follows p.OutputFormat. The call blocks until the write completes.
        /// </summary>
        static void WriteCsvFile(HipaaTable table, string outfile, XlateParameter p)
        {
            var book = CreateBook(table);
            var excel = new DxExcelFileAsync(null, default);
            Task.Run(() => excel.WriteAsync(book, outfile, p)).Wait();
        }

        /// <summary>
        /// Sets FirstRow and FirstColumn on the table passed in rather than on a copy, so the
        /// source book's table keeps these values after the CSV is written.
        /// </summary>
        static HipaaBook CreateBook(HipaaTable table)
        {
            table.FirstRow = 2;
            table.FirstColumn = 1;

            var sheet = new HipaaSheet { Name = "Sheet 1", Title = "Sheet 1",
                Tables = new List<HipaaTable> { table } };
            return new HipaaBook { WorkSheets = new List<HipaaSheet>{ sheet } };
        }
    }
}
