/*
 * Builds a one-entry receiver loop whose NM1 names the receiver under qualifier 40 and gives its
 * ETIN under qualifier 46.
 */
using Calvirix.Apps.DataDef;
using Calvirix.Edi.GenLib;
using Calvirix.Edi.GenLib.H837P;

namespace Calvirix.Apps.HipaaGen.Data.H837P
{
    class Calvirix1000B
    {
        public static EdiLoops<L1000B> Create(C7Receiver Receiver)
        {
            var loops = new EdiLoops<L1000B>();
            var auto = new L1000B();
            // The entity type is fixed at 2, a non-person, so DE_3 holds the whole name.
            auto.NM1 = new SegmentNM1
            {
                Required = true,
                DE_1 = "40",
                DE_2 = "2",
                DE_3 = Receiver.Name,
                DE_8 = "46",
                DE_9 = Receiver.ETIN
            };
            loops.DataLoops.Add(auto);
            return loops;
        }
    }
}
