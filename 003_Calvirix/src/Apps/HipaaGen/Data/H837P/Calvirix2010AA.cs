/*
 * Builds the billing provider's name loop (L2010AA) from a C0Provider: an NM1 with the NPI, N3 and
 * N4 address segments, and a REF list from CreateREFs, returned as a one-entry loop list.
 */
using Calvirix.Apps.DataDef;
using Calvirix.Edi.GenLib;
using Calvirix.Edi.GenLib.H837P;
using System;
using System.Linq;

namespace Calvirix.Apps.HipaaGen.Data.H837P
{
    class Calvirix2010AA
    {
        public static EdiLoops<L2010AA> Create(L2010AA Loop2010AA, C0Provider BP)
        {
            var data = new EdiLoops<L2010AA>();
            var l2010AA = new L2010AA();
            // Qualifier 85 marks the billing provider. The entity type is fixed at 2, so the
            // provider's Name.Last is written as the organization name, and XX says DE_9 is an
            // NPI.
            l2010AA.NM1 = new SegmentNM1
            {
                Include = true,
                DE_1 = "85",
                DE_2 = "2",
                DE_3 = BP.Name.Last,
                DE_8 = "XX",
                DE_9 = BP.NPI
            };
            l2010AA.N3 = new SegmentN3
            {
                Include = true,
                DE_1 = BP.Addr.Address1,
                DE_2 = BP.Addr.Address2,
            };
            l2010AA.N4 = new SegmentN4
            {
                Include = true,
                DE_1 = BP.Addr.City,
                DE_2 = BP.Addr.State,
                DE_3 = BP.Addr.Zip,
            };
            l2010AA.REF = CreateREFs(BP);
            data.DataLoops.Add(l2010AA);
            return data;
        }
        /// <summary>
        /// Returns one or two REF segments: exactly one tax ID, taken from the EIN first and then
        /// the SSN, plus a state license when present. A provider with both EIN and SSN gets only
        /// the EI segment, and one with neither throws.
        /// </summary>
        private static EdiSegments<SegmentREF> CreateREFs(C0Provider bp)
        {
            var refs = new EdiSegments<SegmentREF>();
            var id = new SegmentREF();
            id.Include = true;
            if (!string.IsNullOrEmpty(bp.EIN))
            {
                id.DE_1 = "EI";
                id.DE_2 = bp.EIN;
            }
            else if (!string.IsNullOrEmpty(bp.SSN))
            {
                id.DE_1 = "SY";
                id.DE_2 = bp.SSN;
            }
            else
            {
                throw new Exception("Billing Provider do not have EIN or SSN");
            }
            refs.Add(id);
            if (!string.IsNullOrEmpty(bp.StateLicense))
            {
                //OB, State License Number
                id = new SegmentREF()
                {
                    Include = true,
                    DE_1 = "OB",
                    DE_2 = bp.StateLicense
                };
                refs.Add(id);
            }
            return refs;
        }
    }
}
