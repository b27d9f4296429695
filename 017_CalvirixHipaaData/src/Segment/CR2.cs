/*
 * Holds the three CR2 elements this code reads: element 8 as the condition code, and elements 10
 * and 11 as two descriptions. No other positions are read. Instances come only from Create, and a
 * null node leaves all three null.
 */
using Calvirix.Edi.Bin;

namespace Calvirix.Hipaa.Data.Segment
{
    public class CR2 : GenericSegment
    {
        public string ConditionCode { get; private set; }
        public string Description1 { get; private set; }
        public string Description2 { get; private set; }

        public static CR2 Create(clsNodeD node)
        {
            return new CR2(node);
        }

        private CR2(clsNodeD nd) : base(nd)
        {
            if (nd != null)
            {
                ConditionCode = CUtil.GetDE(nd, 8);
                Description1 = CUtil.GetDE(nd, 10);
                Description2 = CUtil.GetDE(nd, 11);
            }
            else
            {
                ConditionCode = null;
                Description1 = null;
                Description2 = null;
            }
        }
    }
}
