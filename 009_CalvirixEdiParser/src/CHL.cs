/*
 * Represents one HL loop as an inclusive range of segment indices in the shared EdiFile, with its
 * trimmed HL ID, parent ID and level type. Enumeration yields the raw segments from First to Last,
 * and CST sets ST when it builds the set that owns the loop.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Calvirix.Edi.Parser
{
    public class CHL : IEnumerable<string>
    {
        private EdiFile _edi = null;
        public CST ST { get; set; }
        public string MyID { get; private set; }
        public string ParentID { get; private set; }
        public string HlType { get; private set; }
        public int First { get; private set; }
        public int Last { get; private set; }

        public CHL(EdiFile edi, int first, int last, string sID, string sParent, string sType)
        {
            _edi = edi;
            First = first;
            Last = last;
            // sID, sParent and sType must not be null, because each is trimmed.
            MyID = sID.Trim();
            ParentID = sParent.Trim();
            HlType = sType.Trim();
        }

        public IEnumerator<string> GetEnumerator()
        {
            for (int i = First; i <= Last; i++)
            {
                yield return _edi.Segments[i];
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
