/*
 * Reads the patient name from one HL loop. The first segment is the HL itself and is skipped, the
 * second must be an NM1 with the QC qualifier, and later segments are ignored.
 */
namespace Calvirix.Hipaa.Viewer.Alvatra
{
    using Edi.Bin;
    using System;

    internal class H277Patient
    {
        public CHL HL { get; set; }
        public string Name { get; set; }


        // ******************************************************************
        public H277Patient(CHL HL)
        {
            this.HL = HL;
            Parse();
        }
        private void Parse()
        {
            // n counts segments so that only the second one is read.
            var n = 0;
            foreach (var ele in HL)
            {
                n++;
                if (n == 1)
                {
                    // HL already parsed, SKIP
                }
                else if (n == 2)
                {
                    // patient name
                    string[] tokens = ele.Split('*');
                    // Throws on anything other than an NM1, or on an NM1 without QC, before
                    // GetName reads its name elements.
                    if (tokens[0] != "NM1")
                    {
                        throw new Exception(
                            "Expecting NM1 segment. Got:" + ele);
                    }
                    if (tokens[1] != "QC")
                    {
                        throw new Exception(
                            "Expecting QC code in segment NM1. Got:" + ele);
                    }
                    Name = H277.GetName(tokens);
                }
            }
        }
    }
}
