using Calvirix.Apps.DataDef;

namespace Calvirix.Apps.HipaaGen.Data.H837I
{
    class ConvertData
    {
        /// <summary>
        /// Fills the configured 837I in a fixed order: BHT, submitter, receiver, then each billing
        /// provider with its subscribers. HL numbers are carried in config, so that order decides
        /// the numbering.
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
            H837I837.L2000Bs = new Edi.GenLib.EdiLoops<Edi.GenLib.H837I.L2000B>();
            // HL numbers follow the output order: each billing provider takes the current number,
            // which is the parent of its subscribers numbered right after it.
            foreach (var bp0 in c7.BillingProviders)
            {
                // Every key in BillingProviders must have an entry in ProviderTable.
                var provider = c7.ProviderTable[bp0.Key];
                H837I837.L2000As.Add(Calvirix837I2000A.CreateOne(config, provider));
                config.HLNumberParent = config.HLNumberCurrent;
                config.HLNumberCurrent++;
                foreach (var subscriber in bp0.Value)
                {
                    Edi.GenLib.H837I.L2000B L2000B = Calvirix837I2000B.CreateOne(config, subscriber);
                    H837I837.L2000Bs.Add(L2000B);
                    config.HLNumberCurrent++;
                }
            }
        }

    }
}
