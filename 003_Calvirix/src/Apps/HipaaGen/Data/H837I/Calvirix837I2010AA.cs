/*
 * Builds the billing provider's name and address loop from a provider record. NM1 takes the last
 * name and NPI, N3 takes the two street lines, and N4 takes city, state and zip. The loop is
 * returned in a one-element loop list.
 */
using System.Linq;
using Calvirix.Apps.DataDef;
using Calvirix.Edi.GenLib;
using Calvirix.Edi.GenLib.H837I;

namespace Calvirix.Apps.HipaaGen.Data.H837I
{
    class Calvirix837I2010AA
    {
        public static EdiLoops<L2010AA> Create(L2010AA Loop2010AA, C0Provider BP)
        {
            EdiLoops<L2010AA> loops = new EdiLoops<L2010AA>();
            L2010AA loop = new L2010AA();

            loop.NM1 = new SegmentNM1()
            {
                Include = true,
                DE_1 = "85",
                DE_2 = "2",
                DE_3 = BP.Name.Last,
                DE_8 = "XX",
                DE_9 = BP.NPI,
            };
            loop.N3 = new SegmentN3()
            {
                Include = true,
                DE_1 = BP.Addr.Address1,
                DE_2 = BP.Addr.Address2,
            };
            loop.N4 = new SegmentN4()
            {
                Include = true,
                DE_1 = BP.Addr.City,
                DE_2 = BP.Addr.State,
                DE_3 = BP.Addr.Zip,
            };
            loops.DataLoops.Add(loop);
            return loops;
        }
    }

}
