using Calvirix.Edi.Bin;

namespace Calvirix.Hipaa.Data.Segment
{
    /// <summary>
    /// In this segment the health care provider lists
    /// a provider ID and how much they paid for a service in behalf of the patient.
    /// </summary>
    public class PS1 : GenericSegment
    {
        /// <summary>
        /// 837-2310B-PS1-01
        /// </summary>
        public string PurchasedProviderID
        {
            get;
            private set;
        }

        /// <summary>
        /// 837-2310B-PS1-02
        /// </summary>
        public decimal? PurchasedServiceAmount
        {
            get;
            private set;
        }
        /// <summary>
        /// A null node is accepted and gives null for both values.
        /// </summary>
        public static PS1 Create(clsNodeD node) { return new PS1(node); }
        private PS1(clsNodeD nd) : base(nd)
        {
            if (nd != null)
            {
                PurchasedProviderID = CUtil.GetDE(nd, 1);
                // The amount is null when the element is absent, which differs from a paid amount
                // of zero.
                PurchasedServiceAmount = CUtil.GetDeAsDecimal(nd, 2);
            }
            else
            {
                PurchasedProviderID = null;
                PurchasedServiceAmount = null;
            }
        }
    }
}
