namespace Calvirix.Edi.Bin
{
    #region TS997 code support

    /// <summary>
    /// 
    /// AK501 Transaction set acknowledgment code
    /// </summary>
    public static class FA997Code
    {
        /// <summary>
        /// Maps the code to its one-letter AK501 value; unmapped codes give "R".
        /// </summary>
        public static string AK501(AK501Code code)
        {
            switch (code)
            {
                // A Accepted
                case AK501Code.Accepted:
                    return "A";
                //E Accepted But Errors Were Noted
                case AK501Code.AcceptedButErrorsWereNoted:
                    return "E";
                //M Rejected, Message Authentication Code (MAC) Failed
                case AK501Code.RejectedMessageAuthenticationCodeFailed:
                    return "M";
                //P Partially Accepted, At Least One Transaction Set Was Rejected
                case AK501Code.PartiallyAccepted:
                    return "P";
                //R Rejected
                case AK501Code.Rejected:
                    return "R";
                //W Rejected, Assurance Failed Validity Tests
                case AK501Code.RejectedAssuranceFailedValidityTests:
                    return "W";
                //X Rejected, Content After Decryption Could Not Be Analyzed
                case AK501Code.RejectedContentAfterDecryptionCouldNotBeAnalyzed:
                    return "X";
                default:
                    return FA997Code.AK501(AK501Code.Rejected);
            }
        }

        /// <summary>
        /// code value of Element 715
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public static string AK901(AK901Code code)
        {
            switch (code)
            {
                // A Accepted
                case AK901Code.Accepted:
                    return "A";
                //E Accepted But Errors Were Noted
                case AK901Code.AcceptedButErrorsWereNoted:
                    return "E";
                //M Rejected, Message Authentication Code (MAC) Failed
                case AK901Code.RejectedMessageAuthenticationCodeFailed:
                    return "M";
                //P Partially Accepted, At Least One Transaction Set Was Rejected
                case AK901Code.PartiallyAccepted:
                    return "P";
                //R Rejected
                case AK901Code.Rejected:
                    return "R";
                //W Rejected, Assurance Failed Validity Tests
                case AK901Code.RejectedAssuranceFailedValidityTests:
                    return "W";
                //X Rejected, Content After Decryption Could Not Be Analyzed
                case AK901Code.RejectedContentAfterDecryptionCouldNotBeAnalyzed:
                    return "X";
                default:
                    // Unmapped AK901 codes fall back to the AK501 "R" value, which is the same
                    // letter.
                    return FA997Code.AK501(AK501Code.Rejected);
            }
        }
    }
    #endregion
}
