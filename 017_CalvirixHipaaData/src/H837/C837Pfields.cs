/*
 * Flattens one subscriber and patient into a string dictionary keyed by form field names, taking
 * claim data only from the patient's first claim. Subscriber, payer, patient and plan-type fields
 * are always added. Claim-dependent keys (dates, diagnoses, six service-line slots, totals) are
 * added only when a claim exists. Dates go through edi2Date.
 */
#region using

using System;
using System.Collections.Generic;
using System.Linq;
using Calvirix.Edi.Bin;
using Calvirix.Hipaa.Data.Segment;

#endregion

namespace Calvirix.Hipaa.Data.H837
{
	public class C837Pfields
	{
		public static Dictionary<string, string> GetFields(BillingProvider bp, Subscriber sub, Patient pat)
		{
			// Dictionary.Add throws on a repeated key, so each key is added at most once per call.
			Dictionary<string, string> d = new Dictionary<string, string>();

			d.Add("subInsuranceName", sub.GroupPolicyName);
			d.Add("subInsuranceNo", sub.GroupPolicyNumber);
			d.Add("subInsAddress1", sub.Payer.Address.Address);
			d.Add("subInsCity", sub.Payer.Address.City);
			d.Add("subInsState", sub.Payer.Address.State);
			d.Add("subInsZip", sub.Payer.Address.Zip);

			d.Add("subLastName", sub.Person.Name.Last);
			d.Add("subFirstName", sub.Person.Name.First);
			d.Add("subMiddleInitial", sub.Person.Name.Middle);

			d.Add("subAddress1", sub.Person.Address.Address);
			d.Add("subCity", sub.Person.Address.City);
			d.Add("subState", sub.Person.Address.State);
			d.Add("subZip", sub.Person.Address.Zip);

			// Exactly one plan checkbox key is added: any type other than Medicare, Medicaid or
			// Champus falls to "1other".
			HealthInsurance hi = sub.Insurance();

			switch (hi)
			{
				case HealthInsurance.MediCare:
					d.Add("1medicare", "Yes"); break;
				case HealthInsurance.MediCaid:
					d.Add("1medicaid", "Yes"); break;
				case HealthInsurance.Champus:
					d.Add("1champus", "Yes"); break;
				default:
					d.Add("1other", "Yes"); break;

			}

			d.Add("patLastName", pat.Person.Name.Last);
			d.Add("patFirstName", pat.Person.Name.First);
			d.Add("patMiddleInitial", pat.Person.Name.Middle);

			d.Add("patAddress1", pat.Person.Address.Address);
			d.Add("patCity", pat.Person.Address.City);
			d.Add("patState", pat.Person.Address.State);
			d.Add("patZip", pat.Person.Address.Zip);

			d.Add("patDOB", edi2Date(pat.Person.DOB));
			string patSex;
			// Gender codes other than M or F give an empty patSex rather than being copied
			// through.
			if (pat.Person.Gender == "M") patSex = "M";
			else if (pat.Person.Gender == "F") patSex = "F";
			else patSex = "";
			d.Add("patSex", patSex);

			d.Add("11", sub.GroupPolicyName);
			// The subscriber sex checkbox is set only for M or F; for any other code neither key
			// exists.
			if (sub.Person.Gender == "M") d.Add("11amale", "Yes");
			else if (sub.Person.Gender == "F") d.Add("11afemale", "Yes");
			d.Add("11b", ""); 
			d.Add("11c", sub.InsuranceType);

			#region Claims

			// With no claims the dictionary holds only subscriber and patient fields; the claim
			// keys are absent, not empty.
			if (pat.Claims.Count == 0) return d;
			Claim c1 = null;
			// Takes the first claim in enumeration order; any later claims are ignored.
			foreach (Claim c0 in pat.Claims)
			{
				c1 = c0;
				break;
			}

			// The as-cast yields null for claims that are not ClaimP, so their date keys are
			// skipped.
			ClaimP cP = c1 as ClaimP;
			if (cP != null)
			{
				d.Add("clmDate", edi2Date(cP.SymptomOnsetDate));
				d.Add("clmDisabledFrom", edi2Date(cP.DisabledFromDate));
				d.Add("clmDisabledTo", edi2Date(cP.DisabledToDate));
				d.Add("clmHospitalFrom", edi2Date(cP.HospitalAdmissionDate));
				d.Add("clmHospitalTo", edi2Date(cP.HospitalDischargeDate));
			}

			string[] dds = new String[4];
			int i = 1;

			// Diagnosis keys are numbered from 1 in list order (clmDiag1, clmDiag2, ...) with no
			// upper limit.
			foreach (DiagCode ddc in c1.DiagCodes)
			{
				d.Add("clmDiag" + i++.ToString(), ddc.Code);
			}

			for (int j = 0; j < 4; j++)
			{
				if (dds[j] == null) dds[j] = "";
			}

			// SL-1-FromDate, SL-1-PlaceOfService, SL-1-EMG, SL-1-HCPCS, SL-1-DiagPointer, SL-1-Charge, SL-1-DayOrUnit, SL-1-NPILegacy, SL-1-NPI
			for (int si = 1; si <= 6; si++)
			{
				// Slots 1 to 6 are matched against LineNumber. A slot with no matching line adds
				// no keys, and lines numbered above 6 are not output.
				String prefix = "SL-" + si + "-";
				ServiceLine sl = null;
				foreach (ServiceLine sl0 in c1.ServiceLines)
				{
					if (sl0.LineNumber == si)
					{
						sl = sl0; break;
					}
				}

				if (sl != null)
				{
					// FromDate uses the default DateTime ToString, not edi2Date, and is added only
					// when a service date exists.
					if (sl.ServiceDate.HasValue) d.Add(prefix + "FromDate", sl.ServiceDate.ToString());
					d.Add(prefix + "PlaceOfService", sl.PlaceOfService);
					d.Add(prefix + "EMG", sl.EMG);
					d.Add(prefix + "HCPCS", sl.ProcedureCode.Code);
					d.Add(prefix + "DiagPointer", sl.DiagCodePointer1.ToString());
					d.Add(prefix + "Charge", sl.Charged.ToString());
					d.Add(prefix + "DayOrUnit", sl.UnitCode);
					d.Add(prefix + "NPILegacy", ""); // NA
					// The NPI key exists only for ServiceLineP lines.
					if (sl is ServiceLineP)
					{
						ServiceLineP slp = sl as ServiceLineP;
						d.Add(prefix + "NPI", slp.RenderingProvider.Name.IdCode.Code);
					}
				}
			}

			d.Add("26", c1.PatientControlNo);

			// Any value other than "Y" (case-insensitive) ticks "27no".
			if (c1.ProviderAcceptAssigment.ToUpper() == "Y")
			{
				d.Add("27yes", "Yes");
			}
			else
			{
				d.Add("27no", "Yes");
			}
			d.Add("TotalCharge", c1.TotalCharge.ToString());
			d.Add("AmountPaid", c1.PatientAmountPaid.ToString());
			// Missing amounts count as zero. For example, a charge of 150.00 with no paid amount
			// gives Balance "150.00", while the AmountPaid key holds an empty string.
			decimal totalCharge = c1.TotalCharge.HasValue ? c1.TotalCharge.Value : 0.00M;
			decimal amountPaid = c1.PatientAmountPaid.HasValue ? c1.PatientAmountPaid.Value : 0.00M;
			decimal showBalance = totalCharge - amountPaid;
			d.Add("Balance", showBalance.ToString());

			#endregion

			return d;
		}

		/// <summary>
		/// Produces month/day/year without zero padding, and an empty string for null.
		/// </summary>
		private static String edi2Date(DateTime? dt)
		{
			String test = "";
			if (dt.HasValue)
				test = dt.Value.Month.ToString() + "/" +
					dt.Value.Day.ToString() + "/" +
					dt.Value.Year.ToString();
			return test;
		}

		/// <summary>
		/// Splits the two-decimal text at the point, so 12.5 becomes "12.50" and gives dollar "12"
		/// and cent "50". Nothing is added when the charge is null.
		/// </summary>
		private static void fillCharge(decimal? charge, Dictionary<string, string> d, string dollar, string cent)
		{
			if (charge.HasValue)
			{
				String[] test = charge.Value.ToString("0.00").Split(new Char[] { '.' });
				d.Add(dollar, test[0]);
				if (test.Length > 1)
					d.Add(cent, (test[1] + "00").Substring(0, 2));
				else
					d.Add(cent, "00");
			}
		}

	}
}
