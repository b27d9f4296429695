/*
 * Builds an 837 claim transaction from a parsed segment tree and renders it into Windows Forms
 * tree views in two separate ways. The constructor reads the BHT header and the submitter and
 * receiver loops. It then creates a BillingProvider for each hierarchical level that has no
 * parent, and gives each one a back-reference to this object. The static Claim837IView and
 * Claim837PView entry points clear a TreeView and lay out one claim as top-level sections, using
 * CView nodes and shared code lookup tables. The instance method BuildTree walks the whole
 * hierarchy under a caller-supplied node with CUi folders and items, from billing providers
 * through subscribers, patients, claims and lines. It stores the EDI file first because the
 * service-line step reads its standard.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Calvirix.Edi.Bin;

namespace Calvirix.Hipaa.Data.H837
{
	/// <summary>
	/// Health Care Claim - professional-837, Institutional-837
	/// </summary>
	public class C837 : TransactionSet
	{
		/// <summary>
		/// The base constructor runs first, and then the properties are filled from the transaction
		/// set's document node. Submitter, Receiver and the billing provider list are set whether
		/// or not a BHT segment is found.
		/// </summary>
		public C837(CST st) : base(st)
		{
			//1. BHT
			clsNodeD ndBHT, ndDoc;
			ndDoc = st.DocNode;
			ndBHT = CUtil.LocateSegment(ndDoc, "BHT");
			// When LocateSegment finds no BHT, the five header properties keep their default null
			// values.
			if (ndBHT != null)
			{
				// BHT elements are read by position: 1 is the structure code, 2 the purpose code,
				// 3 the batch reference and 6 the type code. Elements 4 and 5 are combined below.
				StructureCode = CUtil.GetDE(ndBHT, 1);
				PurposeCode = CUtil.GetDE(ndBHT, 2);
				BatchReferenceNo = CUtil.GetDE(ndBHT, 3);
				// Elements 4 and 5 are joined into one string before parsing, so an 8-digit value
				// followed by a 4-digit value reaches EdiDate.ParseDateTime as 12 characters. The
				// property is nullable, so a null parse result can be stored.
				BatchDateTime = EdiDate.ParseDateTime(CUtil.GetDE(ndBHT, 4) + CUtil.GetDE(ndBHT, 5));
				TypeCode = CUtil.GetDE(ndBHT, 6);
			}
			//2. Loop 1000A Submitter
			Submitter = USProvider.Parse(ndDoc, "Loop 1000A");
			//3. Loop 1000B Receiver
			Receiver = USPayer.Parse(ndDoc, "Loop 1000B");
			//4. BillingProvider list
			BillingProviders = new List<BillingProvider>();
			// Only levels whose ParentID is null or empty become billing providers. Each provider
			// gets its My837 back-reference after the BillingProvider constructor returns, so that
			// constructor cannot see it yet.
			foreach (CHL hl in st.HLXs.Values)
			{
				if (string.IsNullOrEmpty(hl.ParentID))
				{
					BillingProvider bp = new BillingProvider(hl, st);
					bp.My837 = this;
					BillingProviders.Add(bp);
				}
			}
		}
		//1. member list
		public string StructureCode
		{
			get;
			set;
		}
		public string PurposeCode
		{
			get;
			set;
		}
		public string BatchReferenceNo
		{
			get;
			set;
		}
		/// <summary>
		/// Null when no BHT segment was found or when the parse returned null. BuildTree formats it
		/// with the long date pattern.
		/// </summary>
		public DateTime? BatchDateTime
		{
			get;
			set;
		}
		public string TypeCode
		{
			get;
			set;
		}
		public USProvider Submitter
		{
			get;
			set;
		}
		public USPayer Receiver
		{
			get;
			set;
		}
		/// <summary>
		/// Never null once the constructor finishes, but it may be empty when no top-level
		/// hierarchical level exists.
		/// </summary>
		public List<BillingProvider> BillingProviders
		{
			get;
			set;
		}

		/// <summary>
		/// Builds the header node for the single-claim views and returns it without adding it; the
		/// caller inserts it. Any standard other than X5010_837I is labelled Professional. This
		/// includes the case where ST or its EdiFile is null, because the null-conditional chain
		/// then makes the comparison false.
		/// </summary>
		private static TreeNode C837Info(C837 c)
		{
			string visit = c.ST?.EdiFile?.HipaaStd == HIPAA_STD.X5010_837I ? "Institutional" : "Professional";
			TreeNode myRoot = CView.NewNode("HIPAA 837 " + visit + " Claim Data");
			myRoot.Nodes.Add(CView.NewLeaf(string.Format("Reference ID: {0},  Created: {1}", c.BatchReferenceNo,
				c.BatchDateTime), 3));
			myRoot.Nodes.Add(CView.NewLeaf(string.Format("Submitter: {0:N}", c.Submitter?.Name), 3));
			myRoot.Nodes.Add(CView.NewLeaf(string.Format("Receiver: {0:N}", c.Receiver?.Name), 3));
			return myRoot;
		}
		/// <summary>
		/// Adds the billing provider section as a new top-level node. The name, NPI/TIN and address
		/// leaves are added even when Provider is null; the null-conditionals then pass null, which
		/// string.Format and concatenation render as empty text. The pay-to and pay-to-plan pairs
		/// appear only when those objects exist.
		/// </summary>
		private static void BPInfo(TreeView tv, BillingProvider bp)
		{
			TreeNode myRoot = CView.NewNode(string.Format("Billing Provider: {0:N}", bp.Provider?.Name));
			myRoot.Nodes.Add(CView.NewLeaf("NPI: " + bp.Provider?.NPI + "  TIN: " + bp.Provider?.TIN, 2));
			myRoot.Nodes.Add(CView.NewLeaf(string.Format("Address: {0:G}", bp.Provider?.Address), 2));
			if (bp.PayTo != null)
			{
				myRoot.Nodes.Add(CView.NewLeaf(string.Format("Pay to: {0:N}", bp.PayTo?.Name), 2));
				myRoot.Nodes.Add(CView.NewLeaf(string.Format("Pay to Address: {0:G}", bp.PayTo?.Address), 2));
			}
			if (bp.PayToPlan != null)
			{
				myRoot.Nodes.Add(CView.NewLeaf(string.Format("Pay To Plan: {0:N}", bp.PayToPlan?.Name), 2));
				myRoot.Nodes.Add(CView.NewLeaf(string.Format("Pay To Plan Address: {0:G}", bp.PayToPlan?.Address), 2));
			}

			tv.Nodes.Add(myRoot);
		}
		/// <summary>
		/// Adds the insured section. The node is placed in the tree before its children are
		/// appended. Relationship code 18, which _Relationship maps to Self, adds the "(Same as
		/// Patient)" suffix to the title and also suppresses the insured address leaf.
		/// </summary>
		private static void SubInfo(TreeView tv, Subscriber sub)
		{
			string title = string.Format("Insured: {0:N}", sub.Person?.Name);
			if (sub.PatientRelationCode == "18") title += " (Same as Patient)";
			TreeNode myRoot = CView.NewNode(title);
			tv.Nodes.Add(myRoot);

			if (sub.PatientRelationCode != "18")
			{
				if (sub.Person?.Address?.Address != null)
					myRoot.Nodes.Add(CView.NewLeaf(string.Format("Insured Address: {0:G}", sub.Person?.Address), 2));
			}
			// The SBR summary leaf is always added, even when only its payer responsibility part
			// has a value.
			myRoot.Nodes.Add(CView.NewLeaf(SBRInfo(sub), 2));
			if (!string.IsNullOrEmpty(sub.Person?.SSN))
				myRoot.Nodes.Add(CView.NewLeaf("SSN: " + sub.Person?.SSN, 2));
			// The payer line is added even when Payer is null, which gives an empty name and ID.
			// Only the payer address leaf depends on having a non-empty street line.
			myRoot.Nodes.Add(CView.NewLeaf(string.Format("Payer: {0:N}, Payer ID: {1}", sub.Payer?.Name, sub.Payer?.PayerID), 2));
			if (!string.IsNullOrEmpty(sub.Payer?.Address?.Address))
				myRoot.Nodes.Add(CView.NewLeaf(string.Format("Payer Address: {0:G}", sub.Payer?.Address), 2));
			if (!string.IsNullOrEmpty(sub.CasualtyClaimNo))
				myRoot.Nodes.Add(CView.NewLeaf("Property Casualty Claim No: " + sub.CasualtyClaimNo, 2));
		}
		/// <summary>
		/// Adds the patient section with a fixed gender, birth date and relationship leaf. The
		/// relationship code is translated through _Relationship. An optional second leaf follows,
		/// joining death date, weight and pregnancy status with commas.
		/// </summary>
		private static void PatInfo(TreeView tv, Patient pat)
		{
			TreeNode myRoot = CView.NewNode(string.Format("Patient: {0:N}", pat.Person?.Name));
			string title = string.Format("Gender: {0}, DOB:{1:d}, Relationship: {2}", pat.Person?.Gender, pat.Person?.DOB,
				CView.CodeLookup(_Relationship, pat.RelationshipCode));
			myRoot.Nodes.Add(CView.NewLeaf(title, 2));
			// title is reset to null so that each later step can tell whether anything came before
			// it. Example: no death date, weight 70, pregnancy Y. The weight step appends to null
			// and gives "Weight: 70". The pregnancy step then sees non-null text, adds a comma and
			// gives "Weight: 70, Pregnant: Y". If all three values are absent, title stays null
			// and no leaf is added.
			title = null;
			if (pat.DOD != null) title = string.Format("Date of Death: {0:d}", pat.DOD);
			if (pat.Weight != null)
			{
				if (title != null) title += ", ";
				title += string.Format("Weight: {0}", pat.Weight);
			}
			if (!string.IsNullOrEmpty(pat.Pregnant))
			{
				if (title != null) title += ", ";
				title += "Pregnant: " + pat.Pregnant;
			}
			if (!string.IsNullOrEmpty(title))
				myRoot.Nodes.Add(CView.NewLeaf(title, 2));
			tv.Nodes.Add(myRoot);
		}
		/// <summary>
		/// Builds one comma-joined line that starts with the payer responsibility looked up in
		/// _PayerResp, for example S gives Secondary. Policy number, group name, insurance type and
		/// filing code are appended only when non-empty.
		/// </summary>
		private static string SBRInfo(Subscriber sub)
		{
			string title = "Payer:" + CView.CodeLookup(_PayerResp, sub.PayerResponsibilityCode);
			if (!string.IsNullOrEmpty(sub.GroupPolicyNumber))
				title += ", Policy NO: " + sub.GroupPolicyNumber;
			if (!string.IsNullOrEmpty(sub.GroupPolicyName))
				title += ", Group Policy Name: " + sub.GroupPolicyName;
			if (!string.IsNullOrEmpty(sub.InsuranceType))
				title += ", Ins Type: " + sub.InsuranceType;
			if (!string.IsNullOrEmpty(sub.ClaimFilingCode))
				title += ", Filing Code: " + sub.ClaimFilingCode;
			return title;
		}
		/// <summary>
		/// will not add if no diag code
		/// </summary>
		private static void DiagCodesInfo(TreeNode ndParent, string Title, List<DiagCode> codes, bool bIncQualifier = false)
		{
			if (codes != null)
			{
				if (codes.Count > 0)
				{
					// myString starts as null so the first code gets no separator. Example: codes
					// 1 and 2 with qualifiers A and B give "Title: A:1, B:2" when bIncQualifier is
					// set, and "Title: 1, 2" otherwise.
					string myString = null;
					foreach (var code in codes)
					{
						if (myString != null) myString += ", ";
						if (bIncQualifier)
							myString += code.Qualifier + ":" + code.Code;
						else
							myString += code.Code;
					}
					ndParent.Nodes.Add(CView.NewLeaf(Title + ": " + myString, 2));
				}
			}
		}
		/// <summary>
		/// will not add the node if no info
		/// </summary>
		private static void ProviderInfo(TreeNode ndParent, string Title, USProvider p, bool bIncAddr = false)
		{
			// A provider with no last name is skipped unless bIncAddr is set. Callers that pass
			// true, namely the claim-level service facility and ambulance locations, can therefore
			// show an entry made of the address alone.
			if (p == null) return;
			if (string.IsNullOrEmpty(p.Name?.Last)) if (!bIncAddr) return;
			string title = string.Format("{0}: {1:N}", Title, p.Name);//the full name+ identifier"
			if (!string.IsNullOrEmpty(p?.NPI))
				title += ", NPI: " + p.NPI;
			if (bIncAddr)
			{
				// The address is appended in parentheses only when bIncAddr is set and it has a
				// street line. The NPI is appended only when non-empty.
				if (!string.IsNullOrEmpty(p.Address?.Address))
					title += string.Format(" ({0:G})", p.Address);
			}

			ndParent.Nodes.Add(CView.NewLeaf(title, 2));
		}
		private static void DrugInfo(TreeNode ndSL, ServiceLine sl)
		{
			// Adds nothing when the line or its drug data is missing. It also adds nothing when
			// the drug's ToString result is empty.
			if (sl?.Drug == null) return;
			string myDrug = sl.Drug.ToString();
			if (!string.IsNullOrEmpty(myDrug))
				ndSL.Nodes.Add(CView.NewLeaf("Drug: " + myDrug, 2));
		}
		//lookup
		private static Dictionary<string, string> _Relationship = new Dictionary<string, string>() {
		{"01","Spouse" },
		{"18","Self" },
		{"19","Child" },
		{"20","Employee" },
		{"21","Unknown" },
		{"39","Organ Donor" },
		{"40","Cadaver Donor" },
		{"53","Life Partner" },
		{"G8","Other" } };
		/// <summary>
		/// Maps SBR payer responsibility codes to sequence names. It is static, shared by all
		/// instances, and read only by SBRInfo.
		/// </summary>
		private static Dictionary<string, string> _PayerResp = new Dictionary<string, string>() {
		{"P","Primary" },
		{"S","Secondary" },
		{"T","Tertiary" },
		{"A","Fourth" },
		{"B","Fifth" },
		{"C","Sixth" },
		{"D","Seventh" },
		{"E","Eighth" },
		{"F","Nineth" },
		{"G","Tenth" },
		{"H","Eleventh" },
		{"U","Unknown" } };

		/// <summary>
		/// Shared by both line views. Each adjudication becomes a child node numbered from 1 (index
		/// j plus 1). Each child holds three things: a payer, paid amount, unit and revenue code
		/// leaf; the procedure code added through CView.AddProcCode; and a payment date, patient
		/// amount and bundle number leaf. A null or empty list adds nothing.
		/// </summary>
		public static void LineAdjudicationInfo(TreeNode ndSL, ServiceLine sl)
		{
			if (sl.LineAdjudications == null) return;
			if (sl.LineAdjudications.Count == 0) return;

			for (var j = 0; j < sl.LineAdjudications.Count; j++)
			{
				TreeNode ndAdj = CView.NewLeaf(string.Format("Line Adjudication {0}", j + 1), 2);
				LineAdjudication myadj = sl.LineAdjudications[j];
				string title = string.Format("Other Payer ID:{0}, Paid: {1:C}, Unit: {2} Revenue Code: {3}",
					myadj.OtherPayerID, myadj.PaidAmount, myadj.Quantity, myadj.NUBC);
				ndAdj.Nodes.Add(CView.NewLeaf(title, 2));
				CView.AddProcCode(myadj.ProcedureCode, ndAdj, "Procedure");
				title = string.Format("Payment Date: {0:d}, Patient Responsible: {1:C}, Line bundle No:{2}",
					myadj.AdjudicationPaymentDate, myadj.RemainingPatientAmount, myadj.BundledLineNo);
				ndAdj.Nodes.Add(CView.NewLeaf(title, 2));
				ndSL.Nodes.Add(ndAdj);
			}
		}
		/// <summary>
		/// Groups all other-subscriber entries under one "Other Subscribers" node, numbered from 1.
		/// Each entry shows a name and relationship leaf, and a leaf pairing the name's ID code
		/// with the insured group name. Nothing is added for a null or empty list.
		/// </summary>
		private static void AddOtherSubscribersInfo(TreeNode ndClaim, List<OtherSubscriber> otherSubscribers)
		{
			if (otherSubscribers == null) return;
			if (otherSubscribers.Count == 0) return;
			TreeNode myRoot = CView.NewNode("Other Subscribers");
			for (int j = 0; j < otherSubscribers.Count; j++)
			{
				OtherSubscriber subscriber = otherSubscribers[j];
				TreeNode ndOther = CView.NewNode(string.Format("Other Subscriber {0}", j + 1));
				ndOther.Nodes.Add(CView.NewLeaf(string.Format("Insured: {0:N}, Relationship: {1}", subscriber.OtherSubscriberPerson?.Name, subscriber.RelationshipCode), 2));
				ndOther.Nodes.Add(CView.NewLeaf("Policy No: " + subscriber.OtherSubscriberPerson?.Name?.IdCode.Code + ", Plan: " + subscriber.InsuredGroupName, 2));
				myRoot.Nodes.Add(ndOther);
			}
			ndClaim.Nodes.Add(myRoot);
		}
		// 1. Claim837IView
		/// <summary>
		/// 837I
		/// </summary>
		public static void Claim837IView(TreeView tv, BillingProvider bp, Subscriber sub, Patient pat, Claim clm, C837 Parent837)
		{
			ClaimI cm = clm as ClaimI;
			// Replaces the view's contents. The tree is cleared first, and then the header,
			// billing provider, subscriber and patient sections are added as top-level nodes in
			// that order. The claim section comes last, and each service line is appended under it
			// as a ServiceLineI.
			tv.Nodes.Clear();
			tv.Nodes.Add(C837Info(Parent837));
			BPInfo(tv, bp);
			SubInfo(tv, sub);
			PatInfo(tv, pat);
			// ClaimIInfo has already added the claim node to the tree, so the lines appended here
			// show up beneath it.
			TreeNode ndRoot = ClaimIInfo(tv, cm);
			if (clm.ServiceLines != null)
			{
				foreach (ServiceLine sl in cm.ServiceLines)
					ClaimILineInfo(ndRoot, sl as ServiceLineI);
			}
		}
		/// <summary>
		/// Fills the institutional claim node in a fixed order. CLM fields come first, then patient
		/// amount, admission and discharge, statement dates, references, notes, CRC and diagnosis
		/// groups, and finally the optional providers and other subscribers. The node is added to
		/// tv before it is returned, so lines can be attached afterwards.
		/// </summary>
		private static TreeNode ClaimIInfo(TreeView tv, ClaimI claim)
		{
			TreeNode ndRoot = CView.NewNode("Claim Info");
			//1. required
			//1.1 patient account&Amount&codes
			AddCLMInfo(ndRoot, claim);
			//1.3 Admission date
			if (claim.PatientAmountPaid != null)
				ndRoot.Nodes.Add(CView.NewLeaf(
					string.Format("Patient Responsible Amount: {0:C}", claim.PatientAmountPaid.Value), 2));
			if (claim.AdmissionDateTime != null)
			{
				// When the stored format code is DT, the g pattern is used and shows short date
				// plus short time. Any other code uses the d pattern, which shows the date alone.
				string dtf = claim.AdmissionDateTimeFormat == "DT" ? string.Format("{0:g}", claim.AdmissionDateTime.Value) : string.Format("{0:d}", claim.AdmissionDateTime.Value);

				ndRoot.Nodes.Add(CView.NewLeaf(
					"Admission Date (Time): " + dtf, 2));
			}
			// Only the time of day of the discharge value is displayed, using the t pattern.
			if (claim.DischargedDateTime != null)
				ndRoot.Nodes.Add(CView.NewLeaf(
					string.Format("Discharge hour: {0:t}", claim.DischargedDateTime.Value), 2));
			CView.AddDateRange(claim.StatementBeginDate, claim.StatementEndDate, ndRoot, "Claim Statement Date");
			//1.4 all codes
			AddREFs(ndRoot, claim.REFs);
			AddNotes(ndRoot, claim.Notes);
			AddCRC(ndRoot, claim.CRC);
			AddHIs(ndRoot, claim);
			//2. not req'd
			ProviderInfo(ndRoot, "Attending Provider", claim.AttendingProvider);
			ProviderInfo(ndRoot, "Operating Physician", claim.OperatingPhysician);
			ProviderInfo(ndRoot, "Other Operating Physician", claim.OtherOperatingPhysician);
			ProviderInfo(ndRoot, "Rendering Provider", claim.RenderingProvider);
			ProviderInfo(ndRoot, "Service Facility", claim.ServiceFacility, true);
			ProviderInfo(ndRoot, "Referring Provider", claim.ReferringProvider);
			AddOtherSubscribersInfo(ndRoot, claim.OtherSubscribers);
			tv.Nodes.Add(ndRoot);
			return ndRoot;
		}
		/// <summary>
		/// Always adds four leaves, whatever values are present; null values appear as empty text.
		/// The total charge uses the currency pattern, so the output depends on the current
		/// culture.
		/// </summary>
		private static void AddCLMInfo(TreeNode ndParent, ClaimI claim)
		{
			ndParent.Nodes.Add(CView.NewLeaf("Patient Account: " + claim.PatientControlNo, 2));
			ndParent.Nodes.Add(CView.NewLeaf(string.Format(
			"Claim Amount: {0:C},  Type of Bill: {1}", claim.TotalCharge, claim.TypeOfBill), 2));
			ndParent.Nodes.Add(CView.NewLeaf(string.Format(
			"Plan Assigned: {0},  Patient Benefit Assigned: {1},  ROI: {2},  Delay Reason: {3}",
			claim.ProviderAcceptAssigment, claim.BenefitAssignment,
			claim.ROI, claim.DelayReason), 2));
			ndParent.Nodes.Add(CView.NewLeaf(string.Format(
			"Admission type: {0},  Source: {1}, Patient Status:  {2}",
			claim.AdmissionTypeCode, claim.AdmissionSourceCode, claim.PatientStatusCode), 2));
		}
		/// <summary>
		/// Each REF is labelled by looking up its qualifier in _RefID, for example G1 gives "Prior
		/// Authorization No", and all REFs are grouped under one node. A null or empty list adds
		/// nothing.
		/// </summary>
		private static void AddREFs(TreeNode ndParent, List<Data.Segment.REF> REFs)
		{
			if (REFs == null) return;
			if (REFs.Count == 0) return;
			TreeNode myRoot = CView.NewNode("ID and Reference No");
			foreach (Data.Segment.REF aRef in REFs)
			{
				string desc = CView.CodeLookup(_RefID, aRef.IDQualifier);
				myRoot.Nodes.Add(CView.NewLeaf(desc + ": " + aRef.ID, 2));
			}
			ndParent.Nodes.Add(myRoot);
		}
		/// <summary>
		/// REF qualifier to label table, read only by AddREFs.
		/// </summary>
		private static Dictionary<string, string> _RefID = new Dictionary<string, string>() {
		{ "4N", "Service Authorization Exception Code" },
		{"9F", "Referral Number"},
		{"G1", "Prior Authorization No"},
		{"F8", "Payer Claim Control No"},
		{"9A", "Repriced Claim Reference No"},
		{"9C","Adjusted Repriced Claim Reference No" },
		{"LX","Investigational Device Exemption ID" },
		{"D9","VAN Trace Number" },
		{"LU","Auto Accident State Code" },
		{"EA","Medical Record Number" },
		{"P4","Demostration Project ID" },
		{"G4","Peer Review Authorization Number" }};

		/// <summary>
		/// Only a CRC whose category is ZZ produces output. It is shown as one leaf with the YesNo
		/// value followed by each condition code, separated by spaces. A null CRC or any other
		/// category adds nothing.
		/// </summary>
		private static void AddCRC(TreeNode ndClaim, Calvirix.Hipaa.Data.Segment.CRC crc)
		{
			if (crc == null) return;
			if (crc.Category == "ZZ")
			{
				string title = "EPSDT referral given to patient: " + crc.YesNo + ", Condition codes:";
				foreach (string code in crc.ConditionCodes) title += " " + code;
				ndClaim.Nodes.Add(CView.NewLeaf(title, 2));
			}
		}
		/// <summary>
		/// Used for both the institutional claim and its lines. It needs a non-null Notes, a
		/// non-null Codes list and at least one code before it creates the Notes node. Each note is
		/// shown as "Qualifier: Code".
		/// </summary>
		private static void AddNotes(TreeNode ndClaim, QuoteCodes Notes)
		{
			if (Notes == null) return;
			if (Notes.Codes == null) return;
			if (Notes.Codes.Count == 0) return;
			TreeNode myRoot = CView.NewNode("Notes");
			foreach (QuoteCode code in Notes.Codes)
			{
				myRoot.Nodes.Add(CView.NewLeaf(code.Qualifier + ": " + code.Code, 2));
			}
			ndClaim.Nodes.Add(myRoot);
		}
		/// <summary>
		/// Always adds a Diagnosis Codes node with the principal code leaf. The leaf is added even
		/// when PrincipalDiagCode returns null, and VPDC?.Code then leaves the value empty. Each
		/// later group is added in fixed order, and only when non-empty. Count is read directly, so
		/// each list property here must be non-null. Every group passes a one-letter option to
		/// CView.Codes2String.
		/// </summary>
		private static void AddHIs(TreeNode ndParent, ClaimI claim)
		{
			TreeNode myRoot = CView.NewNode("Diagnosis Codes");
			DiagCode VPDC = claim.PrincipalDiagCode();
			//required
			myRoot.Nodes.Add(CView.NewLeaf("Principle Diag Code: " + VPDC?.Code, 2));
			//ER
			if (!string.IsNullOrEmpty(claim.AdmittingCode))
				myRoot.Nodes.Add(CView.NewLeaf("Admitting Diag Code: " + claim.AdmittingCode, 2));
			//Ambulance
			if (claim.Reason4VisitCodes.Count > 0)
			{
				string title = CView.Codes2String(claim.Reason4VisitCodes, "s");
				myRoot.Nodes.Add(CView.NewLeaf("Reason for Visit: " + title, 2));
			}
			//inpatient
			if (claim.ExternalInjuryCodes.Count > 0)
			{
				string title = CView.Codes2String(claim.ExternalInjuryCodes, "y");
				myRoot.Nodes.Add(CView.NewLeaf("External Injury (present on admission): " + title, 2));
			}
			if (claim.OtherDiagnosisCodes.Count > 0)
			{
				string title = CView.Codes2String(claim.OtherDiagnosisCodes, "y");
				myRoot.Nodes.Add(CView.NewLeaf("Other Diagnosis (present on admission): " + title, 2));
			}
			// The principal procedure leaf appears only when its code is non-empty. Its date uses
			// the short date pattern.
			if (!string.IsNullOrEmpty(claim.PrincipleProcCode))
				myRoot.Nodes.Add(CView.NewLeaf(string.Format("Principal Procedure Code: {0} Date:{1:d}",
				claim.PrincipleProcCode, claim.PrincipleProcDate), 2));
			if (claim.OtherProcedureCodes.Count > 0)
			{
				string title = CView.Codes2String(claim.OtherProcedureCodes, "d");
				myRoot.Nodes.Add(CView.NewLeaf("Other Procedure (Date): " + title, 2));
			}
			if (claim.OccSpanCodes.Count > 0)
			{
				string title = CView.Codes2String(claim.OccSpanCodes, "r");
				myRoot.Nodes.Add(CView.NewLeaf("Occurrence Span (Date Range): " + title, 2));
			}
			if (claim.OccCodes.Count > 0)
			{
				string title = CView.Codes2String(claim.OccCodes, "d");
				myRoot.Nodes.Add(CView.NewLeaf("Occurrence: " + title, 2));
			}
			if (claim.ValueCodes.Count > 0)
			{
				string title = CView.Codes2String(claim.ValueCodes, "m");
				myRoot.Nodes.Add(CView.NewLeaf("Value Codes: " + title, 2));
			}

			if (claim.ConditionDiagCodes.Count > 0)
			{
				string title = CView.Codes2String(claim.ConditionDiagCodes, "s");
				myRoot.Nodes.Add(CView.NewLeaf("Condition Codes: " + title, 2));
			}
			if (claim.TreatmentCodes.Count > 0)
			{
				string title = CView.Codes2String(claim.TreatmentCodes, "s");
				myRoot.Nodes.Add(CView.NewLeaf("Treatment Codes: " + title, 2));
			}
			if (!string.IsNullOrEmpty(claim.DRG))
				myRoot.Nodes.Add(CView.NewLeaf("DRG: " + claim.DRG, 2));
			ndParent.Nodes.Add(myRoot);
		}
		/// <summary>
		/// Builds one institutional service line node. The title shows the line number and the
		/// control number if there is one. It is followed by the SV2 details, the date range, the
		/// repricing references when either is present, notes, drug, the line providers without
		/// addresses, and the adjudications. The node is attached to the claim only after all
		/// children are added.
		/// </summary>
		private static void ClaimILineInfo(TreeNode ndClaim, ServiceLineI sl)
		{
			string title = string.Format("Service Line {0}", sl.LineNumber);
			if (!string.IsNullOrEmpty(sl.LineItemControlNo))
				title += ", Line Ctrl No: " + sl.LineItemControlNo;
			TreeNode ndSL = CView.NewNode(title);
			SV2Info(ndSL, sl);
			CView.AddDateRange(sl.ServiceDate, sl.ServiceEndDate, ndSL, "Service Date");
			if (!string.IsNullOrEmpty(sl.RepricedLineItemRefNo) || !string.IsNullOrEmpty(sl.AdjustedRepricedLineItemRefNo))
				ndSL.Nodes.Add(CView.NewLeaf("Repriced Line No: " + sl.RepricedLineItemRefNo + ", Adjusted Repriced Line No: "
					+ sl.AdjustedRepricedLineItemRefNo, 2));
			AddNotes(ndSL, sl.Notes);
			DrugInfo(ndSL, sl);

			//more providers
			ProviderInfo(ndSL, "Operating Provider", sl.OperatingPhysician, false);
			ProviderInfo(ndSL, "Other Operating Provider", sl.OtherOperatingPhysician, false);
			ProviderInfo(ndSL, "Rendering Provider", sl.RenderingProvider, false);
			ProviderInfo(ndSL, "Referring Provider", sl.ReferringProvider, false);
			LineAdjudicationInfo(ndSL, sl);

			ndClaim.Nodes.Add(ndSL);
		}
		private static void SV2Info(TreeNode ndSL, ServiceLineI sl)
		{
			// Always adds the procedure, NUBC and charge leaves. The not-covered amount is
			// appended to the charge leaf only when it is not null. Example: charge 100, quantity
			// 2, unit UN gives "Charged: $100.00, Quantity: 2 (Unit: UN)" under a US culture.
			CView.AddProcCode(sl.ProcedureCode, ndSL, "Procedure");
			ndSL.Nodes.Add(CView.NewLeaf("NUBC: " + sl.NUBC, 2));
			string title = string.Format("Charged: {0:C}, Quantity: {1} (Unit: {2})",
				sl.Charged, sl.Quantity, sl.UnitCode);
			if (sl.ChargedNotCovered != null)
				title += string.Format(",  Not Covered: {0:C}", sl.ChargedNotCovered);
			ndSL.Nodes.Add(CView.NewLeaf(title, 2));
		}
		// 3. Claim837PView
		/// <summary>
		/// 837P
		/// </summary>
		public static void Claim837PView(TreeView tv, BillingProvider bp, Subscriber sub, Patient pat, Claim clm, C837 Parent837)
		{
			ClaimP cm = clm as ClaimP;
			// Same section order as Claim837IView, but ClaimPInfo and ClaimPLineInfo supply the
			// professional content.
			tv.Nodes.Clear();
			tv.Nodes.Add(C837Info(Parent837));
			BPInfo(tv, bp);
			SubInfo(tv, sub);
			PatInfo(tv, pat);
			TreeNode ndRoot = ClaimPInfo(tv, cm);
			if (clm.ServiceLines != null)
			{
				foreach (ServiceLine sl in cm.ServiceLines)
					ClaimPLineInfo(ndRoot, sl as ServiceLineP);
			}
		}
		/// <summary>
		/// Diagnosis codes are listed flat here. The principal code comes first, then additional
		/// codes without qualifiers, then anesthesia codes with qualifiers; DiagCodesInfo skips any
		/// empty list. Condition codes, prior authorization and medical record number appear only
		/// when non-empty. Service location and ambulance locations pass true so their addresses
		/// are shown.
		/// </summary>
		private static TreeNode ClaimPInfo(TreeView tv, ClaimP claim)
		{
			TreeNode ndRoot = CView.NewNode("Claim Info");
			ndRoot.Nodes.Add(CView.NewLeaf("Patient Account: " + claim.PatientControlNo, 2));
			DiagCode VPDC = claim.PrincipalDiagCode();
			ndRoot.Nodes.Add(CView.NewLeaf("Principle Diag Code: " + VPDC?.Code, 2));
			var myList = claim.AdditionalDiagCodes();
			DiagCodesInfo(ndRoot, "Additional Diag Codes", myList);
			myList = claim.AnesthesiaCodes();
			DiagCodesInfo(ndRoot, "Anesthesia Codes", myList, true);
			if (!string.IsNullOrEmpty(claim.ConditionCodes))
				ndRoot.Nodes.Add(CView.NewLeaf("Condition Codes: " + claim.ConditionCodes, 2));
			if (!string.IsNullOrEmpty(claim.PriorAuthoNo))
				ndRoot.Nodes.Add(CView.NewLeaf("Prior Autho No: " + claim.PriorAuthoNo, 2));
			if (!string.IsNullOrEmpty(claim.MedicalRecordNo))
				ndRoot.Nodes.Add(CView.NewLeaf("Medical Record No: " + claim.MedicalRecordNo, 2));
			ProviderInfo(ndRoot, "Referring Primary Care Provider", claim.ReferringPrimaryCare);
			ProviderInfo(ndRoot, "Referring Provider", claim.ReferringProvider);
			ProviderInfo(ndRoot, "Rendering Provider", claim.RenderingProvider);
			ProviderInfo(ndRoot, "Service location", claim.ServiceFacility, true);
			ProviderInfo(ndRoot, "Supervising Provider", claim.SupervisingProvider);
			ProviderInfo(ndRoot, "Ambulance Pickup", claim.AmbulancePickUpLocation, true);
			ProviderInfo(ndRoot, "Ambulance Dropoff", claim.AmbulanceDropOffLocation, true);
			AddOtherSubscribersInfo(ndRoot, claim.OtherSubscribers);
			tv.Nodes.Add(ndRoot);
			return ndRoot;
		}
		/// <summary>
		/// Professional line layout, in order: procedure and charge leaves, SV1 flags and diagnosis
		/// pointers, optional DME details, date range and drug. Nine provider roles follow, and
		/// only the two ambulance locations include addresses. Line adjudications come last.
		/// </summary>
		private static void ClaimPLineInfo(TreeNode ndClaim, ServiceLineP sl)
		{
			string title = string.Format("Service Line {0}", sl.LineNumber);
			if (!string.IsNullOrEmpty(sl.LineItemControlNo))
				title += ", Line Ctrl No: " + sl.LineItemControlNo;
			TreeNode ndSL = CView.NewNode(title);
			CView.AddProcCode(sl.ProcedureCode, ndSL, "Procedure");
			ndSL.Nodes.Add(CView.NewLeaf(string.Format("Charged: {0:C}, Quantity: {1} (Unit: {2})",
				sl.Charged, sl.Quantity, sl.UnitCode), 2));
			SV1Info(ndSL, sl);
			SV5Info(ndSL, sl);
			CView.AddDateRange(sl.ServiceDate, sl.ServiceEndDate, ndSL, "Service Date");
			DrugInfo(ndSL, sl);
			//more providers
			ProviderInfo(ndSL, "Rendering Provider", sl.RenderingProvider);
			ProviderInfo(ndSL, "Purchased Service Provider", sl.PurchasedServiceProvider);
			ProviderInfo(ndSL, "Service Facility Location", sl.ServiceFacility);
			ProviderInfo(ndSL, "Supervising Provider", sl.SupervisingProvider);
			ProviderInfo(ndSL, "Ordering Provider", sl.OrderingProvider);
			ProviderInfo(ndSL, "Referring Primary Care Provider", sl.ReferringPrimaryCare);
			ProviderInfo(ndSL, "Referring Provider", sl.ReferringProvider);
			ProviderInfo(ndSL, "Ambulance Pickup", sl.AmbulancePickUpLocation, true);
			ProviderInfo(ndSL, "Ambulance Dropoff", sl.AmbulanceDropOffLocation, true);
			LineAdjudicationInfo(ndSL, sl);
			ndClaim.Nodes.Add(ndSL);
		}
		/// <summary>
		/// Both leaves are always added. Each pointer is left-aligned in a three-character field
		/// ({0,-3}), so pointers 1 and 2 render as "1:1   2:2" and the columns stay aligned. A null
		/// pointer becomes blank padding.
		/// </summary>
		private static void SV1Info(TreeNode ndParent, ServiceLineP sl)
		{
			string title = "EMG: " + sl.EMG + ", EPSDT: " + sl.EPSDT + ", Family Plan: " + sl.FamilyPlan + ", CoPay: " +
						sl.CoPayStatus + ", Place of Svc: " + sl.PlaceOfService;
			ndParent.Nodes.Add(CView.NewLeaf(title, 2));
			title = string.Format("Diag Code Pointers: 1:{0,-3} 2:{1,-3} 3:{2,-3} 4:{3,-3}", sl.DiagCodePointer1, sl.DiagCodePointer2,
								sl.DiagCodePointer3,
								sl.DiagCodePointer4);
			ndParent.Nodes.Add(CView.NewLeaf(title, 2));

		}
		private static void SV5Info(TreeNode ndParent, ServiceLineP sl)
		{
			// DME details appear only when a DME procedure code exists. The frequency code is
			// translated through _RentalUnit, so 4 becomes Monthly. The rental price uses the
			// currency pattern, while the purchase price is shown as-is.
			if (!string.IsNullOrEmpty(sl.DmeHCPCS))
			{
				string title = "DME, Durable Medical Equipment Procedure Code: " + sl.DmeHCPCS;
				ndParent.Nodes.Add(CView.NewLeaf(title, 2));
				string C = CView.CodeLookup(_RentalUnit, sl.DmeFrequencyCode);
				title = string.Format("DME, Length Required: {0}, Rental Price:: {1:C}, Purchase Price:: {2}, Rental Unit: {3}",
				sl.DmeDaysRequired, sl.DmeRentalPrice, sl.DmePurchasePrice, C);
				ndParent.Nodes.Add(CView.NewLeaf(title, 2));
			}
		}

		/// <summary>
		/// DME rental frequency codes mapped to labels, read only by SV5Info.
		/// </summary>
		private static Dictionary<string, string> _RentalUnit = new Dictionary<string, string>() {
		{"1","Weekly" },
		{"4","Monthly" },
		{"6","Daily" }};


		/// <summary>
		/// Set by BuildTree and read by addServiceLine to decide whether dental details are shown.
		/// It stays null until BuildTree runs.
		/// </summary>
		private CEdiFile _edi;
		/// <summary>
		/// Entry point for the full-hierarchy view under a caller-supplied root. _edi is stored
		/// before any service line is built. Submitter, Receiver and their names are dereferenced
		/// without null checks, so both loops must have been parsed by the constructor.
		/// </summary>
		public void BuildTree(CEdiFile edi, TreeNode ndRoot)
		{
			_edi = edi;
			ndRoot.Nodes.Add(CUi.NewItem(string.Format("Transaction Purpose={0} Batch#={1} Batch Date={2:D} Type={3}",
				PurposeCode, BatchReferenceNo, BatchDateTime, TypeCode)));
			ndRoot.Nodes.Add(CUi.NewItem("Submitter: " + Submitter.Name.NameAndID()));
			ndRoot.Nodes.Add(CUi.NewItem("Receiver: " + Receiver.Name.NameAndID()));
			// Billing providers are added in list order. Each one expands into subscribers,
			// patients, claims and lines.
			for (int i = 0; i < BillingProviders.Count; i++)
			{
				BillingProvider bp = BillingProviders[i];
				ndRoot.Nodes.Add(buildBillingProvider(bp));
			}
		}
		/// <summary>
		/// The folder is titled with the provider's name and ID, followed by the address leaf. When
		/// PayTo exists, its name and address are each added only if their text is non-empty. One
		/// child folder per subscriber follows.
		/// </summary>
		private TreeNode buildBillingProvider(BillingProvider bp)
		{
			TreeNode ndRoot = CUi.NewFolder("Provider: " + bp.Provider.Name.NameAndID());
			ndRoot.Nodes.Add(CUi.NewItem(bp.Provider.Address.ToString()));
			if (bp.PayTo != null)
			{
				if (!string.IsNullOrEmpty(bp.PayTo.Name.NameAndID()))
					ndRoot.Nodes.Add(CUi.NewItem("Pay-to Name: " + bp.PayTo.Name.NameAndID()));
				if (!string.IsNullOrEmpty(bp.PayTo.Address.ToString()))
					ndRoot.Nodes.Add(CUi.NewItem("Pay-to Address: " + bp.PayTo.Address.ToString()));
			}
			for (int j = 0; j < bp.Subscribers.Count; j++)
			{
				Subscriber sub = bp.Subscribers[j];
				ndRoot.Nodes.Add(buildSubscriber(sub));
			}
			return ndRoot;
		}

		/// <summary>
		/// The title combines the name and ID, the result of sub.Insurance() and the group policy
		/// number. The address is added only when its text is non-empty, and the payer leaves only
		/// when a payer exists. Patients follow in list order.
		/// </summary>
		private TreeNode buildSubscriber(Subscriber sub)
		{
			TreeNode ndRoot = CUi.NewFolder(string.Format("Subscriber: {0} Ins={1} Ins #={2}",
				sub.Person.Name.NameAndID(), sub.Insurance(), sub.GroupPolicyNumber));
			if (sub.Person.Address.ToString().Length > 0) ndRoot.Nodes.Add(CUi.NewItem(sub.Person.Address.ToString()));
			if (sub.Payer != null)
			{
				ndRoot.Nodes.Add(CUi.NewItem("Payer: " + sub.Payer.Name));
				if (!string.IsNullOrEmpty(sub.Payer.Address.ToString()))
					ndRoot.Nodes.Add(CUi.NewItem("Payer Address: " + sub.Payer.Address.ToString()));
			}
			for (int j = 0; j < sub.Patients.Count; j++)
			{
				Patient pat = sub.Patients[j];
				ndRoot.Nodes.Add(buildPatient(pat));
			}
			return ndRoot;
		}

		/// <summary>
		/// Unlike the subscriber, the patient address leaf is added even when its text is empty.
		/// Claims follow in list order.
		/// </summary>
		private TreeNode buildPatient(Patient pat)
		{
			TreeNode ndRoot = CUi.NewFolder(string.Format("Patient:  {0} relation= {1}",
				pat.Person.Name.NameAndID(), pat.RelationshipCode));
			ndRoot.Nodes.Add(CUi.NewItem(pat.Person.Address.ToString()));
			for (var j = 0; j < pat.Claims.Count; j++)
			{
				Claim claim = pat.Claims[j];
				ndRoot.Nodes.Add(buildClaim(claim));
			}
			return ndRoot;
		}

		private TreeNode buildClaim(Claim claim)
		{
			TreeNode ndRoot = new TreeNode(string.Format("Claim # {0} total charge:{1:C2}",
				claim.PatientControlNo, claim.TotalCharge));
			string icd10 = "";
			string icd9 = "";
			string o = "";
			// Diagnosis codes are sorted into three comma-joined buckets by qualifier. Example: BK
			// 111, ABK 222 and XX 333 give the leaves "ICD-9: 111", "ICD-10: 222" and "Other
			// Diagnostic codes: XX:333". An empty bucket adds no leaf.
			foreach (var dc in claim.DiagCodes)
			{
				switch (dc.Qualifier)
				{
					case "BK":// For transactions under HIPAA Version 4010, the Healthcare Delivery Diagnosis Code.
							  //	For transactions under HIPAA Version 4020 and higher, the ICD-9-CM Principal Diagnosis.
						if (icd9.Length > 0) icd9 += ", ";
						icd9 += dc.Code;
						break;
					case "ABK"://For transactions under HIPAA Version 4010, the Other Diagnosis.
							   //For transactions under HIPAA Version 4020 and higher, the 
							   //	ICD-9-CM Other Diagnosis or the ICD-10-CM Principal Diagnosis.
						if (icd10.Length > 0) icd10 += ", ";
						icd10 += dc.Code;
						break;
					default:
						if (o.Length > 0) o += ", ";
						o = o + dc.Qualifier + ":" + dc.Code;
						break;

				}
			}
			if (icd9.Length > 0) ndRoot.Nodes.Add(CUi.NewItem("ICD-9: " + icd9));
			if (icd10.Length > 0) ndRoot.Nodes.Add(CUi.NewItem("ICD-10: " + icd10));
			if (o.Length > 0) ndRoot.Nodes.Add(CUi.NewItem("Other Diagnostic codes: " + o));

			// The type checks choose the provider roles and the other-subscriber layout. A claim
			// of any other type gets only the diagnosis leaves and its service lines.
			if (claim is ClaimI)
			{
				ClaimI claimI = claim as ClaimI;
				addProvider(ndRoot, claimI.AttendingProvider, "Attending Provider");
				addProvider(ndRoot, claimI.OperatingPhysician, "Operating Physician");
				addProvider(ndRoot, claimI.OtherOperatingPhysician, "Other Operating Physician");
				addProvider(ndRoot, claimI.RenderingProvider, "Rendering Provider");
				addProvider(ndRoot, claimI.ServiceFacility, "Service Facility");
				addProvider(ndRoot, claimI.ReferringProvider, "Referring Provider");
				DisplayOtherSubscribersI(ndRoot, claimI.OtherSubscribers);
			}
			else if (claim is ClaimP)
			{
				ClaimP claimP = claim as ClaimP;
				addProvider(ndRoot, claimP.ReferringProvider, "Referring Provider");
				addProvider(ndRoot, claimP.ReferringPrimaryCare, "Referring Primary Care Provider");
				addProvider(ndRoot, claimP.RenderingProvider, "Rendering Provider");
				addProvider(ndRoot, claimP.ServiceFacility, "Service Facility");
				addProvider(ndRoot, claimP.SupervisingProvider, "Supervising Provider");
				addProvider(ndRoot, claimP.AmbulancePickUpLocation, "Ambulance Pickup");
				addProvider(ndRoot, claimP.AmbulanceDropOffLocation, "Ambulance Dropoff");
				DisplayOtherSubscribersP(ndRoot, claimP.OtherSubscribers);
			}
			foreach (ServiceLine sl in claim.ServiceLines)
			{
				addServiceLine(ndRoot, sl);
			}
			return ndRoot;
		}

		/// <summary>
		/// Adds one numbered node per other subscriber directly under the claim. Each node holds
		/// the person, the payer, six professional provider roles, and each payment adjustment as
		/// its own item. Others must be non-null because Count is read directly.
		/// </summary>
		private void DisplayOtherSubscribersP(TreeNode ndRoot, List<OtherSubscriber> Others)
		{
			if (Others.Count > 0)
			{
				int i = 1;
				foreach (OtherSubscriber os in Others)
				{
					TreeNode ndOSP = new TreeNode("Other Subscriber " + i.ToString());
					ndRoot.Nodes.Add(ndOSP);
					addPerson(ndOSP, os.OtherSubscriberPerson, "Other Sub");
					addPayer(ndOSP, os.OtherPayer, "Other Payer");
					addProvider(ndOSP, os.OtherPayerReferringProvider, "Other Payer Referring");
					addProvider(ndOSP, os.OtherPayerReferringPrimaryCareProvider, "Other Payer Referring Primary Care");
					addProvider(ndOSP, os.OtherPayerRenderingProvider, "Other Payer Rendering");
					addProvider(ndOSP, os.OtherPayerServiceFacility, "Other Payer Service Facility");
					addProvider(ndOSP, os.OtherPayerSupervisingProvider, "Other Payer Supervising");
					addProvider(ndOSP, os.OtherPayerBillingProvider, "Other Payer Billing");
					foreach (PmtAdjustment adj in os.Adjustments)
					{ ndOSP.Nodes.Add(CUi.NewItem("Adjustments: " + adj.ToString())); }
					i++;
				}
			}
		}
		/// <summary>
		/// Institutional counterpart with seven provider roles: attending, operating and other
		/// operating replace referring primary care and supervising.
		/// </summary>
		private void DisplayOtherSubscribersI(TreeNode ndRoot, List<OtherSubscriber> Others)
		{
			if (Others.Count > 0)
			{
				int i = 1;
				foreach (OtherSubscriber os in Others)
				{
					TreeNode ndOSI = new TreeNode("Other Subscriber " + i.ToString());
					ndRoot.Nodes.Add(ndOSI);
					addPerson(ndOSI, os.OtherSubscriberPerson, "Other Sub");
					addPayer(ndOSI, os.OtherPayer, "Other Payer");
					addProvider(ndOSI, os.OtherPayerAttendingProvider, "Other Payer Attending");
					addProvider(ndOSI, os.OtherPayerOperatingProvider, "Other Payer Operating");
					addProvider(ndOSI, os.OtherPayerOtherOperatingProvider, "Other Payer Other Operating");
					addProvider(ndOSI, os.OtherPayerServiceFacility, "Other Payer Service Facility");
					addProvider(ndOSI, os.OtherPayerRenderingProvider, "Other Payer Rendering");
					addProvider(ndOSI, os.OtherPayerReferringProvider, "Other Payer Referring");
					addProvider(ndOSI, os.OtherPayerBillingProvider, "Other Payer Billing");
					foreach (PmtAdjustment adj in os.Adjustments)
					{ ndOSI.Nodes.Add(CUi.NewItem("Adjustments: " + adj.ToString())); }
					i++;
				}
			}
		}

		/// <summary>
		/// addPayer, addPerson and addProvider share one rule: nothing is added unless the object,
		/// its Name and Name.Last are all present. Payers and persons display Name.ToString().
		/// </summary>
		private void addPayer(TreeNode ndRoot, USPayer payer, string title)
		{
			if ((payer != null) && (payer.Name != null) && !string.IsNullOrEmpty(payer.Name.Last))
				ndRoot.Nodes.Add(CUi.NewItem(title + ": " + payer.Name.ToString()));
		}
		private void addPerson(TreeNode ndRoot, USPerson person, string title)
		{
			if ((person != null) && (person.Name != null) && !string.IsNullOrEmpty(person.Name.Last))
				ndRoot.Nodes.Add(CUi.NewItem(title + ": " + person.Name.ToString()));
		}
		/// <summary>
		/// Providers display NameAndID() rather than ToString(), and no address is ever shown here.
		/// </summary>
		private void addProvider(TreeNode ndRoot, USProvider provider, string title)
		{
			if ((provider != null) && (provider.Name != null) && !string.IsNullOrEmpty(provider.Name.Last))
				ndRoot.Nodes.Add(CUi.NewItem(title + ": " + provider.Name.NameAndID()));
		}

		/// <summary>
		/// The line folder is added to the claim first and filled afterwards. The charge uses the
		/// two-decimal currency pattern. The procedure leaf, together with the diagnosis pointers,
		/// appears only when a procedure code exists.
		/// </summary>
		private void addServiceLine(TreeNode ndRoot, ServiceLine sl)
		{
			TreeNode ndSL = CUi.NewFolder("Service Line " + sl.LineNumber);
			ndRoot.Nodes.Add(ndSL);
			ndSL.Nodes.Add(CUi.NewItem(string.Format("Charge:{0:C2}", sl.Charged)));
			if (sl.ProcedureCode != null)
				ndSL.Nodes.Add(CUi.NewItem("Service code: " + sl.ProcedureCode.ToString() +
					" Diagnostic code pointer: " + DiagPointerString(sl)));
			// Dental details need both a ServiceLineD and a file standard of X5010_837D or
			// X4010_837D. Cavity codes are comma-joined, and teeth are numbered from 1.
			if (sl is ServiceLineD)
			{
				ServiceLineD d = sl as ServiceLineD;
				if ((_edi.HipaaStd == HIPAA_STD.X5010_837D) || (_edi.HipaaStd == HIPAA_STD.X4010_837D))
				{
					if ((d.CavityCodes != null) && (d.CavityCodes.Count > 0))
					{
						string s2 = "";
						foreach (string s in d.CavityCodes)
						{
							if (s2.Length > 0) s2 += ", ";
							s2 += s;
						}
						ndSL.Nodes.Add(CUi.NewItem("Cavity codes: " + s2));
					}
					if (!string.IsNullOrEmpty(d.CrownOrInlay))
						ndSL.Nodes.Add(CUi.NewItem("Crown or Inlay code: " + d.CrownOrInlay));
					if (d.ProcedureCount != null)
						ndSL.Nodes.Add(CUi.NewItem("Procedure Count: " + d.ProcedureCount.ToString()));
					int i = 1;
					foreach (Tooth t in d.Teeth)
					{
						ndSL.Nodes.Add(CUi.NewItem("Tooth " + i.ToString() + ": " + t.ToString()));
						i++;
					}
				}
			}
			// The service date is shown only together with unit or quantity, in one combined leaf.
			// A line that has neither gets no date leaf here.
			if ((!string.IsNullOrEmpty(sl.UnitCode)) || (sl.Quantity != null))
			{
				string s = "";
				if (sl.ServiceDate != null) s = "Service Date=" + sl.ServiceDate.ToString() + "    ";
				if ((!string.IsNullOrEmpty(sl.UnitCode)) || (sl.Quantity != null))
					s += string.Format("Unit={0}  Quantity={1}", sl.UnitCode, sl.Quantity);
				if (!string.IsNullOrEmpty(s)) ndSL.Nodes.Add(CUi.NewItem(s));
			}
			// Line-level providers depend on the line subtype and use the same last-name rule as
			// the claim level.
			if (sl is ServiceLineP)
			{
				ServiceLineP slp = sl as ServiceLineP;
				addProvider(ndSL, slp.RenderingProvider, "Rendering Provider");
				addProvider(ndSL, slp.PurchasedServiceProvider, "Purchasing Provider");
				addProvider(ndSL, slp.ServiceFacility, "Service Facility");
				addProvider(ndSL, slp.SupervisingProvider, "Supervising Provider");
				addProvider(ndSL, slp.OrderingProvider, "Ordering Provider");
				addProvider(ndSL, slp.ReferringProvider, "Referring Provider");
				addProvider(ndSL, slp.ReferringPrimaryCare, "Referring Primary Care Provider");
				addProvider(ndSL, slp.AmbulancePickUpLocation, "Ambulance Pickup Location");
				addProvider(ndSL, slp.AmbulanceDropOffLocation, "Ambulance Drop off Location");
			}
			else if (sl is ServiceLineI)
			{
				ServiceLineI sli = sl as ServiceLineI;
				addProvider(ndSL, sli.OperatingPhysician, "Operating Physician");
				addProvider(ndSL, sli.OtherOperatingPhysician, "Other Operating Physician");
				addProvider(ndSL, sli.RenderingProvider, "Rendering Provider");
				addProvider(ndSL, sli.ReferringProvider, "Referring Provider");
			}
			// Each adjudication adds a summary item followed by one item per line adjustment, all
			// flat inside a single folder. LineAdjudications must be non-null because Count is
			// read directly.
			if (sl.LineAdjudications.Count > 0)
			{
				TreeNode ndAdj = CUi.NewFolder("adjudication for line: " + sl.LineNumber);
				ndSL.Nodes.Add(ndAdj);
				foreach (LineAdjudication la in sl.LineAdjudications)
				{
					ndAdj.Nodes.Add(CUi.NewItem(string.Format("Paid: {0:C2} Patient: {1:C2}  Claim paid on: {2}",
						la.PaidAmount, la.RemainingPatientAmount, la.AdjudicationPaymentDate)));
					foreach (PmtAdjustment pa in la.LineAdjustments)
					{
						ndAdj.Nodes.Add(CUi.NewItem(string.Format("Group Code: {0} Reason Code: {1}  Adjust amount: {2:C2}",
							pa.GroupCode, pa.ReasonCode, pa.Amount)));
					}
				}
			}
		}
		/// <summary>
		/// Appends each non-null pointer in order 1 to 4, separated by a comma and space. Example:
		/// pointer 1 = 1 and pointer 3 = 3 with pointer 2 null give "1, 3".
		/// </summary>
		private string DiagPointerString(ServiceLine sl)
		{
			string s = "";
			if (sl.DiagCodePointer1 != null) s = sl.DiagCodePointer1.ToString();
			if (sl.DiagCodePointer2 != null) s = s + ", " + sl.DiagCodePointer2.ToString();
			if (sl.DiagCodePointer3 != null) s = s + ", " + sl.DiagCodePointer3.ToString();
			if (sl.DiagCodePointer4 != null) s = s + ", " + sl.DiagCodePointer4.ToString();
			return s;
		}
	}
}
