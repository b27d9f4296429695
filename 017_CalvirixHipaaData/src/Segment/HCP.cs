/*
 * Holds one HCP pricing segment in two ways. PricingMethod and Amount are read once from elements
 * 1 and 2 when the object is made, while the HCP01 to HCP15 accessors read their element afresh
 * through the inherited indexer on every call. Instances come only from Create.
 */
using Calvirix.Edi.Bin;

namespace Calvirix.Hipaa.Data.Segment
{
    public class HCP : GenericSegment
    {
        public string PricingMethod { get; private set; }
        /// <summary>
        /// Amount has a public setter, so after it is reassigned it can differ from HCP02, which
        /// still reads the segment.
        /// </summary>
        public decimal? Amount { get; set; }

        public string HCP01 { get { return this[1]; } }
        /// <summary>
        /// Elements 2, 3, 5, 7 and 12 are exposed as nullable decimals via S2Decimal, and the rest
        /// stay as strings.
        /// </summary>
        public decimal? HCP02 { get { return S2Decimal(this[2]); } }
        public decimal? HCP03 { get { return S2Decimal(this[3]); } }
        public string HCP04 { get { return this[4]; } }
        public decimal? HCP05 { get { return S2Decimal(this[5]); } }
        public string HCP06 { get { return this[6]; } }
        public decimal? HCP07 { get { return S2Decimal(this[7]); } }
        public string HCP08 { get { return this[8]; } }
        public string HCP09 { get { return this[9]; } }
        public string HCP10 { get { return this[10]; } }
        public string HCP11 { get { return this[11]; } }
        public decimal? HCP12 { get { return S2Decimal(this[12]); } }
        public string HCP13 { get { return this[13]; } }
        public string HCP14 { get { return this[14]; } }
        public string HCP15 { get { return this[15]; } }

        public static HCP Create(clsNodeD node)
        {
            return new HCP(node);
        }

        private HCP(clsNodeD nd) : base(nd)
        {
            if (nd != null)
            {
                PricingMethod = CUtil.GetDE(nd, 1);
                Amount = CUtil.GetDeAsDecimal(nd, 2);
            }
            else
            {
                PricingMethod = null;
                Amount = null;
            }
        }
    }
}
