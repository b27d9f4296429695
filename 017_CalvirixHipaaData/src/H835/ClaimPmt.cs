/*
 * Builds one claim-payment record from a claim loop node of an 835 file. The constructor reads CLP
 * first, then the NM1 names, CAS adjustments, MOA and MIA adjudication data, REF and DTM lists,
 * contacts, AMT and QTY segments, and finally one ServiceLinePmt per "Loop 2110" child. The HIPAA
 * standard on the node's EdiFile decides where NM1, REF and DTM segments are looked up: directly
 * under the root for 4010, or inside named sub-elements otherwise. MOA and MIA both append to the
 * shared RemarkCodes list. The remaining methods format the bill type, remark codes and other
 * claim IDs, and look up adjustments by group and reason code.
 */
using System;
using System.Collections.Generic;
using Calvirix.Edi.Bin;
using Calvirix.Hipaa.Data.Segment;

namespace Calvirix.Hipaa.Data.H835
{
    public class ClaimPmt
    {
        public string PatientControlNo { get; set; }
        public string ClaimStatusCode { get; set; }
        public Decimal? ChargeAmount { get; set; }
        public Decimal? PaymentAmount { get; set; }
        public Decimal? PatientResponsibleAmount { get; set; }
        public string FilingCode { get; set; }
        public string PayerClaimControlNumber { get; set; }
        public string FacilityTypeCode { get; set; }
        public string FrequencyCode { get; set; }
        public string DRGCode { get; set; }
        public double? DRGWeight { get; set; }
        public double? DischargeFraction { get; set; }

        /// <summary>
        /// Throws when no CLP segment is found, so a claim loop without one aborts the constructor
        /// and, with it, any caller building a list of claims. Otherwise the CLP elements are
        /// copied by position onto the header properties.
        /// </summary>
        void ParseCLP(clsNodeD ndRoot)
        {
            clsNodeD node = CUtil.LocateSegment(ndRoot, "CLP");
            if (node == null)
                throw new Exception("CLP segment not found in 835 ERA file.");
            this.PatientControlNo = CUtil.GetDE(node, 1);
            this.ClaimStatusCode = CUtil.GetDE(node, 2);
            this.ChargeAmount = CUtil.GetDeAsDecimal(node, 3);
            this.PaymentAmount = CUtil.GetDeAsDecimal(node, 4);
            this.PatientResponsibleAmount = CUtil.GetDeAsDecimal(node, 5);
            this.FilingCode = CUtil.GetDE(node, 6);
            this.PayerClaimControlNumber = CUtil.GetDE(node, 7);
            this.FacilityTypeCode = CUtil.GetDE(node, 8);
            this.FrequencyCode = CUtil.GetDE(node, 9);
            // node.DataElements[10] 837版本, n/a
            this.DRGCode = CUtil.GetDE(node, 11);
            this.DRGWeight = CUtil.GetDeAsDouble(node, 12);
            this.DischargeFraction = CUtil.GetDeAsDouble(node, 13);
        }


        #region  MIA Segment (Inpatient Adjudication Information)

        /// <summary>
        /// Raw MIA data elements, kept beside the typed values below; stays null when the claim has
        /// no MIA segment.
        /// </summary>
        public string[] MIA_Segment { get; private set; }

        public Decimal? CoveredDayOrVisitCount { get; private set; }

        public Decimal? PPSOutlierAmt { get; private set; }

        public Decimal? LifetimePsychiatricDayCount { get; private set; }

        public Decimal? DRGAmt { get; private set; }

        public Decimal? ClaimDisproportionalShareAmt { get; private set; }

        public Decimal? MSPPassThruAmt { get; private set; }

        public Decimal? PPSCapitalAmt { get; private set; }

        public Decimal? PPSDRG_FederalCapitalAmt { get; private set; }
        public Decimal? PPSDRG_HospitalCapitalAmt { get; private set; }
        public Decimal? PPSDRG_DisproportioanlCapitalAmt { get; private set; }

        public Decimal? OldCapitalAmt { get; private set; }

        public Decimal? PPSCapitalIMEAmt { get; private set; }

        public Decimal? PPSHospitalDRGAmt { get; private set; }

        public Decimal? CostReportDayCount { get; private set; }

        public Decimal? PPSFederalDRGAmt { get; private set; }

        public Decimal? PPSCapitalOutlierAmt { get; private set; }

        public Decimal? PPSIndirectTeachingAmt { get; private set; }

        public Decimal? InNonPayableProfessionalAmt { get; private set; }

        public Decimal? PPSCapitalExceptionAmt { get; private set; }

        /// <summary>
        /// Returns at once on a null node, leaving every MIA property null. Otherwise element 5 and
        /// elements 20 through 23 are treated as remark codes and appended to RemarkCodes, skipping
        /// empty ones. Elements 1–4, 6–19 and 24 are read as nullable decimals.
        /// </summary>
        private void ParserMIA(clsNodeD ndRemCode)
        {
            if (ndRemCode == null) return;
            this.MIA_Segment = ndRemCode.DataElements;
            String remCode = CUtil.GetDE(ndRemCode, 5);  // CARC 代碼
            if (!String.IsNullOrEmpty(remCode))
                this.RemarkCodes.Add(remCode);
            // i takes the values 20, 21, 22 and 23; element 24 is read as a decimal further down
            // instead.
            for (int i = 20; i < 24; i++)
            {
                remCode = CUtil.GetDE(ndRemCode, i);  // RARC 代碼
                if (!String.IsNullOrEmpty(remCode))
                    this.RemarkCodes.Add(remCode);
            }

            this.CoveredDayOrVisitCount = CUtil.GetDeAsDecimal(ndRemCode, 1);
            this.PPSOutlierAmt = CUtil.GetDeAsDecimal(ndRemCode, 2);
            this.LifetimePsychiatricDayCount = CUtil.GetDeAsDecimal(ndRemCode, 3);
            this.DRGAmt = CUtil.GetDeAsDecimal(ndRemCode, 4);

            this.ClaimDisproportionalShareAmt = CUtil.GetDeAsDecimal(ndRemCode, 6);
            this.MSPPassThruAmt = CUtil.GetDeAsDecimal(ndRemCode, 7);
            this.PPSCapitalAmt = CUtil.GetDeAsDecimal(ndRemCode, 8);
            this.PPSDRG_FederalCapitalAmt = CUtil.GetDeAsDecimal(ndRemCode, 9);
            this.PPSDRG_HospitalCapitalAmt = CUtil.GetDeAsDecimal(ndRemCode, 10);
            this.PPSDRG_DisproportioanlCapitalAmt = CUtil.GetDeAsDecimal(ndRemCode, 11);
            this.OldCapitalAmt = CUtil.GetDeAsDecimal(ndRemCode, 12);
            this.PPSCapitalIMEAmt = CUtil.GetDeAsDecimal(ndRemCode, 13);
            this.PPSHospitalDRGAmt = CUtil.GetDeAsDecimal(ndRemCode, 14);
            this.CostReportDayCount = CUtil.GetDeAsDecimal(ndRemCode, 15);
            this.PPSFederalDRGAmt = CUtil.GetDeAsDecimal(ndRemCode, 16);
            this.PPSCapitalOutlierAmt = CUtil.GetDeAsDecimal(ndRemCode, 17);
            this.PPSIndirectTeachingAmt = CUtil.GetDeAsDecimal(ndRemCode, 18);
            this.InNonPayableProfessionalAmt = CUtil.GetDeAsDecimal(ndRemCode, 19);

            this.PPSCapitalExceptionAmt = CUtil.GetDeAsDecimal(ndRemCode, 24);
        }

        #endregion

        #region MOA Segment (Outpatient Adjudication Information). 醫院門診服務當次的支付之後,可能會有此區段.

        /// <summary>
        /// Raw MOA data elements; stays null when the claim has no MOA segment.
        /// </summary>
        public String[] MOA_Segment { get; private set; }

        public Decimal? ReimburseRate { get; private set; }

        public Decimal? HcpcsPayableAmt { get; private set; }

        public Decimal? EsrdPaymentAmt { get; private set; }

        public Decimal? OutNonPayableProfessionalAmt { get; private set; }


        /// <summary>
        /// Returns early on a null node. Non-empty elements 3 through 7 are appended to RemarkCodes
        /// in element order. Elements 1, 2, 8 and 9 become the decimal properties.
        /// </summary>
        private void ParserMOA(clsNodeD ndMOA)
        {
            if (ndMOA == null) return;
            this.MOA_Segment = ndMOA.DataElements;
            for (int i = 3; i < 8; i++)
            {
                String remCode = CUtil.GetDE(ndMOA, i);  // RARC 代碼
                if (!String.IsNullOrEmpty(remCode))
                    this.RemarkCodes.Add(remCode);
            }
            this.ReimburseRate = CUtil.GetDeAsDecimal(ndMOA, 1);  // 百分比
            this.HcpcsPayableAmt = CUtil.GetDeAsDecimal(ndMOA, 2); // 金額
            this.EsrdPaymentAmt = CUtil.GetDeAsDecimal(ndMOA, 8);
            this.OutNonPayableProfessionalAmt = CUtil.GetDeAsDecimal(ndMOA, 9);
        }

        #endregion

        /// <summary>
        /// Set in the constructor from the AMT segment with qualifier AU; null when there is none.
        /// </summary>
        public Decimal? AllowedAmount { get; set; }
        public USName PatientName { get; set; }
        public USName InsuredName { get; set; }
        public USName CorrectedPatientOrInsuredName { get; set; }
        public USName ProviderName { get; set; }
        public USName CrossoverCarrierName { get; set; }
        public USName CorrectedPriorityPayerName { get; set; }
        public USName OtherSubscriberName { get; set; }


        public DateTime? ServiceStartDate { get; set; }
        public DateTime? ServiceEndDate { get; set; }
        public DateTime? CoverageExpirationDate { get; set; }
        public DateTime? ClaimReceivedDate { get; set; }

        public USContact Contacts { get; set; }
        public List<REF> REFs { get; set; }
        public List<DTM> DTMs { get; set; }

        public List<PmtAdjustment> Adjustments { get; set; }
        /// <summary>
        /// These initializers run before the constructor body, so RemarkCodes, AMTs, QTYs and
        /// ServiceLinePmts already exist when ParserMOA, ParserMIA and the AMT, QTY and Loop 2110
        /// steps add to them.
        /// </summary>
        public List<String> RemarkCodes { get; set; } = new List<String>();
        public List<AMT> AMTs { get; set; } = new List<AMT>();
        public List<QTY> QTYs { get; set; } = new List<QTY>();
        public List<ServiceLinePmt> ServiceLinePmts { get; set; } = new List<ServiceLinePmt>();

        /// <summary>
        /// Order matters here. ParseCLP runs first, so a missing CLP throws before anything else is
        /// read. MOA is parsed before MIA, so MOA remark codes come first in RemarkCodes. REFs and
        /// DTMs are assigned in both branches before the DTM lookups use them.
        /// </summary>
        public ClaimPmt(clsNodeD ndRoot)
        {
            ParseCLP(ndRoot);
            ParseNM1s(ndRoot);

            this.Adjustments = CAS.ParseAdjustments(CUtil.LocateSegments(ndRoot, "CAS"));
            this.ParserMOA(CUtil.LocateSegment(ndRoot, "MOA"));
            this.ParserMIA(CUtil.LocateSegment(ndRoot, "MIA"));
            // 4010 files take every REF and DTM segment under the root; other standards read them
            // from the Reference and Date sub-elements.
            if (ndRoot.EdiFile.HipaaStd == HIPAA_STD.X4010_835)
            {
                this.Parse4010(ndRoot);
            }
            else
            {
                this.REFs = Segments.Read<REF>(ndRoot, "Reference", "REF", REF.Create);
                this.DTMs = Segments.Read<DTM>(ndRoot, "Date", "DTM", DTM.Create);
            }

            // 解析 DTMs
            this.ServiceStartDate = DTM.GetValue(this.DTMs, "232");
            this.ServiceEndDate = DTM.GetValue(this.DTMs, "233");
            // A claim with a 232 date but no 233 date gets the start date as its end date too. An
            // end date without a start date is left as it is.
            if (!this.ServiceEndDate.HasValue && this.ServiceStartDate.HasValue)
                this.ServiceEndDate = this.ServiceStartDate;
            this.CoverageExpirationDate = DTM.GetValue(this.DTMs, "036");  // 保險給付有效日期 G44 : 36
            this.ClaimReceivedDate = DTM.GetValue(this.DTMs, "050"); // 886

            // 解析  PER, CUR
            this.Contacts = new USContact(ndRoot);

            // 解析 AMT
            this.AllowedAmount = null;
            // AU amounts go into AllowedAmount and not into AMTs. With several AU segments the
            // last one wins. Every other qualifier is kept in AMTs in the order the segments are
            // returned.
            var nodes = CUtil.LocateSegments(ndRoot, "AMT");
            foreach (var node in nodes)
            {
                AMT amt = AMT.Create(node);
                if (amt.Qualifier == "AU")   // 允付金額
                {
                    this.AllowedAmount = amt.Amount;
                }
                else
                    this.AMTs.Add(amt);
            }

            // 解析 QTY Segment
            nodes = CUtil.LocateSegments(ndRoot, "QTY");
            foreach (var node in nodes)
            {
                this.QTYs.Add(QTY.Create(node));
            }

            // 解析 Service Line
            foreach (var nd in CUtil.FindNodes(ndRoot, "Loop 2110"))
            {
                // Each Loop 2110 child node is parsed on its own into one ServiceLinePmt.
                this.ServiceLinePmts.Add(new ServiceLinePmt(nd));
            }

        }


        /// <summary>
        /// Joins the facility type code and the frequency code. With Format "V" or "v" a missing
        /// facility becomes "--" and a missing frequency "-", so facility 13 with no frequency
        /// gives "13-". Any other Format uses blanks instead and gives "13 ". Codes that are
        /// present are used as they stand, without padding or trimming.
        /// </summary>
        public String TypeOfBill(String Format = null)
        {
            String facility = this.FacilityTypeCode;
            String frequency = this.FrequencyCode;
            if (Format == "V" || Format == "v")
            {
                if (String.IsNullOrEmpty(facility)) facility = "--";
                if (String.IsNullOrEmpty(frequency)) frequency = "-";
            }
            else
            {
                if (String.IsNullOrEmpty(facility)) facility = "  "; // 2 blanks
                if (String.IsNullOrEmpty(frequency)) frequency = " "; // 1 blank
            }
            return facility + frequency;
        }

        /// <summary>
        /// Renders the combined MOA and MIA remark codes through CUtil.List2String.
        /// </summary>
        public String RemarkCodes2String(string Format = null)
        {
            return CUtil.List2String(RemarkCodes);
        }

        /// <summary>
        /// The key is the group code and the reason code joined by a colon. For example, "CO:45"
        /// matches the adjustment whose GroupCode is CO and whose ReasonCode is 45. Returns null
        /// when nothing matches.
        /// </summary>
        public Decimal? GetAdjustmentAmount(String key)
        {
            var adj = GetAdjustment(this.Adjustments, key);
            return adj?.Amount;
        }

        /// <summary>
        /// Linear search that returns the first match, so with duplicate group and reason pairs
        /// only the earliest entry is ever returned. A null list yields null. ServiceLinePmt uses
        /// it too.
        /// </summary>
        internal static PmtAdjustment GetAdjustment(List<PmtAdjustment> adjustments, string key)
        {
            PmtAdjustment adj = null;
            if (adjustments != null)
            {
                foreach (var item in adjustments)
                {
                    if (item.GroupCode + ":" + item.ReasonCode == key)
                        return item;
                } // for
            } // if

            return adj;
        }

        /// <summary>
        /// Joins each REF's ToString text with "--", so two REFs printing A and B give "A--B". The
        /// first += on the null s yields just the REF text, because string concatenation treats
        /// null as empty. With no REFs the result is null, not an empty string.
        /// </summary>
        public string OtherClaimIDs()
        {
            string s = null;
            foreach (var ss in this.REFs)
            {
                if (s != null)
                    s += "--";
                s += ss.ToString();
            }
            return s;
        }

        /// <summary>
        /// 4010 files scan every NM1 under the claim root; other standards look only inside the
        /// Names sub-element. Each known qualifier in element 1 sets one name property, so a
        /// repeated qualifier keeps the last segment, and unknown qualifiers are ignored.
        /// </summary>
        void ParseNM1s(clsNodeD ndRoot)
        {
            List<clsNodeD> nodes;
            if (ndRoot.EdiFile.HipaaStd == HIPAA_STD.X4010_835)
                nodes = CUtil.LocateSegments(ndRoot, "NM1");
            else
                nodes = CUtil.LocateSegments(CUtil.LocateESegment(ndRoot, "Names"), "NM1");
            foreach (var node in nodes)
            {
                String nameId = CUtil.GetDE(node, 1);
                switch (nameId)
                {
                    case "QC":
                        this.PatientName = USName.Create(node);
                        break;
                    case "IL":
                        this.InsuredName = USName.Create(node);
                        break;
                    case "82":
                        this.ProviderName = USName.Create(node);
                        break;
                    case "74":
                        this.CorrectedPatientOrInsuredName = USName.Create(node);
                        break;
                    case "TT":  // 交叉下載保險公司
                        this.CrossoverCarrierName = USName.Create(node);
                        break;
                    case "PR":
                        this.CorrectedPriorityPayerName = USName.Create(node);  //主保險人/支付人
                        break;
                    case "GB":
                        this.OtherSubscriberName = USName.Create(node);
                        break;
                }
            }
            // 修正 74 有可能有的情況
            if (this.CorrectedPatientOrInsuredName != null)
            {
                // A 74 name fills at most one target: the patient name if it exists with an empty
                // last name, otherwise the insured name under the same test. A target's ID code is
                // replaced only when it has no qualifier of its own. Names that already have a
                // last name are left unchanged.
                if (this.PatientName != null && String.IsNullOrEmpty(PatientName.Last))
                {
                    this.PatientName.Last = this.CorrectedPatientOrInsuredName.Last;
                    this.PatientName.First = this.CorrectedPatientOrInsuredName.First;
                    this.PatientName.Middle = this.CorrectedPatientOrInsuredName.Middle;
                    if (String.IsNullOrEmpty(this.PatientName.IdCode.Qualifier))
                    {
                        this.PatientName.IdCode.Qualifier = this.CorrectedPatientOrInsuredName.IdCode.Qualifier;
                        this.PatientName.IdCode.Code = this.CorrectedPatientOrInsuredName.IdCode.Code;
                    }
                }
                else if (this.InsuredName != null && String.IsNullOrEmpty(InsuredName.Last))
                {
                    this.InsuredName.Last = this.CorrectedPatientOrInsuredName.Last;
                    this.InsuredName.First = this.CorrectedPatientOrInsuredName.First;
                    this.InsuredName.Middle = this.CorrectedPatientOrInsuredName.Middle;
                    if (String.IsNullOrEmpty(this.InsuredName.IdCode.Qualifier))
                    {
                        this.InsuredName.IdCode.Qualifier = this.CorrectedPatientOrInsuredName.IdCode.Qualifier;
                        this.InsuredName.IdCode.Code = this.CorrectedPatientOrInsuredName.IdCode.Code;
                    }
                }

            } // end if 
        }

        /// <summary>
        /// Called only for 4010 files. Builds REFs and DTMs afresh from every REF and DTM segment
        /// under the root.
        /// </summary>
        void Parse4010(clsNodeD ndRoot)
        {
            // 取 REF
            List<clsNodeD> nodes;
            this.REFs = new List<REF>();
            nodes = CUtil.LocateSegments(ndRoot, "REF");
            foreach (var node in nodes)
            {
                this.REFs.Add(REF.Create(node));
            }

            // 取 DTM
            this.DTMs = new List<DTM>();
            nodes = CUtil.LocateSegments(ndRoot, "DTM");
            foreach (var node in nodes)
            {
                this.DTMs.Add(DTM.Create(node));
            }
        }

    }
}
