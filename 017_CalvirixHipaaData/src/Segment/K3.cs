/*
 * Holds the free-form text of one K3 segment and joins the texts of several K3s into one string.
 * Instances come only from Create, and a null node leaves FormInfo null.
 */
using Calvirix.Edi.Bin;
using System.Collections.Generic;

namespace Calvirix.Hipaa.Data.Segment
{
    public class K3 : GenericSegment
    {
        public string FormInfo { get; set; }

        private K3(clsNodeD nd) : base(nd)
        {
            if (nd != null)
            {
                FormInfo = CUtil.GetDE(nd, 1);
            }
            else
            {
                FormInfo = null;
            }
        }

        public static K3 Create(clsNodeD node)
        {
            return new K3(node);
        }

        public static string K3sToString(List<K3> K3s)
        {
            string buf = null;
            if (K3s != null)
            {
                // One entry returns its text as is, and several are joined with ";;", so texts a
                // and b become a;;b. A null list gives null.
                if (K3s.Count == 1)
                {
                    buf = K3s[0].FormInfo;
                }
                else
                {
                    foreach (var k3 in K3s)
                    {
                        if (buf != null) buf += ";;";
                        buf += k3.FormInfo;
                    }
                }
            }

            return buf;
        }
    }
}
