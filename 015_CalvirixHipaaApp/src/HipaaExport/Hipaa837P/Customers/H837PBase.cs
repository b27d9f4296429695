/*
 * Turns an EDI file of 837 professional claims into a HipaaBook. Create walks every interchange,
 * functional group and transaction set. It rejects any group not marked X5010_837P and any
 * transaction whose data is not a C837, then passes the collected claims to Convert837. Convert837
 * calls the subclass's Export and wraps the resulting OtTable in a one-table sheet, so subclasses
 * supply only Export.
 */
using System;
using System.Collections.Generic;
using Calvirix.Edi.Bin;
using Calvirix.Hipaa.App.Def;

namespace Calvirix.Hipaa.App.HipaaExport.Hipaa837P.Customers
{
    internal abstract class H837PBase
    {
 
        /// <summary>
        /// Any non-837P group or non-837 transaction aborts the whole file with an exception, so no
        /// partial book is returned.
        /// </summary>
        internal HipaaBook Create(CEdiFile edi, XlateParameter p)
        {
            //// Extract 837
            List<Data.H837.C837> h837 = new List<Data.H837.C837>();
            foreach (var I in edi)      //// Interchange Level
            {
                foreach (var G in I)    //// Functional Heading Level
                {
                    if (G.Hipaa_Std != HIPAA_STD.X5010_837P) 
                        throw new Exception("Functional group is not a 5010 837 Professional." + G.Hipaa_Std.ToString());
                    foreach (var S in G)  //// Transaction Level
                    {
                        if (!(S.HipaaData is Data.H837.C837))
                            throw new Exception("Transaction set is not an 837.");
                        h837.Add(S.HipaaData as Data.H837.C837);
                    }
                }
            }

            // Only combined output is supported; a false CombineSTs throws before any sheet is
            // built.
            if (!p.CombineSTs)
                throw new Exception ("NOT Combined 837 not implemented yet");

            //// Dump
            var book = new HipaaBook();
            if (p.CombineSTs)
            {
                // All collected transactions go into one sheet named with their count, so three
                // transactions give "Detail of 3 837s".
                var sh = Convert837(h837, p.DuplicateRow);
                sh.Name = "Detail of " + h837.Count.ToString() +" 837s";
                sh.Title = string.Format("HIPAA 837 Transaction Detail of {0} 837 in file: {1})",
                                    h837.Count, edi.Name);
                book.WorkSheets.Add(sh);
            }
            else
            {
                var h = new List<Data.H837.C837>();
                for (int i = 0; i < h837.Count; i++)
                {
                    h.Clear();
                    h.Add(h837[i]);
                    var sh = Convert837(h, p.DuplicateRow); 
                    sh.Name = "Detail " + (i + 1).ToString();
                    sh.Title = string.Format("HIPAA 837 Transaction Detail ({0} of {1} in file: {2})",
											i + 1, h837.Count, edi.Name);
                    book.WorkSheets.Add(sh);
                }
            }
            return book;
        }


        private HipaaSheet Convert837(List<Data.H837.C837> h837s, bool DuplicateRow)
        {
            HipaaSheet sh = new HipaaSheet();
            // Validate and SetColumnWidth run on the exported table before its columns and rows
            // are handed to the sheet table.
            var ot = Export(h837s, DuplicateRow);
            ot.Validate();
            ot.SetColumnWidth();
            HipaaTable t1 = new HipaaTable(2, 1, "Claim Data");
            // Columns receives only the names, in order, while ColFormats keeps the full
            // ObjectColumn definitions.
            t1.Columns = new List<string>();
            foreach (ObjectColumn c in ot.Columns)
                t1.Columns.Add(c.Name);
            t1.Rows = ot.Rows;
            t1.ColFormats = ot.Columns;
            sh.Tables.Add(t1);
            return sh;
        }



        internal abstract OtTable Export(List <Data.H837.C837> h837, bool DuplicateRow);


        protected H837PBase()
        {
        }
    }
}
