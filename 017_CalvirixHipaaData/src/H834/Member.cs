/*
 * Builds an 834 member record from a parsed segment node tree. It reads every DTP and REF under
 * the member node and takes the INS fields. It sorts REF values by qualifier and keeps D8 dates by
 * qualifier. It then reads the member-information name loops and turns each Loop 2200, 2300 and
 * 2710 node into a Disability, HealthCoverage or ReportCategory. Provider834 reads a provider node
 * the same way, adding its LX line number and PLA change details.
 */
using Calvirix.Edi.Bin;
using Calvirix.Hipaa.Data.Segment;
using System;
using System.Collections.Generic;

namespace Calvirix.Hipaa.Data.H834
{
	public class Member
	{
		public C834 MyC834 { get; set; }
		public string SubscriberIndicator { get; set; }
		public string RelationshipCode { get; set; }
		public string MaintenanceTypeCode { get; set; }
		public string MaintenanceReasonCode { get; set; }
		public string BenefitStatusCode { get; set; }
		public string MedicarePlanCode { get; set; }
		public string MedicareEligibilityReasonCode { get; set; }
		public string COBRAEventCode { get; set; }
		public string EmploymentStatusCode { get; set; }
		public string StudentStatusCode { get; set; }
		public string HandicapIndicator { get; set; }

		public DateTime? DOD { get; set; }
		public string ConfidentialityCode { get; set; }
		public string BirthSequenceNumber { get; set; }
		public string SubscriberNumber { get; set; }
		public string PolicyNumber { get; set; }
		public string Department { get; set; }
		public string SupplementalIDs { get; set; }
		public List<REF> REFsSupplementalIDs { get; set; } = new List<REF>();	// IDQualifier != 0F, 1L
		public DateTime? RetireDate { get; set; } // DTP286
		public DateTime? EmployBeginDate { get; set; }  // DTP336 Employ Begin
		public DateTime? EmployEndDate { get; set; }  // DTP337 Employ End
		public DateTime? COBRABeginDate { get; set; }  // DTP340 COBRA Begin
		public DateTime? COBRAEndDate { get; set; }  // DTP341 COBRA End
		public DateTime? EligibilityBeginDate { get; set; }  // DTP356 Eligibility
		public DateTime? EligibilityEndDate { get; set; }   // DTP357 Eligibility End

		public USPerson Person { get; set; }
		public USContact Contacts { get; private set; }
		public Person834 IncorrectMemberName { get; set; }
		public Person834 MemberMailingAddress { get; set; }
		public List<Person834> MemberEmployers { get; set; }
		public Person834 MemberSchool { get; set; }
		public Person834 MemberCustodialParent { get; set; }
		public Person834 MemberResponsiblePerson { get; set; }
		public Person834 MemberDropLocation { get; set; }

		public List<Disability> Disabilities { get; set; }
		public List<HealthCoverage> HealthCoverages { get; set; }
		public List<ReportCategory> ReportCategories { get; set; }
		public List<DTP> DTPs { get; set; }
		public List<REF> REFs { get; set; }

		/// <summary>
		/// A field whose segment or loop is absent stays null.
		/// </summary>
		public Member(clsNodeD ndRoot)
		{
			DTPs = Segments.Read(ndRoot, "DTP", DTP.Create);
			REFs = Segments.Read(ndRoot, "Reference", "REF", REF.Create);

			clsNodeD nd = CUtil.LocateSegment(ndRoot, "INS");
			if (nd != null)
			{
				// INS elements 1 to 10 map in order, except element 6, whose first two components
				// give the Medicare plan and eligibility reason codes.
				SubscriberIndicator = CUtil.GetDE(nd, 1);
				RelationshipCode = CUtil.GetDE(nd, 2);
				MaintenanceTypeCode = CUtil.GetDE(nd, 3);
				MaintenanceReasonCode = CUtil.GetDE(nd, 4);
				BenefitStatusCode = CUtil.GetDE(nd, 5);
				MedicarePlanCode = CUtil.GetComponentDE(nd, 6, 1);
				MedicareEligibilityReasonCode = CUtil.GetComponentDE(nd, 6, 2);
				COBRAEventCode = CUtil.GetDE(nd, 7);
				EmploymentStatusCode = CUtil.GetDE(nd, 8);
				StudentStatusCode = CUtil.GetDE(nd, 9);
				HandicapIndicator = CUtil.GetDE(nd, 10);
			}

			// A later 0F or 1L overwrites an earlier one. Every other qualifier, DX included, is
			// kept as a supplemental ID.
			foreach (var v in REFs)
			{
				switch (v.IDQualifier)
				{
					case "0F":
						SubscriberNumber = v.ID;
						break;
					case "1L":
						PolicyNumber = v.ID;
						break;

					// MCO Supplemental IDs
					default:
						REFsSupplementalIDs.Add(v);
						// SupplementalIDs starts as null, so only later entries get a leading
						// comma: qualifier 17 with ID A and qualifier 23 with ID B give
						// "(17:A),(23:B)".
						if (SupplementalIDs != null)
							SupplementalIDs += ",";
						SupplementalIDs += $"({v.IDQualifier}:{v.ID})";
						break;
				}
			}

			// Only the first DX REF sets Department.
			foreach (var v in REFs)
			{
				if (v.IDQualifier == "DX")
				{
					Department = v.ID;
					break;
				}
			}

			foreach (var v in DTPs)
			{
				// Dates in any format other than D8 are skipped. A repeated qualifier keeps its
				// last value, and Date drops any time part.
				if (v.FormatQualifier != "D8")
					continue;

				switch (v.Qualifier)
				{
					case "286": RetireDate = v.DateValue.Date; break;
					case "336": EmployBeginDate = v.DateValue.Date; break;
					case "337": EmployEndDate = v.DateValue.Date; break;
					case "340": COBRABeginDate = v.DateValue.Date; break;
					case "341": COBRAEndDate = v.DateValue.Date; break;
					case "356": EligibilityBeginDate = v.DateValue.Date; break;
					case "357": EligibilityEndDate = v.DateValue.Date; break;
				}
			}

			// When this node is missing, Person, Contacts and all the name loops stay null.
			nd = CUtil.FindNode(ndRoot, "E Loops-Member Information");
			if (nd != null)
			{
				Person = USPerson.Parse(nd, "Loop 2100A");

				var nd2 = CUtil.FindNode(nd, "Loop 2100A");
				// Contacts are read from the Loop 2100A node found under the member-information
				// node.
				Contacts = new USContact(nd2);

				IncorrectMemberName = Person834.ParseEntity(nd, "Loop 2100B");
				MemberMailingAddress = Person834.ParseEntity(nd, "Loop 2100C");
				MemberEmployers = Person834.ParseMultiple(nd, "Loop 2100D");
				MemberSchool = Person834.ParseEntity(nd, "Loop 2100E");
				MemberCustodialParent = Person834.ParseEntity(nd, "Loop 2100F");
				MemberResponsiblePerson = Person834.ParseEntity(nd, "Loop 2100G");
				MemberDropLocation = Person834.ParseEntity(nd, "Loop 2100H");
			}

			// These three lists are created even when no loop matches, so they are empty rather
			// than null, and they keep the order FindNodes returns.
			Disabilities = new List<Disability>();
			var ndList = CUtil.FindNodes(ndRoot, "Loop 2200");
			foreach (clsNodeD ndChild in ndList)
			{
				Disability wDisability = new Disability(ndChild);
				Disabilities.Add(wDisability);
			}

			HealthCoverages = new List<HealthCoverage>();
			ndList = CUtil.FindNodes(ndRoot, "Loop 2300");
			foreach (clsNodeD ndChild in ndList)
			{
				HealthCoverage wHealthCoverage = new HealthCoverage(ndChild);
				HealthCoverages.Add(wHealthCoverage);
			}

			ReportCategories = new List<ReportCategory>();
			ndList = CUtil.FindNodes(ndRoot, "Loop 2710");
			foreach (clsNodeD ndChild in ndList)
			{
				ReportCategory reportCategory = new ReportCategory(ndChild);
				ReportCategories.Add(reportCategory);
			}
		}
	}

	public class Provider834
	{
		public int? LineNumber { get; set; } // LX01
		public USProvider Provider { get; set; }
		public string ChangedReason { get; set; } // PLA05

		public DateTime? ChangeEffectiveDate { get; set; } // PLA03
		public Provider834(clsNodeD ndRoot)
		{
			// Provider fields come from USProvider.Create on the same root node; LineNumber is
			// LX01 read as an integer.
			Provider = USProvider.Create(ndRoot);

			clsNodeD nd = CUtil.LocateSegment(ndRoot, "LX");
			if (nd != null)
			{
				LineNumber = CUtil.GetDeAsInt(nd, 1);
			}

			nd = CUtil.LocateSegment(ndRoot, "PLA");
			// PLA is used only when PLA01 is "2" and PLA02 is "1P"; otherwise ChangeEffectiveDate
			// and ChangedReason stay null.
			if (nd != null && CUtil.GetDE(nd, 1) == "2" && CUtil.GetDE(nd, 2) == "1P")
			{
				string wTime = CUtil.GetDE(nd, 3);
				// An empty PLA03 leaves the date null; otherwise PLA03 is converted using PLA04 as
				// its format.
				if (string.IsNullOrEmpty(wTime))
					ChangeEffectiveDate = null;
				else
					ChangeEffectiveDate = EDIdate.EDI2DateTime(wTime, CUtil.GetDE(nd, 4));

				ChangedReason = CUtil.GetDE(nd, 5);
			}
		}
	}
}
