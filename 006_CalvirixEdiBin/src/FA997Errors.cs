/*
 * Models the error report for a transaction set and a functional group. TrnasactionSetStatus holds
 * an overall AK501 code, de-duplicated AK502 notes and per-segment SegmentError entries, and each
 * SegmentError holds de-duplicated DataElementError entries. Adding a segment or element error
 * also adds the OneOrMoreSegmentsInError note with Rejected. The ToString methods render the tree
 * as readable text through ErrorString.
 */
using System;
using System.Collections.Generic;

namespace Calvirix.Edi.Bin
{
    public class DataElementError
    {
        public DataElementError(AK403Code code, int nDE, int nCDE, string sInvalidValue)
        {
            Code = code;
            nthDataElement = nDE; nthComponentDataElement = nCDE;
            // A null value becomes empty, and anything over 99 characters is cut to its first 99.
            if (sInvalidValue == null) sInvalidValue = "";
            if (sInvalidValue.Length > 99)
            {
                sInvalidValue = sInvalidValue.Substring(0, 99);
            }
            InvalidValue = sInvalidValue;
        }

        public AK403Code Code { get; set; }
        public int nthDataElement { get; set; }
        public int nthComponentDataElement { get; set; }
        public string InvalidValue { get; set; }

        public override string ToString()
        {
            string s = ErrorString.Get(Code.ToString());
            // A component position above 0 selects the component wording, for example "Component
            // Data Element 3:2 Error:...".
            if (nthComponentDataElement > 0)
            {
                return String.Format("Component Data Element {0}:{1} Error:{2}",
                    nthDataElement, nthComponentDataElement, s);
            }
            else
            {
                return String.Format("Data Element {0} Error:{1}",
                    nthDataElement, s);
            }
        }
    }

    public class SegmentError : IComparable<SegmentError>
    {
        public SegmentError(int nthSegment, string Id, AK304Code code)
        {
            Code = code;
            NthSegment = nthSegment;
            SegmentID = Id;
            DataElementErrors = new List<DataElementError>();
        }

        public AK304Code Code { get; set; }
        public int NthSegment { get; set; }
        public string SegmentID { get; set; }
        public List<DataElementError> DataElementErrors { get; set; }

        #region add error
        public void AddDataElementError(int nDE, int nCDE, AK403Code code,
            string sInvalidValue)
        {
            bool b = false;
            foreach (DataElementError deerr in DataElementErrors)
            {
                // An error with the same element, component and code is recorded only once; the
                // first invalid value is kept.
                if (deerr.nthDataElement == nDE && deerr.nthComponentDataElement == nCDE
                    && deerr.Code == code)
                {
                    b = true;
                    break;
                }
            }
            if (!b)
            {
                // Any added element error overrides the code the segment was created with.
                Code = AK304Code.SegmentHasDataElementError;
                DataElementErrors.Add(new DataElementError(code, nDE, nCDE, sInvalidValue));
            }
        }
        #endregion

        #region IComparable<SegmentError> Members
        /// <summary>
        /// Orders by segment number alone, so two errors for the same segment compare as equal.
        /// </summary>
        public int CompareTo(SegmentError other)
        {
            if (NthSegment == other.NthSegment)
                return 0;

            if (NthSegment > other.NthSegment)
                return 1;

            return -1;
        }
        #endregion

        public override string ToString()
        {
            string s = "";
            // A segment with code NoError renders as an empty string.
            if (Code != AK304Code.NoError)
            {
                s = String.Format("Segment {0}: {1}\n", NthSegment, ErrorString.Get(Code.ToString()));
                foreach (DataElementError deerr in DataElementErrors)
                {
                    s += "  " + deerr.ToString() + Environment.NewLine;
                }
            }
            return s;
        }
    }

    public class TrnasactionSetStatus
    {
        public AK501Code Code { get; set; }
        public List<AK502Code> Notes { get; set; }
        public List<SegmentError> SegmentErrors { get; set; }

        public TrnasactionSetStatus()
        {
            // Starts Accepted and changes only through AddNote.
            Code = AK501Code.Accepted;
            Notes = new List<AK502Code>();
            SegmentErrors = new List<SegmentError>();
        }

        #region AddError
        public void AddNote(AK501Code code, AK502Code note)
        {
            // The code from the latest call replaces the earlier one, while notes accumulate
            // without duplicates.
            Code = code;
            if (!Notes.Contains(note))
            {
                Notes.Add(note);
            }
        }

        public void AddSegmentError(int nthSegment, string Id, AK304Code code)
        {
            AddNote(AK501Code.Rejected, AK502Code.OneOrMoreSegmentsInError);
            // Always adds a new entry, even when one already exists for that segment number.
            SegmentErrors.Add(new SegmentError(nthSegment, Id, code));
        }

        public void AddDataElementError(int nthSegment, string Id, int nDE, int nCDE,
            AK403Code code, string sInvalidValue)
        {
            AddNote(AK501Code.Rejected, AK502Code.OneOrMoreSegmentsInError);
            SegmentError segerr = null;
            // Reuses the first entry with the same segment number, whatever its ID, and creates
            // one only when none exists.
            foreach (SegmentError serr in SegmentErrors)
            {
                if (serr.NthSegment == nthSegment)
                {
                    segerr = serr;
                    break;
                }
            }
            if (segerr == null)
            {
                segerr = new SegmentError(nthSegment, Id, AK304Code.SegmentHasDataElementError);
                SegmentErrors.Add(segerr);
            }

            segerr.AddDataElementError(nDE, nCDE, code, sInvalidValue);
        }
        #endregion
        public override string ToString()
        {
            string s = Environment.NewLine + "Transaction set is " + Code.ToString() + Environment.NewLine;
            // Notes and segment errors are listed only when the set is not Accepted.
            if (Code != AK501Code.Accepted)
            {
                foreach (AK502Code crd in Notes)
                {
                    s += ErrorString.Get(crd.ToString()) + Environment.NewLine;
                }
                foreach (SegmentError serr in SegmentErrors)
                {
                    s += serr.ToString() + Environment.NewLine;
                }
            }
            return s;
        }
    }

    public class FunctioanGroupStatus
    {
        public AK901Code Code { get; set; }
        public List<AK905Code> Notes { get; set; }

        public FunctioanGroupStatus()
        {
            Code = AK901Code.Accepted;
            Notes = new List<AK905Code>();
        }

        #region AddNote
        public void AddNote(AK901Code code, AK905Code note)
        {
            Code = code;
            if (!Notes.Contains(note))
            {
                Notes.Add(note);
            }
        }
        #endregion
        public override string ToString()
        {
            string s = Environment.NewLine + "Functional Group is " +
                ErrorString.Get(Code.ToString()) + Environment.NewLine;
            // Unlike the transaction set, notes are listed even when the group is Accepted.
            foreach (AK905Code crd in Notes)
            {
                s += ErrorString.Get(crd.ToString()) + Environment.NewLine;
            }
            return s;
        }
    }
}
