/*
 * Builds the parts of a functional acknowledgment: one-letter AK501 and AK901 codes, and status
 * objects that nest data element errors under segment errors under a transaction set status, plus
 * a separate functional group status. Adding a note or error moves a status to the code passed in,
 * so the most recent call decides it. Each ToString turns the collected codes into readable lines,
 * spacing most enum names through ErrorString.Get.
 */
using System;
using System.Collections.Generic;

namespace Calvirix.Edi.Parser
{
    public static class FA997Code
    {
        /// <summary>
        /// Maps each named AK501Code value to its letter; any other value falls through to "R".
        /// </summary>
        public static string AK501(AK501Code code)
        {
            switch (code)
            {
                case AK501Code.Accepted: return "A";
                case AK501Code.AcceptedButErrorsWereNoted: return "E";
                case AK501Code.RejectedMessageAuthenticationCodeFailed: return "M";
                case AK501Code.PartiallyAccepted: return "P";
                case AK501Code.Rejected: return "R";
                case AK501Code.RejectedAssuranceFailedValidityTests: return "W";
                case AK501Code.RejectedContentAfterDecryptionCouldNotBeAnalyzed: return "X";
            }
            return "R";
        }
        /// <summary>
        /// Same mapping for AK901Code, with the same "R" default.
        /// </summary>
        public static string AK901(AK901Code code)
        {
            switch (code)
            {
                case AK901Code.Accepted: return "A";
                case AK901Code.AcceptedButErrorsWereNoted: return "E";
                case AK901Code.RejectedMessageAuthenticationCodeFailed: return "M";
                case AK901Code.PartiallyAccepted: return "P";
                case AK901Code.Rejected: return "R";
                case AK901Code.RejectedAssuranceFailedValidityTests: return "W";
                case AK901Code.RejectedContentAfterDecryptionCouldNotBeAnalyzed: return "X";
            }
            return "R";
        }
    }

    /// <summary>
    /// One bad element within a segment; a component number of 0 or less means the error is on the
    /// whole element.
    /// </summary>
    public class DataElementError
    {
        public AK403Code Code { get; set; } // Error Id
        public int nthDataElement { get; set; }
        public int nthComponentDataElement { get; set; }
        public String InvalidValue { get; set; }

        public DataElementError(AK403Code code, int nDE, int nCDE, string sInvalidValue)
        {
            Code = code;
            nthDataElement = nDE;
            nthComponentDataElement = nCDE;

            if (sInvalidValue == null) sInvalidValue = "";
            // Null becomes empty and longer values are cut to their first 99 characters, e.g. a
            // 150-character value keeps characters 0 to 98.
            if (sInvalidValue.Length > 99) sInvalidValue = sInvalidValue.Substring(0, 99);
            InvalidValue = sInvalidValue;
        }

        public override string ToString()
        {
            string meaning = ErrorString.Get(Code.ToString());

            // E.g. element 3, component 2 prints "Component Data Element 3:2 Error:" then the
            // spaced code name, while component 0 prints "Data Element 3 Error:".
            if (nthComponentDataElement > 0)
            {
                return string.Format("Component Data Element {0}:{1} Error:{2}", 
                    nthDataElement, nthComponentDataElement, meaning);
            }
            else
            {
                return string.Format("Data Element {0} Error:{1}",
                    nthDataElement, meaning);
            }
        }
    }

    /// <summary>
    /// CompareTo orders by NthSegment alone, so sorting a list of these puts them in segment order
    /// and two errors on one segment compare equal.
    /// </summary>
    public class SegmentError : IComparable<SegmentError>
    {
        public AK304Code Code { get; set; } // Error Id
        public int NthSegment { get; set; } // Nth segment in the original transaction.
        public String SegmentID { get; set; } // ID of the eror segment.
        public List<DataElementError> DataElementErrors { get; set; }

        public SegmentError(int nthSegment, string Id, AK304Code code)
        {
            Code = code;
            NthSegment = nthSegment;
            SegmentID = Id;
            DataElementErrors = new List<DataElementError>();
        }

        /// <summary>
        /// An error matching an existing one on element, component and code is ignored. Adding a
        /// new one also sets the segment's code to SegmentHasDataElementError, replacing the code
        /// it was created with.
        /// </summary>
        public void AddDataElementError(int nDE, int nCDE, AK403Code code, string sInvalidValue)
        {
            bool bExist = false;
            foreach (var e in DataElementErrors)
            {
                if (e.nthDataElement == nDE && e.nthComponentDataElement == nCDE && e.Code == code)
                {
                    bExist = true;
                    break;
                }
            }

            if (!bExist)
            {
                Code = AK304Code.SegmentHasDataElementError;
                DataElementErrors.Add(new DataElementError(code, nDE, nCDE, sInvalidValue));
            }
        }

        #region IComparable<SegmentError> Members

        public int CompareTo(SegmentError other)
        {
            if (NthSegment == other.NthSegment) return 0;
            else if (NthSegment > other.NthSegment) return 1;
            else return -1;
        }

        #endregion

        public override string ToString()
        {
            string sb = "";

            // A segment whose code is NoError prints as an empty string, whatever element errors
            // it holds.
            if (Code != AK304Code.NoError)
            {
                sb = string.Format("Segment {0}: {1}\n", NthSegment, ErrorString.Get(Code.ToString()));

                foreach (var e in DataElementErrors)
                {
                    sb += "  " + e.ToString() + Environment.NewLine;
                }
            }
            return sb;
        }
    }

    public class TrnasactionSetStatus
    {
        public AK501Code Code { get; set; }
        public List<AK502Code> Notes { get; set; }
        public List<SegmentError> SegmentErrors { get; set; }

        /// <summary>
        /// Starts as Accepted with no notes or segment errors.
        /// </summary>
        public TrnasactionSetStatus()
        {
            Code = AK501Code.Accepted;
            Notes = new List<AK502Code>();
            SegmentErrors = new List<SegmentError>();
        }

        /// <summary>
        /// Code is overwritten on every call, even when the note is already listed; notes stay
        /// unique in first-added order.
        /// </summary>
        public void AddNote(AK501Code code, AK502Code note)
        {
            Code = code;

            if (Notes.Contains(note))
            {
                return;
            }

            Notes.Add(note);
        }

        /// <summary>
        /// Always appends a new entry, even for a segment already listed, and marks the set
        /// Rejected.
        /// </summary>
        public void AddSegmentError(int nthSegment, string Id, AK304Code code)
        {
            AddNote(AK501Code.Rejected, AK502Code.OneOrMoreSegmentsInError);
            SegmentErrors.Add(new SegmentError(nthSegment, Id, code));
        }
        /// <summary>
        /// Reuses the first entry with the same segment number or creates one, so errors at segment
        /// 5 on elements 2 and 3 end up under one SegmentError. The passed Id is used only when
        /// creating.
        /// </summary>
        public void AddDataElementError(int nthSegment, string Id, int nDE, int nCDE, AK403Code code, string sInvalidValue)
        {
            AddNote(AK501Code.Rejected, AK502Code.OneOrMoreSegmentsInError);

            SegmentError err=null;
            foreach (var e in SegmentErrors)
            {
                if (e.NthSegment == nthSegment)
                {
                    err = e;
                    break;
                }
            }

            if (err == null)
            {
                err = new SegmentError(nthSegment, Id, AK304Code.SegmentHasDataElementError);

                SegmentErrors.Add(err);
            }

            err.AddDataElementError(nDE, nCDE, code, sInvalidValue);
        }
        public override string ToString()
        {
            // Code is printed by its raw enum name here; when it is Accepted, notes and segment
            // errors are left out.
            var sb = Environment.NewLine + "Transaction set is " + Code + Environment.NewLine;
            if (Code == AK501Code.Accepted)
            {
                return sb;
            }

            foreach (var e in Notes)
            {
                sb += ErrorString.Get(e.ToString()) + Environment.NewLine;
            }

            foreach (var e in SegmentErrors)
            {
                sb += e.ToString() + Environment.NewLine;
            }

            return sb;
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

        /// <summary>
        /// Same rule as the transaction status: the code is overwritten on each call and duplicate
        /// notes are skipped.
        /// </summary>
        public void AddNote(AK901Code code, AK905Code note)
        {
            Code = code;
            if (Notes.Contains(note))
            {
                return;
            }

            Notes.Add(note);
        }

        public override string ToString()
        {
            var sb = Environment.NewLine + "Functional Group is " + ErrorString.Get(Code.ToString()) + Environment.NewLine;

            foreach (var e in Notes)
            {
                sb += ErrorString.Get(e.ToString()) + Environment.NewLine;
            }

            return sb;
        }
    }
}
