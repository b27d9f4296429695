/*
 * Turns one subscriber into a 2000B loop. The loop holds an HL segment linked to its billing
 * provider, a fixed SBR segment, and the child loops for subscriber name, payer and claim. HL
 * numbers are read from config, so the caller must set HLNumberParent and HLNumberCurrent before
 * each call.
 */
using Calvirix.Apps.DataDef;
using Calvirix.Edi.GenLib;
using Calvirix.Edi.GenLib.H837I;

namespace Calvirix.Apps.HipaaGen.Data.H837I
{
    class Calvirix837I2000B
    {
        public static L2000B CreateOne(Edi.GenLib.Hipaa837IConfiguration config, C7Subscriber sub)
        {
            return SetSubscriber(config, sub);
        }

        /// <summary>
        /// Wraps the single loop from SetSubscriber in a loop list.
        /// </summary>
        public static EdiLoops<L2000B> Create(Edi.GenLib.Hipaa837IConfiguration config, C7Subscriber Sub)
        {
            EdiLoops<L2000B> Loop2000B = new EdiLoops<L2000B>()
            {
                DataLoops = { SetSubscriber(config, Sub) },
            };
            return Loop2000B;
        }

        public static L2000B SetSubscriber(Edi.GenLib.Hipaa837IConfiguration config, C7Subscriber Subx)
        {
            // The parent number is the billing provider's HL number, which the caller stores in
            // config.
            SegmentHL IDSubscriber = new SegmentHL(config.HLNumberCurrent, config.HLNumberParent, "22", false);

            EdiDataItem I1000 = config.Hipaa837I.Loop2000B.SegmentSBR;
            // Starts from the configured SBR definition, then overwrites three of its elements
            // with constants.
            SegmentSBR SBR = new SegmentSBR(I1000)
            {
                DE_1 = "P",
                DE_2 = "18",
                DE_9 = "MB",
            };

            L2000B Loop2000B = new L2000B()
            {
                HL = IDSubscriber,
                SBR = SBR,
                L2010BAs = Calvirix837I2010BA.Create(config, Subx),
                L2010BBs = Calvirix837I2010BB.Create(config.Hipaa837I.Loop2000B.Loop2010BB.SegmentNM1, Subx),
                L2300s = Calvirix837I2300.Create(config, Subx.Patient),
            };
            return Loop2000B;
        }
    }
}
