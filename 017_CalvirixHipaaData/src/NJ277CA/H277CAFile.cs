using System.Collections.Generic;
using System.Linq;

namespace Calvirix.Hipaa.Data.NJ277CA
{
    class H277CAFile
    {
        public Calvirix.Edi.Bin.CEdiFile EdiFile { get; set; }

        /// <summary>
        /// each item corresponds to a ST...SE
        /// </summary>
        public List<NJ277CA> H277s { get; set; } = new List<NJ277CA>();



        /// <param name="ParseData">If set to true, parse the data structure from start to end,
        /// including extracting all the business data. Otherwise, only parse until HL loops,. i.e,
        /// does not check business details</param>
        public H277CAFile(string file, bool ParseData = true)
        {
            EdiFile = new Calvirix.Edi.Bin.CEdiFile(file);

            foreach (var isa in EdiFile)
            {
                foreach (var gs in isa)
                {
                    foreach(var st in gs)
                    {
                        this.H277s.Add(new NJ277CA(st));
                    }
                }
            }


            // When false, the structure is checked only up to the HL loops and per-payer parsing
            // is skipped.
            if (!ParseData)
            {
                return;
            }

            foreach(var h277 in H277s)
            {
                h277.Parse();
            }
        }
    }
}
