using Calvirix.Apps.DataDef;
using Calvirix.Edi.GenLib;
using Calvirix.Edi.GenLib.H837P;

namespace Calvirix.Apps.HipaaGen.Data.H837P
{
    /// <summary>
    /// Builds the rendering provider loop. The claim's RenderingProvider must already be resolved.
    /// </summary>
    class Calvirix2310B
    {
        public static EdiLoops<L2310B> Create(C7Claim data)
        {
            var loops = new EdiLoops<L2310B>();
            var calvirix = new L2310B
            {
                Include = true,
                NM1 = new SegmentNM1
                {
                    Include = true,
                    DE_1 = "82",                            //  Rendering Provider
                    DE_8 = "XX",                            //  Id Qualifier
                    DE_9 = data.RenderingProvider.NPI       //  NPI
                }
            };
            // A person sends type "1" with every name part. Any other kind sends type "2" with
            // Last alone as the organization name.
            if (data.RenderingProvider.Name.Kind == C0NameKind.Person)
            {
                calvirix.NM1.DE_2 = "1";
                calvirix.NM1.DE_3 = data.RenderingProvider.Name.Last;
                calvirix.NM1.DE_4 = data.RenderingProvider.Name.First;
                calvirix.NM1.DE_5 = data.RenderingProvider.Name.Middle;
                calvirix.NM1.DE_7 = data.RenderingProvider.Name.Suffix;
            }
            else
            {
                calvirix.NM1.DE_2 = "2";
                calvirix.NM1.DE_3 = data.RenderingProvider.Name.Last;
            }
            // The taxonomy goes into the loop's PRV segment; the REF list is created only when
            // there is a state license, otherwise it stays unset and no REF segment is written.
            if (!string.IsNullOrEmpty(data.RenderingProvider.Taxonomy))             //"PE", "PXC", +DE_03
            {
                calvirix.PRV = new SegmentPRV
                {
                    Include = true,
                    DE_1 = "PE",
                    DE_2 = "PXC",
                    DE_3 = data.RenderingProvider.Taxonomy
                };
            }
            if (!string.IsNullOrEmpty(data.RenderingProvider.StateLicense))         //optional REF segment for state license
            {
                calvirix.REF = new EdiSegments<SegmentREF>();
                calvirix.REF.Add(new SegmentREF
                {                                                                   //"0B", State License Number
                    Include = true,
                    DE_1 = "0B",
                    DE_2 = data.RenderingProvider.StateLicense,
                });
            }
            loops.DataLoops.Add(calvirix);
            return loops;
        }
    }
}
