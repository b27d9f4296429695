/*
 * Fills the name and provider fields of an other-subscriber record from a 2320 loop node. The base
 * constructor has already read that node's SBR, CAS, AMT, OI, MIA and MOA data; the person, payer
 * and providers here come from the 2330 loops under one child name node.
 */
using System.Collections.Generic;
using Calvirix.Edi.Bin;

namespace Calvirix.Hipaa.Data.H837
{
    public class OtherSubscriberD : OtherSubscriber
    {
        public OtherSubscriberD(clsNodeD nd2320) : base(nd2320)
        {
            // Without this child node every person, payer and provider field stays null, so
            // PriorAuthorizationNo and PayerControlNo also return null.
            clsNodeD subscriberNd2320 = CUtil.FindNode(nd2320, "Other Subscriber/Payer Name");
            if (subscriberNd2320 != null)
            {
                this.OtherSubscriberPerson = USPerson.Parse(subscriberNd2320, "Loop 2330A");
                this.OtherPayer = USPayer.Parse(subscriberNd2320, "Loop 2330B");

                List<clsNodeD> ndPCSs = CUtil.FindNodes(subscriberNd2320, "Loop 2330C");
                foreach (clsNodeD ndPCS in ndPCSs)
                {
                    USProvider prov = USProvider.Create(ndPCS);
                    // Loop 2330C may repeat: entity ID P3 sets the primary care referrer and DN
                    // the referring provider, other IDs are dropped, and a later match overwrites
                    // an earlier one.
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
