/*
 * Holds one quantity segment. The constructor copies elements 1 to 4 into the qualifier, a numeric
 * quantity, a unit and a free-form message. ToString renders them as "qualifier:quantity", adding
 * the unit and the message only when present.
 */
using Calvirix.Edi.Bin;

namespace Calvirix.Hipaa.Data.Segment
{
    /// <summary>
    /// Clinical Data
    /// </summary>
    public class QTY : GenericSegment
    {
        /// <summary>
        /// 837-PQ0100-2300-QTY-01, Quantity Qualifier.
        /// </summary>
        public string Qualifier
        {
            get;
            private set;
        }

        /// <summary>
        /// 837-PQ0100-2300-QTY-02, Quantity.
        /// </summary>
        public double? Quantity
        {
            get;
            private set;
        }

        /// <summary>
        /// 837-PQ0100-2300-QTY-03, Unit of Measure.
        /// </summary>
        public string UOM
        {
            get;
            private set;
        }

        /// <summary>
        /// 837-PQ0010-2300-QTY-04, Free Form Message.
        /// </summary>
        public string Message
        {
            get;
            private set;
        }

        /// <summary>
        /// The constructor is private, so Create is the only way to build an instance, and it can
        /// be passed as a Func to the generic segment readers.
        /// </summary>
        public static QTY Create(clsNodeD node) { return new QTY(node); }
        private QTY(clsNodeD nd) : base(nd)
        {
            if (nd != null)
            {
                Qualifier = CUtil.GetDE(nd, 1);
                Quantity = CUtil.GetDeAsDouble(nd, 2);
                UOM = CUtil.GetDE(nd, 3);
                Message = CUtil.GetDE(nd, 4);
            }
            else
            {
                // A null node yields empty strings rather than nulls, so ToString still produces
                // ":" with no qualifier.
                Qualifier = "";
                Quantity = null;
                UOM = "";
                Message = "";
            }
        }

		public override string ToString()
		{
            // A null Quantity formats as nothing: qualifier "AB" with no quantity gives "AB:",
            // while quantity 3 and unit "CD" give "AB:3 CD".
            string s = string.Format("{0}:{1}", Qualifier, Quantity);
            if (!string.IsNullOrEmpty(UOM))
            {
                s = s + " " + UOM;
            }
            if (!string.IsNullOrEmpty(Message))
            {
                s = s + " Message:" + Message;
            }
            return s;
		}
    }
}
