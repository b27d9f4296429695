/*
 * Models one transaction set (ST through SE) as an inclusive index range over the shared EdiFile
 * segments, together with its HL loops. The constructor links each HL back, reads ST01–ST03 and
 * records problems as notes on Ack instead of throwing. It checks identifier and control number
 * lengths, HL ID uniqueness, the SE segment count and the SE/ST control number match. HLXs maps
 * each first-seen HL ID to its loop. The Invalid* fields and ErrorReason hold the last HL problem
 * and are read by CEdiException's message.
 */
using System;
using System.Collections.Generic;

namespace Calvirix.Edi.Parser
{
    public class CST : IEnumerable<string>
    {
        private int _nFirst = 0;
        private int _nLast = 0;
        private List<CHL> _HLs = null;

        public EdiFile EdiFile { get; private set; }
        public CGS GS { get; set; }
        public TrnasactionSetStatus Ack { get; set; }
        public string TransactionID { get; set; }
        public string ControlNumber { get; set; }
        public string ImplementationConvention { get; set; }
        public bool Parsed { get; private set; }
        public Dictionary<string, CHL> HLXs { get; private set; }
        public object HipaaData { get; set; }
        /// <summary>
        /// Offset of the failing segment from ST (0 is ST itself), or -1 when no HL problem was
        /// found.
        /// </summary>
        public int InvalidSegmentPosition { get; set; }
        public int InvalidDataElementPosition { get; set; }
        public string InvalidSegment { get; set; }
        public string ErrorReason { get; set; }

        public CST(EdiFile edi, int nFirst, int nLast, List<CHL> HLs)
        {
            this.EdiFile = edi;
            _nFirst = nFirst;
            _nLast = nLast;
            _HLs = HLs;
            Parsed = false;
            if (HLs != null)
            {
                foreach (var h in HLs)
                {
                    h.ST = this;
                }
            }
            Ack = new TrnasactionSetStatus();
            InvalidSegmentPosition = -1;
            InvalidSegment = "";
            string s = this.EdiFile.Segments[_nFirst];
            string[] ss = s.Split(this.EdiFile.DeDelimiter);
            TransactionID = ss.Length > 1 ? ss[1] : "";
            ControlNumber = ss.Length > 2 ? ss[2] : "";
            ImplementationConvention = ss.Length > 3 ? ss[3] : "";
            //Validate fields
            if (TransactionID.Length != 3) Ack.AddNote(AK501Code.Rejected, AK502Code.MissingOrInvalidTransactionSetIdentifier);    //ST-AK501
            // ST02 must be 4 to 9 characters long.
            if (ControlNumber.Length < 4 || ControlNumber.Length > 9) Ack.AddNote(AK501Code.Rejected, AK502Code.MissingOrInvalidTransactionSetControlNumber);    //ST-AK501
            if (ImplementationConvention.Length > 35) Ack.AddNote(AK501Code.Rejected, AK502Code.TransactionSetNotSupported);    //ST-AK501

            //Validate identifications uniqueness. Problem cause AK403 (InvalidCodeValue)
            HLXs = new Dictionary<string, CHL>();
            // Must run after HLXs is created, because validate fills it.
            validate(_HLs);

            string e = this.EdiFile.Segments[_nLast];
            ss = e.Split(this.EdiFile.DeDelimiter);
            if (ss.Length > 1)  //1. Rels Control Number of ST groups
            {
                int n;
                if (!int.TryParse(ss[1], out n)) Ack.AddNote(AK501Code.Rejected, AK502Code.NumberOfIncludedSegmentsDoesNotMatchActualCount);
                else
                {
                    // SE01 counts both ST and SE. For example, ST at index 10 and SE at 25 expects
                    // 16.
                    if (n != _nLast - _nFirst + 1) Ack.AddNote(AK501Code.Rejected, AK502Code.NumberOfIncludedSegmentsDoesNotMatchActualCount);
                }
            }
            else Ack.AddNote(AK501Code.Rejected, AK502Code.NumberOfIncludedSegmentsDoesNotMatchActualCount);
            if (ss.Length > 2)  //2. ST Ctrl number not maching SE ctrl number
            {
                string e_control = ss[2];
                // A bad-length SE02 returns before the ST/SE comparison, which is the final check.
                if (e_control.Length < 4 || e_control.Length > 9)
                {
                    Ack.AddNote(AK501Code.Rejected, AK502Code.MissingOrInvalidTransactionSetControlNumber);
                    return;
                }
                // Compared as exact strings, unlike the numeric GS/GE comparison in CGS.
                if (e_control != ControlNumber) Ack.AddNote(AK501Code.Rejected, AK502Code.TransactionSetControlNumberInHeaderAndTrailerDoNotMatch);
            }
            else Ack.AddNote(AK501Code.Rejected, AK502Code.MissingOrInvalidTransactionSetControlNumber);
        }

        /// <summary>
        /// Position of the ST segment in EdiFile.Segments (0-based).
        /// </summary>
        public int First
        {
            get { return _nFirst; }
        }

        /// <summary>
        /// Number of segments, including ST and SE.
        /// </summary>
        public int Count
        {
            get { return _nLast - _nFirst + 1; }
        }

        /// <summary>
        /// Returns a new list of the raw segments; GetEnumerator yields the same range lazily.
        /// </summary>
        public List<string> GetSegments()
        {
            List<string> lines = new List<string>();
            for (int i = _nFirst; i <= _nLast; i++) lines.Add(EdiFile.Segments[i]);
            return lines;
        }

        public IEnumerator<string> GetEnumerator()
        {
            for (int i = _nFirst; i <= _nLast; i++)
            {
                yield return this.EdiFile.Segments[i];
            }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Checks HL IDs in order. An empty or repeated ID is flagged as an invalid code in element
        /// 1 of that HL, at a 1-based position within the set where ST is 1. Later problems
        /// overwrite the Invalid* fields and ErrorReason, so these describe the last one. Only the
        /// first loop with a given ID is stored in HLXs.
        /// </summary>
        private void validate(List<CHL> HLs)
        {
            if (HLs == null) return;
            foreach (CHL h in HLs)
            {
                if (string.IsNullOrEmpty(h.MyID) || HLXs.ContainsKey(h.MyID))
                {
                    if (string.IsNullOrEmpty(h.MyID)) ErrorReason = "Invalid HL identifier";
                    else ErrorReason = "Duplicate HL identifier:" + h.MyID;
                    InvalidSegmentPosition = (h.First - _nFirst);
                    InvalidDataElementPosition = 1;
                    InvalidSegment = this.EdiFile.Segments[h.First];
                    Ack.AddDataElementError(h.First - _nFirst + 1, "HL", 1, 0, AK403Code.InvalidCodeValue, h.MyID);
                }
                if (!HLXs.ContainsKey(h.MyID)) HLXs.Add(h.MyID, h);
            }
        }

        public override string ToString()
        {
            string[] ss = this.EdiFile.Segments[_nFirst].Split(this.EdiFile.DeDelimiter);
            return string.Format("ST type:{0} Ctrl:{1}", ss.Length > 1 ? ss[1] : "", ss.Length > 2 ? ss[2] : "");
        }


    }
}
