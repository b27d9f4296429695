using System;
using System.Collections.Generic;
using Calvirix.Edi.Bin;
using Calvirix.Hipaa.Data.Segment;

namespace Calvirix.Hipaa.Data.H837
{
    /// <summary>
    /// Base for other-payer data in Loop 2320. It reads SBR, CAS, AMT, OI, MIA and MOA; the
    /// subclasses fill in the 2330 names and providers.
    /// </summary>
    public class OtherSubscriber
    {
        /// <summary>Loop 2330A: Other Insured Name----->Name of the patient related to the patient indentification and demographic information</summary>
        public USPerson OtherSubscriberPerson { get; set; }

        /// <summary>Loop 2330B: Other Payer Name---->Name of the payer other than the billing payer representing another payer, either primary or secondary, that is responsible for coverage.</summary>
        public USPayer OtherPayer { get; set; }

        /// <summary> Loop 2330C: Other Payer Referring Provider Name</summary>
        public USProvider OtherPayerReferringProvider { get; set; }
        /// <summary>Loop 2330C: OtherPayer Referring Primary Care Provider</summary>
        public USProvider OtherPayerReferringPrimaryCareProvider { get; set; }

        /// <summary>Loop 2330D: Other Payer Rendering Provider Name</summary>
        public USProvider OtherPayerRenderingProvider { get; set; }

        /// <summary> Loop 2330G : Other Payer Billing Provider</summary>      
        public USProvider OtherPayerBillingProvider { get; set; }

        /// <summary> Loop 2330E : Other Payer Service Facility Location</summary>      
        public USProvider OtherPayerServiceFacility { get; set; }

        /// <summary>Loop 2330F: Other Payer Supervising Provider</summary>
        public USProvider OtherPayerSupervisingProvider { get; set; }

        /// <summary>
        /// Filled only by OtherSubscriberI.
        /// </summary>
        public USProvider OtherPayerAttendingProvider { get; set; }
        /// <summary>
        /// Filled only by OtherSubscriberI.
        /// </summary>
        public USProvider OtherPayerOperatingProvider { get; set; }
        /// <summary>
        /// Filled only by OtherSubscriberI.
        /// </summary>
        public USProvider OtherPayerOtherOperatingProvider { get; set; }

        /// <summary>
        /// Null until a subclass sets OtherPayer.
        /// </summary>
        public string PriorAuthorizationNo
        {
            get { return getPriorAuthoNo(); }
        }
        /// <summary>
        /// Null until a subclass sets OtherPayer.
        /// </summary>
        public string PayerControlNo
        {
            get { return getPayerControlNo(); }
        }

        #region 3010 Equavilent
        /// <summary> SBR01: 
        /// Values: 
        ///     S=Secondary
        ///     T=Tertiary
        ///     IF Claim adjudication by the primary payer is complete, claim crossover information should be reported starting at the 2320, therefore Primary payer responsibility sequence number is not required.
        /// </summary>
        public string PayerSequenceNo { get; set; }
        /// <summary> SBR02: Code indicating the relationship between the patient and subscriber
        ///	    18=Self;19=Child;20=Employee;21=Unknown;34=Other Adult;39=Organ Donor;40=Cadaver Donor;53=Life Partner;G8=Other Relationship	
        /// </summary>
        public string RelationshipCode { get; set; }

        /// <summary>SBR03: Group number or policy number assigned.</summary>
        public string GroupPolicyNumber { get; set; }

        /// <summary>SBR04: This field to be used only if the group number (SBR03) is insufficient to fully identify the policy of the insured.</summary>
        public string InsuredGroupName { get; set; }

        /// <summary>SBR05: Medicare--'16'=HMO Medicare Risk;'41'=Part A; '42'=Part B;  '43'=Disability  
        ///MedicaidAll other alphanumeric values are valid
        /// </summary>
        public string InsuranceType { get; set; }

        /// <summary>SBR09:
        /// 	BL=Blue Cross or Blue Shield;  CH=ChampusCP=Medicare Part A; CI=Commercial InsuranceHM=Health Maintenance Organization; MA=MedicareA; MB=Medicare Part B;
        ///OF=Other Federal Program;TV=Title VO=Other; ZZ=Mutually Defined (payer-defined codes that do not meet any of the above definitions) 
        /// </summary>
        public string ClaimFilingCode { get; set; }

        /// <summary>A complete list of HIPAA standard adjustment reason codes is included in Claim Payment identifier (external code source 139). </summary>
        public List<PmtAdjustment> Adjustments { get; set; }
        /// <summary>"D" = Payer Paid Amount</summary>
        public decimal? PayerPaidAmount { get; set; }
        /// <summary>"A8" = Non Covered amount</summary>
        public decimal? NonCoveredAmount { get; set; }
        /// <summary>"EAF" = Amount the patient still owes</summary>
        public decimal? RemainingPatientLiability { get; set; }

        /// <summary>OI03: Benefits Assignment Indicator:Values: Y=yes, the insured has issued an assignment of benefits to the claim filer or the patient and the claim filer are the same entity; N=No.
        /// Note: This value is based upon the payer's policy and the provider’s State legal requirements
        /// </summary>
        public string BenefitAssignCertificateIndicator { get; set; }
        /// <summary> OI04: Indicates patient signature source code : Values: M= Signature on file ; P=Signed by parent/guardian if patient is under the age of 18 ;Y=Patient signature obtained.</summary>
        public string PatientSignatureSourceCode { get; set; }
        /// <summary>OI06: Release of Information Code. Values: I=Informed consent obtained; N=No,The provider does not have a properly signed release - questions to this effect may cause payment to be withheld 
        /// until the provider furnishes a properly signed statement; Y=Yes,The provider has obtained waiver from the insured to release medical information to the payer or its agent;=blank=No Release
        /// </summary>
        public string ROICode { get; set; }

        /// <summary>Claim information provided by Medicare to be used by the beneficiary’s supplemental plan.</summary>
        public MIA MIA { get; set; }

        /// <summary>This loop supplies claim payment information to the subscriber’s supplemental plan regarding the outpatient claim.
        /// If the payee is paid information in the 835 has already been computed for the next level of payer, issue a 835 to that specific payee.
        /// </summary>
        public double? OAReimbursementRate { get; set; }
        /// <summary>
        /// MOA element 2.
        /// </summary>
        public decimal? OAHCPCSPayableAmount { get; set; }
        /// <summary>
        /// Holds the non-empty MOA elements 3 to 7, in order; the list is empty, never null, once
        /// parsing has run.
        /// </summary>
        public List<string> OAPaymentRemarkCodes { get; set; }
        /// <summary>
        /// MOA element 8.
        /// </summary>
        public decimal? OAEndStageRenalPayment { get; set; }
        /// <summary>
        /// MOA element 9.
        /// </summary>
        public decimal? OANonPayableProfessionalAmount { get; set; }

        #endregion

        /// <summary>
        /// Runs before any subclass body, so OtherPayer and the providers are still null at this
        /// point.
        /// </summary>
        public OtherSubscriber(clsNodeD ndRoot)
        {
            this.parseSBR(ndRoot);
            List<clsNodeD> nd2320CASs = CUtil.LocateSegments(ndRoot, "CAS");
            this.Adjustments = CAS.ParseAdjustments(nd2320CASs);

            this.PayerPaidAmount = null;
            this.NonCoveredAmount = null;
            this.RemainingPatientLiability = null;
            // Repeated qualifiers overwrite each other, keeping the last. Unknown qualifiers are
            // ignored.
            List<clsNodeD> ndAMTs = CUtil.LocateSegments(ndRoot, "AMT");
            foreach (clsNodeD ndAMT in ndAMTs)
            {
                string qual = CUtil.GetDE(ndAMT, 1);
                decimal? amt = CUtil.GetDeAsDecimal(ndAMT, 2);

                switch (qual)
                {
                    case "D":
                        this.PayerPaidAmount = amt;
                        break;
                    case "A8":
                        this.NonCoveredAmount = amt;
                        break;
                    case "EAF":
                        this.RemainingPatientLiability = amt;
                        break;
                }
            }

            parseOI(ndRoot);
            this.MIA = Segments.ReadOne<MIA>(ndRoot, "MIA", MIA.Create);
            parseMOA(ndRoot);
        }


        private void parseSBR(clsNodeD ndRoot)
        {
            // Only the first SBR segment is read. Elements 6 to 8 are skipped.
            clsNodeD nd2320 = CUtil.LocateSegment(ndRoot, "SBR");
            if (nd2320 != null)
            {
                this.PayerSequenceNo = CUtil.GetDE(nd2320, 1);
                this.RelationshipCode = CUtil.GetDE(nd2320, 2);
                this.GroupPolicyNumber = CUtil.GetDE(nd2320, 3);
                this.InsuredGroupName = CUtil.GetDE(nd2320, 4);
                this.InsuranceType = CUtil.GetDE(nd2320, 5);
                this.ClaimFilingCode = CUtil.GetDE(nd2320, 9);
            }
        }
        private void parseOI(clsNodeD ndRoot)
        {
            // OI elements 1, 2 and 5 are not read.
            clsNodeD ndOI = CUtil.LocateSegment(ndRoot, "OI");
            if (ndOI != null)
            {
                this.BenefitAssignCertificateIndicator = CUtil.GetDE(ndOI, 3);
                this.PatientSignatureSourceCode = CUtil.GetDE(ndOI, 4);
                this.ROICode = CUtil.GetDE(ndOI, 6);
            }
        }

        private void parseMOA(clsNodeD ndRoot)
        {
            this.OAPaymentRemarkCodes = new List<string>();
            clsNodeD nd2320MOA = CUtil.LocateSegment(ndRoot, "MOA");
            if (nd2320MOA != null)
            {
                this.OAReimbursementRate = CUtil.GetDeAsDouble(nd2320MOA, 1);
                this.OAHCPCSPayableAmount = CUtil.GetDeAsDecimal(nd2320MOA, 2);
                //3,4,5,6,7
                for (int i = 3; i < 8; i++)
                {
                    string code = CUtil.GetDE(nd2320MOA, i);
                    if (!String.IsNullOrEmpty(code))
                    {
                        this.OAPaymentRemarkCodes.Add(code);
                    }
                }
                this.OAEndStageRenalPayment = CUtil.GetDeAsDecimal(nd2320MOA, 8);
                this.OANonPayableProfessionalAmount = CUtil.GetDeAsDecimal(nd2320MOA, 9);
            }
        }

        private string getPriorAuthoNo()
        {
            string priorAutho = null;
            if (this.OtherPayer != null)
            {
                priorAutho = OtherPayer.PriorAuthoID;
            }
            return priorAutho;
        }

        private string getPayerControlNo()
        {
            string payerControlNo = null;
            if (this.OtherPayer != null)
            {
                payerControlNo = OtherPayer.ClaimCN;
            }
            return payerControlNo;
        }
    }
}
