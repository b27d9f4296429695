/*
 * Converts a parsed EDI interchange holding 837 institutional claims into UB-04 form field maps,
 * one dictionary per claim, keyed by form locator names such as "FL01a" or "FL42-3". CreateFields
 * walks interchange, group, transaction set, billing provider, subscriber, patient and claim, and
 * flattens each claim with its surrounding records into a Ub04Claim. It then fills one dictionary
 * per claim by calling top, middle and bottom in that order. Helpers format dates, amounts and
 * composite values as semicolon-separated strings, and a missing source value is often stored as
 * null so the key still exists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Calvirix.Edi.Bin;
using Calvirix.Hipaa.Data;
using Calvirix.Hipaa.Data.H837;


namespace Calvirix.Hipaa.App.Hipaa837
{
	class UB04
	{
		//Convert edi/hipaa to ub04: return list<dictionary<ub04 fieldname, ub04 fieldvalue >>
		public static List<Dictionary<string, string>> CreateFields(CEdiFile edi)
		{
			// A null file yields an empty list rather than an exception.
			List<Dictionary<string, string>> res = new List<Dictionary<string, string>>();
			if (edi == null) return res;

			// Every claim is collected before any fields are built, so an exception anywhere in
			// the walk leaves the caller with no result at all.
			List<Ub04Claim> claims = new List<Ub04Claim>();
			//find claims
			foreach (CISA interChange in edi)
			{
				foreach (CGS group in interChange)
				{
					foreach (CST st in group)
					{
						C837 c837 = st.HipaaData as C837;
						// Any transaction set whose parsed data is not an 837 aborts the whole
						// conversion, even if earlier sets were valid.
						if (c837 == null) throw new Exception("Non 837");

						foreach (BillingProvider bp in c837.BillingProviders)
						{
							foreach (Subscriber sub in bp.Subscribers)
							{
								foreach (Patient pat in sub.Patients)
								{
									foreach (Claim claim in pat.Claims)
									{
										Ub04Claim ub = new Ub04Claim();
										ub.Provider = bp;
										ub.Sub = sub;
										ub.Pat = pat;
										// A claim that is not a ClaimI still gets an entry, but
										// with a null Claim, so the claim-based sections of top
										// and bottom skip it.
										ub.Claim = claim as ClaimI;
										ub.otherSub1 = null;
										ub.otherSub2 = null;
										// Only the first two other subscribers are kept; they feed
										// the b and c rows of FL50-55 and FL58-64, and any further
										// ones are not carried onto the form.
										if (ub.Claim != null && ub.Claim.OtherSubscribers.Count > 0) ub.otherSub1 = ub.Claim.OtherSubscribers[0];
										if (ub.Claim != null && ub.Claim.OtherSubscribers.Count > 1) ub.otherSub2 = ub.Claim.OtherSubscribers[1];

										claims.Add(ub);
									}
								}
							}
						}
					}

				}
			}

			foreach (Ub04Claim ub in claims)
			{
				// Each claim gets a fresh dictionary, and top, middle and bottom each add distinct
				// keys, because Dictionary.Add throws if a key is added twice.
				Dictionary<string, string> fields = new Dictionary<string, string>();
				top(ub, fields);
				middle(ub, fields);
				bottom(ub, fields);
				if (fields.Count > 0) res.Add(fields);
			}


			return res;
		}


		/// <summary>
		/// Fills FL1 through FL41 from the billing provider, patient and claim.
		/// </summary>
		private static void top(Ub04Claim ub, Dictionary<string, string> fields)
		{

			#region 开头
			//FL1
			if (ub.Provider != null && ub.Provider.Provider != null)
			{
				USProvider provider = ub.Provider.Provider;
				fields.Add("FL01a", provider.Name.ToString());
				fields.Add("FL01b", provider.Address.Address);
				fields.Add("FL01c", provider.Address.City + "," + provider.Address.State + " " + provider.Address.Zip);
			}


			//FL2
			if (ub.Provider != null && ub.Provider.PayTo != null)
			{
				USProvider provider = ub.Provider.PayTo;

				fields.Add("FL02a", provider.Name.ToString());
				fields.Add("FL02b", provider.Address.Address);
				fields.Add("FL02c", provider.Address.City + "," + provider.Address.State + " " + provider.Address.Zip);
			}
			else
			{
				// FL02 keys are added with null values when there is no pay-to provider, so they
				// are present either way.
				fields.Add("FL02a", null);
				fields.Add("FL02b", null);
				fields.Add("FL02c", null);
			}


			if (ub.Claim != null)
			{
				ClaimI claim = ub.Claim;

				//FL3  
				fields.Add("FL03a", claim.PatientControlNo);
				fields.Add("FL03b", claim.MedicalRecordNo);

				//FL4
				fields.Add("FL04", tob(claim));

				//FL5
				fields.Add("FL05", TaxID(ub.Provider));

				//FL6
				fields.Add("FL06a", getDate(claim.StatementBeginDate));
				fields.Add("FL06b", getDate(claim.StatementEndDate));
			}

			if (ub.Pat != null)
			{
				//FL8
				fields.Add("FL08a", patientID(ub.Pat));
				if (ub.Pat.Person != null && ub.Pat.Person.Address != null)
				{
					fields.Add("FL08b", ub.Pat.Person.Name.ToString());
					fields.Add("FL09a", ub.Pat.Person.Address.ToString());
					fields.Add("FL09b", ub.Pat.Person.Address.City);
					fields.Add("FL09c", ub.Pat.Person.Address.State);
					fields.Add("FL09d", ub.Pat.Person.Address.Zip);
					fields.Add("FL09e", null);
				}

				//FL10
				fields.Add("FL10", date2String(ub.Pat.Person.DOB));

				//FL11
				fields.Add("FL11", ub.Pat.Person.Gender);

			}


			if (ub.Claim != null)
			{
				ClaimI claim = ub.Claim;

				//FL12
				fields.Add("FL12", getDate(claim.AdmissionDateTime));

				//FL13
				fields.Add("FL13", getHour(claim.AdmissionDateTime));

				//FL14
				fields.Add("FL14", claim.AdmissionTypeCode);

				//FL15
				fields.Add("FL15", claim.AdmissionSourceCode);

				//FL16
				fields.Add("FL16", getHour(claim.DischargedDateTime));

				//FL17
				fields.Add("FL17", claim.PatientStatusCode);


				//FL18-28
				List<DiagCode> diags = getHI(ub.Claim.DiagCodes, "BG");
				for (int i = 0; i < 11; i++)
				{
					string key = "FL" + (i + 18).ToString();
					string value = (i < diags.Count) ? diags[i].Code : null;
					fields.Add(key, value);
				}

				//FL29
				fields.Add("FL29", claim.AutoAccidentState);

				//FL30
				fields.Add("FL30", null);

				// Eight BH slots fill FL31a through FL34b two per locator; for FL32b, i=1 and j=1
				// so index is 3, and the value is "code;MM/dd/yyyy".
				diags = getHI(ub.Claim.DiagCodes, "BH");
				for (int i = 0; i < 4; i++)
				{
					for (int j = 0; j < 2; j++)
					{
						string key = "FL" + (i + 31).ToString() + i2abc(j);
						int index = i * 2 + j;
						string value = (index < diags.Count) ? diags[index].Code + ";" + getDate(diags[index].DateTimeValue) : null;
						fields.Add(key, value);

					}
				}


				// BI codes fill FL35a through FL36b with a date range; getDateSpan turns "A-B"
				// into two formatted dates joined by " - ".
				diags = getHI(ub.Claim.DiagCodes, "BI");
				for (int i = 0; i < 2; i++)
				{
					for (int j = 0; j < 2; j++)
					{
						string key = "FL" + (i + 35).ToString() + i2abc(j);
						int index = i * 2 + j;
						string value = (index < diags.Count) ? diags[index].Code + ";" + getDateSpan(diags[index].DateTimeValue) : null;
						fields.Add(key, value);
					}
				}

				//FL37, FL38
				fields.Add("FL37", null);
				fields.Add("FL38", null);

				// Twelve BE slots, four per row: FL40c has i=1 and j=2, so index 6; the value is
				// "code;amount".
				diags = getHI(ub.Claim.DiagCodes, "BE");
				for (int i = 0; i < 3; i++)
				{
					for (int j = 0; j < 4; j++)
					{
						string key = "FL" + (i + 39).ToString() + i2abc(j);
						int index = i * 4 + j;
						string value = (index < diags.Count) ? diags[index].Code + ";" + diags[index].Amount : null ;
						fields.Add(key, value);

					}
				}



			}

			#endregion


		}

		/// <summary>
		/// Writes up to 22 service lines as keys "FL42-1" through "FL49-22"; lines past the 22nd
		/// are not written.
		/// </summary>
		private static void middle(Ub04Claim ub, Dictionary<string, string> fields)
		{

			if (ub.Claim != null)
			{
				for (int i = 0; i < 22; i++)
				{
					if (i >= ub.Claim.ServiceLines.Count) break;
					ServiceLine sl = ub.Claim.ServiceLines[i];
					string no = "-" + (i + 1).ToString();
					fields.Add("FL42" + no, sl.NUBC);
					fields.Add("FL43" + no, null);
					// Procedure code and its modifiers are joined with one space.
					fields.Add("FL44" + no, sl.ProcedureCode.Code + " " + sl.ProcedureCode.Modifiers2String());
					fields.Add("FL45" + no, date2String(sl.ServiceDate)); 
					fields.Add("FL46" + no, sl.UnitCode);
					fields.Add("FL47" + no, decimal2String(sl.Charged));
					fields.Add("FL48" + no, decimal2String(sl.ChargedNotCovered));
					fields.Add("FL49" + no, null);
				}
			}
		}



		/// <summary>
		/// Fills FL50 through FL81: row a is the primary subscriber and payer, rows b and c come
		/// from otherSub1 and otherSub2.
		/// </summary>
		private static void bottom(Ub04Claim ub, Dictionary<string, string> fields)
		{

			//FL50-55
			payersInfo(ub, fields);


			//FL56
			if (ub.Provider != null)
			{
				fields.Add("FL56", ub.Provider.Provider.NPI); 
			}

			//FL57
			if (ub.Provider != null)
			{				
				for (int i = 0; i < 3; i++)
				{
					string val = null;
					// Up to three other provider IDs fill FL57a-c; missing ones are null.
					if (ub.Provider.Provider.OtherIDs != null && (i < ub.Provider.Provider.OtherIDs.Codes.Count))
					{
						val = ub.Provider.Provider.OtherIDs.Codes[i].Code;
					}
					fields.Add("FL57" + i2abc(i), val); 
				}
			}

			if (ub.Sub != null)
			{
				//FL58-64.a
				if (ub.Sub.Person != null)
				{
					fields.Add("FL58a", ub.Sub.Person.Name.ToString());
					fields.Add("FL59a", ub.Sub.PatientRelationCode);
					fields.Add("FL60a", ub.Sub.Person.Name.IdCode.Code);
				}
				fields.Add("FL61a", ub.Sub.GroupPolicyName);
				fields.Add("FL62a", ub.Sub.GroupPolicyNumber);
				// Prior authorization number wins; the referral number is used only when it is
				// empty.
				fields.Add("FL63a", getAuthoCode(ub.Claim));
				fields.Add("FL64a", ub.Claim != null ? ub.Claim.PayerClaimControlNo : null);
			}

			if (ub.otherSub1 != null)
			{
				OtherSubscriber sub = ub.otherSub1;
				//FL58-64.b
				if (sub.OtherSubscriberPerson != null)
				{
					fields.Add("FL58b", sub.OtherSubscriberPerson.Name.ToString());
					fields.Add("FL59b", sub.RelationshipCode);
					fields.Add("FL60b", sub.OtherSubscriberPerson.Name.IdCode.Code);
				}
				fields.Add("FL61b", sub.InsuredGroupName);
				fields.Add("FL62b", sub.GroupPolicyNumber);

				if (sub.OtherPayer != null)
				{
					fields.Add("FL63b", sub.OtherPayer.PriorAuthoID);
					fields.Add("FL64b", sub.OtherPayer.ClaimCN);
				}
			}
			if (ub.otherSub2 != null)
			{
				OtherSubscriber sub = ub.otherSub2;
				//FL58-64.c
				if (sub.OtherSubscriberPerson != null)
				{
					fields.Add("FL58c", sub.OtherSubscriberPerson.Name.ToString());
					fields.Add("FL59c", sub.RelationshipCode);
					fields.Add("FL60c", sub.OtherSubscriberPerson.Name.IdCode.Code);
				}
				fields.Add("FL61c", sub.InsuredGroupName);
				fields.Add("FL62c", sub.GroupPolicyNumber);

				if (sub.OtherPayer != null)
				{
					fields.Add("FL63c", sub.OtherPayer.PriorAuthoID);
					fields.Add("FL64c", sub.OtherPayer.ClaimCN);
				}
			}

			fields.Add("FL65", null);

			//FL66
			fields.Add("FL66", ICDVersion(ub.Claim));

			if (ub.Claim != null)
			{
			//FL67
			var dxs = ub.Claim.GetICDs(new string[] { "BK", "ABK" } );
			string v = (dxs.Count > 0) ? dxs[0].Code : null;
			fields.Add("FL67", v);

			//FL67.a-q
			dxs = ub.Claim.GetICDs(new string[] { "BF", "ABF" });
			// Seventeen slots give keys FL67a through FL67q.
			for (int i = 0; i < 17; i++)
			{
				v = (i < dxs.Count) ? dxs[i].Code : null;
				fields.Add("FL67" + i2abc(i), v);
			}

			fields.Add("FL68", null);

			//FL69
			dxs = ub.Claim.GetICDs(new string[] { "BJ", "ABJ" });
			v = (dxs.Count > 0) ? dxs[0].Code : null;
			fields.Add("FL69", v);

			//FL70
			dxs = ub.Claim.GetICDs(new string[] { "PR", "APR" });
			for (int i = 0; i < 3; i++)
			{
				v = (i < dxs.Count) ? dxs[i].Code : null;
				fields.Add("FL70" + i2abc(i), v);
			}

			//FL71
			dxs = ub.Claim.GetICDs(new string[] { "DR" });
			v = (dxs.Count > 0) ? dxs[0].Code : null;
			fields.Add("FL71", v);

			//FL72
			dxs = ub.Claim.GetICDs(new string[] { "BN", "ABN", "POA" });
			for (int i = 0; i < 3; i++)
			{
				v = (i < dxs.Count) ? dxs[i].Code : null;
				fields.Add("FL72" + i2abc(i), v);
			}

			fields.Add("FL73", null);

			//FL74
			dxs = ub.Claim.GetICDs(new string[] { "BR", "BBR" });
			// FL74 holds the first code with its date; FL74a-e hold up to five more from a
			// separate qualifier set.
			if (dxs.Count > 0)
			{
				fields.Add("FL74", getCodeAndDate(dxs[0])); 
			}
			else
			{
				fields.Add("FL74", null);
			}

			//FL74.a ~ e
			dxs = ub.Claim.GetICDs(new string[] { "BQ", "BBQ" });
			for (int i = 0; i < 5; i++)
			{
				v = (i < dxs.Count) ? getCodeAndDate(dxs[i]) : null;
				fields.Add("FL74" + i2abc(i), v);
			}
			}

			fields.Add("FL75", null);

			//FL76-79
			if (ub.Claim != null)
			{
				providerInfo("FL76", ub.Claim.AttendingProvider, fields);
				providerInfo("FL77", ub.Claim.OperatingPhysician, fields);

				// FL78 and FL79 take the first two present providers in the order other operating,
				// rendering, referring; with only rendering and referring present, FL78 is
				// rendering and FL79 is referring.
				List<USProvider> providers = new List<Data.USProvider>();
				if (ub.Claim.OtherOperatingPhysician != null) providers.Add(ub.Claim.OtherOperatingPhysician);
				if (ub.Claim.RenderingProvider != null) providers.Add(ub.Claim.RenderingProvider);
				if (ub.Claim.ReferringProvider != null) providers.Add(ub.Claim.ReferringProvider);
				if (providers.Count > 0) { providerInfo("FL78", providers[0], fields); } else { fields.Add("FL78", null); }
				if (providers.Count > 1) { providerInfo("FL79", providers[1], fields); } else { fields.Add("FL79", null); }
			}

			//FL80
			for (int i = 0; i < 4; i++)
			{
				// Up to four claim notes go to FL80a-d.
				string v2 = (ub.Claim != null && i < ub.Claim.Notes.Codes.Count) ? ub.Claim.Notes.Codes[i].ToString() : null;
				fields.Add("FL80" + i2abc(i), v2);
			}

			for (int i = 0; i < 4; i++)
			{
				fields.Add("FL81" + i2abc(i), null);
			}
		}
		/// <summary>
		/// Returns null for a null claim or when both numbers are empty.
		/// </summary>
		private static string getAuthoCode(Claim claim)
		{
			if (claim != null)
			{
				if(!string.IsNullOrEmpty(claim.PriorAuthoNo)) return claim.PriorAuthoNo;
				if(!string.IsNullOrEmpty(claim.ReferralNo)) return claim.ReferralNo;
			}
			return null;
		}
		/// <summary>
		/// Builds "EntityID;NPI;qualifier;code;last;first"; a provider with no other ID still
		/// yields six fields because ";;" fills both ID slots, and a null provider stores null.
		/// </summary>
		private static void providerInfo(string fl, USProvider provider, Dictionary<string, string>fields)
		{
			string value = null;
			if (provider != null)
			{
				value = provider.Name.EntityID;
				value += ";" + provider.NPI;
				if (provider.OtherIDs.Codes.Count > 0)
				{
					value += ";" + provider.OtherIDs.Codes[0].Qualifier;
					value += ";" + provider.OtherIDs.Codes[0].Code;
				}
				else
				{
					value += ";;";
				}
				value += ";" + provider.Name.Last;
				value += ";" + provider.Name.First;
			}
			fields.Add(fl, value);
		}

		/// <summary>
		/// Gives "code;MM/dd/yyyy", or null for a null code.
		/// </summary>
		private static string getCodeAndDate(DiagCode diagCode)
		{
			string res = null;
			if (diagCode != null)
			{
				res = diagCode.Code + ";" + getDate(diagCode.DateTimeValue);
			}
			return res;
		}
		/// <summary>
		/// Gives "0" when there are no diagnosis codes. When the first code's qualifier is shorter
		/// than three characters, it gives "9". Otherwise it gives "0".
		/// </summary>
		private static string ICDVersion(Claim claim)
		{
			string res = "0";
			if (claim != null && claim.DiagCodes != null && claim.DiagCodes.Count > 0)
			{
				res = claim.DiagCodes[0].Qualifier;
				// A qualifier such as "BK" has length 2 and gives "9"; "ABK" has length 3 and
				// gives "0".
				res = (res.Length < 3) ? "9" : "0";
			}
			return res;
		}

		/// <summary>
		/// Fills FL50 through FL55: row a from the subscriber's payer and the claim, rows b and c
		/// from the other subscribers' payer and amounts.
		/// </summary>
		private static void payersInfo(Ub04Claim ub, Dictionary<string, string> fields)
		{
			if(ub.Sub != null && ub.Sub.Payer != null)
			{
				fields.Add("FL50a", ub.Sub.Payer.Name.ToString());
				fields.Add("FL51a", ub.Sub.Payer.Name.IdCode.Code);
			}
			if(ub.Claim != null)
			{
				fields.Add("FL52a", ub.Claim.ROI);
				fields.Add("FL53a", ub.Claim.BenefitAssignment);
				fields.Add("FL54a", null);
				fields.Add("FL55a", decimal2String(ub.Claim.PatientAmountPaid));
			}

			if (ub.otherSub1 != null)
			{
				var sub = ub.otherSub1;
				if (sub.OtherPayer != null)
				{
					fields.Add("FL50b", sub.OtherPayer.Name.ToString());
					fields.Add("FL51b", sub.OtherPayer.Name.IdCode.Code);
				}
				fields.Add("FL52b", null);
				fields.Add("FL53b", null);
				// Amounts use decimal.ToString, so formatting follows the current culture; null
				// amounts stay null.
				fields.Add("FL54b", decimal2String(sub.PayerPaidAmount));
				fields.Add("FL55b", decimal2String(sub.RemainingPatientLiability));
			}

			if (ub.otherSub2 != null)
			{
				var sub = ub.otherSub2;
				if (sub.OtherPayer != null)
				{
					fields.Add("FL50c", sub.OtherPayer.Name.ToString());
					fields.Add("FL51c", sub.OtherPayer.Name.IdCode.Code);
				}
				fields.Add("FL52c", null);
				fields.Add("FL53c", null);
				fields.Add("FL54c", decimal2String(sub.PayerPaidAmount));
				fields.Add("FL55c", decimal2String(sub.RemainingPatientLiability));
			}
		}

		/// <summary>
		/// Maps 0 to "a", 3 to "d" and so on up to 25; anything outside 0 to 25 gives "?".
		/// </summary>
		private static string i2abc(int i)
		{
			if (i >= 0 && i < 26) return ((char)('a' + i)).ToString();
			return "?";
		}

		/// <summary>
		/// Flattened record for one claim, carrying the provider, subscriber and patient it was
		/// nested under, plus at most two other subscribers.
		/// </summary>
		class Ub04Claim
		{
			public BillingProvider Provider { get; set; }
			public Subscriber Sub { get; set; }
			public Patient Pat { get; set; }
			public ClaimI Claim { get; set; }

			public OtherSubscriber otherSub1 { get; set; }
			public OtherSubscriber otherSub2 { get; set; }
		}

		private static string patientID(Patient patient)
		{
			if (patient != null && patient.Person != null && patient.Person.Name != null && patient.Person.Name.IdCode != null ) 
				return patient.Person.Name.IdCode.Code;
			return null;
		}
		private static string TaxID(BillingProvider bp)
		{
			if (bp != null && bp.Provider != null && bp.Provider.TaxID != null)
			{
				return bp.Provider.TaxID.Code;
			}
			return null;
		}
		/// <summary>
		/// Concatenates facility code and frequency; "13" and "1" give "131".
		/// </summary>
		private static string tob(Claim claim)
		{
			if (claim != null)
			{
				return claim.FacilityCode + claim.ClaimFrequency;
			}
			return null;
		}
		/// <summary>
		/// Exact, case-sensitive qualifier match, keeping input order.
		/// </summary>
		private static List<DiagCode> getHI(List<DiagCode> DiagCodes, string Qualifier)
		{
			List<DiagCode> diags = new List<DiagCode>();
			foreach (DiagCode item in DiagCodes)
			{
				if (item.Qualifier == Qualifier) diags.Add(item);
			}
			return diags;
		}
		/// <summary>
		/// An unparsable string gives an empty string, whereas the DateTime? overload gives null
		/// for no value.
		/// </summary>
		private static string getDate(string s)
		{
			DateTime? dt = EdiDate.ParseDateTime(s);
			if (dt.HasValue){return dt.Value.ToString("MM/dd/yyyy");}
			return "";
		}
		private static string getDate(DateTime? dt)
		{
			if (dt.HasValue) { return dt.Value.ToString("MM/dd/yyyy"); }
			return null;
		}
		private static string getHour(DateTime? dt)
		{
			if (dt.HasValue) { return dt.Value.ToString("HH"); }
			return null;
		}

		/// <summary>
		/// A string that does not split into exactly two parts on '-', such as "A-B-C", gives an
		/// empty string; each half that fails to parse also becomes empty.
		/// </summary>
		private static string getDateSpan(string s)
		{
			string[] ss = s.Split('-');
			if (ss.Length != 2) return "";
			string v0 = getDate(ss[0]);
			string v1 = getDate(ss[1]);
			return v0 + " - " + v1;
		}
		private static string date2String(DateTime? dt)
		{
			if (dt.HasValue) return dt.Value.ToString("MM/dd/yyyy");
			return null;
		}
		private static string decimal2String(decimal? d)
		{
			if (d.HasValue) return d.Value.ToString();
			return null;
		} 
	}
}
