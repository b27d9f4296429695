/*
 * Base for parsed 837 claims. The constructor reads CLM fields, collects DTP, REF, PWK and K3
 * segments, and maps selected qualifiers onto named properties. It also reads AMT, notes, HCP and
 * CN1, and locates the Loop 2400 nodes. Subclasses must then fill DiagCodes and ServiceLines,
 * which the query methods (GetICDs, PrincipalDiagCode and the rest) iterate. The provider
 * accessors branch on the ClaimP and ClaimI subclasses.
 */
#region using

using System;
using System.Collections.Generic;
using Calvirix.Edi.Bin;
using Calvirix.Hipaa.Data.Segment;

#endregion

namespace Calvirix.Hipaa.Data.H837
{
	public abstract class Claim
	{
		/// <summary>
		/// Set by the base constructor. Subclass constructors turn these nodes into ServiceLines,
		/// because the base only creates an empty list.
		/// </summary>
		protected List<clsNodeD> serviceLineNodes;

		#region Properties

		public string PatientControlNo { get; set; } // CLM01

		// CLM fields
		public decimal? TotalCharge { get; set; } // CLM02

		public string FacilityCode { get; set; } // CLM05-1

		public string FacilityCodeQualifier { get; set; } // CLM05-2

		public string ClaimFrequency { get; set; } // CLM05-3

		public string ProviderSignature { get; set; } // CLM06 Y/N

		public string ProviderAcceptAssigment { get; set; } // CLM07 Y/N

		public string BenefitAssignment { get; set; } // CLM08, Y/N

		public string ROI { get; set; } // CLM09, Y/N [release of information]

		public string PatientSignature { get; set; } // CLM10, Y/N,S [Y:Signature, N:Refused to sign, W:Waiver on file file, S: subscriber ay the sam, blank:unknown]

		public string RelatedCauseCode1 { get; set; } // CLM11-1

		public string RelatedCauseCode2 { get; set; } // CLM11-2

		public string RelatedCauseCode3 { get; set; } // CLM11-3

		public string AutoAccidentStateCode { get; set; } // CLM11-4

		public string AutoAccidentCountryCode { get; set; } // CLM11-5

		public string SpecialProgram { get; set; } // CLM12

		public string DelayReason { get; set; } // CLM20 code

		public decimal? PatientAmountPaid { get; set; } // AMT

		public List<DTP> DTPs { get; set; }

		public List<REF> REFs { get; set; }

		public List<PWK> PWKs { get; set; }

		public List<K3> K3s { get; set; }
		public string K3FileInfo { get; set; }

		// tagged REF
		public string ServiceAuthoExceptionCode { get; set; } // REF[4N]

		public string ReferralNo { get; set; } // REF[9F]

		public string PriorAuthoNo { get; set; } // REF[G1]

		public string PayerClaimControlNo { get; set; } // REF[F8]

		public string RepriceClaimNo { get; set; } // REF[9A]

		public string AdjustedRepriceClaimNo { get; set; } // REF[9C]

		public string IDENo { get; set; } // REF[LX]

		public string VANTraceNo { get; set; } // REF[D9]

		public string AutoAccidentState { get; set; }  // REF[LU]  AA, BC, MN, NC, ND, NJ, UT

		public string MedicalRecordNo { get; set; } // REF[EA] Medical records identification number

		public string DemoProjectID { get; set; } // REF[P4]

		public string CPONo { get; set; } // REF[1J]

		public string PROApprovalNo { get; set; } // REF[G4]

		public string DischargedDateTimeFormat { get; set; }

		public DateTime? DischargedDateTime { get; set; }

		public string AdmissionDateTimeFormat { get; set; }

		public DateTime? AdmissionDateTime { get; set; }

		public DateTime? RepricerDate { get; set; }

		public QuoteCodes Notes { get; set; }

		// HCP
		public HCP HCP { get; set; }

		// CN1
		public CN1 CN1 { get; set; }

		// 2320, 2330A, 2350C ...
		public List<OtherSubscriber> OtherSubscribers { get; set; }

		public List<DiagCode> DiagCodes { get; set; }

		/// <summary>
		/// Same value as TypeOfBill: FacilityCode followed by ClaimFrequency, so "11" and "1" give
		/// "111". A null part is treated as empty.
		/// </summary>
		public string ToB
		{
			get
			{
				return typeOfBill();
			}
		}
		public string ConditionCodes { get; set; }
		public List<ServiceLine> ServiceLines { get; set; }

		#endregion

		/// <summary>
		/// Throws when the claim has no Loop 2400. A missing CLM segment leaves every CLM-derived
		/// property at its default, because parseCLM returns early.
		/// </summary>
		public Claim(clsNodeD ndRoot)
		{
			parseCLM(CUtil.LocateSegment(ndRoot, "CLM"));

			DTPs = Segments.Read<DTP>(ndRoot, "Date", "DTP", 
				(x) => { return DTP.Create(x); });

			REFs = Segments.Read<REF>(ndRoot, "Ref", "REF", 
				(x) => { return (REF.Create(x)); });

			PWKs = Segments.Read<PWK>(ndRoot, "PWK", 
				(x) => { return PWK.Create(x); });

			K3s = Segments.Read<K3>(ndRoot, "K3", 
				(x) => { return K3.Create(x); });

			K3FileInfo = K3.K3sToString(K3s);

			// When several DTPs share a qualifier, the last one wins. Other qualifiers stay
			// available only in DTPs.
			foreach (DTP DTP in DTPs)
			{
				EdiDate d = new EdiDate(DTP);

				switch (DTP.Qualifier)
				{
					case "096":
						DischargedDateTimeFormat = d.Format;
						DischargedDateTime = d.Date;
						break;
					case "435":
						AdmissionDateTimeFormat = d.Format;
						AdmissionDateTime = d.Date;
						break;
					case "050":
						RepricerDate = d.Date;
						break;
				}
			}

			// As with dates, a later REF with the same qualifier overwrites an earlier one.
			// Unlisted qualifiers remain only in REFs.
			foreach (REF REF in REFs)
			{
				switch (REF.IDQualifier)
				{
					case "4N":
						ServiceAuthoExceptionCode = REF.ID;
						break;
					case "9F":
						ReferralNo = REF.ID;
						break;
					case "G1":
						PriorAuthoNo = REF.ID;
						break;
					case "F8":
						PayerClaimControlNo = REF.ID;
						break;
					case "9A":
						RepriceClaimNo = REF.ID;
						break;
					case "9C":
						AdjustedRepriceClaimNo = REF.ID;
						break;
					case "LX":
						IDENo = REF.ID;
						break;
					case "D9":
						VANTraceNo = REF.ID;
						break;
					case "LU":
						AutoAccidentState = REF.ID;
						break;
					case "EA":
						MedicalRecordNo = REF.ID;
						break;
					case "P4":
						DemoProjectID = REF.ID;
						break;
					case "1J":
						CPONo = REF.ID;
						break;
					case "G4":
						PROApprovalNo = REF.ID;
						break;
				}
			}

			clsNodeD AMT = CUtil.LocateSegment(ndRoot, "AMT");
			if (AMT != null)
			{
				string s = CUtil.GetDE(AMT, 1);
				// Only qualifiers F5 or F3 set PatientAmountPaid; otherwise it stays null, which
				// later readers treat as no payment.
				if (s == "F5" || s == "F3")
				{
					PatientAmountPaid = CUtil.GetDeAsDecimal(AMT, 2);
				}
			}

			Notes = NotesNTE.Parse(ndRoot);

			/// HCP
			HCP = Segments.ReadOne<HCP>(ndRoot, "HCP",
				(x) => { return Calvirix.Hipaa.Data.Segment.HCP.Create(x); });
			// Ensures HCP is never null, so callers can read its members directly. CN1 gets no
			// such fallback and can be null.
			if (HCP == null)
			{
				HCP = Calvirix.Hipaa.Data.Segment.HCP.Create(null);
			}

			/// CN1
			CN1 = Segments.ReadOne<CN1>(ndRoot, "CN1",
				(x) => { return Calvirix.Hipaa.Data.Segment.CN1.Create(x); });

			ServiceLines = new List<ServiceLine>();

			serviceLineNodes = CUtil.FindNodes(ndRoot, "Loop 2400");
			if (serviceLineNodes.Count == 0)
				throw new Exception("No Loop 2400 in claim of Patient HL.");
		}

		public string TypeOfBill
		{
			get
			{
				return FacilityCode + ClaimFrequency;
			}
		}

		/// <summary>
		/// Both outputs are null unless the claim is ClaimP or ClaimI and has a rendering provider
		/// with a name. The name is formatted with "N".
		/// </summary>
		public void GetRenderingProviderInfo(out string name, out string NPI)
		{
			name = null;
			NPI = null;
			if (this is ClaimP)
			{
				ClaimP cp = this as ClaimP;
				if (cp.RenderingProvider != null && cp.RenderingProvider.Name != null)
				{
					name = cp.RenderingProvider?.ToString("N");
					NPI = cp.RenderingProvider?.NPI;
				}
			}
			else if (this is ClaimI)
			{
				ClaimI ci = this as ClaimI;
				if (ci.RenderingProvider != null && ci.RenderingProvider.Name != null)
				{
					name = ci.RenderingProvider?.ToString("N");
					NPI = ci.RenderingProvider?.NPI;
				}
			}
		}

		/// <summary>
		/// Works like GetRenderingProviderInfo, but for the service facility.
		/// </summary>
		public void GetSvcFacilityInfo(out string name, out string NPI)
		{
			name = null;
			NPI = null;
			if (this is ClaimP)
			{
				ClaimP cp = this as ClaimP;
				if (cp.ServiceFacility != null && cp.ServiceFacility.Name != null)
				{
					name = cp.ServiceFacility?.ToString("N");
					NPI = cp.ServiceFacility.NPI;
				}
			}
			else if (this is ClaimI)
			{
				ClaimI ci = this as ClaimI;
				if (ci.ServiceFacility != null && ci.ServiceFacility.Name != null)
				{
					name = ci.ServiceFacility?.ToString("N");
					NPI = ci.ServiceFacility.NPI;
				}
			}
		}

		#region helper

		// codes -> DiagCodes
		protected List<DiagCode> parseHIs(List<clsNodeD> ndCodes, char cCDE)
		{
			// Each data element after index 0 of every HI segment is split on the component
			// delimiter into a DiagCode, and entries with an empty qualifier are dropped. As a
			// side effect, ConditionCodes is rebuilt from all BG codes.
			List<DiagCode> codes = new List<DiagCode>();
			if (ndCodes != null)
			{
				foreach (clsNodeD nd in ndCodes)
				{
					// Numbering restarts at 1 for each HI segment, so two segments can both
					// contain a code numbered 1.
					int i = 1;  // sequence number
					for (int j = 1; j < nd.DataElements.Length; j++)
					{
						DiagCode n = new DiagCode(nd.DataElements[j].Split(new char[] { cCDE }));
						if (!String.IsNullOrEmpty(n.Qualifier))
						{
							n.N = i++; // sequence number
							codes.Add(n);
						}
					}
				}
			}

			ConditionCodes = null;
			foreach (DiagCode dc in codes)
			{
				if (dc.Qualifier == "BG")
				{
					// The null check puts the separator only between codes, so BG codes 01 and 17
					// give "01; 17". With no BG codes, ConditionCodes stays null.
					if (ConditionCodes != null)
						ConditionCodes += "; ";
					ConditionCodes += dc.Code;
				}
			}

			return codes;
		}

		#endregion

		#region helper

		private void parseCLM(clsNodeD nd)
		{
			if (nd == null) return;

			// 1 Patient Control Number
			PatientControlNo = CUtil.GetDE(nd, 1);

			// 2 Total Claim Charge Amount
			TotalCharge = CUtil.GetDeAsDecimal(nd, 2);

			// 5 "11"	Outpatient Facility Code	1-2	X(1)	M	1
			// 5 "111"	Facility Code Qualifier (Uniform Bill Editor Code List)	3	X(1)	M	1
			// 5 "5"	Claim Frequency Code	4	X(1)	M
			FacilityCode = CUtil.GetComponentDE(nd, 5, 1);
			// CLM05 is composite: its components 1, 2 and 3 give facility code, qualifier and
			// frequency.
			FacilityCodeQualifier = CUtil.GetComponentDE(nd, 5, 2);
			ClaimFrequency = CUtil.GetComponentDE(nd, 5, 3);

			// 6 "Y"	Provider Signature on File Indicator	1	X(1)	M	1
			ProviderSignature = CUtil.GetDE(nd, 6);

			// 7 Provider Accepts Assignment
			ProviderAcceptAssigment = CUtil.GetDE(nd, 7);

			// 8 Benefits Assignment Certification Indicator
			BenefitAssignment = CUtil.GetDE(nd, 8);

			// 9 Release Of Information Code
			ROI = CUtil.GetDE(nd, 9);

			// 10 Patient Signature Source Code
			PatientSignature = CUtil.GetDE(nd, 10);

			// 11-1 Related Causes Code
			// 11-2 Related Causes Code
			// 11-3 Related Causes Code
			// 11-4 State or Province Code
			// 11-5 Country Code
			RelatedCauseCode1 = CUtil.GetComponentDE(nd, 11, 1);
			RelatedCauseCode2 = CUtil.GetComponentDE(nd, 11, 2);
			RelatedCauseCode3 = CUtil.GetComponentDE(nd, 11, 3);
			AutoAccidentStateCode = CUtil.GetComponentDE(nd, 11, 4);
			AutoAccidentCountryCode = CUtil.GetComponentDE(nd, 11, 5);

			SpecialProgram = CUtil.GetDE(nd, 12);

			DelayReason = CUtil.GetDE(nd, 20);
		}

		#endregion

		/// <summary>
		/// Keeps each code whose qualifier equals any argument, preserving DiagCodes order. With no
		/// arguments the result is empty.
		/// </summary>
		public List<DiagCode> GetICDs(params string[] qualifiers)
		{
			List<DiagCode> list = new List<DiagCode>();
			foreach(DiagCode dc in DiagCodes)
			{
				bool found = false;
				foreach(String st in qualifiers)
				{
					if(dc.Qualifier == st)
					{
						found = true; break;
					}
				}
				if(found)
				{
					list.Add(dc);
				}
			}
			return list;
		}

		/// <summary>
		/// Returns "0" when there are no codes or the first qualifier is three or more characters
		/// long, and otherwise "9".
		/// </summary>
		public string ICDVersion()
		{
			// For example, a first qualifier of "BK" gives "9", while "ABK" gives "0".
			string icdVersion = "0";
			if (DiagCodes != null && DiagCodes.Count > 0)
			{
				icdVersion = DiagCodes[0].Qualifier;
				icdVersion = (icdVersion.Length < 3) ? "9" : "0";
			}
			return icdVersion;
		}
		private string typeOfBill()
		{
			string s;
			s = FacilityCode + ClaimFrequency;
			return s;
		}

		/// <summary>
		/// Returns the first BK or ABK code in list order, or null when there is none.
		/// </summary>
		public DiagCode PrincipalDiagCode()
		{
			foreach (DiagCode dc in DiagCodes)
			{
				if (dc.Qualifier == "ABK" || dc.Qualifier == "BK")
					return dc;
			}
			return null;
		}

		/// <summary>
		/// The break adds each code at most once, even if a qualifier is passed twice.
		/// </summary>
		protected List<DiagCode> GetDiagCodes(params String[] qualifiers)
		{
			List<DiagCode> rt = new List<DiagCode>();
			if (qualifiers.Length > 0)
			{
				foreach (DiagCode dc in DiagCodes)
				{
					for (int i = 0; i < qualifiers.Length; i++)
					{
						if (dc.Qualifier == qualifiers[i])
						{
							rt.Add(dc);
							break;
						}
					}
				}
			}
			return rt;
		}

		/// <summary>
		/// At most one principal code (the first BK or ABK) comes first, followed by every BF or
		/// ABF code in list order. For example, [BF x, BK y, ABF z] gives [y, x, z].
		/// </summary>
		public List<string> GetPrincipalAndAddlDiagnosticCode()
		{
			List<string> rt = new List<string>();

			foreach (DiagCode dc in DiagCodes)
			{
				if (dc.Qualifier == "BK" || dc.Qualifier == "ABK")
				{
					rt.Add(dc.Code);
					break;
				}
			}
			foreach (DiagCode dc in DiagCodes)
			{
				if (dc.Qualifier == "BF" || dc.Qualifier == "ABF")
				{
					rt.Add(dc.Code);
				}
			}
			return rt;
		}

	}
}
