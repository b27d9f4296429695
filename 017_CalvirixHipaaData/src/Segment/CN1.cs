/*
 * Holds one CN1 contract segment, reading elements 1 through 6 into the contract code, amount,
 * allowed percent, reference ID, discount percent and version ID. Instances come only from Create,
 * and a null node leaves every property null.
 */
using Calvirix.Edi.Bin;

namespace Calvirix.Hipaa.Data.Segment
{
    public class CN1 : GenericSegment
    {
        public string ContractCode { get; private set; }
        public decimal? Amount { get; set; }
        public double? AllowedPercent { get; set; }
        public string ReferenceID { get; private set; }
        public double? DiscountPercent { get; set; }
        public string VersionID { get; private set; }

        public static CN1 Create(clsNodeD node)
        {
            return new CN1(node);
        }

        private CN1(clsNodeD nd) : base(nd)
        {
            if (nd != null)
            {
                ContractCode = CUtil.GetDE(nd, 1);
                // Amount and the two percentages are nullable and have public setters, so callers
                // can overwrite them after parsing, unlike the three string fields.
                Amount = CUtil.GetDeAsDecimal(nd, 2);
                AllowedPercent = CUtil.GetDeAsDouble(nd, 3);
                ReferenceID = CUtil.GetDE(nd, 4);
                DiscountPercent = CUtil.GetDeAsDouble(nd, 5);
                VersionID = CUtil.GetDE(nd, 6);
            }
            else
            {
                ContractCode = null;
                Amount = null;
                AllowedPercent = null;
                ReferenceID = null;
                DiscountPercent = null;
                VersionID = null;
            }
        }
    }
}
