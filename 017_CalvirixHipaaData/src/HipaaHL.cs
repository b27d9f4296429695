using System.Collections.Generic;

namespace Calvirix.Hipaa.Data
{
    /// <summary>
    /// One HL level as raw segments: its ID, parent ID, level code (HL03) and the file's
    /// delimiters; the derived level classes parse the segments.
    /// </summary>
    public class HipaaHL
    {
        public string MyID { get; set; }
        public string ParentID { get; set; }
        public string HLType { get; set; }
        public char DeDelimiter { get; set; }
        public char ComponentDeDelimiter { get; set; }
        public List<HSegment> Segments { get; set; }
    }

    /// <summary>
    /// One transaction set as raw segments, from ST to SE.
    /// </summary>
    public class HipaaST
    {
        public HSegment ST { get; set; }
        public HSegment SE { get; set; }
    }

    /// <summary>
    /// Name from an NM1 segment: NM103 is the last or organization name, NM104 the first name.
    /// </summary>
    public class HEntity
    {
        public string Last { get; set; }
        public string First { get; set; }

        public HEntity(HSegment nm1)
        {
            Last = nm1?.GetDE(3);
            First = nm1?.GetDE(4);
        }
    }
}
