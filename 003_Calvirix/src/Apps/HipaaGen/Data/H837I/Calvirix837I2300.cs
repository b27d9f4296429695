/*
 * Builds the claim loop for one patient. It writes a CLM segment from the configured definition,
 * holding the patient control number and fixed flag values. It adds an HI segment list and the
 * service-line loops from Calvirix837I2400. Each patient yields one claim, returned in a
 * one-element loop list.
 */
using System.Collections.Generic;
using Calvirix.Apps.DataDef;
using Calvirix.Edi.GenLib;
using Calvirix.Edi.GenLib.H837I;


namespace Calvirix.Apps.HipaaGen.Data.H837I
{
    class Calvirix837I2300
    {

        public static EdiLoops<L2300> Create(Edi.GenLib.Hipaa837IConfiguration config, C7Patient Patient)
        {
            L2300 loopDef = config.Hipaa837I.Loop2000B.Loop2300;

            EdiLoops<L2300> Loop2300 = new EdiLoops<L2300>();

            L2300 loop = new L2300()
            {
                Include = true,
            };

            C7Claim Claim = Patient.Claim;

            // DE_1 is the claim's patient control number. The amount in DE_2 is written as zero,
            // and the elements set to null are cleared even if the definition held values.
            loop.CLM = new SegmentCLM(loopDef.SegmentCLM)
            {
                Include = true,
                DE_1 = Claim.PatientControlNo,
                DE_2 = 0,
                DE_5 = null,
                DE_6 = "Y",
                DE_7 = "A",
                DE_8 = "Y",
                DE_9 = "Y",
                DE_10 = "Y",
                DE_11 = null,
                DE_12 = null,
                DE_20 = null,
            };

            loop.HI = CreateHI(loopDef.SegmentHI, Patient);

            // This is null when the claim has no service lines, because Calvirix837I2400.Create
            // returns null in that case.
            loop.L2400s = Calvirix837I2400.Create(loopDef, Patient);

            Loop2300.DataLoops.Add(loop);
            return Loop2300;
        }

        private static EdiSegments<SegmentHI> CreateHI(EdiDataItem HI, C7Patient Patient)
        {
            // Returns a list holding one HI segment, built from the configured definition passed
            // in.
            EdiSegments<SegmentHI> Segments = new EdiSegments<SegmentHI>();

            SegmentHI segHI = new SegmentHI(HI);
            List<CompositeC022> composites = new List<CompositeC022>();

            Segments.Add(segHI);
            return Segments;
        }

        private static CompositeC022 CreateDiagnosticCode(string Qualifier, string Code)
        {
            // Pairs a qualifier with a diagnosis code in one C022 composite.
            return new CompositeC022
            {
                DE_1 = Qualifier,
                DE_2 = Code,
            };
        }
    }
}
