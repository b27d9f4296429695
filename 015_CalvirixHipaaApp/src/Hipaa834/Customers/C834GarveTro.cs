/*
 * Flattens one 834 member into rows for a fixed 32-column layout. Enrollment first builds a wide
 * row per member: personal fields, then a disability block, then a coverage block that itself
 * joins each coverage's provider and COB entries. Lists of unequal length are paired by position
 * and padded with null blocks rather than crossed. XlateRows then picks cells out of that wide row
 * by position into the order of Columns, filling the rest with nulls or fixed values. Relationship
 * codes become member type and relation code through two static lookup tables that BuildTable
 * fills from an embedded text table, so it must run before any translation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Calvirix.Hipaa.Data.H834;
using Calvirix.Hipaa.Data.Segment;
using Calvirix.Hipaa.App.Def;

namespace Calvirix.Hipaa.App.Hipaa834.Customers
{
	class C834GarveTro : Base834
	{
		/// <summary>
		/// Header order for the rows XlateRows returns; its 32 entries line up with switch cases 0
		/// to 31 there.
		/// </summary>
		List<string> columns = new List<string>()
		{
			"Suffix",
			"MemberSubmissionID",
			"MemberType",
			"EffectiveDate",
			"TerminationDate",
			"COBRAEventReason",
			"PolicyHolderIndex",
			"RelationCode",
			"FirstName",
			"MiddleInitial",
			"LastName",
			"Gender",
			"BirthDate",
			"Address1",
			"Address2",
			"City",
			"State",
			"Zip",
			"PlanSelected",
			"MEWA",
			"CarrierNum",
			"IsQualifiedMedSupportOrder",
			"COBRAFileGenerated",
			"EncSS",
			"EIN",
			"BirthDate1",
			"EncSSN",
			"THPMemNum",
			"CarrierGroupNum",
			"EffectiveDateDTF",
			"TerminationDateDTF",
			"OriginalEffectiveDate"
		};

		internal override List<string> Columns()
		{
			return columns;
		}


		/// <summary>
		/// Returns one row per position up to the longer of the disability list and the
		/// coverage-row list, so a member with neither yields an empty list. For example, 3
		/// disabilities and 1 coverage row give 3 rows, the last two carrying a 20-null coverage
		/// block.
		/// </summary>
		internal override List<ObjectRow> Enrollment(Member mem, bool DuplicateRow)
		{
			// Fills the lookup tables that MemberType and RelationCode read during XlateRows; once
			// they exist, later calls return at once.
			BuildTable();

			// Cells 0 to 24 of the wide row; XlateRows reads them by these positions, so adding or
			// reordering a cell here shifts every index used there.
			ObjectRow mainRow = new ObjectRow();

			mainRow.Add(mem.Person.Name.Last);
			mainRow.Add(mem.Person.Name.First);
			mainRow.Add(mem.Person.Name.Middle);
			mainRow.Add(SSNorID(mem.Person.Name));
			mainRow.Add(mem.SubscriberNumber);
			mainRow.Add(mem.PolicyNumber);
			// Cell 6 holds the ID of the first REF qualified ZZ, or null.
			mainRow.Add(GetTermReason(mem));
			mainRow.Add(mem.Person.Gender);
			mainRow.Add(mem.Person.DOB);
			mainRow.Add(mem.Person?.Address?.Address);
			mainRow.Add(mem.Person?.Address?.Address2);
			mainRow.Add(mem.Person?.Address?.City);
			mainRow.Add(mem.Person?.Address?.State);
			mainRow.Add(mem.Person?.Address?.Zip);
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

			// Disability cells follow at 25 to 29 and the coverage block at 30 to 49 (11 coverage,
			// 3 provider, 6 COB cells), which puts the benefit begin and end dates at 34 and 35.
			List<ObjectRow> dis = getDisabilitiesColumns(mem);
			List<ObjectRow> hcv = getHealthCoverageColumns(mem);

			int max = Math.Max(hcv.Count, dis.Count);
			List<ObjectRow> rtn = new List<ObjectRow>();

			for (int i = 0; i < max; i++)
			{
				// Padding blocks keep every row the same width so the fixed indices stay valid: 5
				// nulls for a missing disability, 20 for a missing coverage row.
				ObjectRow disRow = (i < dis.Count ? (dis[i]) : getDisabilityRow(null));
				ObjectRow hcRow = (i < hcv.Count ? (hcv[i]) : healthcoverageEmptyRow());

				ObjectRow row = new ObjectRow();
				row.AddRow(mainRow);
				row.AddRow(disRow);
				row.AddRow(hcRow);

				rtn.Add(row);
			}
			return XlateRows(rtn);
		}
		/// <summary>
		/// Maps each wide row into 32 cells in Columns order; from the disability and coverage
		/// blocks only the benefit begin and end dates are copied, and the other cells there are
		/// dropped.
		/// </summary>
		private List<ObjectRow> XlateRows(List<ObjectRow> Old)
		{
			List<ObjectRow> rtn = new List<ObjectRow>();

			foreach (ObjectRow old in Old)
			{
				ObjectRow row = new ObjectRow();
				for (int i = 0; i < 32; i++)
				{
					object val = null;
					switch (i)
					{
						case 0:		//Suffix
							val = null;
							break;
						case 1:		//MemberSubmissionID
							val = null;
							break;
						case 2:     //MemberType
							// Cell 15 is the member's relationship code; a null or a code absent
							// from the table becomes "??".
							val = MemberType(old.Cells[15]?.ToString());
								break;
						case 3:     //EffectiveDate
							val = old.Cells[34];
							break;
						case 4:     //TerminationDate
							val = old.Cells[35];
							break;
						case 5:     //COBRAEventReason
							val = old.Cells[6];
							break;
						case 6:     //PolicyHolderIndex
							val = null;
							break;
						case 7:     //RelationCode
							val = RelationCode(old.Cells[15]?.ToString());
							break;
						case 8:     //FirstName
							val = old.Cells[1];
							break;
						case 9:     //MiddleInitial
							val = old.Cells[2];
							break;
						case 10:		//LastName
							val = old.Cells[0];
							break;
						case 11:     //Gender
							val = old.Cells[7];
							break;
						case 12:     //BirthDate
							val = old.Cells[8];
							break;
						case 13:     //Address1
							val = old.Cells[9];
							break;
						case 14:     //Address2
							val = old.Cells[10];
							break;
						case 15:     //City
							val = old.Cells[11];
							break;
						case 16:     //State
							val = old.Cells[12];
							break;
						case 17:     //Zip
							val = old.Cells[13];
							break;
						case 18:     //PlanSelected
							val = null;
							break;
						case 19:     //MEWA
							// Fixed value for every row, not taken from the member.
							val = "cba";
							break;
						case 20:     //CarrierNum
							val = old.Cells[4];
							break;
						case 21:     //IsQualifiedMedSupportOrder
							val = 0;
							break;
						case 22:     //COBRAFileGenerated
							// This is the text "NULL", not a null reference.
							val = "NULL";
							break;
						case 23:     //EncSS
							val = old.Cells[3];
							break;
						case 24:     //EIN
							val = null;
							break;
						case 25:     //BirthDate1
							val = old.Cells[8];
							break;
						case 26:     //EncSSN
							val = null;
							break;
						case 27:     //THPMemNum
							val = null;
							break;
						case 28:     //CarrierGroupNum
							val = old.Cells[5];
							break;
						case 29:     //EffectiveDateDTF
							val = old.Cells[34];
							break;
						case 30:     //TerminationDateDTF
							val = old.Cells[35];
							break;
						case 31:     //OriginalEffectiveDate
							val = old.Cells[34];
							break;
					}
					row.Add(val);
				}
				rtn.Add(row);
			}

			return rtn;
		}

		/// <summary>
		/// Returns the ID of the first REF whose qualifier is ZZ, or null when none matches; it
		/// reaches the COBRAEventReason column through cell 6.
		/// </summary>
		private object GetTermReason(Member mem)
		{
			foreach (REF r in mem.REFs)
			{
				if (r.IDQualifier == "ZZ")
				{
					return r.ID;
				}
			}
			return null;
		}
		/// <summary>
		/// Static, so both tables are shared by all instances and built once, then reused.
		/// </summary>
		static Dictionary<string, string> _MemberType = null;		//[01]-[SP]-[1] Suffix, MemberType, RelationCode
		static Dictionary<string, string> _RelationCode = null;     //[01]-[SP]-[1] Suffix, MemberType, RelationCode
		/// <summary>
		/// Each non-blank line is code, member type, relation code; for example key 09 maps to CH
		/// and 2. The indentation and line breaks are stripped by BuildTable.
		/// </summary>
		static string _xTable = @"
			01,SP,1
			03,OT,3
			04,OT,3
			05,OT,3
			06,OT,3
			07,OT,3
			08,OT,3
			09,CH,2
			10,CH,2
			11,CH,2
			12,OT,3
			13,OT,3
			14,OT,3
			15,CH,2
			16,OT,3
			17,CH,2
			18,EE,0
			19,CH,2
			23,CH,2
			24,CH,2
			25,SP,1
			26,OT,3
			31,OT,3
			38,CH,2
			63,DP,3
			60,OT,3
			D2,OT,3
			G8,OT,3
			G9,OT,3
		";

		private void BuildTable()
		{
			// Returns early once the relation table exists, so the text is parsed only on the
			// first call.
			if (_RelationCode != null && _RelationCode != null)
				return;

			_MemberType = new Dictionary<string, string>();
			_RelationCode = new Dictionary<string, string>();

			// Splitting on \n leaves \r and indentation tabs on each piece, which the replacements
			// below remove before trimming.
			string[] rows = _xTable.Split('\n');
			foreach (string row in rows)
			{
				if (row == null)
					continue;

				string xRow = row.Replace("\t", "");
				xRow = xRow.Replace("\r", "");
				xRow = xRow.Replace("\n", "");
				xRow = xRow.Trim();
				if (xRow.Length == 0)
					continue;

				// Lines without exactly three comma parts are skipped. A repeated code would make
				// Dictionary.Add throw, so each code may appear only once in the table.
				string[] cells = xRow.Split(',');
				if (cells.Length != 3)
					continue;
				_MemberType.Add(cells[0], cells[1]);
				_RelationCode.Add(cells[0], cells[2]);
			}
		}
		/// <summary>
		/// Reads the table BuildTable filled; a null or unknown key gives "??" instead of throwing.
		/// </summary>
		private string MemberType(string key)
		{
			if (key != null && _MemberType.ContainsKey(key))
				return _MemberType[key];
			return "??";
		}
		/// <summary>
		/// Same lookup against the relation-code column: 18 gives 0, and an unlisted code gives
		/// "??".
		/// </summary>
		private string RelationCode(string key)
		{
			if (key != null && _RelationCode.ContainsKey(key))
				return _RelationCode[key];
			return "??";
		}

		/// <summary>
		/// Yields one row per provider/COB position for each coverage, each starting with that
		/// coverage's 11 cells. For example, 2 providers and 1 COB give 2 rows, the second with 6
		/// null COB cells. A coverage with neither still gives one row, so no coverage is lost.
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
		/// 20 nulls, the width of 11 coverage, 3 provider and 6 COB cells, used when a row has a
		/// disability but no coverage row.
		/// </summary>
		private ObjectRow healthcoverageEmptyRow()
		{
			ObjectRow row = new ObjectRow();
			for (int i = 0; i < 20; i++)
				row.Add(null);
			return row;
		}
		private ObjectRow healthcoverageRow(HealthCoverage hc)
		{
			ObjectRow row = new ObjectRow();

			// The null branch keeps the same 11-cell width as the filled branch.
			if (hc == null)
			{
				for (int i = 0; i < 11; i++)
					row.Add(null);
				return row;
			}

			row.Add(hc.MaintenanceCode);
			row.Add(hc.InsuranceLineCode);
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

			// For an XX-qualified ID only the bare code is written; other qualifiers use the
			// IdCode's own string form. Provider, Name and IdCode must be present here.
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
		/// Null when the name or its ID is missing; a 34-qualified ID gives just the code, any
		/// other the IdCode's string form. The result lands in cell 3 and then in EncSS.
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
	}
}
