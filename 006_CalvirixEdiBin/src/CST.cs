/*
 * Builds one transaction set from the inclusive range of segment indexes First..Last in a shared
 * CEdiFile, where the ST header sits at First and the SE trailer at Last. The constructor links
 * each HL to this set, reads ST01–ST03 and checks their lengths, indexes the HLs by ID, and then
 * checks SE01 and SE02 against the range and the header. Every failed check is recorded on Ack,
 * which marks the set Rejected and keeps each note once. The ST and SE text, the enumerator and
 * GetSegments all read live from EdiFile.Segments.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Calvirix.Edi.Bin
{
    public class CST : IEnumerable<string>
    {
        /// <summary>
        /// HL list passed in by the caller; validate walks it once to fill HLXs.
        /// </summary>
        private List<CHL> _HLs;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="edi"></param>
        /// <param name="nFirst"></param>
        /// <param name="nLast"></param>
        public CST(CEdiFile edi, int nFirst, int nLast, List<CHL> HLs)
        {
            EdiFile = edi;
            First = nFirst;
            Last = nLast;
            _HLs = HLs;
            Parsed = false;
            if (HLs != null)
            {
                foreach (var hl in HLs)
                {
                    // Gives each HL a back-reference to its owning set.
                    hl.ST = this;
                }
            }
            // Ack must exist before the header checks below, because each one may add a note to
            // it.
            Ack = new TrnasactionSetStatus();
            InvalidSegmentPosition = -1;
            InvalidSegment = "";
            {
                string[] deST = EdiFile.Segments[First].Split(EdiFile.DeDelimiter);

                // A missing element becomes an empty string, so the length checks below report it
                // instead of throwing.
                TransactionID = (deST.Length > 1) ? deST[1] : "";
                ControlNumber = (deST.Length > 2) ? deST[2] : "";
                ImplementationConvention = (deST.Length > 3) ? deST[3] : "";

                // ST01 must be exactly 3 characters and ST02 must be 4 to 9 characters; an empty
                // value fails both.
                if (TransactionID.Length != 3)
                    Ack.AddNote(AK501Code.Rejected, AK502Code.MissingOrInvalidTransactionSetIdentifier);
                if (ControlNumber.Length < 4 || ControlNumber.Length > 9)
                    Ack.AddNote(AK501Code.Rejected, AK502Code.MissingOrInvalidTransactionSetControlNumber);
                if (ImplementationConvention.Length > 35)
                    Ack.AddNote(AK501Code.Rejected, AK502Code.TransactionSetNotSupported);
            }
            {
                // HLXs must be created before validate, which reads and fills it.
                HLXs = new Dictionary<string, CHL>();
                validate(_HLs);
            }

            string[] deSE = EdiFile.Segments[Last].Split(EdiFile.DeDelimiter);
            if (deSE.Length > 1)
            {
                int count;
                if (!int.TryParse(deSE[1], out count))
                {
                    Ack.AddNote(AK501Code.Rejected, AK502Code.NumberOfIncludedSegmentsDoesNotMatchActualCount);
                }
                else
                {
                    // SE01 counts ST and SE as well, so with First = 10 and Last = 24 it must read
                    // 15.
                    if (count != (Last - First + 1))
                    {
                        Ack.AddNote(AK501Code.Rejected, AK502Code.NumberOfIncludedSegmentsDoesNotMatchActualCount);
                    }
                }
            }
            else
                Ack.AddNote(AK501Code.Rejected, AK502Code.NumberOfIncludedSegmentsDoesNotMatchActualCount);
            if (deSE.Length > 2)
            {
                string controlno = deSE[2];
                // Ends construction here, so a badly sized SE02 is never compared with ST02.
                if (controlno.Length < 4 || controlno.Length > 9)
                {
                    Ack.AddNote(AK501Code.Rejected, AK502Code.MissingOrInvalidTransactionSetControlNumber);
                    return;
                }
                else
                {
                    // The comparison is exact text, so "0001" and "1" count as different control
                    // numbers.
                    if (controlno != ControlNumber)
                        Ack.AddNote(AK501Code.Rejected, AK502Code.TransactionSetControlNumberInHeaderAndTrailerDoNotMatch);
                }
            }
            else
                Ack.AddNote(AK501Code.Rejected, AK502Code.MissingOrInvalidTransactionSetControlNumber);
        }

        public CEdiFile EdiFile { get; private set; }
        public CGS GS { get; set; }
        public int First { get; private set; }
        public int Last { get; private set; }
        public string STSegment { get { return EdiFile.Segments[First]; } }
        public string SESegment { get { return EdiFile.Segments[Last]; } }
        public TrnasactionSetStatus Ack { get; set; }
        public string TransactionID { get; set; }
        public string ControlNumber { get; set; }
        public string ImplementationConvention { get; set; }
        public bool Parsed { get; private set; }
        public Dictionary<string, CHL> HLXs { get; private set; }
        public clsNodeD DocNode { get; set; }
        public object HipaaData { get; set; }
        public int InvalidSegmentPosition { get; set; }
        public int InvalidDataElementPosition { get; set; }
        public string InvalidSegment { get; set; }
        public string ErrorReason { get; set; }
        /// <summary>
        /// number of nodes
        /// </summary>
        public int Count { get { return Last - First + 1; } }

        #region IEnumerable implementation

        /// <summary>
        /// IEnumerable implementation
        /// </summary>
        /// <returns></returns>
        public IEnumerator<string> GetEnumerator()
        {
            for (int i = First; i <= Last; i++)
            {
                yield return EdiFile.Segments[i];
            }
        }

        /// <summary>
        /// IEnumerable implementation
        /// </summary>
        /// <returns></returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        #endregion

        /// <summary>
        /// Unlike the lazy enumerator, returns a new list holding the segments at the moment of the
        /// call.
        /// </summary>
        public List<string> GetSegments()
        {
            var segments = new List<string>();
            for (int i = First; i <= Last; i++)
            {
                segments.Add(EdiFile.Segments[i]);
            }
            return segments;
        }

        /// <summary>
        /// Registers each HL under its MyID in HLXs, keeping the first HL seen for an ID and
        /// reporting empty or repeated IDs on Ack.
        /// </summary>
        private void validate(List<CHL> HLs)
        {
            if (HLs == null)
                return;
            foreach (var hl in HLs)
            {
                if (string.IsNullOrEmpty(hl.MyID) || HLXs.ContainsKey(hl.MyID))
                {
                    if (string.IsNullOrEmpty(hl.MyID))
                    {
                        ErrorReason = "Invalid HL identifier";
                    }
                    else
                    {
                        ErrorReason = "Duplicate HL identifier:" + hl.MyID;
                    }
                    // Zero-based offset from ST; Ack receives the one-based form, so an HL at
                    // index 13 in a set starting at 10 is position 3 here and segment 4 in the
                    // acknowledgment.
                    InvalidSegmentPosition = hl.First - First;
                    InvalidDataElementPosition = 1;
                    // ErrorReason, InvalidSegment and the positions are overwritten, so only the
                    // last bad HL stays in them.
                    InvalidSegment = EdiFile.Segments[hl.First];
                    Ack.AddDataElementError(hl.First - First + 1,
                        "HL", 1, 0, AK403Code.InvalidCodeValue, hl.MyID);
                }
                if (!HLXs.ContainsKey(hl.MyID))
                {
                    HLXs.Add(hl.MyID, hl);
                }
            }
        }


        public override string ToString()
        {
            // Re-splits the ST segment on every call rather than using the parsed properties.
            string[] deST = EdiFile.Segments[First].Split(EdiFile.DeDelimiter);

            // A missing ST01 or ST02 is shown as empty.
            return String.Format("ST type:{0} Ctrl:{1}", (deST.Length > 1) ? deST[1] : "", (deST.Length > 2) ? deST[2] : "");
        }
    }

}
