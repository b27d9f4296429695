/*
 * Holds the 835 transactions parsed from one file so their balancing can be checked. The
 * constructor parses the file, throws on any parser message or non-835 transaction set, and keeps
 * each transaction's 835 data. CheckBalancing runs the full transaction, claim and line checks on
 * each kept transaction, throwing at the first failure.
 */
using Calvirix.Edi.Bin;
using Calvirix.Hipaa.Data;
using Calvirix.Hipaa.Data.H835;

using System;
using System.Collections.Generic;

namespace Calvirix.Hipaa.App.Recon
{
    public class RcPaymentFile
    {
        public string FileName { get; set; }
        public List<C835> Hipaa835s { get; set; }
        public List<RcPayment> Payments { get; set; }
               

        public RcPaymentFile(string infile)
        {
            FileName = infile;
            Hipaa835s = new List<C835>();
            CEdiFile file;
            string retStr = Parser.Parse(infile, out file);
            if (!string.IsNullOrEmpty(retStr))
            {
                throw new Exception(retStr);
            }

            foreach (var Isa in file)
            {
                foreach (var Gs in Isa)
                {
                    foreach (var St in Gs)
                    {
                        C835 hipaa835 = St.HipaaData as C835;
                        if (hipaa835 == null) throw new Exception("Not HIPAAA 835 file");
                        Hipaa835s.Add(hipaa835);
                    }
                }
            }
        }

        /// <summary>
        /// Builds payment rows by parsing the file again, independently of any instance.
        /// </summary>
        public static List<RcPayment> ReadRcPayment(string infile)
        {
            return RcPayment.ReadRcPayments(infile);
        }

        public void CheckBalancing()
        {
            foreach (var x in Hipaa835s)
            {
                RcPayment.Check835Payment(x,true);
            }
        }
    }
}
