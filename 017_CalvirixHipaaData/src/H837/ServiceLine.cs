/*
 * Models one 837 service line for the dental, institutional and professional claim kinds. The
 * abstract base constructor runs first and reads what all kinds share: the LX line number, the
 * DTP, REF, AMT and PWK lists, REF-derived reference numbers, notes, HCP pricing, drug data and
 * Loop 2430 adjudications. Each subclass constructor then reads its own service segment (SV3, SV2
 * or SV1) into the shared procedure, charge and pointer fields. It also interprets the
 * already-read DTP and AMT lists with its own qualifier codes. The institutional and professional
 * lines additionally parse their Loop 2420 provider loops.
 */
using System;
using System.Collections.Generic;
using Calvirix.Edi.Bin;
using Calvirix.Hipaa.Data.Segment;

namespace Calvirix.Hipaa.Data.H837
{ 
    public abstract class ServiceLine
    {
        // 837P, 837I, 837D
        public int LineNumber { get; set; }
        public ProcedureCode ProcedureCode { get; set; }
        public string NUBC { get; set; }
        public string PlaceOfService { get; set; }
        public string EMG { get; set; }
        public decimal? Charged { get; set; }
        public string UnitCode { get; set; }
        public double? Quantity { get; set; }
        public decimal? ChargedNotCovered { get; set; }
        public int? DiagCodePointer1 { get; set; }
        public int? DiagCodePointer2 { get; set; }
        public int? DiagCodePointer3 { get; set; }
        public int? DiagCodePointer4 { get; set; }
        public string ServiceDateFormat { get; set; }
        public DateTime? ServiceDate { get; set; }
        public DateTime? ServiceEndDate { get; set; }
        public string LineItemControlNo { get; set; }
        public string RepricedLineItemRefNo { get; set; }
        public string AdjustedRepricedLineItemRefNo { get; set; }
        public List<string> PriorAuthoNo { get; set; }
        public string MammographyCertNo { get; set; }
        public string CLIANo { get; set; }
        public string ReferringCLIAFacilityID { get; set; }
        public string ImmunizationBatchNo { get; set; }
        public List<string> ReferralNo { get; set; }
        public QuoteCodes Notes { get; set; }
        public HCP HCP { get; set; }
        public List<DTP> DTPs { get; set; }
        public List<REF> REFs { get; set; }
        public List<AMT> AMTs { get; set; }
        public List<PWK> PWKs { get; set; }
        public DrugID Drug { get; set; }
        public List<LineAdjudication> LineAdjudications { get; set; }

        /// <summary>
        /// The base constructor runs before each subclass body, so DTPs, REFs and AMTs are already
        /// filled when a subclass constructor reads them.
        /// </summary>
        public ServiceLine(clsNodeD ndRoot)
        {
            // A missing LX segment or a null result for its first element leaves the line number
            // at 0.
            LineNumber = 0;
            clsNodeD nd = CUtil.FindNode(ndRoot, "LX");
            if (nd != null)
            {
                LineNumber = CUtil.GetDeAsInt(nd, 1) ?? 0;
            }

            // Dates start null here; only the subclass constructors fill them from DTPs.
            ServiceDateFormat = null;
            ServiceDate = null;
            ServiceEndDate = null;

            DTPs = Segments.Read(ndRoot, "Date", "DTP", DTP.Create);
            REFs = Segments.Read(ndRoot, "Reference", "REF", REF.Create);
            AMTs = Segments.Read(ndRoot, "Charge", "AMT", AMT.Create);
            PWKs = Segments.Read(ndRoot, "PWK", PWK.Create);

            PriorAuthoNo = new List<string>();
            ReferralNo = new List<string>();
            // Single-valued qualifiers keep the last matching REF when several occur, while G1 and
            // 9F entries accumulate in document order. Unlisted qualifiers are ignored.
            foreach (REF r in REFs)
            {
                switch (r.IDQualifier)
                {
                    case "6R": LineItemControlNo = r.ID; break;
                    case "9B": RepricedLineItemRefNo = r.ID; break;
                    case "9D": AdjustedRepricedLineItemRefNo = r.ID; break;
                    case "G1": PriorAuthoNo.Add(referralAndPayer(r)); break;
                    case "EW": MammographyCertNo = r.ID; break;
                    case "X4": CLIANo = r.ID; break;
                    case "F4": ReferringCLIAFacilityID = r.ID; break;
                    case "BT": ImmunizationBatchNo = r.ID; break;
                    case "9F": ReferralNo.Add(referralAndPayer(r)); break;
                }
            }
            Notes = NotesNTE.Parse(ndRoot);
            HCP = Segments.ReadOne(ndRoot, "HCP", HCP.Create);
            // When no HCP segment was read, HCP.Create is called with null, so the property holds
            // whatever that builds from no node instead of ReadOne's null.
            if (HCP == null)
            {
                HCP = HCP.Create(null);
            }
            Drug = new DrugID(ndRoot);

            parseAdjudications(ndRoot);
        }
        /// <summary>
        /// Joins the set pointers with commas in order 1 to 4. For example, pointer 1 = 2 and
        /// pointer 2 = 4 give "2,4". With none set the result is null, because x starts null and is
        /// never assigned.
        /// </summary>
        public string DiagCodePointers()
        {
            string x = null;
            if (DiagCodePointer1 != null)
            {
                x += DiagCodePointer1.Value.ToString();
            }
            if (DiagCodePointer2 != null)
            {
                x += ("," + DiagCodePointer2.Value);
            }
            if (DiagCodePointer3 != null)
            {
                x += ("," + DiagCodePointer3.Value);
            }
            if (DiagCodePointer4 != null)
            {
                x += ("," + DiagCodePointer4.Value);
            }
            return x;
        }
        private void parseAdjudications(clsNodeD nd2400)
        {
            // Each Loop 2430 under the line becomes one LineAdjudication in document order; none
            // found gives an empty list.
            LineAdjudications = new List<LineAdjudication>();
            List<clsNodeD> loop2430s = CUtil.FindNodes(nd2400, "Loop 2430");
            if (loop2430s.Count > 0)
            {
                foreach (clsNodeD nd2430 in loop2430s)
                {
                    LineAdjudication la = new LineAdjudication(nd2430);
                    LineAdjudications.Add(la);
                }
            }
        }
        /// <summary>
        /// Appends the code of the first 2U entry among the REF's other IDs after a colon. For
        /// example, ID "A1" with a 2U code "P9" gives "A1:P9". Without a 2U entry the bare ID is
        /// returned.
        /// </summary>
        private string referralAndPayer(REF r)
        {
            string x = r.ID;
            foreach (QuoteCode qc in r.OtherIDs.Codes)
            {
                if (qc.Qualifier == "2U")
                {
                    x += ":" + qc.Code;
                    break;
                }
            }
            return x;
        }
    }
    /// <summary>
    /// Dental line: SV3 gives the procedure, charge, cavity codes, crown/inlay, procedure count and
    /// diagnosis pointers, followed by the service dates and every TOO tooth segment.
    /// </summary>
    public class ServiceLineD : ServiceLine
    {
        public List<string> CavityCodes { get; private set; }
        public List<Tooth> Teeth { get; private set; }
        public string CrownOrInlay { get; private set; }
        public int? ProcedureCount { get; private set; }
        public ServiceLineD(clsNodeD nd2400) : base(nd2400)
        {
            CavityCodes = new List<string>();
            clsNodeD ndResult = CUtil.LocateSegment(nd2400, "SV3");
            if (ndResult != null)
            {
                ProcedureCode = new ProcedureCode(ndResult, 1);
                Charged = CUtil.GetDeAsDecimal(ndResult, 2);
                // Reads components 1 to 5 of SV3 element 4 and skips empty ones. A value with only
                // components 1 and 3 set therefore yields a two-item list.
                for (int i = 0; i < 5; i++)
                {
                    string cavityCode = CUtil.GetComponentDE(ndResult, 4, i + 1);
                    if (!string.IsNullOrEmpty(cavityCode))
                    {
                        CavityCodes.Add(cavityCode);
                    }
                }
                CrownOrInlay = CUtil.GetDE(ndResult, 5);
                ProcedureCount = CUtil.GetDeAsInt(ndResult, 6);
                DiagCodePointer1 = CUtil.GetCompDeAsInt(ndResult, 11, 1);
                DiagCodePointer2 = CUtil.GetCompDeAsInt(ndResult, 11, 2);
                DiagCodePointer3 = CUtil.GetCompDeAsInt(ndResult, 11, 3);
                DiagCodePointer4 = CUtil.GetCompDeAsInt(ndResult, 11, 4);
            }

            // No ServiceDateFormat is recorded for this kind. Every DTP with qualifier 472
            // overwrites the dates, so the last one wins, and the end date is taken only for the
            // RD8 range format.
            ServiceDate = null;
            ServiceEndDate = null;
            foreach (DTP dtp in DTPs)
            {
                EdiDate date = new EdiDate(dtp);
                if (dtp.Qualifier == "472")
                {
                    ServiceDate = date.Date;
                    if (date.Format == "RD8")
                    {
                        ServiceEndDate = date.EndDate;
                    }
                }
            }
            // Every TOO segment under the line becomes a Tooth in document order; none found gives
            // an empty list.
            Teeth = new List<Tooth>();
            var ndTOO = CUtil.LocateSegments(nd2400, "TOO");
            foreach (var n in ndTOO)
            {
                Teeth.Add(new Tooth(n));
            }
        }
    }

    public class ServiceLineI : ServiceLine
    {
        public decimal? ServiceTax { get; set; }
        public decimal? FacilityTax { get; set; }
        public USProvider OperatingPhysician { get; set; }
        public USProvider OtherOperatingPhysician { get; set; }
        public USProvider RenderingProvider { get; set; }
        public USProvider ReferringProvider { get; set; }

        public ServiceLineI(clsNodeD nd2400) : base(nd2400)
        {
            // SV2 elements map as 1 to NUBC, 2 to the procedure, 3 to charge, 4 and 5 to unit and
            // quantity, and 7 to the non-covered charge; element 6 is not read.
            clsNodeD ndResult = CUtil.LocateSegment(nd2400, "SV2");
            if (ndResult != null)
            {
                NUBC = CUtil.GetDE(ndResult, 1);
                ProcedureCode = new ProcedureCode(ndResult, 2);
                Charged = CUtil.GetDeAsDecimal(ndResult, 3);
                UnitCode = CUtil.GetDE(ndResult, 4);
                Quantity = CUtil.GetDeAsDouble(ndResult, 5);
                ChargedNotCovered = CUtil.GetDeAsDecimal(ndResult, 7);
            }
            // Only the first DTP node under the line is examined, and dates are set only when its
            // qualifier is 472; an RD8 range also fills the end date.
            clsNodeD ndDateResult = CUtil.FindNode(nd2400, "DTP");
            if (CUtil.GetDE(ndDateResult, 1) == "472")
            {
                EdiDate date = new EdiDate(DTP.Create(ndDateResult));
                ServiceDateFormat = date.Format;
                ServiceDate = date.Date;
                if (date.Format == "RD8")
                {
                    ServiceEndDate = date.EndDate;
                }
            }
            // Replaces the AMT list read by the base constructor with the AMTs under the Tax
            // group, so afterwards AMTs holds only these. GT and N8 map to the two tax fields, and
            // a repeated qualifier keeps its last amount.
            AMTs = Segments.Read(nd2400, "Tax", "AMT", AMT.Create);
            foreach (AMT amt in AMTs)
            {
                switch (amt.Qualifier)
                {
                    case "GT": ServiceTax = amt.Amount; break;
                    case "N8": FacilityTax = amt.Amount; break;
                }
            }

            parseInstitutionalProviders(nd2400);
        }

        /// <summary>
        /// Without an E Loops-Provider node all four providers stay null; otherwise each is looked
        /// up by its loop name under that node.
        /// </summary>
        private void parseInstitutionalProviders(clsNodeD nd2400)
        {
            clsNodeD ndLoopProviders;
            if ((ndLoopProviders = CUtil.FindNode(nd2400, "E Loops-Provider")) != null)
            {
                // Operating Physician - Name Loop 2420A - 837I
                OperatingPhysician = USProvider.Parse(ndLoopProviders, "Loop 2420A");
                // Other Operating Physician - Name Loop 2420B - 837I
                OtherOperatingPhysician = USProvider.Parse(ndLoopProviders, "Loop 2420B");
                // Rendering Provider - Name Loop 2420C - 837I
                RenderingProvider = USProvider.Parse(ndLoopProviders, "Loop 2420C");
                // Referring Provider - Name Loop 2420D - 837I
                ReferringProvider = USProvider.Parse(ndLoopProviders, "Loop 2420D");
            }
        }
    }

    /// <summary>
    /// Professional line: SV1 and SV5 fill the service and DME fields, and ambulance, CR1, CR3,
    /// CRC, QTY, MEA, CN1, K3 and PS1 segments are read. The base DTP and AMT lists are then mapped
    /// to dates and tax fields, and the Loop 2420 providers are parsed.
    /// </summary>
    public class ServiceLineP : ServiceLine
    {
        // 837P
        public string EPSDT { get; set; }
        public string FamilyPlan { get; set; }
        public string CoPayStatus { get; set; }
        public string DmeHCPCS { get; set; }
        public decimal? DmeRentalPrice { get; set; }
        public decimal? DmePurchasePrice { get; set; }
        public double? DmeDaysRequired { get; set; }
        public string DmeFrequencyCode { get; set; }
        public decimal? SalesTax { get; set; }
        public decimal? PostageAmount { get; set; }
        public AmbulanceCR1 Ambulance { get; set; }
        public CR1 CR1 { get; private set; }
        public CR3 CR3 { get; private set; }
        public List<CRC> CRCs { get; set; }
        public List<QTY> QTYs { get; set; }
        public List<MEA> MEAs { get; set; }
        public List<K3> K3s { get; set; }
        public string K3FileInfo { get; set; }
        public List<TestResultMEA> TestResults { get; set; }
        public DateTime? PrescriptionDate { get; set; }
        public DateTime? ReCertificationDate { get; set; }
        public DateTime? TherapyBeginDate { get; set; }
        public DateTime? LastCertificationDate { get; set; }
        public DateTime? LastSeenDate { get; set; }
        public DateTime? MostRecentHemoDate { get; set; }
        public DateTime? MostRecentSerumDate { get; set; }
        public DateTime? ShipDate { get; set; }
        public DateTime? LastXrayDate { get; set; }
        public PS1 PS1 { get; private set; }
        public CN1 CN1 { get; set; }
        public USProvider RenderingProvider { get; set; }
        public USProvider PurchasedServiceProvider { get; set; }
        public USProvider ServiceFacility { get; set; }
        public USProvider SupervisingProvider { get; set; }
        public USProvider OrderingProvider { get; set; }
        public USProvider ReferringProvider { get; set; }
        public USProvider ReferringPrimaryCare { get; set; }
        public USProvider AmbulancePickUpLocation { get; set; }
        public USProvider AmbulanceDropOffLocation { get; set; }

        public ServiceLineP(clsNodeD nd2400) : base(nd2400)
        {
            // SV1 elements map as 1 to procedure, 2 to charge, 3 to unit, 4 to quantity, 5 to
            // place of service, components 1 to 4 of 7 to the diagnosis pointers, and 9, 11, 12
            // and 15 to the flag fields.
            clsNodeD ndResult = CUtil.LocateSegment(nd2400, "SV1");
            if (ndResult != null)
            {
                ProcedureCode = new ProcedureCode(ndResult, 1);
                Charged = CUtil.GetDeAsDecimal(ndResult, 2);
                UnitCode = CUtil.GetDE(ndResult, 3);
                Quantity = CUtil.GetDeAsDouble(ndResult, 4);
                PlaceOfService = CUtil.GetDE(ndResult, 5);
                DiagCodePointer1 = CUtil.GetCompDeAsInt(ndResult, 7, 1);
                DiagCodePointer2 = CUtil.GetCompDeAsInt(ndResult, 7, 2);
                DiagCodePointer3 = CUtil.GetCompDeAsInt(ndResult, 7, 3);
                DiagCodePointer4 = CUtil.GetCompDeAsInt(ndResult, 7, 4);
                EMG = CUtil.GetDE(ndResult, 9);
                EPSDT = CUtil.GetDE(ndResult, 11);
                FamilyPlan = CUtil.GetDE(ndResult, 12);
                CoPayStatus = CUtil.GetDE(ndResult, 15);
            }

            // DME

            clsNodeD ndDME = CUtil.LocateSegment(nd2400, "SV5");
            if (ndDME != null)
            {
                // Only component 2 of SV5 element 1 is kept as the HCPCS code.
                DmeHCPCS = CUtil.GetComponentDE(ndDME, 1, 2);
                DmeDaysRequired = CUtil.GetDeAsDouble(ndDME, 3);
                DmeRentalPrice = CUtil.GetDeAsDecimal(ndDME, 4);
                DmePurchasePrice = CUtil.GetDeAsDecimal(ndDME, 5);
                DmeFrequencyCode = CUtil.GetDE(ndDME, 6);
            }

            // Ambulance

            Ambulance = AmbulanceCR1.Parse(nd2400);
            CR1 = Segments.ReadOne(nd2400, "CR1", CR1.Create);
            CR3 = Segments.ReadOne(nd2400, "CR3", CR3.Create);
            CRCs = Segments.Read(nd2400, "CRC", "CRC", CRC.Create);
            QTYs = Segments.Read(nd2400, "Quantity", "QTY", QTY.Create);


            MEAs = Segments.Read(nd2400, "MEA", MEA.Create);
            CN1 = Segments.ReadOne(nd2400, "CN1", CN1.Create);
            K3s = Segments.Read(nd2400, "K3", K3.Create);
            // K3FileInfo is computed once from the list here, so replacing K3s afterwards does not
            // change it.
            K3FileInfo = K3.K3sToString(K3s);

            PS1 = Segments.ReadOne(nd2400, "PS1", PS1.Create);
            // Walks the DTPs read by the base constructor. Each qualifier maps to one date field,
            // and a repeated qualifier overwrites the earlier value. Only 472 records a format
            // and, for RD8, an end date; unlisted qualifiers are ignored.
            foreach (DTP d in DTPs)
            {
                EdiDate ed = new EdiDate(d);
                switch (d.Qualifier)
                {
                    case "472":
                        ServiceDateFormat = ed.Format;
                        ServiceDate = ed.Date;
                        if (ed.Format == "RD8")
                        {
                            ServiceEndDate = ed.EndDate;
                        }
                        break;
                    case "471": PrescriptionDate = ed.Date; break;
                    case "607": ReCertificationDate = ed.Date; break;
                    case "463": TherapyBeginDate = ed.Date; break;
                    case "461": LastCertificationDate = ed.Date; break;
                    case "304": LastSeenDate = ed.Date; break;
                    case "738": MostRecentHemoDate = ed.Date; break;
                    case "739": MostRecentSerumDate = ed.Date; break;
                    case "011": ShipDate = ed.Date; break;
                    case "455": LastXrayDate = ed.Date; break;
                }
            }

            TestResults = TestResultMEA.Parse(nd2400);

            // Uses the AMT list the base constructor read from the Charge group, which this class
            // keeps unlike ServiceLineI. T maps to sales tax and F4 to postage, with the last
            // match winning.
            foreach (AMT amt in AMTs)
            {
                switch (amt.Qualifier)
                {
                    case "T": SalesTax = amt.Amount; break;
                    case "F4": PostageAmount = amt.Amount; break;
                }
            }

            parseProfProviders(nd2400);
        }

        private void parseProfProviders(clsNodeD nd2400)
        {
            clsNodeD ndLoopProviders;
            // Without an E Loops-Provider node every provider property of this class stays null.
            if ((ndLoopProviders = CUtil.FindNode(nd2400, "E Loops-Provider")) != null)
            {
                // Rendering Provider - Name Loop 2420A - 837P
                RenderingProvider = USProvider.Parse(ndLoopProviders, "Loop 2420A");
                // Purchased Service Provider - Name Loop 2420B - 837P
                PurchasedServiceProvider = USProvider.Parse(ndLoopProviders, "Loop 2420B");
                // Service Facility Provider - Name Loop 2420C - 837P
                ServiceFacility = USProvider.Parse(ndLoopProviders, "Loop 2420C");
                // Supervising Provider - Name Loop 2420D - 837P
                SupervisingProvider = USProvider.Parse(ndLoopProviders, "Loop 2420D");
                // Ordering Provider - Name Loop 2420E - 837P
                OrderingProvider = USProvider.Parse(ndLoopProviders, "Loop 2420E");
                // Referring Provider - Name Loop 2420F - 837P

                List<clsNodeD> ndLoop2420Fs = CUtil.FindNodes(ndLoopProviders, "Loop 2420F");
                // Loop 2420F can repeat, and each loop is routed by its entity ID: P3 goes to
                // ReferringPrimaryCare and DN to ReferringProvider. Any other ID is ignored, and a
                // later loop with the same ID overwrites an earlier one.
                foreach (clsNodeD nd in ndLoop2420Fs)
                {
                    USProvider provider = USProvider.Create(nd);
                    if (provider.Name.EntityID == "P3")
                    {
                        ReferringPrimaryCare = provider;
                    }
                    else if (provider.Name.EntityID == "DN")
                    {
                        ReferringProvider = provider;
                    }
                }
                // Ambulance Pick-up Location - Name Loop 2420G - 837P
                AmbulancePickUpLocation = USProvider.Parse(ndLoopProviders, "Loop 2420G");
                // Ambulance Drop-off Location - Name Loop 2420H - 837P
                AmbulanceDropOffLocation = USProvider.Parse(ndLoopProviders, "Loop 2420H");
            }
        }
    }
}
