/*
 * Completes the other-subscriber record that ClaimI builds for each Loop 2320 node. The base
 * constructor reads the 2320 segments, and the person, payer and seven providers are then taken
 * from the 2330 loops under the name node.
 */
using Calvirix.Edi.Bin;

namespace Calvirix.Hipaa.Data.H837
{
    public class OtherSubscriberI : OtherSubscriber
    {
       
        public OtherSubscriberI(clsNodeD nd2320) : base(nd2320)
        {
            clsNodeD subscriberNd2320 = CUtil.FindNode(nd2320, "Other Subscriber/Payer Name");
            if (subscriberNd2320 != null)
            {
                this.OtherSubscriberPerson = USPerson.Parse(subscriberNd2320, "Loop 2330A");
                this.OtherPayer = USPayer.Parse(subscriberNd2320, "Loop 2330B");

                // Each loop from 2330C through 2330I maps to exactly one provider role in this
                // fixed order, with no entity ID check, unlike the P3/DN split applied to 2330C in
                // OtherSubscriberP.
                this.OtherPayerAttendingProvider = USProvider.Parse(subscriberNd2320, "Loop 2330C");
                this.OtherPayerOperatingProvider = USProvider.Parse(subscriberNd2320, "Loop 2330D");
                this.OtherPayerOtherOperatingProvider = USProvider.Parse(subscriberNd2320, "Loop 2330E");
                this.OtherPayerServiceFacility = USProvider.Parse(subscriberNd2320, "Loop 2330F");
                this.OtherPayerRenderingProvider = USProvider.Parse(subscriberNd2320, "Loop 2330G");
                this.OtherPayerReferringProvider = USProvider.Parse(subscriberNd2320, "Loop 2330H");
                this.OtherPayerBillingProvider = USProvider.Parse(subscriberNd2320, "Loop 2330I");
            }
        }
    }
}
