using System;
using System.Collections.Generic;
using Calvirix.Edi.Bin;
using Calvirix.Hipaa.Data.Segment;

namespace Calvirix.Hipaa.Data.H837
{
    /// <summary>
    ///NM*82*1*LAST*FIRST*M. 
    /// </summary>
    public class ClaimI : Claim
    {
        /// <summary>
        /// StatementBeginDate and StatementEndDate are limited to 3 months
        /// </summary>
        public DateTime? StatementBeginDate { get; set; }
        /// <summary>
        /// Set from the same DTP as StatementBeginDate; with a single-date format EndDate may stay
        /// unset. If several 434 DTPs occur, the last one wins.
        /// </summary>
        public DateTime? StatementEndDate { get; set; }

        /// <summary> 0=Unknown    2=Urgent         4=Trauma Center        6=Reserved for National Assignment 
        ///           1=Emergency  3=Elective       5=Reserved for National Assignment        7=Reserved for national Assignment </summary>
        public string AdmissionTypeCode { get; set; }
        /// <summary> 0=Non-health care facility 4=From State=Law Enforcement Agency  8=Court/Law Enforcement  B=Transferred from a Hospital-Based DRG Facility 
        ///           1=Clinic                   5=From SNF                             9=Info. Not Available   C=From Another Health Care Facility 
        ///           2=HMO                      6=From another Health=Care Facility    A=Transferred from Ambulator Surgery Center 
        ///           3=SNF                      7=Emergency Room                       D-Information Only                       </summary>
        public string AdmissionSourceCode { get; set; }
        /// <summary> 01=Discharged to home                      43=Discharged/transferred to a Federal Healthcare Facility            83=Discharged/transferred to an Ambulatory Surgery Center        
        ///           02=Discharged to SNF                       50=Hospice - Home                                                     84=Discharged/transferred to a Long Term Care Hospital       
        ///           03=Discharged to ICF                       51=Hospice - Medical Facility                                         85=Discharged/transferred to Nursing Facility Certified under Medicaid but not under Medicare     
        ///           04=Discharged to Another Short-Term General Hospital for Inpatient Care           62=Dischared/transferred to another type of Health Care Institutions not Defined Elsewhere in this code list     
        ///           05=Discharged to an Another Type of Institution (Cancer, Spcl, Children's, etc..) 70=Discharged/Transferred to Another Rehabilitation Facility (incl. rehabilitation distinct part units of a hospital)   
        ///           06=Discharged/transf. to Home with Home Health Care Services 
        ///           07=Left Against Medical Advise (AMA)      
        ///           09=Disch/Trans to Court/Law Enf. (Custody of a Law Enforcement Agency) 
        ///           20=Expired                                
        ///           21=Discharged/transferred to acute care                                                                      30=Still Patient (o.p. MSP) 
        ///           40=ExpiredHome (for Hospice Claims)                                  
        ///           41=ExpiredMedical Facility (for Hospice Claims)        </summary>
        public string PatientStatusCode { get; set; }

        /// <summary>EPSDT= Early and Periodic Screening, Diagnosis, and Treatment 
        /// Values: N or blank = No, this is not a screening service; Y=Yes, this is a screening service</summary>
        public string EPSDTCategory { get; set; }
        /// <summary>EPSDT= Early and Periodic Screening, Diagnosis, and Treatment 
        /// Values: N or blank = No, this is not a screening service; Y=Yes, this is a screening service</summary>
        public string EPSDTCCCodeApplies { get; set; }
        /// <summary>To identify the reason that an EPSDT service is being provided or that an EPSDT initial screening has resulted in the need for diagnostic service or treatment.</summary>
        public List<string> EPSDTCCodes { get; set; }
        /// <summary>
        /// Read with ReadOne, so only one CRC segment is kept even when the claim carries more.
        /// </summary>
        public CRC CRC { get; set; }

        /// <summary>Representing the patient’s condition, diagnosis, or reason for encounter.</summary>
        public string PrincipleDiagCode { get; set; }
        /// <summary>
        /// Space-separated codes in the order the HI composites appear; stays null when no BF or
        /// ABF code is present.
        /// </summary>
        public string OtherDiagCodes { get; set; }
        /// <summary>Used to identify the diagnosis given or reported at the time of admission or referral.</summary>
        public string AdmittingCode { get; set; }
        /// <summary>Representing the patient’s reason for visit or other encounter</summary>
        public string PatientReasonCodes { get; set; }
        /// <summary>Occurrence information for the claim</summary>
        public string OccCodeDate { get; set; }
        /// <summary>Occurrence information for the claim</summary>
        public string OccCodeSpan { get; set; }
        /// <summary>Value code and amounts applicable.</summary>
        public string ValueCodeAmount { get; set; }
        /// <summary>Used to identify the procedure performed as related to the diagnosis</summary>
        public string PrincipleProcCode { get; set; }
        /// <summary>
        /// Taken from the EdiDate of the BR or BBR composite; if several principal procedures
        /// appear, the last one overwrites the earlier ones.
        /// </summary>
        public DateTime? PrincipleProcDate { get; set; }
        /// <summary>
        /// Space-separated "(code date)" or "(code start-end)" entries built by CodeDate2String.
        /// </summary>
        public string OtherProcCodesDates { get; set; }

        public USProvider AttendingProvider { get; set; }
        public USProvider OperatingPhysician { get; set; }
        public USProvider OtherOperatingPhysician { get; set; }
        public USProvider RenderingProvider { get; set; }
        public USProvider ServiceFacility { get; set; }
        /// <summary>In the case of an outpatient encounter with no referral, a referring provider is not appropriate.</summary>
        public USProvider ReferringProvider { get; set; }

        /// <summary>Diagnosis codes for the reason of the patient visit. 
        /// Used when the diagnosis is for the patient's reason for visit. There are two qualifer in X12 for this.
        /// The vendor tell me that both count</summary>
        public List<DiagCode> Reason4VisitCodes
        {
            // Both the A-prefixed and the plain qualifier are matched, so either form of the code
            // is returned. The list is rebuilt from DiagCodes on every read.
            get { return GetDiagCodes("APR", "PR"); }
        }
        public List<DiagCode> ExternalInjuryCodes
        {
            // The A-prefixed and plain qualifiers are both accepted, as with Reason4VisitCodes.
            get { return GetDiagCodes("ABN", "BN"); }
        }
        public List<DiagCode> OtherDiagnosisCodes
        {
            // Holds the same codes that parseOwnHIs joins into OtherDiagCodes, but as a list
            // rather than a string.
            get { return GetDiagCodes("ABF", "BF"); }
        }
        public List<DiagCode> OtherProcedureCodes
        {
            // Holds the same codes as OtherProcCodesDates, but as objects.
            get { return GetDiagCodes("BBQ", "BQ"); }
        }
        public List<DiagCode> OccSpanCodes
        {
            // Only the single qualifier is matched for occurrence spans.
            get { return GetDiagCodes("BI"); }
        }
        public List<DiagCode> OccCodes
        {
            // Only the single qualifier is matched for occurrence codes.
            get { return GetDiagCodes("BH"); }
        }
        public List<DiagCode> ValueCodes
        {
            // Each value code is paired with DiagCode.Amount.
            get { return GetDiagCodes("BE"); }
        }
        public List<DiagCode> ConditionDiagCodes
        {
            // Only the single qualifier is matched for condition codes.
            get { return GetDiagCodes("BG"); }
        }
        /// <summary>
        /// Only the single qualifier is matched for treatment codes.
        /// </summary>
        public List<DiagCode> TreatmentCodes
        {
            get { return GetDiagCodes("TC"); }
        }
        /// <summary>
        /// Set from the DR qualifier in parseOwnHIs; stays null when no DR code is present.
        /// </summary>
        public string DRG { get; set; }

        /// <summary>
        /// The base constructor must run first, because it supplies DTPs and serviceLineNodes.
        /// Several steps here also depend on each other's order, as noted below.
        /// </summary>
        public ClaimI(clsNodeD ndRoot) : base(ndRoot)
        {
            // Only the 434 qualifier is used on institutional claims. Any other DTP qualifier is
            // ignored here.
            foreach (DTP dtp in this.DTPs)
            {
                if (dtp.Qualifier == "434")
                {
                    EdiDate dt = new EdiDate(dtp);
                    this.StatementBeginDate = dt.Date;
                    this.StatementEndDate = dt.EndDate;
                }
            }

            // Runs before the CRC is read, so admission and status codes do not depend on what CRC
            // contains.
            parseCL1(ndRoot);
            // This fills the EPSDT fields, and the next line separately stores the CRC segment
            // object.
            parseCRC(ndRoot);
            CRC = Segments.ReadOne<CRC>(ndRoot, "CRC", CRC.Create);
            // HI segments are searched only under the "Procedure Information" node, not the whole
            // claim root. ClaimP searches from ndRoot instead.
            List<clsNodeD> nd2300HIs = CUtil.LocateSegments(CUtil.LocateESegment(ndRoot, "Procedure Information"), "HI");
            // Composites are split with the file's own component delimiter, so a file that uses
            // another delimiter still parses.
            DiagCodes = this.parseHIs(nd2300HIs, ndRoot.EdiFile.ComponentDeDelimiter);
            // Must run after DiagCodes is assigned, since it reads that list.
            parseOwnHIs();
            // When the provider node is missing, all six provider properties stay null.
            clsNodeD ndProviders = CUtil.FindNode(ndRoot, "E Loops-Provider");
            if (ndProviders != null)
            {
                AttendingProvider = USProvider.Parse(ndProviders, "Loop 2310A");
                OperatingPhysician = USProvider.Parse(ndProviders, "Loop 2310B");
                OtherOperatingPhysician = USProvider.Parse(ndProviders, "Loop 2310C");
                RenderingProvider = USProvider.Parse(ndProviders, "Loop 2310D");
                ServiceFacility = USProvider.Parse(ndProviders, "Loop 2310E");
                ReferringProvider = USProvider.Parse(ndProviders, "Loop 2310F");
            }
            // Replaces any OtherSubscribers list already set, so it holds institutional other
            // subscribers only.
            this.parseOtherSubscriber(ndRoot);

            foreach (clsNodeD nd2400 in serviceLineNodes)
            {
                // Institutional claims build ServiceLineI; ClaimP builds ServiceLineP for the same
                // nodes.
                ServiceLines.Add(new ServiceLineI(nd2400));
            }
        }

        private void parseCL1(clsNodeD ndRoot)
        {
            // Only the first CL1 segment is read; with no CL1 the three codes stay null.
            clsNodeD ndCL1 = CUtil.LocateSegment(ndRoot, "CL1");
            if (ndCL1 != null)
            {
                this.AdmissionTypeCode = CUtil.GetDE(ndCL1, 1);
                this.AdmissionSourceCode = CUtil.GetDE(ndCL1, 2);
                this.PatientStatusCode = CUtil.GetDE(ndCL1, 3);
            }
        }

        private void parseCRC(clsNodeD ndRoot)
        {
            // Created before the null check, so the list is empty rather than null when there is
            // no CRC segment.
            this.EPSDTCCodes = new List<string>();
            clsNodeD ndCL1 = CUtil.LocateSegment(ndRoot, "CRC");
            if (ndCL1 != null)
            {
                this.EPSDTCategory = CUtil.GetDE(ndCL1, 1);
                this.EPSDTCCCodeApplies = CUtil.GetDE(ndCL1, 2);
                //3,4,5
                for (int i = 3; i < 6; i++)
                {
                    // Elements 3 to 5 are read; empty ones are skipped, so the list holds 0 to 3
                    // codes.
                    string code = CUtil.GetDE(ndCL1, i);
                    if (!String.IsNullOrEmpty(code))
                    {
                        this.EPSDTCCodes.Add(code);
                    }
                }
            }
        }

        private void parseOtherSubscriber(clsNodeD ndRoot)
        {
            this.OtherSubscribers = new List<OtherSubscriber>();
            // One OtherSubscriberI is built per Loop 2320 node, in document order.
            List<clsNodeD> ndOtherSubscribers = CUtil.FindNodes(ndRoot, "Loop 2320");
            foreach (clsNodeD nd2320 in ndOtherSubscribers)
            {
                this.OtherSubscribers.Add(new OtherSubscriberI(nd2320));
            }
        }

        /// <summary>
        /// Maps each HI qualifier to a claim field. Single-value fields keep the last match.
        /// List-like fields are joined with spaces, starting from null so the first code gets no
        /// leading space. Unknown qualifiers are ignored.
        /// </summary>
        private void parseOwnHIs()
        {
            foreach (DiagCode diag in this.DiagCodes)
            {
                switch (diag.Qualifier)
                {
                    case "BK": //ABK
                    case "ABK": //Principle diagnosis
                        this.PrincipleDiagCode = diag.Code;
                        break;
                    case "BF":  //ABF : Diagnosis
                    case "ABF":
                        if (this.OtherDiagCodes != null) this.OtherDiagCodes = this.OtherDiagCodes + " ";
                        this.OtherDiagCodes = this.OtherDiagCodes + diag.Code;
                        break;
                    case "BJ": //ABJ: Patient's reason for Admission coding information used if KBJ;
                    case "ABJ":
                        this.AdmittingCode = diag.Code;
                        break;
                    case "PR":
                    case "APR": //Principle Reason for visit
                        if (this.PatientReasonCodes != null) this.PatientReasonCodes = this.PatientReasonCodes + " ";
                        this.PatientReasonCodes = this.PatientReasonCodes + diag.Code;
                        break;
                    case "BR": //Principle Procedure
                    case "BBR":
                        this.PrincipleProcCode = diag.Code;
                        // Assumes every BR/BBR composite carries a date; this reads diag.EdiDate
                        // without a null check.
                        this.PrincipleProcDate = diag.EdiDate.Date;
                        break;
                    case "BQ":  //Other Procedure
                    case "BBQ":
                        if (this.OtherProcCodesDates != null) this.OtherProcCodesDates = this.OtherProcCodesDates + " ";
                        // If CodeDate2String returns null, the concatenation adds nothing, but the
                        // separator space has already been added.
                        this.OtherProcCodesDates = this.OtherProcCodesDates + CodeDate2String(diag);
                        break;
                    case "BH":             //Occurrence information
                        if (this.OccCodeDate != null) this.OccCodeDate = this.OccCodeDate + " ";
                        this.OccCodeDate = this.OccCodeDate + CodeDate2String(diag);
                        break;
                    case "BI":
                        if (this.OccCodeSpan != null) this.OccCodeSpan = this.OccCodeSpan + " ";
                        this.OccCodeSpan = this.OccCodeSpan + CodeDate2String(diag);
                        break;
                    case "BE":             //Value code are paired with amounts
                        if (this.ValueCodeAmount != null) this.ValueCodeAmount = this.ValueCodeAmount + " ";
                        // Formatted with the current culture's currency format. For example, code
                        // 80 with amount 5 gives "(80 $5.00)" under en-US.
                        this.ValueCodeAmount = this.ValueCodeAmount + String.Format("({0} {1:c})", diag.Code, diag.Amount);
                        break;
                    case "DR": //Remittance - DRG code
                        this.DRG = diag.Code;
                        break;
                }
            }
        }

        /// <summary>
        /// D8 gives "(code date)"; RD8 gives "(code start-end)" using the short date format. Any
        /// other qualifier returns null.
        /// </summary>
        private string CodeDate2String(DiagCode c)
        {
            if (c.DateTimeFormatQualifier == "D8")
            {
                return String.Format("({0} {1:d})", c.Code, c.EdiDate.Date);
            }
            else if (c.DateTimeFormatQualifier == "RD8")
            {
                return String.Format("({0} {1:d}-{2:d})", c.Code, c.EdiDate.Date, c.EdiDate.EndDate);
            }
            return null;
        }

    }
}
