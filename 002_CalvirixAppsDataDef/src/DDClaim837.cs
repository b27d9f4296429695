using System;
using System.Collections.Generic;
using System.Linq;

namespace Calvirix.Apps.DataDef
{
    /// <summary>
    /// Claim Data Definition related new classes.
    /// </summary>
    /// <summary>
    /// C7Claim is claim definition per 837 standard with some premature members. Please read
    /// the member documents to make sure you understand where they come from and which
    /// fields are used, which are not. Shallow cloning is used where many claims
    /// belongs to the same patient, vice versa.
    /// </summary>
    public class C7Claim
    {
        public string PatientControlNo { get; set; }
        public decimal TotalCharge { get; set; }
        public string FacilityCode { get; set; }
        /// <summary>
        /// Defaults to "B"; rows that leave it unset keep this qualifier.
        /// </summary>
        public string FacilityCodeQualifier { get; set; } = "B";    // B=POS; DE=DOM(Direction OMB-2010)
        public string Frequence { get; set; }

        public string ProviderSOF { get; set; }
        public string ProviderAcceptAssignment { get; set; }
        public string BenefitAssignment { get; set; }
        public string ROI { get; set; }
        public string PatientSignaureSource { get; set; }
        public string RelatedCauseCode1 { get; set; }
        public string RelatedCauseCode2 { get; set; }

        public string AutoAccidentState { get; set; }
        public string AutoAccidentCC { get; set; }

        public string SpecialProgramCode { get; set; }
        public string DelayReasonCode { get; set; }
        public DateTime? AccidentDate { get; set; }
        public DateTime? ServiceDate { get; set; }

        public C7ClaimCN1 CN1 { get; set; }     // Contract info
        public decimal? PatientPaidAmount { get; set; }
        public string PriorAuthoNo { get; set; }
        public string PayerControlNo { get; set; }
        public string RenderingProviderCode { get; set; }
        public C0Provider RenderingProvider { get; set; }

        public C0Address PickUpAddr { get; set; }
        public C0Address DropOffAddr { get; set; }
        public string DropOffFacilityName { get; set; }
        public C7SvcLine DefaultServiceLine { get; set; } // Premature design only
        /// <summary>
        /// Initialised empty so diagnosis codes can be appended without a null check.
        /// </summary>
        public List<string> DiagCodes { get; set; } = new List<string>();  // HI segment
        public List<C7SvcLine> ServiceLines { get; set; }     // LX Loop
        /// <summary>
        /// MemberwiseClone copies references, so the clone shares ServiceLines, DiagCodes, CN1,
        /// addresses and RenderingProvider with the source; changing a list through one claim
        /// changes it for the other.
        /// </summary>
        public C7Claim ShallowClone()
        {
            return this.MemberwiseClone() as C7Claim;
        }
    }

    /// <summary>
    /// Claim contracts
    /// </summary>
    public class C7ClaimCN1
    {
        public string Code { get; set; }
        public decimal? Amount { get; set; }
        public decimal? Percent { get; set; }
        public string ReferenceID { get; set; }
        public decimal? TermDiscountPercent { get; set; }
        public string VersionID { get; set; }
    }

    /// <summary>
    /// Single Service Line. Available fields are based on customers' experience. More fields
    /// will be added if there is a requirements.
    /// </summary>
    public class C7SvcLine
    {
        public string HCPCS { get; set; }
        /// <summary>
        /// Defaults to "HC", which lets ValidateServiceLine pass when the sheet gives no qualifier.
        /// </summary>
        public string HcpcsQualifier { get; set; } = "HC";  // per ASC X12 Code Source 130
        public string ModifiersString { get; set; }     // Per client Excel sheet
        /// <summary>
        /// Held separately from ModifiersString; nothing here keeps the two in step.
        /// </summary>
        public List<string> Modifiers { get; set; }     // per 837 standard: max 4 modifiers
        public string Description { get; set; }
        public decimal Charge { get; set; }
        public string UnitOfMeasurement { get; set; }
        public decimal Quantity { get; set; }
        public string FacilityCode { get; set; }
        public string DiagCodePointer { get; set; }
        public string EMR { get; set; } // Emergency indicator
        public string EPSDT { get; set; }  // Prevention indicator
        public string FamilyPlanning { get; set; }  // Family Planning indicator
        public string CoPayStatus { get; set; }
        public DateTime? ServiceDate { get; set; }
        public DateTime? ServiceDateEnd { get; set; }
        public DateTime? PrescriptionDate { get; set; }
        public string ControlNumber { get; set; }
        public string PriorAuthoNumber { get; set; }
        public C0Address PickUpAddr { get; set; } // Premature
        public C0Address DropOffAddr { get; set; }  // Premature
        public string DropOffFacilityName { get; set; } // Premature
        /// <summary>
        /// Shallow copy: Modifiers and the address objects stay shared with the original line.
        /// </summary>
        public C7SvcLine ShallowClone ()
        {
            return this.MemberwiseClone() as C7SvcLine;
        }
    }
}
