/*
 * Builds the other-subscriber record that ClaimP creates for each Loop 2320 node. It adds the 2330
 * person, payer and provider loops on top of what the base constructor parsed.
 */
using System.Collections.Generic;
using Calvirix.Edi.Bin;

namespace Calvirix.Hipaa.Data.H837
{
    public class OtherSubscriberP  : OtherSubscriber 
    {
        public OtherSubscriberP(clsNodeD nd2320) : base(nd2320)
        {
            // The child node is looked up under the plural name "Other Subscribers/Payer Name". If
            // it is not found, the person, payer and provider fields remain null.
            clsNodeD subscriberNd2320 = CUtil.FindNode(nd2320, "Other Subscribers/Payer Name");
            if (subscriberNd2320 != null)
            {
                this.OtherSubscriberPerson = USPerson.Parse(subscriberNd2320, "Loop 2330A");
                this.OtherPayer = USPayer.Parse(subscriberNd2320, "Loop 2330B");

                List<clsNodeD> ndPCSs = CUtil.FindNodes(subscriberNd2320, "Loop 2330C");
                foreach (clsNodeD ndPCS in ndPCSs)
                {
                    // Each 2330C provider is routed by its entity ID: P3 sets the primary care
                    // referrer and DN the referring provider. A repeat of the same ID replaces the
                    // earlier one.
                    USProvider prov = USProvider.Create(ndPCS);
                    if (prov.Name.EntityID == "P3")
                    {
                        this.OtherPayerReferringPrimaryCareProvider = prov;
                    }
                    else if (prov.Name.EntityID == "DN")
                    {
                        this.OtherPayerReferringProvider = prov;
                    }
                }

                this.OtherPayerRenderingProvider = USProvider.Parse(subscriberNd2320, "Loop 2330D");
                this.OtherPayerServiceFacility = USProvider.Parse(subscriberNd2320, "Loop 2330E");
                this.OtherPayerSupervisingProvider = USProvider.Parse(subscriberNd2320, "Loop 2330F");
                this.OtherPayerBillingProvider = USProvider.Parse(subscriberNd2320, "Loop 2330G");
            }
        }
    }
}
