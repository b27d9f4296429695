/*
 * Records one hierarchical level inside a transaction as an index range over the file's segments,
 * from its HL segment through the segment before the next HL or the SE. The parser passes in the
 * HL elements; the ID, parent and type are trimmed, while the child code is kept as given.
 * Enumeration yields the raw segment strings of that inclusive range.
 */
using System.Collections;
using System.Collections.Generic;

namespace Calvirix.Edi.Bin
{
    public class CHL:IEnumerable<string>
    {
        private readonly CEdiFile _edi;
        public CHL(CEdiFile edi, int first, int last,
            string sID, string sParent, string sType, string childCode)
        {
            _edi = edi;
            First = first;
            Last = last;
            MyID = sID.Trim();
            ParentID = sParent.Trim();
            HlType = sType.Trim();
            ChildCode = childCode;
            DocNode = null;
        }

        public IEnumerator<string> GetEnumerator()
        {
            for (var i = First ; i <= Last ; i++)
            {
                yield return _edi.Segments[i];
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        public CST ST { get; set; }
        public string MyID { get; private set; }
        public string ParentID { get; set; }
        public string HlType { get; private set; }
        public string ChildCode { get; private set; }
        public int First { get; private set; }
        public int Last { get; private set; }
        public clsNodeD DocNode { get; set; }
    }
}
