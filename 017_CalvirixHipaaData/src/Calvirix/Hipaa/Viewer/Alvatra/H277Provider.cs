/*
 * Builds one provider level of the 277 tree. Parse reads the name from the second segment of the
 * HL loop, which must be an NM1 with qualifier 1P. The constructor then turns every HL in
 * H277.HLSubs whose ParentID equals this HL's MyID into an H277Subscriber, so those tables must
 * already hold the current ST's loops, as Parse277ST ensures.
 */
namespace Calvirix.Hipaa.Viewer.Alvatra
{
    using Data;
    using Edi.Bin;
    using System;
    using System.Collections.Generic;

    internal class H277Provider
    {
        public CHL HL { get; set; }
        public string Name { get; set; }
        public List<H277Subscriber> Subs { get; set; }

        // ******************************************************************
        public H277Provider(CHL HL)
        {
            this.HL = HL;
            Parse();

            Subs = new List<H277Subscriber>();
            // Each provider scans the whole subscriber table, so children are found by their ID
            // link and not by their place in the file.
            foreach (var sub in H277.HLSubs.Values)
            {
                if (sub.ParentID == HL.MyID)
                {
                    var h277sub = new H277Subscriber(sub);
                    Subs.Add(h277sub);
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
                    // provider name
                    string[] tokens = ele.Split('*');
                    if (tokens[0] != "NM1")
                    {
                        throw new Exception(
                            "Expecting NM1 segment. Got:" + ele);
                    }
                    // Throws unless the NM1 qualifier is 1P; the HL segment in position 1 has
                    // already been skipped.
                    if (tokens[1] != "1P")
                    {
                        throw new Exception(
                            "Expecting 1P code in segment NM1. Got:" + ele);
                    }
                    Name = H277.GetName(tokens);
                }
            }
        }
    }
}
