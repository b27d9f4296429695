using Calvirix.Apps.DataDef;

namespace Calvirix.Apps.HipaaGen.Data.H837I
{
    class ConvertData
    {
        /// <summary>
        /// Fills the configured 837I in a fixed order: BHT, submitter, receiver, billing providers,
        /// then subscribers. HL numbers are carried in config, so that order decides the numbering.
        /// </summary>
        public static void Fill(Edi.GenLib.Hipaa837IConfiguration config, CxEdiFile837P c7)
        {
            Edi.GenLib.HIPAA837I H837I837 = config.Hipaa837I;
            H837I837.BHT = new Edi.GenLib.SegmentBHT(H837I837.SegmentBHT)
            {
                DE_1 = "0019",
                DE_2 = "00",
                DE_3 = "0001",
                DE_4 = config.Now,
                DE_5 = config.Now,
                DE_6 = "CH",
            };

            H837I837.L1000As = Calvirix837I1000A.Create(c7.Submitter);
            H837I837.L1000Bs = Calvirix837I1000B.Create(c7.Receiver);

            H837I837.L2000As = new Edi.GenLib.EdiLoops<Edi.GenLib.H837I.L2000A>();
            foreach (var bp0 in c7.BillingProviders)
            {
                // Every key in BillingProviders must have an entry in ProviderTable.
                var provider = c7.ProviderTable[bp0.Key];
                H837I837.L2000As.Add(Calvirix837I2000A.CreateOne(config, provider));
                // Providers take HL numbers before any subscriber. If numbering starts at 1, two
                // providers get 1 and 2, and the first subscriber gets 3.
                config.HLNumberCurrent++;
            }

            H837I837.L2000Bs = new Edi.GenLib.EdiLoops<Edi.GenLib.H837I.L2000B>();
            // The parent is reset to 1 on the assumption that the first provider got HL 1.
            // Subscribers under the nth provider then point to parent n, which holds only if both
            // loops over BillingProviders enumerate in the same order.
            config.HLNumberParent = 1;
            foreach (var subscriberProvider in c7.BillingProviders)
            {
                foreach (var subscriber in subscriberProvider.Value)
                {
                    Edi.GenLib.H837I.L2000B L2000B = Calvirix837I2000B.CreateOne(config, subscriber);
                    H837I837.L2000Bs.Add(L2000B);
                    config.HLNumberCurrent++;
                }
                // Advances once per provider, even when that provider has no subscribers, so
                // parents stay aligned with provider HL numbers.
                config.HLNumberParent++;
            }
        }

    }
}
