using System.Collections.Generic;
using Calvirix.Edi.Bin;

namespace Calvirix.Hipaa.Data.Segment
{
    /// <summary>
    /// Reference Identification.  Used to specify identifying information
    /// </summary>
    public class REF : GenericSegment
    {
        /// <summary>
        /// 837-2010BB-REF01 Reference Identification Qualifier.
        /// eg. "2U" payer identification number;
        /// eg. "G2" provider commercial number; 
        /// eg. "1G" provider UPIN number; 
        /// eg. "SY" Social Security Number
        /// </summary>
        public string IDQualifier
        {
            get;
            private set;
        }

        /// <summary>
        /// 837-2010BB-REF02 Reference Identification. Value or string identifying or further defining the reference type indicated in REF01.
        /// </summary>
        public string ID
        {
            get;
            private set;
        }

        /// <summary>
        /// 837-2010BB-REF03 Reference Identification. A free form description to clarify the related data elements and their content.
        /// </summary>
        public string Description
        {
            get;
            private set;
        }

        /// <summary>
        /// 837-2010BB-REF04 Other quote identifiers
        /// </summary>
        public QuoteCodes OtherIDs
        {
            get;
            set;
        }

        public static REF Create(clsNodeD node) { return new REF(node); }
        /// <summary>
        /// Every value starts empty and OtherIDs starts as an empty set, so ToString and lookups
        /// work even for a null node.
        /// </summary>
        private REF(clsNodeD nd) : base(nd)
        {
            IDQualifier = "";
            ID = "";
            Description = "";
            OtherIDs = new QuoteCodes();

            if (nd != null)
            {
                IDQualifier = CUtil.GetDE(nd, 1);
                ID = CUtil.GetDE(nd, 2);
                Description = CUtil.GetDE(nd, 3);
                
                // Element 4 holds up to three qualifier and value pairs stored in components 1-2,
                // 3-4 and 5-6; with i = 2 the pair is read from components 5 and 6.
                for(int i=0; i < 3; ++i) // 最多可有 3 筆
                {
                    string code = CUtil.GetComponentDE(nd, 4, (i*2)+1);
                    // Reading stops at the first empty qualifier, so pairs after a gap are not
                    // collected.
                    if(string.IsNullOrEmpty(code)) break;
                    string v = CUtil.GetComponentDE(nd, 4, (i*2)+2);
                    OtherIDs.Add(code, v);
                }
            }
        }

        /// <summary>
        /// return the descriptive string for this node.
        /// </summary>
        public override string ToString()
        {
            string s = string.Format("{0}:{1}", IDQualifier, ID);
            if (!string.IsNullOrEmpty(Description))
            {
                s = s + " " + Description;
            }

            if (OtherIDs.Codes.Count > 0)
            {
                foreach (var x in OtherIDs.Codes)
                {
                    // The qualifier and code are joined with no separator and each entry repeats
                    // the " Other IDs=" label.
                    s += " Other IDs=" + x.Qualifier + x.Code + ";";
                }
            }
            return s;
        }

        /// <summary>
        /// Returns the ID of the first REF whose qualifier matches, or null when none matches; the
        /// list must not be null.
        /// </summary>
        public static string GetIdValue(List<REF> REFs, string Qualifier)
        {
            string s = null;
            foreach(var R in REFs)
            {
                // Comparison is ordinal and case sensitive.
                if(R.IDQualifier == Qualifier)
                {
                    s = R.ID;
                    break;
                }
            }
            return s;
        }
    }
}
