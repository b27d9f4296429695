/*
 * Two date readers for X12 values. EDIdate reads a single date or an RD8 range from a DTP node or
 * a raw string and marks a missing or unreadable date with the zero-tick DateTime. It prints dates
 * as MM/dd/yyyy, or empty when missing. Its static EDI2DateTime combines separate date and time
 * strings over 1900-01-01 00:00:00 defaults. EdiDate reads a format qualifier and a value into
 * nullable DateTimes that stay null when parsing fails, using parseEDI for the yyyyMMdd date and
 * ParseHMS for any time that follows.
 */
using System;
using System.Globalization;
using Calvirix.Edi.Bin;

using Seg = Calvirix.Hipaa.Data.Segment;

namespace Calvirix.Hipaa.Data
{
    public class EDIdate
    {
        /// <summary>
        /// True for a single date, which ToString prints alone; it is set false only for an RD8
        /// range, so that ToString joins both ends.
        /// </summary>
        private bool _FromTimeOnly;
        public bool FromTimeOnly
        {
            get { return _FromTimeOnly; }
            set { _FromTimeOnly = value; }
        }

        /// <summary>
        /// Zero ticks means no date was read.
        /// </summary>
        private DateTime _FromDate;
        public DateTime FromDate
        {
            get { return _FromDate; }
            set { _FromDate = value; }
        }

        /// <summary>
        /// Set only for an RD8 range; otherwise it keeps zero ticks.
        /// </summary>
        private DateTime _ToDate;
        public DateTime ToDate
        {
            get { return _ToDate; }
            set { _ToDate = value; }
        }

        /// <summary>
        /// construct Date and Time using EDI DTP segment
        /// </summary>
        /// <param name="nd"></param>
        public EDIdate(clsNodeD nd)
        {
            // The defaults describe a single, empty date, which a null node keeps.
            _FromTimeOnly = true;
            _FromDate = DateTime.FromBinary(0);
            _ToDate = DateTime.FromBinary(0);

            if (nd != null)
            {
                string sQual = CUtil.GetDE(nd, 2);
                string sDateVal = CUtil.GetDE(nd, 3);
                // The dash must follow at least one character, so Split yields two or more parts
                // and vs[1] exists. "20110101-20110131" gives 01/01/2011 to 01/31/2011, and parts
                // past the second are ignored.
                if (sQual.ToUpper() == "RD8" && sDateVal.IndexOf('-') > 0)
                {
                    _FromTimeOnly = false;
                    string[] vs = sDateVal.Split(new char[] { '-' });
                    _FromDate = parse(vs[0]);
                    _ToDate = parse(vs[1]);
                }
                else
                {
                    // Any other qualifier, or RD8 without a dash, is read as one 8-character date.
                    _FromDate = parse(sDateVal);
                }
            }
        }

        /// <summary>
        /// use this method to include both date and time
        /// </summary>
        /// <param name="s">holds EDI format used in date and time in HIPAA x12</param>
        public EDIdate(string s)
        {
            // _ToDate keeps its default, which equals the zero-tick value, so the object prints as
            // a single date.
            _FromDate = parse(s);
            _FromTimeOnly = true;
        }

        /// <summary>
        /// convert DateTime to simple format
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            if (_FromTimeOnly)
            {
                return DateTime2String(_FromDate);
            }

            string s1, s2;
            s1 = s2 = "";

            s1 = DateTime2String(_FromDate);
            s2 = DateTime2String(_ToDate);
            // With one end missing, only the other is printed; with neither, the result is empty.
            if (string.IsNullOrEmpty(s1))
            {
                if (string.IsNullOrEmpty(s2))
                {
                    return "";
                }
                else
                {
                    return s2;
                }
            }
            else if (string.IsNullOrEmpty(s2))
            {
                return s1;
            }
            else
            {
                return s1 + "-" + s2;
            }
        }

        private string DateTime2String(DateTime dt)
        {
            // The sentinel prints as an empty string rather than 01/01/0001.
            if (dt == DateTime.FromBinary(0))
            {
                return "";
            }
            return dt.ToString("MM/dd/yyyy");
        }

        /// <summary>
        /// convenient function to convert edi date or date time string into a DateTime object
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static DateTime? ToDateTime(string s)
        {
            // For example, "20110512" gives 2011-05-12 00:00, while "2011-05-12" is not 8
            // characters long and gives null.
            EDIdate ed = new EDIdate(s);
            if (ed.FromDate == DateTime.FromBinary(0))
            {
                return null;
            }
            else
            {
                return ed.FromDate;
            }
        }

        /// <summary>
        /// Returns the zero-tick sentinel when the reshaped text does not parse, which includes
        /// every input that is not exactly 8 characters after trimming.
        /// </summary>
        private DateTime parse(string s)
        {
            DateTime d;
            // TryParse reads the MM/dd/yyyy string with the invariant culture.
            if (DateTime.TryParse(setupDate(s), CultureInfo.InvariantCulture, DateTimeStyles.None, out d))
            {
                return d;
            }
            else
            {
                return DateTime.FromBinary(0);
            }
        }

        //EDI format has a variety of formats in use
        //EDI has one of the standard to include no separator
        private string setupDate(string s)
        {
            s = s.Trim();
            string sRet = "";

            string sMonth, sDay, sYear;
            sMonth = sDay = sYear = "";

            // Reorders yyyyMMdd into MM/dd/yyyy, so "20110512" becomes "05/12/2011"; any other
            // length yields "", which TryParse rejects.
            if (s.Length == 8)
            {
                sYear = s.Substring(0, 4);
                sMonth = s.Substring(4, 2);
                sDay = s.Substring(6, 2);
                sRet = sMonth + "/" + sDay + "/" + sYear;
            }
            return sRet;
        }

        //example: sDate=20110512 sTime=1527
        public static DateTime EDI2DateTime(string sDate, string sTime)
        {
            // Stays default(DateTime), 0001-01-01, when the collected parts cannot form a valid
            // DateTime.
            DateTime d = new DateTime(); //just to make the compiler happy

            int nYear, nMonth, nDay, nHour, nMinute, nSecond;
            // Each part that is missing, the wrong length or non-numeric keeps its default. The
            // example 20110512 with 1527 gives 2011-05-12 15:27:00, while a null date with 1527
            // gives 1900-01-01 15:27:00.
            nYear = 1900;
            nMonth = nDay = 1;
            nHour = nMinute = nSecond = 0;

            int n = 0;

            try
            {
                if (sDate != null)
                {
                    // Only an 8-character date is split into yyyy, MM and dd; other lengths keep
                    // 1900-01-01.
                    if (sDate.Length == 8)
                    {
                        if (int.TryParse(sDate.Substring(0, 4), out n))
                            nYear = n;
                        if (int.TryParse(sDate.Substring(4, 2), out n))
                            nMonth = n;
                        if (int.TryParse(sDate.Substring(6, 2), out n))
                            nDay = n;
                    }
                }

                if (sTime != null)
                {
                    // A time shorter than 4 characters is ignored. Seconds are read only when
                    // there are 6 or more characters, and characters after the sixth are ignored.
                    if (sTime.Length >= 4)
                    {
                        if (int.TryParse(sTime.Substring(0, 2), out n))
                            nHour = n;
                        if (int.TryParse(sTime.Substring(2, 2), out n))
                            nMinute = n;
                        if (sTime.Length >= 6)
                        {
                            if (int.TryParse(sTime.Substring(4, 2), out n))
                                nSecond = n;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // Built in finally; out-of-range parts such as month 13 leave the default value.
                try
                {
                    d = new DateTime(nYear, nMonth, nDay, nHour, nMinute, nSecond);
                }
                catch (ArgumentOutOfRangeException)
                {
                }
            }

            return d;
        }

    }

    /// <summary>
    /// Holds one X12 date or date range as nullable values. Format keeps the qualifier as given,
    /// even when it is not recognised.
    /// </summary>
    public class EdiDate
    {
        /// <summary>
        /// D8 is single format; RD8 is date range, both D8 and RD8 use yyyyMMdd
        /// DT is 409x version format: ccyymmdd:hhmm[:ss[.dd]]
        /// TM uses: hh[mm[ss]]
        /// </summary>
        public string Format { get; set; }

        /// <summary>
        /// Null when the qualifier is unknown or the value cannot be read.
        /// </summary>
        public DateTime? Date { get; set; }
        /// <summary>
        /// Set only by RD8.
        /// </summary>
        public DateTime? EndDate { get; set; }

        /// <summary>
        /// A null segment gives a null Format and null dates.
        /// </summary>
        public EdiDate(Seg.DTP dtp)
        {
            if (dtp != null)
            {
                parse(dtp.FormatQualifier, dtp.DateTimeValue);
            }
            else
            {
                parse(null, null);
            }
        }

        public EdiDate(string format, string value)
        {
            parse(format, value);
        }

        private void parse(string format, string value)
        {
            this.Format = format;
            this.Date = null;
            this.EndDate = null;

            // A null or unrecognised qualifier falls to default, and both dates stay null.
            switch (format)
            {
                case "D8":
                    this.Date = parseEDI(value);
                    break;
                case "RD8":
                    // Without exactly one dash, both dates stay null. With one dash, each side is
                    // read on its own, so a bad end leaves only EndDate null.
                    string[] c = value.Split(new char[] { '-' });
                    if (c.Length == 2)
                    {
                        this.Date = parseEDI(c[0]);
                        this.EndDate = parseEDI(c[1]);
                    }
                    break;
                case "DT":
                    // DT uses the same reader, so "201105121527" gives 2011-05-12 15:27.
                    this.Date = parseEDI(value);
                    break;
                case "TM":
                    // A fixed 1900-01-01 date is put in front so the time-only value passes the
                    // date check; "1527" gives 1900-01-01 15:27.
                    this.Date = parseEDI("19000101" + value);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Public entry to parseEDI; it returns null rather than throwing on bad input.
        /// </summary>
        public static DateTime? ParseDateTime(string s)
        {
            return parseEDI(s);
        }

        /// <summary>
        /// alignt with the old code, but has bug: when s.length=12 and s.Length=14, it does not work
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        private static DateTime? parseEDIOldWithBug(string s)
        {
            DateTime? dt = null;
            if (!string.IsNullOrEmpty(s))
            {
                DateTime d;
                CultureInfo culture = new CultureInfo("en-US");

                if (s.Length == 8 && DateTime.TryParseExact(s, "yyyyMMdd", culture, DateTimeStyles.None, out d))
                {
                    dt = d;
                }
                else if (s.Length == 12 && DateTime.TryParseExact(s, "yyyyMMddhhmm", culture, DateTimeStyles.None, out d))
                {
                    dt = d;
                }
                else if (s.Length == 14 && DateTime.TryParseExact(s, "yyyyMMddhhmmss", culture, DateTimeStyles.None, out d))
                {
                    dt = d;
                }
                else
                {
                    if (s.Length == 15)
                        s += "0"; //fix bug in 997 documents

                    if (s.Length == 16 && DateTime.TryParseExact(s, "yyyyMMddhhmmssff", culture, DateTimeStyles.None, out d))
                    {
                        dt = d;
                    }
                }
            }
            return dt;
        }

        /// <summary>
        /// The exceptions inside only route failures to the catch, so a null or empty value, one
        /// shorter than 8 characters, an invalid date or an invalid time all return null.
        /// </summary>
        private static DateTime? parseEDI(string s)
        {
            DateTime? date = null;
            try
            {
                if (string.IsNullOrEmpty(s))
                {
                    throw new Exception("Datetime has null value");
                }
                s = s.Trim();
                if (s.Length < 8)
                {
                    throw new Exception("Invalid - Date too short:" + s);
                }

                DateTime dt;
                CultureInfo culture = new CultureInfo("en-US");
                // Only the first 8 characters must form a yyyyMMdd date; the rest is handed to
                // ParseHMS.
                if (!DateTime.TryParseExact(s.Substring(0, 8), "yyyyMMdd", culture, DateTimeStyles.None, out dt))
                {
                    throw new Exception("Invalid Date:" + s);
                }

                if (s.Length > 8)
                {
                    dt = ParseHMS(dt, s.Substring(8, s.Length - 8));
                }

                date = dt;
            }
            catch (Exception)
            {
                date = null;
            }

            return date;
        }

        /// <summary>
        /// issue: does not support time zone
        /// hh[mm[ss]]
        /// </summary>
        /// <param name="currentDate"></param>
        /// <param name="s"></param>
        /// <returns></returns>
        private static DateTime ParseHMS(DateTime currentDate, string s)
        {
            DateTime dt = currentDate;
            int hour = 0, minute = 0, second = 0, millisecond = 0;

            // Accepted time lengths are 4 (hhmm), 6 (hhmmss), and 7 or 8, where the digits after
            // the seconds are taken as a millisecond count. A length of 5, fewer than 4 or more
            // than 8 throws.
            if (s.Length < 4)
            {
                throw new Exception("Invalid Time:" + s);
            }
            if (!int.TryParse(s.Substring(0, 2), out hour))
            {
                throw new Exception("Invalid hour: " + s);
            }
            if (!int.TryParse(s.Substring(2, 2), out minute))
            {
                throw new Exception("Invalid minute: " + s);
            }
            if (s.Length > 4)
            {
                if (s.Length == 5)
                {
                    throw new Exception("Invalid Time value length:" + s);
                }
                if (!int.TryParse(s.Substring(4, 2), out second))
                {
                    throw new Exception("Invalid second: " + s);
                }
                if (s.Length > 6)
                {
                    if (s.Length > 8)
                    {
                        throw new Exception("Invalid Time value too long:" + s);
                    }
                    // For example, "15273045" gives 15:27:30 plus 45 ms, and "1527304" gives
                    // 15:27:30 plus 4 ms.
                    if (!int.TryParse(s.Substring(6, s.Length - 6), out millisecond))
                    {
                        throw new Exception("Invalid millisecond: " + s);
                    }
                }
            }

            // The parts are added to the date without range checks, so "2500" moves the result to
            // 01:00 on the next day.
            if (hour > 0)
            {
                dt = dt.AddHours(hour);
            }
            if (minute > 0)
            {
                dt = dt.AddMinutes(minute);
            }
            if (second > 0)
            {
                dt = dt.AddSeconds(second);
            }
            if (millisecond > 0)
            {
                dt = dt.AddMilliseconds(millisecond);
            }
            return dt;

        }
    }
}
