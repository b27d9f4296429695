/*
 * Turns the parsed node tree of an 834 enrollment transaction set into typed header fields, three
 * party names and a list of Member objects, and renders that data into WinForms TreeView nodes.
 * The constructor reads the BGN and REF segments, the 1000A–1000C name loops and every Loop 2000
 * in one pass. MemberView maps a selected document node to an index into Members and shows that
 * member. Member834View shows a member the caller already holds. Both views build their output
 * from the same static helpers, which label raw codes through the static dictionaries at the end
 * of the class.
 */
using Calvirix.Edi.Bin;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Calvirix.Hipaa.Data.H834
{
    /// <summary>
    /// Header values are set once by the constructor. Members keeps the order in which the Loop
    /// 2000 nodes are found, and MemberView relies on that order when it turns a tree position into
    /// an index.
    /// </summary>
    public class C834
        : TransactionSet
    {
		public string PurposeCode { get; set; }
		public string ReferenceNo { get; set; }
		public DateTime CreatedDateTime { get; set; }
		public string ActionCode { get; set; }
		public string MasterPolicyNumberQualifier { get; set; }
		public string MasterPolicyNumber { get; set; }
		public USName Sponsor { get; set; }
		public USName Payer { get; set; }
		public USName TPA { get; set; }
		public List<Member> Members { get; set; }

		/// <summary>
		/// Each lookup is optional. A missing BGN or REF leaves its properties at their defaults:
		/// null strings, and DateTime.MinValue for CreatedDateTime.
		/// </summary>
		public C834(CST st)
			: base(st)
		{
			clsNodeD ndRoot = st.DocNode;
			clsNodeD nd = CUtil.LocateSegment(ndRoot, "BGN");
			if (nd != null)
			{
				PurposeCode = CUtil.GetDE(nd, 1);
				ReferenceNo = CUtil.GetDE(nd, 2);
				// Elements 3 and 4 are passed together to EDIdate.EDI2DateTime to form a single
				// DateTime value.
				CreatedDateTime = EDIdate.EDI2DateTime(CUtil.GetDE(nd, 3), CUtil.GetDE(nd, 4));
				// Element 8 is the action code that C834Info later labels through _Actions.
				ActionCode = CUtil.GetDE(nd, 8);
			}

			nd = CUtil.LocateSegment(ndRoot, "REF");
			if (nd != null)
			{
				MasterPolicyNumberQualifier = CUtil.GetDE(nd, 1);
				MasterPolicyNumber = CUtil.GetDE(nd, 2);
			}

			// The three name parses only run when the sponsor grouping node exists. Without it,
			// Sponsor, Payer and TPA stay null, and C834Info reads them through ?. chains.
			if (CUtil.FindNode(ndRoot, "E Loops-Sponsor") != null)
			{
				Sponsor = USName.Parse(ndRoot, "Loop 1000A");
				Payer = USName.Parse(ndRoot, "Loop 1000B");
				TPA = USName.Parse(ndRoot, "Loop 1000C");
			}

			Members = new List<Member>();
			// One Member is created per Loop 2000 node, in the order FindNodes yields them. MyC834
			// is assigned after the Member constructor returns, so that constructor cannot use the
			// back-reference.
			foreach (var nd2 in CUtil.FindNodes(ndRoot, "Loop 2000"))
			{
				Member mem = new Member(nd2);
				mem.MyC834 = this;
				Members.Add(mem);
			}
		}

		/// <summary>
		/// Adds three text-only child nodes under ndRoot that point the user to the viewer on the
		/// Tool menu. No member data is rendered here.
		/// </summary>
		public void BuildTree(CEdiFile edi, TreeNode ndRoot)
		{
			TreeNode ndBrief = new TreeNode(' ' + "Members Info,  Use 'Tool' Menu to use 'New Viewer'.");
			ndRoot.Nodes.Add(ndBrief);
			ndBrief = new TreeNode(' ' + "Members Info,  Use 'Tool' Menu to use 'New Viewer'.");
			ndRoot.Nodes.Add(ndBrief);
			ndBrief = new TreeNode(' ' + "Members Info,  Use 'Tool' Menu to use 'New Viewer'.");
			ndRoot.Nodes.Add(ndBrief);
		}

		/// <summary>
		/// The tree is cleared and the caption root is added before any check. A node that does not
		/// belong to an 834 transaction therefore leaves only an empty caption root.
		/// </summary>
		public static void MemberView(clsNodeD ndST, clsNodeD ndMember, TreeView tv)
		{
			tv.Nodes.Clear();
			var tn = new TreeNode("834 Member Benefit Info");
			tv.Nodes.Add(tn);

			// The pattern match fails, and the method returns, when ndST, its Transaction or
			// HipaaData is null, or when HipaaData is not a C834.
			if (!(ndST?.Transaction?.HipaaData is C834 c834))
			{
				return;
			}

			// nth counts the siblings directly before ndMember whose text contains "MEMBER LEVEL",
			// and the walk stops at the first sibling without it. Example: if ndMember follows two
			// such siblings, which follow a header node, nth is 2 and Members[2] is shown. This
			// only works if the member nodes are consecutive siblings in the same order as
			// Members.
			int nth = 0;

			clsNodeD ndP = ndMember.PrevNode as clsNodeD;
			while (ndP != null)
			{
				// The test is a substring match, so any sibling whose text contains the marker
				// anywhere is counted.
				if (ndP.Text.IndexOf("MEMBER LEVEL") < 0)
					break;
				else
					nth += 1;
				ndP = ndP.PrevNode as clsNodeD;
			}

			CreateMemberView(tn, c834, nth);

			// All levels are expanded once the whole subtree is built, so every detail leaf is
			// visible without clicking.
			tn.ExpandAll();
		}



		/// <summary>
		/// nth starts at 0 and only grows, so it is never negative, but it can exceed the list. An
		/// index at or past Members.Count adds one message node showing both numbers instead of
		/// reading the list.
		/// </summary>
		static void CreateMemberView(TreeNode ndRoot, C834 c834, int nth)
		{
			if (nth<c834.Members.Count)
			{
				var member = c834.Members[nth];

				ndRoot.Nodes.Add(MemberInfo(member)); // Subscriber
				ndRoot.Nodes.Add(HealthCoverage(member));
				ndRoot.Nodes.Add(Disability(member));
				ndRoot.Nodes.Add(Reporting(member));
			}
			else
				ndRoot.Nodes.Add(new TreeNode( $"Invalid member selected. index:{nth}, count:{c834.Members.Count}" ));
		}


		/// <summary>
		/// Renders a member the caller already holds, together with the Parent834 header summary,
		/// as five top-level nodes. Unlike MemberView, it does no sibling counting and no index
		/// lookup.
		/// </summary>
		public static void Member834View(TreeView tv, Member mb, C834 Parent834 )
        {
			tv.Nodes.Clear();
			tv.Nodes.Add(C834Info(Parent834));
			tv.Nodes.Add(MemberInfo(mb));
			tv.Nodes.Add(HealthCoverage(mb));
			tv.Nodes.Add(Disability(mb));
			tv.Nodes.Add(Reporting(mb));

		}

		static TreeNode C834Info(C834 c)
        {
			// When MasterPolicyNumber is empty, s stays null, and concatenating null with a string
			// gives just the Created/Action text. The policy prefix simply drops out.
			TreeNode nd = CView.NewNode("HIPAA 834 Enrollment Data");

			string s = null;
			if (!string.IsNullOrEmpty(c.MasterPolicyNumber))
				s = $"Policy: {c.MasterPolicyNumber} ";

			// "g" is the general short date and time format. The action label comes from _Actions.
			s = s + $"Created: {c?.CreatedDateTime.ToString("g")}  Action:{CView.CodeLookup(_Actions, c.ActionCode)}"; 
			nd.Nodes.Add(CView.NewLeaf(s, 3));
			// Sponsor and payer show only the ID code. The text after the colon is empty when the
			// party, its IdCode or the code is missing.
			nd.Nodes.Add(CView.NewLeaf($"Sponsor: {c?.Sponsor?.IdCode?.Code}", 3));
			nd.Nodes.Add(CView.NewLeaf($"Payer: {c?.Payer?.IdCode?.Code}", 3));
			return nd;
		}

		//2xxx
		static TreeNode MemberInfo(Member member )
        {
			// Builds the member node in this order: name, IDs, optional demographics and address,
			// INS details, dates, then each related-entity loop. AddEntity skips any entity that
			// is null.
			TreeNode nd = CView.NewNode("Member enrollment Info");

			nd.Nodes.Add(CView.NewLeaf($"{member.Person?.Name:N}", 2));
			nd.Nodes.Add(CView.NewLeaf($"Subscriber ID: {member.SubscriberNumber}, Policy No: {member.PolicyNumber}", 2));
			// The demographics leaf is added only when HasDMG is true.
			if (member.Person.HasDMG)
			{
				var s = member.Person.ToString("DEMO");
				nd.Nodes.Add(CView.NewLeaf($"Demographics: {s}", 2));
			}
			if (!string.IsNullOrEmpty(member.Person?.Address?.Address))
				nd.Nodes.Add(CView.NewLeaf($"Address: {member.Person?.Address:G}",2));

			AddINSInfo(nd, member);
			AddDates(nd, member.DTPs);
			AddEntity(nd, "Prior Incorrect Member Info", member.IncorrectMemberName);
			AddEntity(nd, "Member Mailing Address", member.MemberMailingAddress);

			// Employers are numbered from 1 with the total. For example, two employers give the
			// captions "Member Employers (1 of 2)" and "Member Employers (2 of 2)". A null or
			// empty list adds nothing.
			if (member.MemberEmployers != null && member.MemberEmployers.Count > 0)
            {
				var count = member.MemberEmployers.Count;
				for (int i=0;i<member.MemberEmployers.Count;i++)
                {
					AddEntity(nd, $"Member Employers ({i+1} of {count})", member.MemberEmployers[i]);
                }
            }

			AddEntity(nd, "Member School", member.MemberSchool);
			AddEntity(nd, "Custodial Parent", member.MemberCustodialParent);
			AddEntity(nd, "Responsible Person", member.MemberResponsiblePerson);
			AddEntity(nd, "Drop Off Location", member.MemberDropLocation);
			return nd;
        }

		static void AddINSInfo(TreeNode ndMem, Member m)
        {
			// The first two leaves are always added, even when their codes are empty.
			string s = $"Member code: {m.SubscriberIndicator}, Relationship: {m.RelationshipCode}, Benefit Status:{CView.CodeLookup(_BenefitStatus, m.BenefitStatusCode)}";
			ndMem.Nodes.Add(CView.NewLeaf(s, 2));

			s = $"Maintenance type: {CView.CodeLookup(_HCMaintenance, m.MaintenanceTypeCode)}, Reason: {m.MaintenanceReasonCode}";
			ndMem.Nodes.Add(CView.NewLeaf(s, 2));

			// The Medicare leaf appears only when at least one of the two Medicare codes is
			// non-empty.
			if (!string.IsNullOrEmpty(m.MedicarePlanCode) || !string.IsNullOrEmpty(m.MedicareEligibilityReasonCode))
            {
				s = $"Medicare Plan: {CView.CodeLookup(_MedicarePlan, m.MedicarePlanCode)}, Eligibility: {CView.CodeLookup(_MedicareEligibility, m.MedicareEligibilityReasonCode)}";
				ndMem.Nodes.Add(CView.NewLeaf(s, 2));
            }

			// s collects the optional items. ", " is added only when s already holds text, so the
			// line never starts with a comma. Example: with only StudentStatusCode "F" and
			// HandicapIndicator "Y", s becomes "Student: F, Handicap: Y". If no item is present, s
			// stays null and the leaf below is still added.
			s = null;
			if (!string.IsNullOrEmpty(m.COBRAEventCode))
				s = $"COBRA Event: {m.COBRAEventCode}";

			if (!string.IsNullOrEmpty(m.EmploymentStatusCode))
            {
				if (s != null) s += ", "; 
				s = $"{s}Employment: {m.EmploymentStatusCode}";
            }

			if (!string.IsNullOrEmpty(m.StudentStatusCode))
			{
				if (s != null) s += ", ";
				s = $"{s}Student: {m.StudentStatusCode}";
			}

			if (!string.IsNullOrEmpty(m.HandicapIndicator))
			{
				if (s != null) s += ", ";
				s = $"{s}Handicap: {m.HandicapIndicator}";
			}

			if (!string.IsNullOrEmpty(m.ConfidentialityCode))
			{
				if (s != null) s += ", ";
				s = $"{s}Confidential: {m.ConfidentialityCode}";
			}

			if (!string.IsNullOrEmpty(m.BirthSequenceNumber))
			{
				if (s != null) s += ", ";
				s = $"{s}Birth Seq No: {m.BirthSequenceNumber}";
			}
			// The cast to DateTime follows the null check, and the date is formatted with the
			// short "d" pattern.
			if (m.DOD != null)
            {
				if (s != null) s += ", ";
				s = s + $"Death: {((DateTime)m.DOD):d}";
			}

			ndMem.Nodes.Add(CView.NewLeaf(s, 2));
		}

		/// <summary>
		/// A null Person, as returned for an absent loop, adds nothing. Otherwise the captioned
		/// node is always attached at the end, even if none of the parts below add a leaf.
		/// </summary>
		static void AddEntity(TreeNode ndMem, string Caption, Person834 Person )
        {

			if (Person == null)
				return;
			TreeNode nd = CView.NewNode(Caption);
			// The name leaf is added only when the last name is non-empty.
			if (!string.IsNullOrEmpty(Person.Name?.Last))
				nd.Nodes.Add(CView.NewLeaf($"{Person.Name:N}", 2));

			if (!string.IsNullOrEmpty(Person.Address?.Address))
				nd.Nodes.Add(CView.NewLeaf($"Address: {Person.Address:G}", 2));

			// Contacts is dereferenced directly. The Person834 constructor always assigns it, but
			// ContactPersons must also be set.
			if (Person.Contacts.ContactPersons.Count>0)
            {
				int cnt = Person.Contacts.ContactPersons.Count;
				for (int i=0;i<cnt;i++)
                {
					var s = Person.Contacts.ContactPersons[i].ToString();
					nd.Nodes.Add(CView.NewLeaf($"Contact ({i+1} of {cnt}): {s}", 2));
				}
            }

			if (Person.HasDMG)
			{
				var s = Person.ToString("DEMO");
				nd.Nodes.Add(CView.NewLeaf($"Demographic: {s}", 2));
			}

			ndMem.Nodes.Add(nd);
			
        }

		/// <summary>
		/// A null or empty list adds nothing. Otherwise each DTP adds one leaf, labelled through
		/// _DateKinds by its qualifier, with the date in short format.
		/// </summary>
		static void AddDates(TreeNode ndMem, List<Segment.DTP> DTPs)
        {
			if (DTPs == null)
				return;
			if (DTPs.Count == 0)
				return;

			for (int i = 0; i < DTPs.Count; i++)
			{
				var dtp = DTPs[i];
				string s = CView.CodeLookup(_DateKinds, dtp.Qualifier);
				ndMem.Nodes.Add(CView.NewLeaf($"{s}:  {dtp.DateValue.Date:d}", 2));
			}
		}


		static TreeNode HealthCoverage(Member member)
        {
			// Adds one child per coverage, captioned "maintenance: insurance line", with its
			// provider leaves and COB nodes nested under it. The caption node is returned even
			// when there are no coverages.
			TreeNode nd = CView.NewNode("Healthcare Coverage");


			foreach (var hc in member.HealthCoverages)
			{
				string s1 = CView.CodeLookup(_HCMaintenance, hc.MaintenanceCode);
				string s2 = CView.CodeLookup(_InsLine, hc.InsuranceLineCode);
				var ndNew = CView.NewNode($"{s1}: {s2}");

				nd.Nodes.Add(ndNew);
				HcProviders(hc, ndNew);
				HcCOB(hc, ndNew);
			}

			return nd;
		}


		/// <summary>
		/// Adds one leaf per provider. It requires each p.Provider and its Name to be set, since
		/// neither is null-checked.
		/// </summary>
		static void HcProviders(HealthCoverage hc, TreeNode ndRoot)
		{
			foreach (var p in hc.Providers)
			{
				string s = $"Provider: {p.Provider.Name.ToString("N")}";
				ndRoot.Nodes.Add(CView.NewLeaf(s, 2));
			}
		}

		/// <summary>
		/// Each COB becomes a node captioned with its payer responsibility label. Under it go one
		/// detail leaf and, when present, a "COB Entities" group.
		/// </summary>
		static void HcCOB(HealthCoverage hc, TreeNode ndRoot)
		{
			if (hc.COBs == null)
				return;
			if (hc.COBs.Count == 0)
				return;

			foreach (var cob in hc.COBs)
			{
				string s1 = CView.CodeLookup(_CobResponsible, cob.PayerResponsibilityCode);
				TreeNode ndCob = CView.NewNode("COB:" + s1);
				string s2 = CView.CodeLookup(_CobTypes, cob.CobCode);
				string s3 = CView.CodeLookup(_CobServices, cob.CobServiceTypeCode);

				string s = $"Policy: {cob.PolicyNumber}, {s2}, {s3}";
				// The eligibility range is appended only when a begin date exists, and an end date
				// is shown only together with a begin date. With both dates set, the text ends ",
				// Eligible:<begin> - <end>".
				if (cob.CobBeginDate != null)
                {
					s = s + $", Eligible:{((DateTime)cob.CobBeginDate).ToString("d")}";
					if (cob.CobEndDate != null)
						s = s + $" - {((DateTime)cob.CobEndDate).ToString("d")}";
                }
				ndCob.Nodes.Add(CView.NewLeaf(s,2));
				HcCOBEntities(cob, ndCob);
				ndRoot.Nodes.Add(ndCob);
			}
		}


		/// <summary>
		/// All entities share one grouping node, and each entity becomes one "name, address" leaf.
		/// A missing name or address leaves that side of the comma empty.
		/// </summary>
		static void HcCOBEntities(COB cob, TreeNode ndRoot)
		{
			if (cob.CobEntities == null)
				return;
			if (cob.CobEntities.Count == 0)
				return;

			TreeNode nd = CView.NewNode("COB Entities");
			foreach (var p in cob.CobEntities)
			{
				var n = p?.Name?.ToString("N");
				var a = p?.Address?.ToString("N");
				nd.Nodes.Add(CView.NewLeaf($"{n}, {a}", 2));
			}
			ndRoot.Nodes.Add(nd);
		}



		static TreeNode Disability(Member member)
		{
			// One leaf per disability: the type label, then qualifier:code, then an optional
			// eligibility range using the same begin/end rule as COB dates.
			TreeNode nd = CView.NewNode("Disablity");


			foreach (var d in member.Disabilities)
			{
				var s = CView.CodeLookup(_DisabilityType, d.TypeCode);
				string ss = $"{s} {d.MedicalCodeQualifier}:{d.MedicalCode}";
				if (d.StartDate.HasValue)
                {
					ss = ss + $"  Eligible:{d.StartDate.Value.ToString("d")}";
					if (d.EndDate.HasValue)
						ss = ss + $" - {d.EndDate.Value.ToString("d")}";
                }
				nd.Nodes.Add(CView.NewLeaf(ss,2));
			}

			return nd;
		}


		static TreeNode Reporting(Member member)
		{
			// EffectiveDate is formatted with a plain ToString(), not the "d" pattern used
			// elsewhere, so its text follows the type's default format.
			TreeNode nd = CView.NewNode("Reporting Categories");

			foreach (var r in member.ReportCategories)
			{
				string ss = $"{r.ReportQualifier}:{r.Name} Effective Date:{r.EffectiveDate.ToString()}";
				nd.Nodes.Add(CView.NewLeaf(ss,2));
			}

			return nd;
		}

		/// <summary>
		/// These static tables map raw element values to display labels. Each one is passed to
		/// CView.CodeLookup together with the code it labels.
		/// </summary>
		static Dictionary<string, string> _Actions = new Dictionary<string, string>()
		{
			{ "2", "Change" }, { "4", "Verify" }, { "RX", "Replace" }
		};

		static Dictionary<string, string> _BenefitStatus = new Dictionary<string, string>()
		{
			{ "A", "Active" }, { "C", "COBRA" }, { "S", "Surviving Insured" }, { "T", "TEFRA" }
		};

		static Dictionary<string, string> _MedicarePlan = new Dictionary<string, string>()
		{
			{ "A", "Part A" }, { "B", "Part B" }, { "C", "Part A and B" }, { "D", "Medicare" }, { "E", "No Medicare" }
		};

		static Dictionary<string, string> _MedicareEligibility = new Dictionary<string, string>()
		{
			{ "0", "Age" }, { "1", "Disability" }, { "2", "ESRD" }
		};

		static Dictionary<string, string> _HCMaintenance = new Dictionary<string, string>()
		{
			{ "001", "Change" }, { "002", "Delete" }, { "021", "Add" }, { "024", "Terminate" },
			{ "025", "Reinstate" }, { "026", "Correct" }, { "030", "Audit" }, { "032", "Info NA" }
		};

		static Dictionary<string, string> _InsLine = new Dictionary<string, string>()
		{
			{ "AG", "Preventative Care" }, { "AH", "24 Hour Care" }, { "AJ", "Medicare Risk" }, { "AK", "Mental Health" },
			{ "DCP", "Dental Capitation" }, { "DEN", "Dental" }, { "EPO", "Exclusive Provider Organization" }, { "FAC", "Facility" },
			{ "HE", "Hearing" }, { "HLT", "Health" }, { "HMO", "HMO" }, { "LTC", "Long Term Care" },
			{ "LTD", "Long Term Disability" }, { "MM", "Major Medical" }, { "MOD", "Mail Order Drug" }, { "PDG", "Prescription Drug" },
			{ "POS", "Point of Service" }, { "PPO", "PPO" }, { "PRA", "Practitioners" }, { "STD", "Short Term Disability" },
			{ "UR", "Utilization Review" }, { "VIS", "Vision" }
		};

		static Dictionary<string, string> _CobResponsible = new Dictionary<string, string>()
		{
			{ "P", "Primary" }, { "S", "Secondary" }, { "T", "Tertiary" }, { "U", "Unknown" }
		};

		static Dictionary<string, string> _CobTypes = new Dictionary<string, string>()
		{
			{ "1", "COB" }, { "5", "Unknown" }, { "6", "No COB" }
		};

		static Dictionary<string, string> _CobServices = new Dictionary<string, string>()
		{
			{ "1", "Medical Care" }, { "35", "Dental Care" }, { "48", "Hospital - Inpatient" }, { "50", "Hospital - Outpatient" },
			{ "54", "Long Term Care" }, { "89", "Free Standing prescription Drug" }, { "90", "Mail Order Prescription Drug" },
			{ "A4", "psychiatric" }, { "AG", "Skilled Nursing Care" }, { "AL", "Vision (Optometry)" },
			{ "BB", "Partial Hospitalization (Psychiatric)" }
		};

		static Dictionary<string, string> _DisabilityType = new Dictionary<string, string>()
		{
			{ "1", "Short Term" }, { "2", "Long Term" }, { "3", "Permanent" }, { "4", "None" }
		};

		/// <summary>
		/// Keyed by DTP qualifier. AddDates uses it to caption each member date.
		/// </summary>
		static Dictionary<string, string> _DateKinds = new Dictionary<string, string>()
		{
			{ "050", "Application Received" }, { "286", "Retirement" }, { "296", "Initial Disability Period Return To Work" },
			{ "297", "Initial Disability Period Last Day Worked" }, { "300", "Enrollment Signature Date" },
			{ "301", "COBRA Qualifying Event" }, { "303", "Maintenance Effective" }, { "336", "Employment Begin" },
			{ "337", "Employment End" }, { "338", "Medicare Begin" }, { "339", "Medicare End" }, { "340", "COBRA Begin" },
			{ "341", "COBRA End" }, { "350", "Education Begin" }, { "351", "Education End" }, { "356", "Eligibility Begin" },
			{ "357", "Eligibility End" }, { "383", "Adjusted Hire" }, { "385", "Credited Service Begin" },
			{ "386", "Credited Service End" }, { "393", "Plan Participation Suspension" }, { "394", "Rehire" },
			{ "473", "Medicaid Begin" }, { "474", "Medicaid End" }
		};

	}
}
