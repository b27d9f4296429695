/*
 * Root of the tree for one ST. Parse takes the payer name from the second segment of the level-20
 * HL loop, which must be an NM1 with qualifier PR. The constructor then finds receivers in
 * H277.HLReceivers by ParentID. Building one source builds its receivers, providers and
 * subscribers in turn, each reading the static tables in H277.
 */
namespace Calvirix.Hipaa.Viewer.Alvatra
{
    using Data;
    using Edi.Bin;
    using System;
    using System.Collections.Generic;

    internal class H277Source
    {
        public CHL HL { get; set; }
        public string Name { get; set; }
        public List<H277Receiver> Receivers { get; set; }

        // ******************************************************************
        // parse receivers
        public H277Source(CHL HL)
        {
            this.HL = HL;
            Receivers = new List<H277Receiver>();
            Parse();

            Receivers = new List<H277Receiver>();
            // Receivers are matched by their ParentID against this HL's MyID, in the enumeration
            // order of the dictionary's values.
            foreach (var receiver in H277.HLReceivers.Values)
            {
                if (receiver.ParentID == HL.MyID)
                {
                    var h277receiver = new H277Receiver(receiver);
                    Receivers.Add(h277receiver);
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
                    // data source
                    string[] tokens = ele.Split('*');
                    if (tokens[0] != "NM1")
                    {
                        throw new Exception(
                            "Expecting NM1 segment. Got:" + ele);
                    }
                    // A level-20 loop whose NM1 is not PR throws, and nothing in ParseFile catches
                    // it, so the whole call stops.
                    if (tokens[1] != "PR")
                    {
                        throw new Exception(
                            "Expecting PR code in segment NM1. Got:" + ele);
                    }
                    Name = H277.GetName(tokens);
                }
            }
        }
    }
}
