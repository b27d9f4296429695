using System;
using System.Collections.Generic;
using Calvirix.Edi.Bin;
using Calvirix.Hipaa.Data.Segment;

namespace Calvirix.Hipaa.Data.H837
{

    /// <summary>
    /// Loop 2430
    /// </summary>
    public class LineAdjudication
    {
        /// <summary>Other Payer Primary Identifier</summary> 
        public string OtherPayerID { get; set; }

        /// <summary>This is the line item paid amount by a payer. 
        /// If this is $0 then there was either no payment, or LineSupplementalAmount is not $0 and determines the payment amount to the provider.</summary>
        public decimal? PaidAmount { get; set; }

        /// <summary>Identifies the procedure code and any related modifiers for the service rendered</summary>
        public ProcedureCode ProcedureCode { get; set; }

        /// <summary>Revenue code for the line item.</summary> 
        public string NUBC { get; set; }

        /// <summary>Quantity is needed for drugs and other less common things.</summary> 
        public double? Quantity { get; set; }

        /// <summary>Reference corresponding PDF sv110 and test 837P. 
        /// Need this to apply the adjustment properly</summary>
        public int? BundledLineNo { get; set; }


        /// <summary>The Date the adjudication was processed for the service.</summary>
        public DateTime? AdjudicationPaymentDate { get; set; }

        /// <summary>Patient Responsibility (Per Service)</summary>
        public decimal? RemainingPatientAmount { get; set; }
        /// <summary>Represents the adjustments to capture line item adjustments on the AR Parser screen</summary>
        public List<PmtAdjustment> LineAdjustments { get; set; }

        public LineAdjudication()
        {
            this.PaidAmount = null;
            this.AdjudicationPaymentDate = null;
            this.RemainingPatientAmount = null;
        }
        /// <summary>
        /// SVD fields are set only when the SVD segment exists; otherwise the properties keep their
        /// defaults.
        /// </summary>
        public LineAdjudication(clsNodeD nd2430) : this()
        {
            clsNodeD nd = CUtil.FindNode(nd2430, "SVD");
            if (nd != null)
            {
                this.OtherPayerID = CUtil.GetDE(nd, 1);
                this.PaidAmount = CUtil.GetDeAsDecimal(nd, 2);
                this.ProcedureCode = new ProcedureCode(nd, 3);
                this.NUBC = CUtil.GetDE(nd, 4);
                this.Quantity = CUtil.GetDeAsDouble(nd, 5);
                // SVD element 6 is read as a bundled line number; this is null when it is absent.
                this.BundledLineNo = CUtil.GetDeAsInt(nd, 6);
            }

            List<clsNodeD> nd2430CASs = CUtil.LocateSegments(nd2430, "CAS");
            // Every CAS segment under the loop is turned into line adjustments.
            this.LineAdjustments = CAS.ParseAdjustments(nd2430CASs);

            // Only the first DTP is used, whatever its qualifier.
            nd = CUtil.FindNode(nd2430, "DTP");
            if (nd != null)
            {
                EdiDate dt = new EdiDate(DTP.Create(nd));
                this.AdjudicationPaymentDate = dt.Date;
            }
            nd = CUtil.FindNode(nd2430, "AMT");
            if (nd != null)
            {
                // Only the first AMT is read, and its qualifier is not checked.
                this.RemainingPatientAmount = CUtil.GetDeAsDecimal(nd, 2);
            }
        }
    }
}
