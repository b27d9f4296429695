/*
 * Maps X12 segments found under a parsed clsNodeD tree onto small records: a CR2 chiropractic
 * condition, CR1 ambulance transport details, NTE notes and MEA test results. Each Parse asks
 * CUtil to locate segments by ID and reads data elements by position through CUtil.GetDE or
 * GetDeAsDouble. The CR2 and CR1 parsers read one located segment and return null when none is
 * found. The NTE and MEA parsers start from a new empty collection and add entries for the
 * segments located.
 */
using System.Collections.Generic;

namespace Calvirix.Hipaa.Data
{
    public class ChiroPraticeCR2
    {
        public string ConditionCode { get; set; }
        public string Description1 { get; set; }
        public string Description2 { get; set; }

        /// <summary>
        /// Reads CR2 elements 8, 10 and 11 only, and returns null rather than an empty record when
        /// no CR2 is located, so callers must test for null.
        /// </summary>
        internal static ChiroPraticeCR2 Parse(Calvirix.Edi.Bin.clsNodeD ndRoot)
        {
            var ndCR2 = CUtil.LocateSegment(ndRoot, "CR2");
            if(ndCR2 != null)
                return new ChiroPraticeCR2
                {
                   ConditionCode = CUtil.GetDE(ndCR2,8),
                    Description1 = CUtil.GetDE(ndCR2,10),
                    Description2=CUtil.GetDE(ndCR2,11),
                };
            return null;
        }
    }

    public class AmbulanceCR1
    {
        public double? PatientWeight { get; set; }
        public string TransportReasonCode { get; set; }
        public double? TransportDistance { get; set; }
        public string RoundTripPurpose { get; set; }
        public string StretcherPurpose { get; set; }

        /// <summary>
        /// Ambulance transport information from the first CR1 under ndRoot; null when there is
        /// none.
        /// </summary>
        internal static AmbulanceCR1 Parse(Calvirix.Edi.Bin.clsNodeD ndRoot)
        {
            // Weight and distance go through GetDeAsDouble into nullable doubles, while the other
            // three fields keep the raw element text.
            var ndCR1 = CUtil.LocateSegment(ndRoot, "CR1");
            if (ndCR1 != null)
                return new AmbulanceCR1
                {
                    PatientWeight = CUtil.GetDeAsDouble(ndCR1, 2),
                    TransportReasonCode = CUtil.GetDE(ndCR1, 4),
                    TransportDistance = CUtil.GetDeAsDouble(ndCR1, 6),
                    RoundTripPurpose = CUtil.GetDE(ndCR1, 9),
                    StretcherPurpose = CUtil.GetDE(ndCR1, 10),
                };
            return null;
        }
    }

    public class NotesNTE
    {
        /// <summary>
        /// Returns a QuoteCodes rather than a NotesNTE. Each note's element 1 becomes the qualifier
        /// and element 2 the code, so the sample below becomes the pair ADD / Remark1.
        /// </summary>
        internal static QuoteCodes Parse(Calvirix.Edi.Bin.clsNodeD ndRoot)
        {
            var retVal = new QuoteCodes();
            
            var ndNtes = CUtil.LocateSegments(ndRoot, "NTE");
            foreach (var ndNte in ndNtes)
            {
                //NTE*ADD*Remark1~
                string sCode = CUtil.GetDE(ndNte, 1);
                // Notes with no element 1 are dropped, but a note with element 1 and no text is
                // still added.
                if (!string.IsNullOrEmpty(sCode))
                {
                    retVal.Add(sCode, CUtil.GetDE(ndNte, 2));
                }
            }

            return retVal;
        }
    }

    public class TestResultMEA
    {
        public string MeasurementID { get; set; } //HR = Reference identification, TR=Test Result
        public string MeasurementQualifier { get; set; }  // TOT=GENERIC TEST TOTAL, PSE=Pass, FAI=Fail, POS=Positive
        public double? MeasurementValue { get; set; }

        public static List<TestResultMEA> Parse(Calvirix.Edi.Bin.clsNodeD ndRoot)
        {
            var retVal = new List<TestResultMEA>();
            var ndMEAs = CUtil.LocateSegments(ndRoot, "MEA");
            foreach (var ndMEA in ndMEAs)
            {
                // Every located MEA is added, even when all three elements are empty, so the list
                // holds one entry per MEA segment.
                var mea = new TestResultMEA();
                mea.MeasurementID = CUtil.GetDE(ndMEA, 1);
                mea.MeasurementQualifier=CUtil.GetDE(ndMEA, 2);
                mea.MeasurementValue = CUtil.GetDeAsDouble(ndMEA, 3);
                retVal.Add(mea);
            }

            return retVal;
        }
    }
}
