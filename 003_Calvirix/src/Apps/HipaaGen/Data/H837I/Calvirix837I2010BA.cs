/*
 * Builds the subscriber name loop from the patient linked to a subscriber. It writes an NM1 with
 * the patient's name, N3 and N4 with the address, and a DMG demographic segment. The loop is
 * returned in a one-element loop list.
 */
using System.Linq;
using Calvirix.Apps.DataDef;
using Calvirix.Edi.GenLib;
using Calvirix.Edi.GenLib.H837I;


namespace Calvirix.Apps.HipaaGen.Data.H837I
{
    class Calvirix837I2010BA
    {
        public static EdiLoops<L2010BA> Create(Edi.GenLib.Hipaa837IConfiguration config, C7Subscriber Subx)
        {
            L2010BA X2010BA = config.Hipaa837I.Loop2000B.Loop2010BA;

            EdiLoops<L2010BA> loops = new EdiLoops<L2010BA>();
            L2010BA loop = new L2010BA()
            {
                NM1 = new SegmentNM1()
                {
                    Required = true,
                    DE_1 = "IL",
                    DE_2 = "1",
                    DE_3 = Subx.Patient.Name.Last,
                    DE_4 = Subx.Patient.Name.First,
                    DE_5 = Subx.Patient.Name.Middle,
                    DE_8 = "MI",
                    DE_9 = "HICN Medicare Health Ins Claim No.",
                },

                N3 = new SegmentN3()
                {
                    Include = true,
                    DE_1 = Subx.Patient.Addr.Address1,
                    DE_2 = Subx.Patient.Addr.Address2,
                },

                N4 = new SegmentN4()
                {
                    Include = true,
                    DE_1 = Subx.Patient.Addr.City,
                    DE_2 = Subx.Patient.Addr.State,
                    DE_3 = Subx.Patient.Addr.Zip,
                },

                DMG = new SegmentDMG()
                {
                    Include = true,
                },
            };

            // DMG is finished after the initializer so that the birth date can be added only when
            // it is present.
            loop.DMG.DE_1 = "D8";
            // Without a birth date, DE_2 stays unset while DE_1 and DE_3 are still written. A date
            // present is formatted by ToEdiString as eight digits: year, month, day.
            if (Subx.Patient.DOB.HasValue)
            {
                loop.DMG.DE_2 = Subx.Patient.DOB.Value.ToEdiString();
            }
            loop.DMG.DE_3 = Subx.Patient.Sex;

            loops.DataLoops.Add(loop);
            return loops;
        }
    }
}
