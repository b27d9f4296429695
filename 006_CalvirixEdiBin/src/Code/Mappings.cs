/*
 * Maps an EDI segment ID plus a data element position and a component position to the name of a
 * code table. The constructor fills a static dictionary keyed by segment ID. HasCodeMappings and
 * GetTable both walk that segment's list for the first entry whose positions match exactly. Lookup
 * passes the resulting name to CodeTables.Get.
 */
using System;
using System.Collections.Generic;

namespace Calvirix.Edi.Bin.Code
{
    internal class Mappings
    {
        private class CDataMapping
        {
            /// <summary>
            /// Data element position within the segment. CD is the component position, and plain
            /// elements use 0 for it, as the EB and AK rows do.
            /// </summary>
            public int DE;
            public int CD;
            public string Table;
            public CDataMapping(int nDE, int nCD, string sTable)
            {
                DE = nDE;
                CD = nCD;
                Table = sTable;
            }
        }

        private class CSegmentMappings
        {
            public CSegmentMappings(string segmentID)
            {
                Segment = segmentID;
            }

            public string Segment { get; private set; }
            public List<CDataMapping> Mappings = new List<CDataMapping>();
        }

        private class CDocumentMappings
        {
            public String Document = "";
            public Dictionary<String, CSegmentMappings> Mappings = new Dictionary<String, CSegmentMappings>();
        }

        /// <summary>
        /// Static, so one set of segment entries is shared by every Mappings instance.
        /// </summary>
        static Dictionary<String, CSegmentMappings> _systemMappings = new Dictionary<string, CSegmentMappings>();
        static Dictionary<String, CDocumentMappings> _documentMappings = new Dictionary<string, CDocumentMappings>();

        internal Mappings(string sFolder)
        {
            initializeSystemMappings();
            initializeDocumentMappings();
        }

        private void initializeSystemMappings()
        {
            CSegmentMappings mapping;

            // STC01 is composite, and each of its first three components has its own table.
            mapping = new CSegmentMappings("STC");
            mapping.Mappings.Add(new CDataMapping(1, 1, "277STC0101"));
            mapping.Mappings.Add(new CDataMapping(1, 2, "277STC0102"));
            mapping.Mappings.Add(new CDataMapping(1, 3, "277STC0103"));
            _systemMappings.Add("STC", mapping);

            mapping = new CSegmentMappings("EQ");
            // EQ01 reuses the EB03 table.
            mapping.Mappings.Add(new CDataMapping(1, 0, "EB03"));
            _systemMappings.Add("EQ", mapping);

            mapping = new CSegmentMappings("III");
            mapping.Mappings.Add(new CDataMapping(2, 0, "III02"));
            _systemMappings.Add("III", mapping);

            mapping = new CSegmentMappings("EB");
            mapping.Mappings.Add(new CDataMapping(1, 0, "EB01"));
            mapping.Mappings.Add(new CDataMapping(2, 0, "EB02"));
            mapping.Mappings.Add(new CDataMapping(3, 0, "EB03"));
            _systemMappings.Add("EB", mapping);

            mapping = new CSegmentMappings("AK3");
            mapping.Mappings.Add(new CDataMapping(4, 0, "AK304"));
            _systemMappings.Add("AK3", mapping);

            mapping = new CSegmentMappings("AK4");
            mapping.Mappings.Add(new CDataMapping(3, 0, "AK403"));
            _systemMappings.Add("AK4", mapping);

            mapping = new CSegmentMappings("AK5");
            mapping.Mappings.Add(new CDataMapping(1, 0, "AK501"));
            mapping.Mappings.Add(new CDataMapping(2, 0, "AK502"));
            // Several AK5 positions share one table: GetTable("AK5", 4, 0) returns "AK502", and so
            // does every position from 2 through 6.
            mapping.Mappings.Add(new CDataMapping(3, 0, "AK502"));
            mapping.Mappings.Add(new CDataMapping(4, 0, "AK502"));
            mapping.Mappings.Add(new CDataMapping(5, 0, "AK502"));
            mapping.Mappings.Add(new CDataMapping(6, 0, "AK502"));
            _systemMappings.Add("AK5", mapping);

            mapping = new CSegmentMappings("AK9");
            mapping.Mappings.Add(new CDataMapping(1, 0, "AK901"));
            // AK9 positions 5 through 9 all map to "AK905".
            mapping.Mappings.Add(new CDataMapping(5, 0, "AK905"));
            mapping.Mappings.Add(new CDataMapping(6, 0, "AK905"));
            mapping.Mappings.Add(new CDataMapping(7, 0, "AK905"));
            mapping.Mappings.Add(new CDataMapping(8, 0, "AK905"));
            mapping.Mappings.Add(new CDataMapping(9, 0, "AK905"));
            _systemMappings.Add("AK9", mapping);
        }

        private void initializeDocumentMappings()
        {
        }

        internal bool HasCodeMappings(string sSegment, int nDE, int nCDE)
        {
            // Segment IDs are dictionary keys, so they are compared case-sensitively.
            if (!_systemMappings.ContainsKey(sSegment))
            {
                return false;
            }

            CSegmentMappings mapping = _systemMappings[sSegment];
            foreach (CDataMapping cd in mapping.Mappings)
            {
                if (cd.DE == nDE && cd.CD == nCDE)
                {
                    return true;
                }
            }
            return false;
        }

        internal string GetTable(string sSeg, int nDE, int nCD)
        {
            // An empty string, not null, signals that no mapping exists; Lookup tests the result
            // with IsNullOrEmpty.
            string sResult = "";

            if (_systemMappings.ContainsKey(sSeg))
            {
                foreach (CDataMapping cm in _systemMappings[sSeg].Mappings)
                {
                    // The first matching entry wins. Positions must match exactly, so a request
                    // with CD 1 does not match an entry stored with CD 0.
                    if (cm.DE == nDE && cm.CD == nCD)
                    {
                        sResult = cm.Table;
                        break;
                    }
                }
            }
            return sResult;
        }
    }
}
