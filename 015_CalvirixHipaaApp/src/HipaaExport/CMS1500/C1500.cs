using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Calvirix.Edi.Bin;
using Calvirix.Hipaa.Data;
using Calvirix.Hipaa.Data.H837;

namespace Calvirix.Hipaa.App.HipaaExport.CMS1500
{
    /// <summary>
    /// CMS-1500 form helpers: reads the professional claims of an 837 and turns its codes, dates and
    /// amounts into the values the form boxes take.
    /// </summary>
    public static class C1500
    {
        /// <summary>
        /// One form per professional claim, with the provider, subscriber, patient and the first two
        /// other subscribers it sits under. Transactions that are not 837s are skipped.
        /// </summary>
        public static List<CMS1500Claim> ReadClaims(CEdiFile edi)
        {
            List<CMS1500Claim> claims = new List<CMS1500Claim>();
            foreach (CST st in edi.GetSTs())
            {
                C837 c837 = st.HipaaData as C837;
                if (c837 == null)
                    continue;
                foreach (BillingProvider bp in c837.BillingProviders)
                    foreach (Subscriber sub in bp.Subscribers)
                        foreach (Patient pat in sub.Patients)
                            foreach (ClaimP claim in pat.Claims.OfType<ClaimP>())
                            {
                                claims.Add(new CMS1500Claim
                                {
                                    Provider = bp,
                                    Sub = sub,
                                    Pat = pat,
                                    Claim = claim,
                                    otherSub1 = claim.OtherSubscribers?.ElementAtOrDefault(0),
                                    otherSub2 = claim.OtherSubscribers?.ElementAtOrDefault(1),
                                });
                            }
            }
            return claims;
        }

        /// <summary>Box 1, from the claim filing code (SBR09).</summary>
        public static string InsuranceType(Subscriber sub)
        {
            return sub.ClaimFilingCode == null ? null : sub.Insurance().ToString();
        }

        /// <summary>Box 1a: the insured's member ID (NM109 of loop 2010BA).</summary>
        public static string InsuranceID(Subscriber sub)
        {
            return sub.Person?.Name?.IdCode?.Code;
        }

        /// <summary>Box 6: Self when the subscriber is the patient (SBR02 18), else from PAT01.</summary>
        public static string Relationship(CMS1500Claim cms)
        {
            if (cms.Sub?.PatientRelationCode == "18")
                return "Self";
            switch (cms.Pat?.RelationshipCode)
            {
                case "01": return "Spouse";
                case "19": return "Child";
                default: return "Other";
            }
        }

        public static string GetSex(USPerson person)
        {
            return person?.Gender;
        }

        /// <summary>Box 10: the first related-cause code (CLM11-1: EM, AA or OA) and the auto accident state.</summary>
        public static void IllnessCause(ClaimP claim, out string qual, out string state)
        {
            qual = claim.RelatedCauseCode1;
            state = claim.AutoAccidentStateCode;
        }

        /// <summary>Box 14: onset of current illness (431), else last menstrual period (484).</summary>
        public static void IllOccure(ClaimP claim, out string qual, out DateTime? date)
        {
            FirstDate(out qual, out date,
                ("431", claim.SymptomOnsetDate), ("484", claim.LastMenstrualDate));
        }

        /// <summary>Box 15: the first of the other dates the form's qualifiers name.</summary>
        public static void OtherDate(ClaimP claim, out string qual, out DateTime? date)
        {
            FirstDate(out qual, out date,
                ("454", claim.InitialTreatmentDate), ("304", claim.LastSeenDate), ("453", claim.AcuteManifestDate),
                ("439", claim.AccidentDate), ("455", claim.LastXrayDate), ("471", claim.HearingVisionPrescriptionDate),
                ("090", claim.AssumedCareStartDate), ("091", claim.AssumedCareEndDate), ("444", claim.CasualtyFirstContactDate));
        }

        static void FirstDate(out string qual, out DateTime? date, params (string Qual, DateTime? Date)[] dates)
        {
            var first = dates.FirstOrDefault(d => d.Date != null);
            qual = first.Qual;
            date = first.Date;
        }

        /// <summary>Box 19: the claim notes (NTE02), joined by a space.</summary>
        public static string ClaimNote(ClaimP claim)
        {
            if (claim.Notes == null || claim.Notes.Codes.Count == 0)
                return null;
            return string.Join(" ", claim.Notes.Codes.Select(n => n.Code));
        }

        /// <summary>Box 20: the purchased service (PS1) total, null when there is none.</summary>
        public static decimal? OutsideLab(ClaimP claim)
        {
            return claim.PurchasedServiceAmt;
        }

        /// <summary>Box 24B: the line's place of service, else the claim's facility code (CLM05-1).</summary>
        public static string Pos(ClaimP claim, ServiceLineP sl)
        {
            return string.IsNullOrEmpty(sl.PlaceOfService) ? claim.FacilityCode : sl.PlaceOfService;
        }

        /// <summary>Splits a date into the form's MM, DD and YYYY boxes; all null without a date.</summary>
        public static void ConvertDate(DateTime? date, out string MM, out string DD, out string YYYY)
        {
            MM = date?.ToString("MM", CultureInfo.InvariantCulture);
            DD = date?.ToString("dd", CultureInfo.InvariantCulture);
            YYYY = date?.ToString("yyyy", CultureInfo.InvariantCulture);
        }

        /// <summary>Splits an amount into the form's dollar and cent boxes, e.g. 120.5 gives "120" and "50".</summary>
        public static void ConvertMoney(decimal? amount, out string dollar, out string cents)
        {
            dollar = cents = null;
            if (amount == null)
                return;
            string s = amount.Value.ToString("0.00", CultureInfo.InvariantCulture);
            dollar = s.Substring(0, s.Length - 3);
            cents = s.Substring(s.Length - 2);
        }
    }
}
