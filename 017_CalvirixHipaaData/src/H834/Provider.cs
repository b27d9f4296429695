/*
 * Holds one provider loop from an 834: the LX line number, set only when an LX segment exists,
 * plus the name, address and IDs that EntityNameAddress parses from the same node.
 */
using System.Windows.Forms;
using Calvirix.Edi.Bin;
namespace Calvirix.Hipaa.Data.H834
{
    /// note: we do not support subscriber level providers (where TransType = 21)
    public class Provider
    {
        public int? LineNumber { get; set; }            // LX/LX01
        public EntityNameAddress NameAddress { get; set; }
                                      
        public Provider(clsNodeD ndRoot)
        {
            LineNumber = null; 

            clsNodeD nd = CUtil.LocateSegment(ndRoot, "LX");
            if (nd != null)
            {
                LineNumber = CUtil.GetDeAsInt(nd, 1);
            }
            NameAddress = new EntityNameAddress(ndRoot);
        }
    }
}
