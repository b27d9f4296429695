/*
 * Models one interchange (ISA through IEA). The constructor takes the envelope's first and last
 * segment indices and its built groups, links each group back, reads ISA01–ISA16 and validates the
 * envelope. Unlike CGS and CST, structural envelope errors throw CEdiException with the segment
 * index and text. Duplicate group control numbers, however, are only noted on the offending
 * group's Ack. ISA, IEA and enumeration read the shared EdiFile on each call.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Calvirix.Edi.Parser
{
    public class CISA : IEnumerable<CGS>
    {
        private int _nFirst = 0;
        private int _nLast = 0;
        private List<CGS> _GSs = null;

        public EdiFile EdiFile { get; private set; }
        public string AuthorInfoQualifier { get; set; }
        public string AuthorInfo { get; set; }
        public string SecurityInfoQualifier { get; set; }
        public string SecurityInfo { get; set; }
        public string SenderQualifier { get; set; }
        public string Sender { get; set; }
        public string ReceiverQualifier { get; set; }
        public string Receiver { get; set; }
        public string Date { get; set; }
        public string Time { get; set; }
        public string Standard { get; set; }
        public string Version { get; set; }
        public string ControlNumber { get; set; }
        public string AckRequired { get; set; }
        public string Usage { get; set; }

        public CISA(EdiFile edi, int nFirst, int nLast, List<CGS> GSs)
        {
            this.EdiFile = edi;
            _nFirst = nFirst;
            _nLast = nLast;
            _GSs = GSs;
            foreach (CGS gs in GSs)
            {
                gs.ISA = this;
            }
            string s = this.EdiFile.Segments[_nFirst];
            string[] ss = s.Split(this.EdiFile.DeDelimiter);
            // ISA must split into exactly 17 parts, the segment ID plus 16 elements; any other
            // count throws before any element is read.
            if (ss.Length != 17) throw new CEdiException(nFirst, s, "Invalid ISA Segment.");
            AuthorInfoQualifier = ss[1];
            AuthorInfo = ss[2];
            SecurityInfoQualifier = ss[3];
            SecurityInfo = ss[4];
            SenderQualifier = ss[5];
            Sender = ss[6];
            ReceiverQualifier = ss[7];
            Receiver = ss[8];
            Date = ss[9];
            Time = ss[10];
            Standard = ss[11];
            Version = ss[12];
            ControlNumber = ss[13];
            AckRequired = ss[14];
            Usage = ss[15];

            //Validate GS Ctrl numbers. GS Ctrl Number is 9 chars (n9) long maximum
            List<int> ctrls = new List<int>();
            // Groups whose ControlNum is 0 or -1 are skipped here. Among the rest the first is
            // kept and later duplicates get a rejection note; for example, 5, 7, 5 flags the third
            // group.
            foreach (CGS gs in _GSs)
            {
                if (gs.ControlNum>0)
                {
                    if (ctrls.Contains(gs.ControlNum))
                    {
                        gs.Ack.AddNote(AK901Code.Rejected, AK905Code.GroupControlNumberViolatesSyntax);
                    }
                    else ctrls.Add(gs.ControlNum);
                }
            }

            // IEA checks run in this order: element count, parsing of the group count, the count
            // against the built groups, then parsing of ISA13 and IEA02 and a numeric comparison.
            // The first failure throws, and 000000001 equals 1.
            string e = this.EdiFile.Segments[nLast];
            ss = e.Split(this.EdiFile.DeDelimiter);
            if (ss.Length != 3) throw new CEdiException(nLast, e, "Invalid IEA Segment.");
            int nGS;
            if (!int.TryParse(ss[1], out nGS)) throw new CEdiException(nLast, e, "Invalid Functional Group Count in IEA Segment.");
            if (nGS != _GSs.Count) throw new CEdiException(nLast, e, string.Format("Invalid Functional Group Count in IEA Segment:{0}. No. of FG found:{1}", nGS, _GSs.Count));
            int nControl, nGE;
            if (!int.TryParse(ControlNumber, out nControl)) throw new CEdiException(nFirst, s, "Invalid Control Number in ISA Segment:" + ControlNumber);
            if (!int.TryParse(ss[2], out nGE)) throw new CEdiException(nLast, e, "Invalid Control Number in IEA Segment:" + ss[2]);
            if (nGE != nControl) throw new CEdiException(nLast, e, "Control Numbers in ISA and IEA segments do not match.");
        }

        public int GsCount
        {
            get { return _GSs.Count; }
        }

        public IEnumerator<CGS> GetEnumerator()
        {
            foreach (CGS gs in _GSs)
            {
                yield return gs;
            }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public string[] ISA
        {
            get { return this.EdiFile.Segments[_nFirst].Split(this.EdiFile.DeDelimiter); }
        }

        public string[] IEA
        {
            get { return this.EdiFile.Segments[_nLast].Split(this.EdiFile.DeDelimiter); }
        }

        public override string ToString()
        {
            string[] ss = ISA;
            // Safe to index up to 13 because the constructor rejected any ISA that does not have
            // 17 parts.
            return string.Format("ISA from:{0}-{1} to:{2}-{3} Ctrl:{4}", ss[5], ss[6], ss[7], ss[8], ss[13]);
        }
    }
}
