using Calvirix.Edi.Bin;

namespace Calvirix.Hipaa.Data.Segment
{
    /// <summary>
    /// used to convey a variety of documents or messages for various purposes in support
    /// of a health care claim.claim lack the required information.
    /// </summary>
    public class PWK : GenericSegment
    {
        public string ReportTypeCode
        {
            get;
            set;
        }
        public string ReportTransmissionCode
        {
            get;
            set;
        }
        public string Qualifier
        {
            get;
            private set;
        }
        public string ID
        {
            get;
            private set;
        }
        public static PWK Create(clsNodeD node) { return new PWK(node); }
        /// <summary>
        /// Elements 3 and 4 are never read; Qualifier and ID come from elements 5 and 6.
        /// </summary>
        private PWK(clsNodeD nd) : base(nd)
        {
            if (nd != null)
            {
                ReportTypeCode = CUtil.GetDE(nd, 1);
                ReportTransmissionCode = CUtil.GetDE(nd, 2);
                Qualifier = CUtil.GetDE(nd, 5);
                ID = CUtil.GetDE(nd, 6);
            }
            else
            {
                ReportTypeCode = null;
                ReportTransmissionCode = null;
                // Qualifier is not assigned here, so it stays at its default of null.
                ID = null;
            }
        }
    }
}
