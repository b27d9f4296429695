/*
 * Collects 835 transaction sets from scanned files, then converts one file into a workbook with a
 * single "Detail" sheet. The adjustment counts that Convert passes to the sheet builder come from
 * everything scanned before the first Convert call. So every Scan should come before that call.
 * Both public methods catch exceptions and return the message, or null on success.
 */
using System;
using System.Collections.Generic;
using Sql = System.Data.SqlClient;
using wf = System.Windows.Forms;
using Drawing = System.Drawing;
using Calvirix.Hipaa.App.Def;
using Calvirix.Hipaa.Data;
using Calvirix.Hipaa.Data.H835;
using Calvirix.Util;

namespace Calvirix.Hipaa.App.Hipaa835.Customers.CYVIREL
{
    public class MergeFiles
    {
        private List<C835> _Hipaa835s { get; set; } = new List<C835>();

        /// <summary>
        /// Computed once on the first Convert call and then reused; files scanned afterwards do not
        /// change it.
        /// </summary>
        private Max835Count _mc;

        public string Scan(string file)
        {
            string err = null;
            try
            {
                Calvirix.Edi.Bin.CEdiFile edi;
                err = Parser.Parse(file, out edi);
                if (!String.IsNullOrEmpty(err))
                    throw new Exception(err);
                if (edi == null)
                    throw new Exception("Could not parse input file (edi=null).");
                // GetC835 throws on the first non-835 group or transaction set, so a mixed file
                // adds none of its sets.
                _Hipaa835s.AddRange(GetC835(edi));
            }
            catch (Exception ex)
            {
                err = ex.Message;
            }
            return err;
        }

        public string Convert(string infile, out HipaaBook book)
        {
            book = new HipaaBook();
            string err = null;
            try
            {
                // Counts from all scanned sets, not just this file, are fed to ClaimPayment below.
                if (_mc == null)
                    _mc = Max835Count.CountAdjustments(_Hipaa835s);
                Calvirix.Edi.Bin.CEdiFile edi;
                err = Parser.Parse(infile, out edi);
                if (!String.IsNullOrEmpty(err))
                    throw new Exception(err);
                if (edi == null)
                    throw new Exception("Could not parse input file (edi=null).");

                var c835s = GetC835(edi);

                Hipaa835X xc = new Hipaa835X();
                var sheet = xc.ClaimPayment(c835s, true, _mc);
                sheet.Name = "Detail";
                sheet.Title = "HIPAA 835";
                book.WorkSheets.Add(sheet);
            }
            catch (Exception ex)
            {
                err = ex.Message;
            }
            return err;
        }

        private List<C835> GetC835(Calvirix.Edi.Bin.CEdiFile edi835)
        {
            List<C835> c835s = new List<C835>();
            foreach (var isa in edi835)
                foreach (var gs in isa)
                {
                    // Both 4010 and 5010 835 groups are accepted; any other standard ends the
                    // whole walk with an error naming that standard.
                    if (gs.Hipaa_Std != Edi.Bin.HIPAA_STD.X4010_835 && gs.Hipaa_Std != Edi.Bin.HIPAA_STD.X5010_835)
                        throw new Exception("Functional group is not an 835." + gs.Hipaa_Std.ToString());
                    foreach (var st in gs)
                    {
                        // A transaction set whose parsed data is not a C835 also stops the walk,
                        // discarding sets already gathered.
                        C835 hipaa835 = st.HipaaData as C835;
                        if (hipaa835 == null)
                            throw new Exception("Transaction set is not an 835.");
                        c835s.Add(hipaa835);
                    }
                }
            return c835s;
        }

    }
}
