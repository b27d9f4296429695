/*
 * Holds one CR1 transport segment: the unit of measure, patient weight, reason, measurement code,
 * distance and two purpose descriptions. Instances come only from Create, and a null node leaves
 * every property null.
 */
using Calvirix.Edi.Bin;

namespace Calvirix.Hipaa.Data.Segment
{
    public class CR1 : GenericSegment
    {
        public string UoM { get; private set; }
        public double? PatientWeight { get; private set; }
        public string ReasonCode { get; private set; }
        public string MeasurementCode { get; private set; }
        public double? TransportDistance { get; private set; }
        public string RoundTripPurpose { get; private set; }
        public string StretcherPurpose { get; private set; }

        public static CR1 Create(clsNodeD node)
        {
            return new CR1(node);
        }

        private CR1(clsNodeD nd) : base(nd)
        {
            if (nd != null)
            {
                // Only elements 1, 2, 4, 5, 6, 9 and 10 are read, and positions 3, 7 and 8 are
                // skipped.
                UoM = CUtil.GetDE(nd, 1);
                PatientWeight = CUtil.GetDeAsDouble(nd, 2);
                ReasonCode = CUtil.GetDE(nd, 4);
                MeasurementCode = CUtil.GetDE(nd, 5);
                TransportDistance = CUtil.GetDeAsDouble(nd, 6);
                RoundTripPurpose = CUtil.GetDE(nd, 9);
                StretcherPurpose = CUtil.GetDE(nd, 10);
            }
            else
            {
                UoM = null;
                PatientWeight = null;
                ReasonCode = null;
                MeasurementCode = null;
                TransportDistance = null;
                RoundTripPurpose = null;
                StretcherPurpose = null;
            }
        }
    }
}
