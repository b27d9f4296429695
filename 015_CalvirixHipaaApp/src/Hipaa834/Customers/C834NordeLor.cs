/*
 * Flattens one 834 member into wide rows whose cells follow the 46 headers of Columns in order,
 * with no later translation step. Each row joins 20 member cells, a 5-cell disability block and a
 * 21-cell coverage block made of 12 coverage, 3 provider and 6 COB cells. Disabilities are paired
 * by position with coverage rows, and each coverage's providers with its COBs; the shorter list is
 * padded with null blocks so every row keeps the same width. Two reference values come from the
 * member's REFs by qualifier.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Calvirix.Hipaa.Data.H834;
using Calvirix.Hipaa.Data.Segment;
using Calvirix.Hipaa.App.Def;

namespace Calvirix.Hipaa.App.Hipaa834.Customers
{
	class C834NordeLor : Base834
	{
		/// <summary>
		/// The cell builders must match this order and count. "End Date" appears twice, once for
		/// disabilities and once for benefits, so headers are not unique names.
		/// </summary>
		List<string> columns = new List<string>()
		{
			"Last Name",
			"First",
			"SSN (or ID)",
			"Subscriber #",
			"Sex",
			"DOB",
			"Address",
			"Policy No",
			"Category",
			"Subscriber Indicator",
			"Relationship",
			"Maintenance Type",
			"M Reason",
			"Benefit Status",
			"Medicare Plan",
			"MC Eligibility",
			"COBRA Event",
			"Employment",
			"Student",
			"Handicap",
			"Disability Type",
			"Medical Code Qualifier",
			"Medical Code",
			"Start Date",
			"End Date",
			"Maintenance Code",
			"Insurance Line Code",
			"Coverage desc",
			"Coverage Level",
			"Late Enrollment",
			"Benefit Begin",
			"End Date",
			"Co-Insurace",
			"Co-Payment",
			"Deductible",
			"Premium",
			"Spend Down",
			"Line No",
			"Provider Name",
			"Provider NPI",
			//COB number
			"COB Resp code",
			"COB Policy #",
			"COB code",
			"COB Service Type",
			"COB Begin",
			"COB End"
		};

		internal override List<string> Columns()
		{
			return columns;
		}


		/// <summary>
		/// Returns one row per position up to the larger of the disability and coverage-row counts,
		/// and none for a member with neither. For example, 1 disability and 2 coverage rows give 2
		/// rows, the second with 5 null disability cells.
		/// </summary>
		internal override List<ObjectRow> Enrollment(Member mem, bool DuplicateRow)
		{
			ObjectRow mainRow = new ObjectRow();

			mainRow.Add(mem.Person.Name.Last);
			mainRow.Add(mem.Person.Name.First);
			mainRow.Add(SSNorID(mem.Person.Name));
			mainRow.Add(mem.SubscriberNumber);
			mainRow.Add(mem.Person.Gender);
			mainRow.Add(mem.Person.DOB);
			// The whole address goes into one cell as the address object's string form, or null
			// when it is absent.
			if (mem.Person.Address != null)
				mainRow.Add(mem.Person.Address.ToString());
			else
				mainRow.Add(null);
			// The first REF qualified 1L fills Policy No and the first qualified 17 fills
			// Category; either is null if no REF matches.
			mainRow.Add(MemRef(mem, "1L"));
			mainRow.Add(MemRef(mem, "17"));
			mainRow.Add(mem.SubscriberIndicator);
			mainRow.Add(mem.RelationshipCode);
			mainRow.Add(mem.MaintenanceTypeCode);
			mainRow.Add(mem.MaintenanceReasonCode);
			mainRow.Add(mem.BenefitStatusCode);
			mainRow.Add(mem.MedicarePlanCode);
			mainRow.Add(mem.MedicareEligibilityReasonCode);
			mainRow.Add(mem.COBRAEventCode);
			mainRow.Add(mem.EmploymentStatusCode);
			mainRow.Add(mem.StudentStatusCode);
			mainRow.Add(mem.HandicapIndicator);

			List<ObjectRow> dis = getDisabilitiesColumns(mem);
			List<ObjectRow> hcv = getHealthCoverageColumns(mem);

			int max = Math.Max(hcv.Count, dis.Count);
			List<ObjectRow> rtn = new List<ObjectRow>();

			for (int i = 0; i < max; i++)
			{
				ObjectRow disRow = (i < dis.Count ? (dis[i]) : getDisabilityRow(null));
				ObjectRow hcRow = (i < hcv.Count ? (hcv[i]) : healthcoverageEmptyRow());

				ObjectRow row = new ObjectRow();
				row.AddRow(mainRow);
				row.AddRow(disRow);
				row.AddRow(hcRow);

				rtn.Add(row);
			}
			return rtn;
		}
		/// <summary>
		/// For each coverage, one row per provider/COB position, each starting with that coverage's
		/// 12 cells. A coverage with neither still yields one row padded with nulls.
		/// </summary>
		private List<ObjectRow> getHealthCoverageColumns(Member mem)
		{
			List<ObjectRow> rtn = new List<ObjectRow>();
			
			foreach (HealthCoverage hc in mem.HealthCoverages)
			{
				ObjectRow mainRow = healthcoverageRow(hc);

				List<ObjectRow> providers = getHcProviders(hc);
				List<ObjectRow> cobs = getHcCOBs(hc);

				int max = Math.Max(providers.Count, cobs.Count);
				if (max == 0)
				{
					ObjectRow row = new ObjectRow();
					row.AddRow(mainRow);
					row.AddRow(providerRow(null));
					row.AddRow(cobRow(null));
					rtn.Add(row);
					continue;
				}

				for (int i = 0; i < max; i++)
				{
					ObjectRow pkey = (i < providers.Count ? (providers[i]) : providerRow(null));
					ObjectRow cobr = (i < cobs.Count ? (cobs[i]) : cobRow(null));

					ObjectRow row = new ObjectRow();
					row.AddRow(mainRow);
					row.AddRow(pkey);
					row.AddRow(cobr);
					rtn.Add(row);
				}
			}
			return rtn;
		}
		/// <summary>
		/// 21 nulls, matching 12 coverage, 3 provider and 6 COB cells.
		/// </summary>
		private ObjectRow healthcoverageEmptyRow()
		{
			ObjectRow row = new ObjectRow();
			for (int i = 0; i < 21; i++)
				row.Add(null);
			return row;
		}
		/// <summary>
		/// CoverageDescription is the third cell; the null branch keeps the same 12-cell width.
		/// </summary>
		private ObjectRow healthcoverageRow(HealthCoverage hc)
		{
			ObjectRow row = new ObjectRow();

			if (hc == null)
			{
				for (int i = 0; i < 12; i++)
					row.Add(null);
				return row;
			}

			row.Add(hc.MaintenanceCode);
			row.Add(hc.InsuranceLineCode);
			row.Add(hc.CoverageDescription);
			row.Add(hc.CoverageLevelCode);
			row.Add(hc.LateEnrollmentIndicator);
			row.Add(hc.BenefitBeginDate);
			row.Add(hc.BenefitEndDate);
			row.Add(hc.CoInsuranceAmt);
			row.Add(hc.CoPaymentAmt);
			row.Add(hc.DeductibleAmt);
			row.Add(hc.PremiumAmt);
			row.Add(hc.SpendDownAmt);

			return row;
		}
		private List<ObjectRow> getHcProviders(HealthCoverage hc)
		{
			List<ObjectRow> rtn = new List<ObjectRow>();
			foreach (Provider834 p in hc.Providers)
				rtn.Add(providerRow(p));
			return rtn;
		}
		private ObjectRow providerRow(Data.H834.Provider834 p)
		{
			ObjectRow row = new ObjectRow();
			if (p == null)
			{
				for (int i = 0; i < 3; i++)
					row.Add(null);
				return row;
			}
			row.Add(p.LineNumber);
			row.Add(p.Provider.Name.ToString());

			// An XX-qualified ID gives the bare code under Provider NPI, and other qualifiers give
			// the IdCode's string form. Provider, Name and IdCode must be non-null here.
			if (p.Provider.Name.IdCode.Qualifier == "XX")
				row.Add(p.Provider.Name.IdCode.Code);
			else
				row.Add(p.Provider.Name.IdCode.ToString());

			return row;
		}

		private List<ObjectRow> getHcCOBs(HealthCoverage hc)
		{
			List<ObjectRow> rtn = new List<ObjectRow>();
			foreach (COB c in hc.COBs)
				rtn.Add(cobRow(c));
			return rtn;
		}
		private ObjectRow cobRow(COB c)
		{
			ObjectRow row = new ObjectRow();
			if (c == null)
			{
				for (int i = 0; i < 6; i++)
					row.Add(null);
				return row;
			}

			row.Add(c.PayerResponsibilityCode);
			row.Add(c.PolicyNumber);
			row.Add(c.CobCode);
			row.Add(c.CobServiceTypeCode);
			row.Add(c.CobBeginDate);
			row.Add(c.CobEndDate);

			return row;
		}
		private List<ObjectRow> getDisabilitiesColumns(Member mem)
		{
			List<ObjectRow> rtn = new List<ObjectRow>();
			foreach (Disability d in mem.Disabilities)
				rtn.Add(getDisabilityRow(d));
			return rtn;
		}
		private ObjectRow getDisabilityRow(Disability d)
		{
			ObjectRow disRow = new ObjectRow();
			if (d == null)
			{
				for (int i = 0; i < 5; i++)
					disRow.Add(null);
				return disRow;
			}
			disRow.Add(d.TypeCode);
			disRow.Add(d.MedicalCodeQualifier);
			disRow.Add(d.MedicalCode);
			disRow.Add(d.StartDate);
			disRow.Add(d.EndDate);
			return disRow;
		}
		/// <summary>
		/// Null when the name or its ID is missing; a 34-qualified ID gives only the code, any
		/// other the IdCode's string form.
		/// </summary>
		private string SSNorID(Data.USName name)
		{
			string ssnorid = null;
			if (name != null && name.IdCode != null)
			{
				if (name.IdCode.Qualifier == "34")
					ssnorid = name.IdCode.Code;
				else
					ssnorid = name.IdCode.ToString();
			}
			return ssnorid;
		}
		/// <summary>
		/// Returns the ID of the first REF with the given qualifier, or null when none matches.
		/// </summary>
		private string MemRef(Member mem, string Qualifier)
		{
			string rtn = null;
			foreach (REF r in mem.REFs)
			{
				if (r.IDQualifier == Qualifier)
				{
					rtn = r.ID;
					break;
				}
			}
			return rtn;
		}
	}
}
