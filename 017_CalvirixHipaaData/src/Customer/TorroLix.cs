/*
 * Walks a node tree and downgrades every required HI or LX segment node to optional, recursing
 * into System nodes so nested segments are changed in place.
 */
using Calvirix.Hipaa.Data.H835;
using Calvirix.Edi.Bin;
using System.Windows.Forms;

namespace Calvirix.Hipaa.Data.Customer
{
    public class TorroLix
    {
        public static void RelaxHI(clsNodeS ndRoot)
        {
            foreach (clsNodeS ndIdt in ndRoot.Nodes)
            {
                if (ndIdt.SnodeType == SDNode.Segment)
                {
                    if (ndIdt.NodeId == "HI" && ndIdt.Usage == Usage.Required)
                    {
                        ndIdt.Usage = Usage.IsOptional;
                    }
                    if (ndIdt.NodeId == "LX" && ndIdt.Usage == Usage.Required)
                    {
                        ndIdt.Usage = Usage.IsOptional;
                    }
                }
                else if (ndIdt.SnodeType == SDNode.System)
                {
                    RelaxHI(ndIdt);
                }
                else
                {
                    // Any node that is neither Segment nor System ends the scan of this level, so
                    // its later siblings are not visited.
                    break;
                }
            }
        }   //RelaxHI
    }
}
