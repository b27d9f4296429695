/*
 * Wraps one raw segment string, splitting it once on the element delimiter so elements can be read
 * by position. HLoop groups such segments in order and exposes the first one. Component reads
 * split a single element again on the component delimiter.
 */
using System;
using System.Collections.Generic;

namespace Calvirix.Hipaa.Data
{
    public class HSegment
    {
        public string ID { get; set; }
        public string Value { get; set; }
        private char DeDelimiter;
        private char ComponentDeDelimiter;
        private string[] DEs { get; set; }
        
        /// <summary>
        /// Elements split on the file's element delimiter ('*' unless given), so index 0 is the
        /// segment ID, as in "NTE*ADD*Remark1" giving ID "NTE".
        /// </summary>
        public HSegment(string s, char deDelimiter = '*', char componentDeDelimiter = ':')
        {
            DeDelimiter = deDelimiter;
            ComponentDeDelimiter = componentDeDelimiter;
            // Rejecting null or empty input means Split yields at least one item, so DEs[0] always
            // exists for ID.
            if (String.IsNullOrEmpty(s)) throw new Exception("Empty segment detected in HSegment() contructor");
            Value = s;
            DEs = s.Split(DeDelimiter);
            ID=DEs[0];
        }


        /// <summary>
        /// Returns null, like GetDE, when nDE is past the last element, so a trailing element that
        /// was omitted reads as null rather than throwing.
        /// </summary>
        public string this[int nDE]
        {
            get
            {
                if (DEs != null && DEs.Length > nDE) return DEs[nDE];
                else return null;
            }
        }

        public string GetDE(int nDE)
        {
            string retVal = null;
            if (DEs != null && DEs.Length > nDE) retVal=DEs[nDE];
            return retVal;
        }

        /// <summary>
        /// nCDE is 1-based and must be at least 1: for the element "HC:D3492:25", nCDE 2 gives
        /// "D3492" and nCDE 4 gives null. The element and the chosen component are trimmed.
        /// </summary>
        public string GetComponentDE(int nDE, int nCDE)
        {
            string retVal = null;
            if (DEs != null && DEs.Length > nDE)
            {
                string[] cdes=DEs[nDE].Trim().Split(ComponentDeDelimiter);
                if (cdes.Length>=nCDE) retVal= cdes[nCDE-1].Trim();
            }
            
            return retVal;
        }


        /// <summary>
        /// A missing element gives TryParse a null, which fails, so a missing element and
        /// non-numeric text both return null.
        /// </summary>
        public int? GetInt(int nDE)
        {
            int n;
            if(int.TryParse(GetDE(nDE),out n))
            {
                return n;
            }
            return null;
        }
        public decimal? GetDecimal(int nDE)
        {
            decimal n;
            if(decimal.TryParse(GetDE(nDE),out n))
            {
                return n;
            }
            return null;
        }
    }
    public class HLoop {
        public List<HSegment> Segments { get; set; }
        /// <summary>
        /// Expects at least one segment; indexing an empty list throws ArgumentOutOfRangeException.
        /// </summary>
        public HSegment FirstSegment {
            get {
                return Segments[0];
            }
        }
        public HLoop(IEnumerable<HSegment> segments)
        {
            Segments=new List<HSegment>(segments);
        }
    }
}
