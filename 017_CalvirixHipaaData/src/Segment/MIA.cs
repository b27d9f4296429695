using Calvirix.Edi.Bin;

namespace Calvirix.Hipaa.Data.Segment
{
    /// <summary>
    /// indicate individual claim-level information subsequent to
    /// adjudication by a particular payer.
    /// </summary>
    public class MIA : GenericSegment
    {
        /// <summary>
        /// for HIPAA, MIA04 is obsoleted, because CAS segment
        /// </summary>
        public decimal? ClaimDRGAmount { get; set; }

        /// <summary>
        /// Days and visits are read as doubles and may hold fractions; null when the element is
        /// absent or the node is null.
        /// </summary>
        public double? CoveredDayOrVisit { get; set; }
        public double? LifePsychiatricDays { get; set; }
        public static MIA Create(clsNodeD node) { return new MIA(node); }
        private MIA(clsNodeD nd) : base(nd)
        {
            if (nd != null)
            {
                // Element 2 is never read; element 3 follows element 1 directly.
                CoveredDayOrVisit = CUtil.GetDeAsDouble(nd, 1);
                LifePsychiatricDays = CUtil.GetDeAsDouble(nd, 3);
                ClaimDRGAmount = CUtil.GetDeAsDecimal(nd, 4);
            }
            else
            {
                // A null node yields an object with every value null rather than a failure.
                CoveredDayOrVisit = null;
                LifePsychiatricDays = null;
                ClaimDRGAmount = null;
            }
        }
    }
}
