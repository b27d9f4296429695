/*
 * Holds a date parsed from text, with HasValue false and DateValue at DateTime.MinValue when
 * parsing fails.
 */
using System;
using System.Globalization;

namespace Calvirix.Edi.Parser
{
    public class MyDate
    {
        public Boolean HasValue { get; private set; }
        public DateTime DateValue { get; private set; }
        public MyDate()
        {
            DateValue = DateTime.MinValue;
            HasValue = false;
        }
        public MyDate(string s, MyDateFormat format = MyDateFormat.EDI)
            : this()
        {
            DateTime d;
            string dString = "";
            switch (format)
            {
                case MyDateFormat.EDI:
                    // EDI text must be exactly 8 characters, rearranged from CCYYMMDD to
                    // MM/DD/CCYY and parsed with the invariant culture; any other length leaves
                    // the text empty, so parsing fails and HasValue stays false. Normal text is
                    // parsed with the current culture.
                    if (s.Length == 8)
                        dString = s.Substring(4, 2) + "/" + s.Substring(6, 2) + "/" + s.Substring(0, 4);
                    break;
                case MyDateFormat.Normal:
                    dString = s;
                    break;
                default:
                    throw new Exception("Invalid format in MyDate constructor");
            }
            if (DateTime.TryParse(dString, format == MyDateFormat.EDI ? CultureInfo.InvariantCulture : CultureInfo.CurrentCulture, DateTimeStyles.None, out d))
            {
                HasValue = true;
                DateValue = d;
            }                
        }

        public string EdiDate
        {
            get
            {
                // Always zero-padded month/day/year whatever the culture, unlike ToString, which
                // uses the current culture's short date.
                if (HasValue)
                    return String.Format("{0:00}/{1:00}/{2:0000}", DateValue.Month, DateValue.Day, DateValue.Year);
                else return "";
            }
        }

        public override string ToString()
        {
            if (HasValue)
                return DateValue.ToString("d");
            else return "";
        }

     }
}
