/*
 * Describes a segment as a list of data element definitions, as HipaaSchema.SegDef produces them,
 * with composites holding their components in SubDEs.
 */
using System.Collections.Generic;

namespace Calvirix.Edi.Bin
{
    public class SegmentDef
    {
        public int ordinal { get; set; }
        public List<DataElementDef> DEs { get; set; }
        public Usage DeUsage { get; set; }
        public int Max { get; set; }

        /// <summary>
        /// SegDef leaves ordinal at -1, usage at Unknown and Max at 1.
        /// </summary>
        public SegmentDef()
        {
            ordinal = -1;
            DEs = null;
            DeUsage = Usage.Unknown;
            Max = 1;
        }
    }

    public class DataElementDef
    {
        public string RefDesignator { get; set; }
        public string DeNumber { get; set; }
        public DEkind Kind { get; set; }
        public string Name { get; set; }
        public Usage DeUsage { get; set; }
        public EdiDataType Type { get; set; }
        public int Decimal { get; set; }
        public int Ordinal { get; set; }    // DE position within Segment
        public int Min { get; set; }        // min length
        public int Max { get; set; }        // Max length
        public List<DataElementDef> SubDEs { get; set; }

        /// <summary>
        /// RefDesignator pads the element position to two digits and appends the component position
        /// when nCDE is above 0: ("CLM", 5, 1) gives "CLM05 - 1" and ("NM1", 3, 0) gives "NM103".
        /// The other fields start at "?", Unknown or -1.
        /// </summary>
        public DataElementDef(string SegmentID, int nDE, int nCDE)
        {
            if (nCDE > 0)
                RefDesignator = string.Format("{0}{1:00} - {2}", SegmentID, nDE, nCDE);
            else
                RefDesignator = string.Format("{0}{1:00}", SegmentID, nDE);

            Kind = DEkind.Normal;
            DeNumber = "?";
            Name = "?";
            DeUsage = Usage.Unknown;
            Type = EdiDataType.Unknown;
            Decimal = -1;
            Ordinal = -1;
            Min = -1;
            Max = -1;
        }
    }
}
