/*
 * Builds the subscriber loop (L2000B) for a subscriber who is also the patient, with its HL, SBR,
 * optional PAT segment and the nested 2010BA, 2010BB and 2300 loops. CreateOne and Create both
 * delegate to SetSubscriber; CreateOne returns the bare loop and Create returns a one-entry list.
 * The HL uses the configuration's current and parent numbers as ConvertData.Fill left them, and
 * nothing here advances them.
 */
using System;
using Calvirix.Apps.DataDef;
using Calvirix.Edi.GenLib;
using Calvirix.Edi.GenLib.H837P;

namespace Calvirix.Apps.HipaaGen.Data.H837P
{
    class Calvirix2000B
    {
        public static L2000B CreateOne(Hipaa837PConfiguration config, C7Subscriber Sub)
        {
            var l2000B = SetSubscriber(config, Sub);
            return l2000B;
        }
        public static EdiLoops<L2000B> Create(Hipaa837PConfiguration config, C7Subscriber Sub)
        {
            var data = new EdiLoops<L2000B>()
            {
                DataLoops = { SetSubscriber(config, Sub) }
            };
            return data;
        }
        public static L2000B SetSubscriber(Hipaa837PConfiguration config, C7Subscriber Sub)
        {
            // Any subscriber who is not the patient stops the whole build with
            // NotImplementedException.
            if (!Sub.IsPatient) throw new NotImplementedException("Only subscriber = patient is supported.");
            var l2000B = new L2000B();
            l2000B.HL = new SegmentHL(config.HLNumberCurrent, config.HLNumberParent, "22", false);
            l2000B.SBR = new SegmentSBR(config.Hipaa837P.Loop2000B.SegmentSBR)
            {
                DE_1 = Sub.Patient.PayerSequence,
                DE_2 = "18",
                DE_9 = Sub.Patient.FilingCode
            };
            l2000B.PAT = new SegmentPAT(config.Hipaa837P.Loop2000B.SegmentPAT)
            {
                Include = false,
            };
            // PAT starts excluded and is switched on by a date of death or a weight. With neither,
            // it is not written.
            if (Sub.Patient.DOD.HasValue)
            {
                l2000B.PAT.Include = true;
                l2000B.PAT.DE_5 = "D8";
                l2000B.PAT.DE_6 = Util.ToEdiString(Sub.Patient.DOD.Value);
            }
            if (Sub.Patient.Weight.HasValue)
            {
                l2000B.PAT.Include = true;
                l2000B.PAT.DE_7 = "01";
                l2000B.PAT.DE_8 = Sub.Patient.Weight;
            }
            l2000B.L2010BAs = Calvirix2010BA.Create(config, Sub);
            l2000B.L2010BBs = Calvirix2010BB.Create(config.Hipaa837P.Loop2000B.Loop2010BB.SegmentNM1, Sub);


            l2000B.L2300s = Calvirix2300.Create(config, Sub.Patient);

            return l2000B;
        }
    }
}
