/*
 * Holds one CR3 certification segment: the certificate type code, the unit of measure and a
 * nullable quantity from elements 1 to 3. Instances come only from Create, a null node leaves all
 * three null, and every property can be reassigned afterwards.
 */
using Calvirix.Edi.Bin;

namespace Calvirix.Hipaa.Data.Segment
{
    public class CR3 : GenericSegment
    {
        public string CertificateTypeCode { get; set; }
        public string UoM { get; set; }
        public double? Qty { get; set; }

        public static CR3 Create(clsNodeD node)
        {
            return new CR3(node);
        }

        private CR3(clsNodeD nd) : base(nd)
        {
            if (nd != null)
            {
                CertificateTypeCode = CUtil.GetDE(nd, 1);
                UoM = CUtil.GetDE(nd, 2);
                Qty = CUtil.GetDeAsDouble(nd, 3);
            }
            else
            {
                CertificateTypeCode = null;
                UoM = null;
                Qty = null;
            }
        }
    }
}
