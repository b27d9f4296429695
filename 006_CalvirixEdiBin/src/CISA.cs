using System.Collections;
using System.Collections.Generic;

namespace Calvirix.Edi.Bin
{
    /// <summary>
    ///     A transmission interchange class. From "ISA" segment to "IEA" segment.
    /// </summary>
    public class CISA:IEnumerable<CGS>
    {
        private readonly List<CGS> _gSs;
        /// <summary>
        /// Unlike CGS, any structural fault in ISA or IEA throws instead of adding an
        /// acknowledgement note.
        /// </summary>
        public CISA(CEdiFile edi, int nFirst, int nLast, List<CGS> GSs)
        {
            // init me

            EdiFile = edi;
            First = nFirst;
            Last = nLast;
            _gSs = GSs;

            // Parent
            foreach (var gs in GSs)
            {
                // Sets the GS parent links before any validation, so a throw below leaves the
                // groups pointing at a half-built CISA.
                gs.ISA = this;
            }

            // First, interpert the header
            // "ISA" + cRe + sAtuInfoQ + cRe + sAuthInfo + cRe + sSecInfoQ + cRe + sSecInfo + cRe + sSenderQ +cRe + sSender + cRe + sReceiverQ + cRe + sReceiver
            // +cRe + sDate + cRe + sTime + cRe + sRepStd + cRe + sVersion + cRe + sControlNumber + cRe + sAckReq + cRe + sUsage + cRe +sSubElmSep + cRe + cT
            string s;
            s = edi.Segments[First];
            string[] items;
            items = s.Split(edi.DeDelimiter);
            // ISA must have exactly sixteen elements after the tag. ISA16 is not stored here.
            if (items.Length != 17)
            {
                throw new CEdiException(nFirst, s, "Invalid ISA Segment.");
            }

            AuthorInfoQualifier = items[1]; /*  ID	2	2	I01	00 = No Author Info, 03 = Additional Data Identification*/
            AuthorInfo = items[2];          /* AN	10	10	I02	Information used for additional identification or authorization of the interchange sender or the data contained in the interchange; the type of information is set by the Authorization Information Qualifier (I01)*/
            SecurityInfoQualifier = items[3]; /* ID	2	2	I03	00 = No Security Info, 01 =Password*/
            SecurityInfo = items[4];        /* AN	10	10	I04	This is used for identifying the security information about the interchange sender or the data in the interchange; the type of information is set by the Security Information Qualifier (I03)*/
            SenderQualifier = items[5];     /* ID	2	2	I05	Qualifier to designate the system/method of code structure used to designate the sender ID element being qualified,127-Reserved for Bilateral Agreement*/
            Sender = items[6];              /* AN	15	15	I06	Identification code published by the sender for other parties to use as the receiver ID to route data to them; the sender always codes this value in the sender ID element*/
            ReceiverQualifier = items[7];    /* ID	2	2	I05	Qualifier to designate the system/method of code structure used to designate the sender or receiver ID element being qualified, 127-Reserved for Bilateral Agreement*/
            Receiver = items[8];              /* AN	15	15	I07	Identification code published by the sender for other parties to use as the receiver ID to route data to them; the sender always codes this value in the sender ID element*/
            Date = items[9];                /* DT	6	6	I08	Date of the interchange, Format YYMMDD*/
            Time = items[10];                /* TM	4	4	I09	Time of the interchange, Format HHMM*/
            Standard = items[11];            /* ID	1	1	I10	Code to identify the standard under which the data comprising the interchange is sent: U=US*/
            Version = items[12];             /* ID	5	5	I11	Code specifying the version/release/industry identifier of the interchange control standards being used to control the interchange; the review group will code this value; importance is the data format used*/
            ControlNumber = items[13];        /* AN	9	9	I12	A control number assigned by the interchange sender*/
            AckRequired = items[14];          /* ID	1	1	I13	0=No Ack. Requested, 1=Ack. Requested*/
            Usage = items[15];               /* ID	1	1	I14	P = Production Data, T = Test Date*/

            // check if the GS Control Nos are unique within each ISA
            var nums = new List<int>();
            foreach (var gs in _gSs)
            {
                // Groups whose control number was invalid (-1) or zero are left out of the
                // duplicate check.
                if (gs.ControlNum <= 0) continue;
                // Only the later duplicates are flagged. The first group holding a number stays
                // unflagged.
                if (nums.Contains(gs.ControlNum))
                {
                    // Not supported
                    gs.Ack.AddNote(AK901Code.Rejected, AK905Code.GroupControlNumberViolatesSyntax);
                }
                else
                {
                    nums.Add(gs.ControlNum);
                }
            }

            // Then, interpert the trailer
            s = edi.Segments[nLast];
            items = s.Split(edi.DeDelimiter);
            if (items.Length != 3)
            {
                throw new CEdiException(nLast, s, "Invalid IEA Segment.");
            }

            int n;
            if (!int.TryParse(items[1], out n))
            {
                throw new CEdiException(nLast, s, "Invalid Functional Group Count in IEA Segment.");
            }

            // The IEA functional group count must equal the number of GS..GE pairs actually
            // parsed.
            if (n != _gSs.Count)
            {
                throw new
                    CEdiException(nLast, s, $"Invalid Functional Group Count in IEA Segment:{n}. No. of FG found:{_gSs.Count}");
            }

            int nFound;
            if (!int.TryParse(ControlNumber, out nFound))
            {
                throw new CEdiException(nFirst, edi.Segments[nFirst], "Invalid Control Number in ISA Segment:" + ControlNumber);
            }

            if (!int.TryParse(items[2], out n))
            {
                // error
                throw new CEdiException(nLast, s, "Invalid Control Number in IEA Segment:" + items[2]);
            }

            // Control numbers are compared as integers, so leading zeros are ignored: "000000905"
            // matches "905".
            if (n != nFound)
            {
                throw new CEdiException(nLast, s, "Control Numbers in ISA and IEA segments do not match.");
            }
        }

        public int GsCount {
            get {
                return _gSs.Count;
            }
        }
        public CEdiFile EdiFile { get; private set; } // Parent

        public string[] ISA
        {
            get
            {
                return EdiFile.Segments[First].Split(EdiFile.DeDelimiter);
            }
        }
        public string[] IEA
        {
            get
            {
                return EdiFile.Segments[Last].Split(EdiFile.DeDelimiter);
            }
        }

        public override string ToString()
        {
            var IsA = ISA;
            // Shows sender and receiver as qualifier-ID pairs, taken from ISA05/06 and ISA07/08.
            return $"ISA from:{IsA[5]}-{IsA[6]} to:{IsA[7]}-{IsA[8]} Ctrl:{IsA[13]}";
        }

        public IEnumerator<CGS> GetEnumerator()
        {
            foreach (var gs in _gSs)
            {
                yield return gs;
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        public int First { get; private set; }
        public int Last { get; private set; }

        /// <summary>
        /// Raw string of the "ISA" segment.
        /// </summary>
        public string ISASegment
        {
            get
            {
                return EdiFile.Segments[First];
            }
        }

        /// <summary>
        /// Raw string of the "IEA" segment.
        /// </summary>
        public string IEASegment
        {
            get
            {
                return EdiFile.Segments[Last];
            }
        }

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

        /// <summary>
        ///     For Treeview
        /// </summary>
        public clsNodeD DocNode { get; set; }
    }
}
