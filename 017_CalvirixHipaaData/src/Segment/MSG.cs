using Calvirix.Edi.Bin;
using System.Collections.Generic;

namespace Calvirix.Hipaa.Data.Segment
{
    /// <summary>
    /// Free form message
    /// </summary>
    public class MSG
    {
        public string Message { get; set; }

        public MSG(clsNodeD Node)
        {
            Message = CUtil.GetDE(Node, 1);
        }
    }

    /// <summary>
    /// Multiple MSGs, since the data could be multiple, the name is trailing 's'
    /// </summary>
    public class MSGs
    {
        /// <summary>
        /// Entries are kept in the order of the nodes given.
        /// </summary>
        private List<MSG> _MSGSegments = new List<MSG>();

        public MSGs(List<clsNodeD> Nodes)
        {
            if (Nodes != null)
            {
                foreach (clsNodeD nd in Nodes)
                {
                    _MSGSegments.Add(new MSG(nd));
                }
            }
        }

        /// <summary>
        /// Messages are joined with single spaces; returns null when there are none.
        /// </summary>
        public override string ToString()
        {
            string buf = null;
            foreach (MSG dtp in _MSGSegments)
            {
                if (buf != null) buf += " ";

                buf += dtp.Message;
            }

            return buf;
        }
    }
}
