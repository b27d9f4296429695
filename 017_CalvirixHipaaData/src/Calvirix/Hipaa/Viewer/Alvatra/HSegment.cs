/*
 * Splits one X12 segment string on '*' into its elements, keeping the raw text and taking the
 * first element as the segment ID. For TRN*1*ABC the ID is TRN and DEs[2] is ABC, and null or
 * empty text throws.
 */
namespace Calvirix.Hipaa.Viewer.Alvatra
{
    using System;

    internal class HSegment
    {
        private const char DeDelimiter = '*';

        public string ID { get; set; }
        public string Value { get; set; }
        public string[] DEs { get; set; }

        // ******************************************************************
        public HSegment(string s)
        {
            Value = s;
            if (String.IsNullOrEmpty(s))
            {
                throw new Exception("Empty segment detected in HSegment() contructor");
            }
            DEs = s.Split(DeDelimiter);
            ID = DEs[0];
        }
    }
}
