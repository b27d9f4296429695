/*
 * Holds one MEA measurement segment: the measurement ID and qualifier from elements 1 and 2, and a
 * nullable double value from element 3. Instances come only from Create, and a null node leaves
 * all three null.
 */
using Calvirix.Edi.Bin;

namespace Calvirix.Hipaa.Data.Segment
{
    public class MEA : GenericSegment
    {
        public string MeasurementID { get; set; }
        public string MeasurementQualifier { get; set; }
        public double? MeasurementValue { get; set; }

        public static MEA Create(clsNodeD node)
        {
            return new MEA(node);
        }

        private MEA(clsNodeD nd) : base(nd)
        {
            if (nd != null)
            {
                MeasurementID = CUtil.GetDE(nd, 1);
                MeasurementQualifier = CUtil.GetDE(nd, 2);
                MeasurementValue = CUtil.GetDeAsDouble(nd, 3);
            }
            else
            {
                MeasurementID = null;
                MeasurementQualifier = null;
                MeasurementValue = null;
            }
        }
    }
}
