using System;
using System.Collections.Generic;
using Calvirix.Edi.Bin;
using Calvirix.Hipaa.Data.Segment;

namespace Calvirix.Hipaa.Data.H837
{

    /// <summary>
    /// Professional claim. Maps DTP qualifiers to named dates, reads CR1, CR2 and CRC segments, and
    /// adds up the purchased-service amounts from the service lines.
    /// </summary>
    public class ClaimP : Claim
    {

        /// <summary>Used to capture/transmit to the receiver the onset dates of a current illness or symptom.</summary>
        public DateTime? SymptomOnsetDate { get; set; }

        /// <summary> Used to identify the beginning or both the beginning and ending dates of unresolved incapacitation and patient disability. 
        /// This includes but is not limited to temporary or partial disability, which results from occupational or nonoccupational illnesses or injuries</summary>
        public DateTime? DisabledFromDate { get; set; }
        /// <summary>
        /// Set either by qualifier 314 as the end of a range, or by qualifier 361 alone. Whichever
        /// DTP comes later wins.
        /// </summary>
        public DateTime? DisabledToDate { get; set; }
        /// <summary> Used to capture the admission dates when a patient is transferred between non-acute care locations or levels of care.
        /// Also used to report the admission dates for confinement in an acute care facility.</summary>
        public DateTime? HospitalAdmissionDate { get; set; }
        /// <summary>
        /// Set from DTP qualifier 096.
        /// </summary>
        public DateTime? HospitalDischargeDate { get; set; }

        /// <summary>Used to transmit the date that the initial treatment was provided because of the illness or symptom that the patient most recently incurred.</summary>
        public DateTime? InitialTreatmentDate { get; set; }
        /// <summary>This field is used to transmit the most recent date after which a patient was undergoing specific examinations or tests.</summary>
        public DateTime? LastSeenDate { get; set; }

        /// <summary>Used to capture the date of the most recent acute exacerbation of a chronic illness or the recurrence of episodic symptoms. 
        /// Has a special meaning when reported as part of a military or workers compensation claim.</summary>
        public DateTime? AcuteManifestDate { get; set; }

        /// <summary> Used to report acute trauma accident dates for plans which don’t credit deductibles, coinsurance or copayments for services resulting from a major accident as defined. 
        /// Also used to identify the date of a motor vehicle accident, date acute trauma, date burn care case code applied.      
        /// Used to report the date that an accident occurred related to the condition which necessitates the present claim.</summary>
        public DateTime? AccidentDate { get; set; }
        /// <summary>Used to identify the date of a patient’s last menstrual period</summary>
        public DateTime? LastMenstrualDate { get; set; }
        /// <summary> Used to identify the date of a patient’s last x-ray</summary>
        public DateTime? LastXrayDate { get; set; }
        /// <summary>Used to identify the date a hearing or vision prescription was last provided to a patient.</summary>
        public DateTime? HearingVisionPrescriptionDate { get; set; }
        /// <summary>Used to transmit the date that the patient was last employed, when claim is submitted for related treatment of an occupational illness or injury.</summary> 
        /// <remarks>This is special meaning is for Work Comp</remarks> 
        public DateTime? LastWorkedDate { get; set; }
        /// <summary>The date on which the patient is authorized to return to work, in the case of a work related illness or injury</summary>
        public DateTime? AuthorizedReturnWorkDate { get; set; }

        /// <summary>Used to transmit the date a physician or other qualified health care provider assumed the care of a patient resulting from a prior written arrangement between the provider and the Payer.</summary>
        public DateTime? AssumedCareStartDate { get; set; }
        /// <summary>Used to transmit the ending date the patient was assumed to be in the care of the provider.</summary>
        public DateTime? AssumedCareEndDate { get; set; }

        /// <summary>Used to capture the date of the first contact with the patient by the Property Casualty Claimant's representative. 
        /// Counseling, investigations, negotiation and other paralegal expenditures must occur here on or after this date</summary>
        public DateTime? CasualtyFirstContactDate { get; set; }

        /// <summary>An example of use: The loop is required when entering claims for services that were purchased. 
        /// Used to post a charge and identifies the specific service purchased from an outside supplier. 
        /// The cost for these services is in SV1-04, however if SV1-06 is not populated, the transaction will not be accepted.</summary>          
        public decimal? PurchasedServiceAmt { get; set; }
        /// <summary>
        /// True when any professional service line has a PS1 segment, even if that line's amount is
        /// null.
        /// </summary>
        public bool HasOutsideCharge { get; private set; }


        //since it only one amount. So this applied to all service lines!
        public AmbulanceCR1 Ambulance { get; set; }

        //same as service line
        public ChiroPraticeCR2 ChiroPratice { get; set; }

        /// <summary>This has the contact person info</summary>
        public CR1 CR1 { get; private set; }
        /// <summary>
        /// Read with ReadOne, so at most one CR2 segment is kept.
        /// </summary>
        public CR2 CR2 { get; private set; }
        /// <summary>
        /// Unlike ClaimI, every CRC segment is kept here.
        /// </summary>
        public List<CRC> CRCs { get; set; }

        /// <summary>
        /// Set only from Loop 2310A when the entity ID is DN.
        /// </summary>
        public USProvider ReferringProvider { get; set; }
        /// <summary>Provider, who is the primary contact between the patient and a group of providers, and who is normally responsible for initiating referral for the health care services rendered to a patient.</summary>
        public USProvider ReferringPrimaryCare { get; set; }
        /// <summary>
        /// Parsed from Loop 2310B, because 2310A holds referring providers in professional claims.
        /// </summary>
        public USProvider RenderingProvider { get; set; }
        /// <summary>Used to identify the location at which the patient was seen.</summary>
        public USProvider ServiceFacility { get; set; }
        /// <summary>Used to identify the person or organization directing the service.</summary>
        public USProvider SupervisingProvider { get; set; }
        /// <summary>The pickup location from which the patient was transported</summary>
        public USProvider AmbulancePickUpLocation { get; set; }
        /// <summary>The drop off locationto which the patient was transported.</summary>
        public USProvider AmbulanceDropOffLocation { get; set; }

        /// <summary>
        /// The base constructor supplies DTPs and serviceLineNodes. getPurchasedServiceAmt must run
        /// after the service lines are built.
        /// </summary>
        public ClaimP(clsNodeD ndRoot) : base(ndRoot)
        {
            foreach (DTP dtp in this.DTPs)
            {
                // Built for every DTP before the qualifier is checked, even for qualifiers that
                // are ignored.
                EdiDate ed = new EdiDate(dtp);
                switch (dtp.Qualifier)
                {
                    case "431":
                        this.SymptomOnsetDate = ed.Date;
                        break;
                    case "435":
                        this.HospitalAdmissionDate = ed.Date;
                        break;
                    case "096":
                        this.HospitalDischargeDate = ed.Date;
                        break;
                    case "314":  //D8 or RD8
                        this.DisabledFromDate = ed.Date;
                        // With a single-date D8 format, EndDate may leave DisabledToDate unset.
                        this.DisabledToDate = ed.EndDate;
                        break;
                    case "360":  //D8
                        this.DisabledFromDate = ed.Date;
                        break;
                    case "361": //D8
                        this.DisabledToDate = ed.Date;
                        break;
                    case "454":  //D8
                        this.InitialTreatmentDate = ed.Date;
                        break;
                    case "304":  //D8
                        this.LastSeenDate = ed.Date;
                        break;
                    case "453":  //D8
                        this.AcuteManifestDate = ed.Date;
                        break;
                    case "439":   //D8
                        this.AccidentDate = ed.Date;
                        break;
                    case "484":  //D8
                        this.LastMenstrualDate = ed.Date;
                        break;
                    case "455":  //D8
                        this.LastXrayDate = ed.Date;
                        break;
                    case "471":  //D8
                        this.HearingVisionPrescriptionDate = ed.Date;
                        break;
                    case "297":  //D8
                        this.LastWorkedDate = ed.Date;
                        break;
                    case "296":  //D8
                        this.AuthorizedReturnWorkDate = ed.Date;
                        break;
                    case "090":   //RD8
                        // Only the start date is kept here. The end date comes from the separate
                        // 091 qualifier.
                        this.AssumedCareStartDate = ed.Date;
                        break;
                    case "091":
                        this.AssumedCareEndDate = ed.Date;
                        break;
                    case "444":
                        this.CasualtyFirstContactDate = ed.Date;
                        break;
                    case "050":  //D8
                        this.RepricerDate = ed.Date;
                        break;
                    case "":
                        break;
                }
            }

            Ambulance = AmbulanceCR1.Parse(ndRoot);
            ChiroPratice = ChiroPraticeCR2.Parse(ndRoot);

            CR1 = Segments.ReadOne<CR1>(ndRoot, "CR1", CR1.Create);
            CR2 = Segments.ReadOne<CR2>(ndRoot, "CR2", CR2.Create);
            CRCs = Segments.Read<CRC>(ndRoot, "CRC", "CRC", CRC.Create);

            // Unlike ClaimI, HI segments are searched from the claim root.
            List<clsNodeD> nd2300HIs = CUtil.LocateSegments(ndRoot, "HI");
            DiagCodes = this.parseHIs(nd2300HIs, ndRoot.EdiFile.ComponentDeDelimiter);

            clsNodeD ndProviders = CUtil.FindNode(ndRoot, "E Loops-Provider");
            if (ndProviders != null)
            {
                // Loop 2310A can repeat. P3 fills ReferringPrimaryCare and DN fills
                // ReferringProvider; other entity IDs are dropped, and a repeated ID keeps the
                // last one.
                List<clsNodeD> ndPCSs = CUtil.FindNodes(ndProviders, "Loop 2310A");
                foreach (clsNodeD ndPCS in ndPCSs)
                {
                    USProvider prov = USProvider.Create(ndPCS);
                    // Assumes USProvider.Create always returns an object with Name set.
                    if (prov.Name.EntityID == "P3")
                    {
                        this.ReferringPrimaryCare = prov;
                    }
                    else if (prov.Name.EntityID == "DN")
                    {
                        this.ReferringProvider = prov;
                    }
                }
                RenderingProvider = USProvider.Parse(ndProviders, "Loop 2310B");
                ServiceFacility = USProvider.Parse(ndProviders, "Loop 2310C");
                SupervisingProvider = USProvider.Parse(ndProviders, "Loop 2310D");
                AmbulancePickUpLocation = USProvider.Parse(ndProviders, "Loop 2310E");
                AmbulanceDropOffLocation = USProvider.Parse(ndProviders, "Loop 2310F");
            }
            this.parseOtherSubscriber(ndRoot);

            foreach (clsNodeD nd2400 in serviceLineNodes)
            {
                ServiceLines.Add(new ServiceLineP(nd2400));
            }

            getPurchasedServiceAmt();
        }

        private void parseOtherSubscriber(clsNodeD ndRoot)
        {
            this.OtherSubscribers = new List<OtherSubscriber>();
            List<clsNodeD> ndOtherSubscribers = CUtil.FindNodes(ndRoot, "Loop 2320");
            foreach (clsNodeD nd2320 in ndOtherSubscribers)
            {
                this.OtherSubscribers.Add(new OtherSubscriberP(nd2320));
            }
        }

        /// <summary>
        /// Returns the BF and ABF codes in HI order, as a new list on each call.
        /// </summary>
        public List<DiagCode> AdditionalDiagCodes()
        {
            List<DiagCode> ls = new List<DiagCode>();
            foreach (DiagCode d in this.DiagCodes)
            {
                switch (d.Qualifier)
                {
                    case "BF":   //Diagnosis code
                    case "ABF":
                        ls.Add(d);
                        break;
                }
            }
            return ls;
        }

        /// <summary>
        /// Returns the BP and BO codes in HI order.
        /// </summary>
        public List<DiagCode> AnesthesiaCodes()
        {
            List<DiagCode> ls = new List<DiagCode>();
            foreach (DiagCode d in this.DiagCodes)
            {
                switch (d.Qualifier)
                {
                    case "BP":   //Anesthesioa related procedure
                    case "BO":  //Product/Service (Anesthesia Code/Unit)
                        ls.Add(d);
                        break;
                }
            }
            return ls;
        }

        /// <summary>
        /// Adds up PS1 amounts across the lines. The total stays null unless at least one line has
        /// an amount. For example, 10.00 and 15.50 give 25.50, and a null line is skipped.
        /// </summary>
        private void getPurchasedServiceAmt()
        {
            foreach (ServiceLine sv1 in this.ServiceLines)
            {
                ServiceLineP s = sv1 as ServiceLineP;
                if (s != null && s.PS1 != null)
                {
                    this.HasOutsideCharge = true;
                    if (s.PS1.PurchasedServiceAmount != null)
                    {
                        if (this.PurchasedServiceAmt != null)
                        {
                            this.PurchasedServiceAmt = this.PurchasedServiceAmt + s.PS1.PurchasedServiceAmount;
                        }
                        else
                        {
                            this.PurchasedServiceAmt = s.PS1.PurchasedServiceAmount;
                        }
                    }
                }
            }
        }

    }
}
