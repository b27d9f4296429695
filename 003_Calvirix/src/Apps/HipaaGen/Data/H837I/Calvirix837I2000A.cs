/*
 * Turns one billing provider record into a 2000A loop: an HL segment plus the 2010AA name and
 * address loop built from the same provider.
 */
using Calvirix.Apps.DataDef;
using Calvirix.Edi.GenLib;
using Calvirix.Edi.GenLib.H837I;


namespace Calvirix.Apps.HipaaGen.Data.H837I
{
    class Calvirix837I2000A
    {
        public static L2000A CreateOne(Hipaa837IConfiguration config, C0Provider bp)
        {
            // Gives the same result as CreateBillingProvider.
            return CreateBillingProvider(config, bp);
        }

        public static L2000A CreateBillingProvider(Edi.GenLib.Hipaa837IConfiguration config, C0Provider bProvider)
        {
            L2000A Loop2000A = new L2000A()
            {
                HL = new SegmentHL(config.HLNumberCurrent, null, "20", true),
                L2010AAs = Calvirix837I2010AA.Create(config.Hipaa837I.Loop2000A.Loop2010AA, bProvider),
            };

            return Loop2000A;
        }

    }
}
