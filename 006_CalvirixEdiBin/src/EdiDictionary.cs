/*
 * Holds the tables read from one SEF schema, as SefFile.ReadSEF returns them: lookups keyed by set
 * ID, segment ID, element number or composite ID, plus the raw lines of some sections.
 */
using System.Collections.Generic;

namespace Calvirix.Edi.Bin
{
    public class EdiDictionary
    {
        public Dictionary<string, SefTS> SetDictionary;
        public Dictionary<string, SefSegment> SegmentDictionary;
        public Dictionary<string, DeStdDef> DeDictionary;
        public Dictionary<string, SefComposite> CompositeDictionary;
        public Dictionary<string, List<string>> CodeDictionary;
        public Dictionary<string, string> TextElmNameDict;
        /// <summary>
        /// Maps a segment ID, then a 1-based element position, to the name used at that position;
        /// HipaaSchema looks here before TextElmNameDict.
        /// </summary>
        public Dictionary<string, Dictionary<int, string>> TextSegNameDict;

        public List<string> InitSection;
        public List<string> VerSection;
        public List<string> PrivateSection;

        /// <summary>
        /// Every member starts empty and is never null, so callers need no null checks.
        /// </summary>
        public EdiDictionary()
        {
            SetDictionary = new Dictionary<string, SefTS>();
            SegmentDictionary = new Dictionary<string, SefSegment>();
            DeDictionary = new Dictionary<string, DeStdDef>();
            CompositeDictionary = new Dictionary<string, SefComposite>();
            CodeDictionary = new Dictionary<string, List<string>>();
            TextElmNameDict = new Dictionary<string, string>();
            TextSegNameDict = new Dictionary<string, Dictionary<int, string>>();
            InitSection = new List<string>();
            VerSection = new List<string>();
            PrivateSection = new List<string>();
        }
    }
}
