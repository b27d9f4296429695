/*
 * Parses one HD coverage loop. It first reads all DTP, AMT and REF segments into lists, then maps
 * known qualifiers from those lists onto typed date, amount and policy properties. It also reads
 * the HD and IDC elements and builds the nested Loop 2310 providers and Loop 2320 COBs. Unlike
 * COB, the string fields stay null when their segment is absent.
 */
using Calvirix.Edi.Bin;
using Calvirix.Hipaa.Data.Segment;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Calvirix.Hipaa.Data.H834
{
	public class HealthCoverage
    {
		public string MaintenanceCode { get; set; }
		public string InsuranceLineCode { get; set; }

		public string CoverageDescription { get; set; }
		public string CoverageLevelCode { get; set; }

		public string LateEnrollmentIndicator { get; set; }
		//key:348, 349, 303;


		public DateTime? BenefitBeginDate { get; set; }
		public DateTime? BenefitEndDate { get; set; }
		public DateTime? BenefitChangeEffectiveDate { get; set; }

		public decimal? CoInsuranceAmt { get; set; }
		public decimal? CoPaymentAmt { get; set; }
		public decimal? DeductibleAmt { get; set; }
		public decimal? PremiumAmt { get; set; }
		public decimal? SpendDownAmt { get; set; }
		public decimal? ExpectedExpenditureAmt { get; set; }
		public decimal? UnlistedAmt { get; set; }

		public string PolicyNumber { get; set; }

		public List<DTP> DTPs { get; set; }
		public List<AMT> AMTs { get; set; }
		public List<REF> REFs { get; set; }

		public string IDcardDescription { get; set; }
		public string IDcardTypeCode { get; set; }
		public string IDcardCount { get; set; }
		public string IDcardActionCode { get; set; }

		//loop 2310
		//loop 2320

		public List<Provider834> Providers { get; set; }
		public List<COB> COBs { get; set; }


		public HealthCoverage(clsNodeD ndRoot)
		{
			// The three lists are read first because the switches below work only on these lists,
			// not on the node tree.
			DTPs = Segments.Read(ndRoot, "DTP", DTP.Create);
			AMTs = Segments.Read(ndRoot, "AMT", AMT.Create);
			REFs = Segments.Read(ndRoot, "REF", REF.Create);

			clsNodeD nd = CUtil.LocateSegment(ndRoot, "HD");
			if (nd != null)
			{
				MaintenanceCode = CUtil.GetDE(nd, 1);
				InsuranceLineCode = CUtil.GetDE(nd, 3);
				CoverageDescription = CUtil.GetDE(nd, 4);
				CoverageLevelCode = CUtil.GetDE(nd, 5);
				LateEnrollmentIndicator = CUtil.GetDE(nd, 9);
			}

			// Qualifiers not listed leave their property null. A repeated qualifier overwrites the
			// earlier one, so the last DTP or AMT wins.
			foreach (var dtp in DTPs)
			{
				switch (dtp.Qualifier)
				{
					case "348":
						BenefitBeginDate = dtp.DateValue.Date;
						break;
					case "349":
						BenefitEndDate = dtp.DateValue.Date;
						break;
					case "303":
						BenefitChangeEffectiveDate = dtp.DateValue.Date;
						break;
					default: break;
				}

			}

			foreach (var amt in AMTs)
			{
				switch (amt.Qualifier)
				{
					case "B9":
						CoInsuranceAmt = amt.Amount;
						break;
					case "C1":
						CoPaymentAmt = amt.Amount;
						break;
					case "D2":
						DeductibleAmt = amt.Amount;
						break;
					case "EBA":
						ExpectedExpenditureAmt = amt.Amount;
						break;
					case "FK":
						UnlistedAmt = amt.Amount;
						break;
					case "P3":
						PremiumAmt = amt.Amount;
						break;
					case "R":
						SpendDownAmt = amt.Amount;
						break;
					default: break;
				}
			}

			foreach (var r in REFs)
			{
				// The break keeps the first REF qualified "1L". This differs from the dates and
				// amounts, where the last value wins.
				if (r.IDQualifier == "1L")
				{
					PolicyNumber = r.ID;
					break;
				}
			}

			nd = CUtil.LocateSegment(ndRoot, "IDC");
			if (nd != null)
			{
				IDcardDescription = CUtil.GetDE(nd, 1);
				IDcardTypeCode = CUtil.GetDE(nd, 2);
				IDcardCount = CUtil.GetDE(nd, 3);
				IDcardActionCode = CUtil.GetDE(nd, 4);
			}

			// Both lists are always created, and they stay empty when no nested loops exist, so
			// the renderers can iterate them without checks.
			Providers = new List<Provider834>();
			foreach (var nd2 in CUtil.FindNodes(ndRoot, "Loop 2310"))
			{
				Provider834 p = new Provider834(nd2);
				Providers.Add(p);
			}

			COBs = new List<COB>();
			foreach (var nd2 in CUtil.FindNodes(ndRoot, "Loop 2320"))
			{
				COB c = new COB(nd2);
				COBs.Add(c);
			}

		}

	}
}
