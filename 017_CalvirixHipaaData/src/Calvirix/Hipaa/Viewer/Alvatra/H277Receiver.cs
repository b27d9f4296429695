/*
 * Builds one receiver level of the 277 tree. Parse takes the name from the second segment of the
 * HL loop, which must be an NM1 with qualifier 41. The constructor then wraps every HL in
 * H277.HLProviders whose ParentID equals this HL's MyID in an H277Provider, and each of those
 * builds its own subscribers in turn.
 */
namespace Calvirix.Hipaa.Viewer.Alvatra
{
    using Data;
    using Edi.Bin;
    using System;
    using System.Collections.Generic;

    internal class H277Receiver
    {
        public CHL HL { get; set; }
        public string Name { get; set; }
        public List<H277Provider> Providers { get; set; }

        // ******************************************************************
        public H277Receiver(CHL HL)
        {
            this.HL = HL;
            Parse();

            Providers = new List<H277Provider>();
            // Providers are linked only by ParentID, so a provider whose parent ID matches no
            // receiver is never reached from any source.
            foreach (var provider in H277.HLProviders.Values)
            {
                if (provider.ParentID == HL.MyID)
                {
                    var h277provider = new H277Provider(provider);
                    Providers.Add(h277provider);
                }
            }
        }
        private void Parse()
        {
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
                    // receiver name
                    string[] tokens = ele.Split('*');
                    if (tokens[0] != "NM1")
                    {
                        throw new Exception(
                            "Expecting NM1 segment. Got:" + ele);
                    }
                    // Only qualifier 41 is accepted, and segments after the NM1 are ignored.
                    if (tokens[1] != "41")
                    {
                        throw new Exception(
                            "Expecting 41 code in segment NM1. Got:" + ele);
                    }
                    Name = H277.GetName(tokens);
                }
            }
        }
    }
}
