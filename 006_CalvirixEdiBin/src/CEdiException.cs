/*
 * Reports EDI parse failures of two kinds: envelope errors, which carry a segment number, the raw
 * segment text and a reason, and transaction-set errors, which log a segment error on the set's
 * acknowledgement as soon as the exception is built. ToString picks the message layout from
 * ErrorCode.
 */
using System;


namespace Calvirix.Edi.Bin
{
    public class CEdiException : Exception
    {
        public ParserErrorCode ErrorCode { get; set; }
        public int LineNumber { get; private set; }
        public CST TransactionSet { get; set; }

        private string _SegmentRaw {  get; set; }

        private string _Reason { get; set; }

        /// <summary>
        /// Envelope-error constructor: a null or empty segment or reason is stored as an empty
        /// string.
        /// </summary>
        public CEdiException(int nLineNumber, string sSegement, string sReason) :
            base()
        {
            ErrorCode = ParserErrorCode.ErrorInEnvelop;
            TransactionSet = null;
            LineNumber = nLineNumber;
            _SegmentRaw = string.IsNullOrEmpty(sSegement) ? "" : sSegement;
            _Reason = string.IsNullOrEmpty(sReason) ? "" : sReason;
        }

        /// <summary>
        /// Transaction-set constructor: building it has a side effect, because it calls
        /// st.Ack.AddSegmentError. LineNumber stays 0, and st is dereferenced, so it cannot be
        /// null.
        /// </summary>
        public CEdiException(CST st, int nSegment, string segmentID, AK304Code code) :
            base()
        {
            ErrorCode = ParserErrorCode.ErrorInTransactionSet;
            TransactionSet = st;
            st.Ack.AddSegmentError(nSegment, segmentID,  code);
        }

        public override string ToString()
        {
            string sMsg = Environment.NewLine + Environment.NewLine;
            switch (ErrorCode)
            {
                case ParserErrorCode.ErrorInEnvelop:
                    // The segment number is shown 1-based, so LineNumber 0 prints "Segment number:
                    // 1".
                    sMsg += "Error in EDI Envelop." + Environment.NewLine +
                        "Segment number: " + (LineNumber + 1).ToString() + Environment.NewLine +
                        "Segment value: " + _SegmentRaw + Environment.NewLine +
                        Environment.NewLine + 
                        "Reason: " + _Reason;
                    break;
                case ParserErrorCode.ErrorInTransactionSet:
                    sMsg += "Error detected inside a Transaction Set.";
                    // Details appear only when a set was given, and its invalid segment position
                    // is also shown 1-based.
                    if (TransactionSet != null)
                    {
                        sMsg += Environment.NewLine + "Transaction Set Control Number: " + TransactionSet.ControlNumber;
                        sMsg += Environment.NewLine + "Segment number in Transaction Set: " + (TransactionSet.InvalidSegmentPosition + 1).ToString();
                        sMsg += Environment.NewLine + "Segment value: " + TransactionSet.InvalidSegment;
                    }
                    break;
                default:
                    sMsg += "Unknown parsing error.";
                    break;
            }

            return sMsg + Environment.NewLine;
        }
    }

}
