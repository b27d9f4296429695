/*
 * Builds the 837I submitter loop. The result is a loop list holding one loop, and that loop
 * carries an NM1 name segment and a PER contact segment, both marked Include. Every value in them
 * is a constant written here.
 */
using Calvirix.Apps.DataDef;
using Calvirix.Edi.GenLib;
using Calvirix.Edi.GenLib.H837I;

namespace Calvirix.Apps.HipaaGen.Data.H837I
{
    class Calvirix837I1000A
    {
        public static EdiLoops<L1000A> Create(C7Submitter Submitter)
        {
            EdiLoops<L1000A> loops = new EdiLoops<L1000A>();

            L1000A loop = new L1000A();
            // The entity, name and identifier elements are fixed strings, so each generated file
            // names the same submitter.
            loop.NM1 = new SegmentNM1()
            {
                Include = true,
                DE_1 = "41",
                DE_2 = "2",
                DE_3 = "Sample Medical",
                DE_8 = "XX",
                DE_9 = "12334567890",
            };
            loop.PER = new SegmentPER()
            {
                Include = true,
                DE_1 = "IC",
                DE_2 = "Contact name",
                DE_3 = "EM",
                DE_4 = "contact.person@samplemedical.example",
            };
            // Callers get a loop list even though it always holds exactly one loop.
            loops.DataLoops.Add(loop);
            return loops;
        }
    }
}
