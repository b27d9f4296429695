/*
 * Carries an EDI parse failure in one of two forms: an envelope error with a segment index, the
 * raw segment text and a reason, or an error inside a transaction set that points to the owning
 * CST. The transaction-set constructor also writes the segment error into that set's
 * acknowledgement, so creating the exception both reports and records it. ToString builds a
 * multi-line message from whichever form was used.
 */
using System;

namespace Calvirix.Edi.Parser
{
    public class CEdiException : Exception
    {
        public ParserErrorCode ErrorCode { get; set; }
        public int LineNumber { get; private set; }
        public CST TransactionSet { get; set; }

        private string _SegmentRaw { get; set; }
        private string _Reason { get; set; }

        /// <summary>
        /// Envelope form. Null or empty segment and reason text become empty text, so ToString
        /// never prints null; nLineNumber is a 0-based segment index.
        /// </summary>
        public CEdiException(int nLineNumber, string sSegement, string sReason)
        {
            ErrorCode = ParserErrorCode.ErrorInEnvelop;
            TransactionSet = null;
            LineNumber = nLineNumber;
            _SegmentRaw = string.IsNullOrEmpty(sSegement) ? "" : sSegement;
            _Reason = string.IsNullOrEmpty(sReason) ? "" : sReason;
        }

        /// <summary>
        /// Transaction-set form. st must not be null, because its Ack is written to here.
        /// LineNumber keeps its default of 0.
        /// </summary>
        public CEdiException(CST st, int nSegment, string segmentID, AK304Code code)
        {
            ErrorCode = ParserErrorCode.ErrorInTransactionSet;
            TransactionSet = st;
            st.Ack.AddSegmentError(nSegment, segmentID, code);
        }

        public override string ToString()
        {
            var s = Environment.NewLine + Environment.NewLine;
            switch (ErrorCode)
            {
                case ParserErrorCode.ErrorInEnvelop:
                    // Shows the segment number 1-based, so index 0 prints as 1.
                    s += "Error in EDI Envelop." + Environment.NewLine +
                        "Segment number: " + (LineNumber + 1) + Environment.NewLine +
                        "Segment value: " + _SegmentRaw + Environment.NewLine + Environment.NewLine +
                        "Reason: " + _Reason;
                    break;
                case ParserErrorCode.ErrorInTransactionSet:
                    s += "Error detected inside a Transaction Set.";
                    if (TransactionSet != null)
                    {
                        s += Environment.NewLine + "Transaction Set Control Number: " + TransactionSet.ControlNumber;
                        // InvalidSegmentPosition is -1 until CST validation sets it, so in that
                        // case this prints 0.
                        s += Environment.NewLine + "Segment number in Transaction Set: " + (TransactionSet.InvalidSegmentPosition + 1);
                        s += Environment.NewLine + "Segment value: " + TransactionSet.InvalidSegment;
                    }
                    break;
                default:
                    s += "Unknown parsing error.";
                    break;
            }
            return s + Environment.NewLine;
        }
    }
}
