/*
 * Holds one DTM segment as qualifier, date and time strings from elements 1 to 3, and offers a
 * lookup that finds a date by qualifier in a list of DTMs. Instances come only from Create, and a
 * null node gives three empty strings.
 */
using Calvirix.Edi.Bin;
using System;
using System.Collections.Generic;
using Calvirix.Hipaa.Data;

namespace Calvirix.Hipaa.Data.Segment
{
    public class DTM : GenericSegment
    {
        public string Qualifier { get; private set; }
        public string Date { get; private set; }
        public string Time { get; private set; }

        public static DTM Create(clsNodeD node)
        {
            return new DTM(node);
        }

        private DTM(clsNodeD nd) : base(nd)
        {
            if (nd != null)
            {
                Qualifier = CUtil.GetDE(nd, 1);
                Date = CUtil.GetDE(nd, 2);
                Time = CUtil.GetDE(nd, 3);
            }
            else
            {
                Qualifier = "";
                Date = "";
                Time = "";
            }
        }

        public override string ToString()
        {
            // Renders as qualifier:date-time followed by a trailing space.
            return string.Format("{0}:{1}-{2} ", Qualifier, Date, Time);
        }

        /// <summary>
        /// Get the value with the IdQualifier in a list of DTMs
        /// </summary>
        /// <param name="IdQualifier">ID qualifier</param>
        /// <returns>Value in Date Time</returns>
        public static DateTime? GetValue(List<DTM> DTMs, string IdQualifier)
        {
            DTM dtm = null;
            // The first DTM with a matching qualifier wins and later duplicates are ignored. The
            // list must not be null, since foreach over it would throw.
            foreach (DTM buf in DTMs)
            {
                if (buf.Qualifier == IdQualifier)
                {
                    dtm = buf;
                    break;
                }
            }

            // No match returns null. Only the Date element is parsed, and the Time element plays
            // no part in the result.
            if (dtm == null) return null;
            return EdiDate.ParseDateTime(dtm.Date);
        }
    }
}
