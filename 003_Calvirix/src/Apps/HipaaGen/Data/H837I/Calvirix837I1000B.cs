/*
 * Builds the 837I receiver loop. The result is a loop list holding one loop whose only segment is
 * an NM1 with constant name and identifier values.
 */
using Calvirix.Apps.DataDef;
using Calvirix.Edi.GenLib;
using Calvirix.Edi.GenLib.H837I;


namespace Calvirix.Apps.HipaaGen.Data.H837I
{
    class Calvirix837I1000B
    {
        public static EdiLoops<L1000B> Create(C7Receiver Receiver)
        {
            EdiLoops<L1000B> loops = new EdiLoops<L1000B>();
            L1000B loop = new L1000B();
            // Unlike the submitter segments, this one sets Required rather than Include.
            loop.NM1 = new SegmentNM1()
            {
                Required = true,
                DE_1 = "40",
                DE_2 = "2",
                DE_3 = "Novitas",
                DE_8 = "XX",
                DE_9 = "12334567890",
            };

            loops.DataLoops.Add(loop);
            return loops;
        }
    }
}
