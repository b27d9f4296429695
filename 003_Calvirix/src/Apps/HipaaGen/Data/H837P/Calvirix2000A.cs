/*
 * Builds one billing-provider loop (L2000A) from a C0Provider: an HL header, an optional taxonomy
 * PRV and the 2010AA name, address and ID loop. It reads the HL counter but does not advance it;
 * ConvertData.Fill does that.
 */
using Calvirix.Apps.DataDef;
using Calvirix.Edi.GenLib;
using Calvirix.Edi.GenLib.H837P;
namespace Calvirix.Apps.HipaaGen.Data.H837P
{
    class Calvirix2000A
    {
        public static L2000A CreateOne(Hipaa837PConfiguration config, C0Provider bp)
        {
            var L2000A = CreateBillingProvider(config, bp);
            return L2000A;
        }
        public static L2000A CreateBillingProvider(Hipaa837PConfiguration config, C0Provider BillingP)
        {
            var L2000A = new L2000A();
            // Passes null where the subscriber HL passes HLNumberParent, because billing-provider
            // HLs are top level.
            L2000A.HL = new SegmentHL(config.HLNumberCurrent, null, "20", true);
            if (!string.IsNullOrEmpty(BillingP.Taxonomy))
            {
                L2000A.PRV = new SegmentPRV
                {
                    Include = true,
                    DE_1 = "BI",
                    DE_2 = "PXC",
                    DE_3 = BillingP.Taxonomy
                };
            }
            L2000A.L2010AAs = Calvirix2010AA.Create(config.Hipaa837P.Loop2000A.Loop2010AA, BillingP);
            return L2000A;
        }
    }
}
