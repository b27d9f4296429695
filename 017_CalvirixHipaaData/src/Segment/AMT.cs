/*
 * Holds one AMT segment as a qualifier and a nullable amount read from elements 1 and 2. Instances
 * come only from Create, and a null node gives an empty qualifier and no amount.
 */
using Calvirix.Edi.Bin;
using Calvirix.Hipaa.Data;

namespace Calvirix.Hipaa.Data.Segment
{
    public class AMT : GenericSegment
    {
        public string Qualifier { get; private set; }
        public decimal? Amount { get; private set; }

        public static AMT Create(clsNodeD node)
        {
            return new AMT(node);
        }

        private AMT(clsNodeD nd) : base(nd)
        {
            if (nd != null)
            {
                Qualifier = CUtil.GetDE(nd, 1);
                Amount = CUtil.GetDeAsDecimal(nd, 2);
            }
            else
            {
                Qualifier = "";
                Amount = null;
            }
        }

        public override string ToString()
        {
            // {1:C} formats the amount as currency under the current culture, and a null amount
            // renders as nothing after the colon.
            return string.Format("{0}:{1:C}", Qualifier, Amount);
        }
    }
}
