using System.Collections.Generic;
using Calvirix.Edi.Bin;

namespace Calvirix.Hipaa.Data.Segment
{
    /// <summary>
    /// a set of Reference Identification..
    /// address various referral clinical procedures.
    /// </summary>
    public class REFs
    {
        /// <summary>
        /// A null list leaves the set empty; each node becomes one REF, null nodes included.
        /// </summary>
        public REFs(List<clsNodeD> Nodes)
        {
            if(Nodes == null) return;

            foreach (clsNodeD nd in Nodes)
            {
                _refs.Add(REF.Create(nd));
            }
        }

        public REFs(clsNodeD ndRoot)
        {
            if(ndRoot == null) return;

            // Only a loop node that is a segment group is scanned; any other root leaves the set
            // empty.
            if (ndRoot.DNodeType != SDNode.System || ndRoot.DNodeSysType != SDNodeSystem.ESS) return;

            // Only direct children are examined, so REF segments in nested loops are not
            // collected.
            for (clsNodeD nd = ndRoot.FirstNode as clsNodeD; nd != null; nd = nd.NextNode as clsNodeD)
            {
                if (nd.DNodeType == SDNode.Segment && nd.DnodeValue == "REF")
                {
                    _refs.Add(REF.Create(nd));
                }
            }
        }

        List<REF> _refs = new List<REF>();

        /// <summary>
        /// return the descriptive set for this node.
        /// there may have more than one Reference Identification. so I use a list.
        /// </summary>
        public override string ToString()
        {
            // Entries are joined with ", "; an empty set gives an empty string.
            string s = "";
            foreach(var x in _refs)
            {
                if (s.Length > 0) s += ", ";
                s += x.ToString();
            }
            return s;
        }

        /// <summary>
        /// return Reference Identification by qualifier
        /// if not found, return empty string. 
        /// </summary>
        public string RefID(string sQualifier)
        {
            // Unlike REF.GetIdValue, a missing qualifier gives an empty string instead of null,
            // and only the first match is used.
            string s = "";
            foreach (var x in _refs)
            {
                if (x.IDQualifier == sQualifier)
                {
                    s = x.ID;
                    break;
                }
            }
            return s;
        }
        struct Ref
        {
            public string ID;
            public string Description;
            public Ref(string id, string desc)
            {
                ID = id;
                Description = desc;
            }
        }
    }
}
