/*
 * Builds the payer loop for a subscriber. It writes an NM1 with the payer's name and plan
 * identifier, plus N3 and N4 with the payer address. The loop is returned in a one-element loop
 * list.
 */
using System.Linq;
using Calvirix.Apps.DataDef;
using Calvirix.Edi.GenLib;
using Calvirix.Edi.GenLib.H837I;


namespace Calvirix.Apps.HipaaGen.Data.H837I
{
    class Calvirix837I2010BB
    {
        public static EdiLoops<L2010BB> Create(EdiDataItem segmentNM1, C7Subscriber Sub)
        {
            EdiLoops<L2010BB> loops = new EdiLoops<L2010BB>();

            // The payer comes from the subscriber, so Sub.Payer and its Addr must be set or the
            // reads below fail.
            C7Payer Payer = Sub.Payer;

            L2010BB loop = new L2010BB()
            {
                NM1 = new SegmentNM1(segmentNM1)
                {
                    Include = true,
                    DE_1 = "PR",
                    DE_2 = "2",
                    DE_3 = Payer.Name,
                    DE_8 = "XV",
                    DE_9 = Payer.PayerPlan,
                },

                N3 = new SegmentN3()
                {
                    Include = true,
                    DE_1 = Payer.Addr.Address1,
                    DE_2 = Payer.Addr.Address2,
                },

                N4 = new SegmentN4()
                {
                    Include = true,
                    DE_1 = Payer.Addr.City,
                    DE_2 = Payer.Addr.State,
                    DE_3 = Payer.Addr.Zip,
                },


            };


            loops.DataLoops.Add(loop);
            return loops;
        }


    }
}
