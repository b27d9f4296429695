/*
 * Turns one CMS1500Claim into a flat map from CMS-1500 box keys to strings. It reads payer,
 * patient, subscriber, other subscriber, illness dates, referral, diagnoses, amounts, facility and
 * billing provider in turn. C1500 helpers do most of the formatting: they split dates into month,
 * day and year, split money into dollars and cents, and map coded values to text.
 * ServiceLines.Populate writes into the same dictionary partway through. Entries go in through
 * Dictionary.Add, so each key can be written only once; sections with missing sources leave their
 * keys out, while some sections store null values under their keys.
 */
using Calvirix.Hipaa.App.HipaaExport.CMS1500;
using Calvirix.Hipaa.Data;
using Calvirix.Hipaa.Data.H837;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Calvirix.Hipaa.App.Recon.CMS1500
{
    class Claim
    {
        /// <summary>
        /// Builds a new dictionary on every call and hands it to the caller; values can be null
        /// because many entries copy optional properties directly.
        /// </summary>
        public static Dictionary<String, String> Extract(CMS1500Claim cms)
        {
            Dictionary<String, String> fieldValues = new Dictionary<string, string>();

            // claim is the same object as cms.Claim; the illness, date, referral, note and
            // frequency sections read through this alias, while the later sections use cms.Claim
            // directly.
            ClaimP claim = cms.Claim;
            
            #region Payer and insurance policy
            if (cms.Sub.Payer != null)
            {
                USPayer payer = cms.Sub.Payer;
                // The payer name is stored whenever a payer exists; the three address keys are
                // added only when the payer also has an address.
                fieldValues.Add("PayerName", payer.Name.ToString());
                if (payer.Address != null)
                {
                    fieldValues.Add("PayerAddr1", payer.Address.Address);
                    fieldValues.Add("PayerAddr2", payer.Address.Address2);
                    // The "CSZ" format string of the address type produces a single combined value
                    // for this key.
                    fieldValues.Add("PayerCSZ",   payer.Address.ToString("CSZ"));
                }
            }
            // Boxes 1 and 1a are added even when there is no payer, because the C1500 helpers take
            // the whole subscriber rather than the payer.
            fieldValues.Add("1",  C1500.InsuranceType(cms.Sub));
            fieldValues.Add("1a", C1500.InsuranceID(cms.Sub));
            #endregion

            #region patient
            if (cms.Pat != null)
            {
                // Name and address keys are added together only when the address exists, so a
                // patient without an address also gets no "2" entry.
                if (cms.Pat.Person != null && cms.Pat.Person.Address != null)
                {
                    fieldValues.Add("2", cms.Pat.Person.Name.ToString());
                    fieldValues.Add("5Addr", cms.Pat.Person.Address.Address);
                    fieldValues.Add("5City", cms.Pat.Person.Address.City);
                    fieldValues.Add("5State", cms.Pat.Person.Address.State);
                    fieldValues.Add("5Zip", cms.Pat.Person.Address.Zip);
                }

                // dob
                if (cms.Pat.Person.DOB != null)
                {
                    // Uses plain int ToString, so there is no padding: 5 March 1980 gives "3", "5"
                    // and "1980". "3Sex" is also written only when a birth date exists.
                    fieldValues.Add("3DobMonth", cms.Pat.Person.DOB.Value.Month.ToString());
                    fieldValues.Add("3DobDate", cms.Pat.Person.DOB.Value.Day.ToString());
                    fieldValues.Add("3DobYear", cms.Pat.Person.DOB.Value.Year.ToString());
                    fieldValues.Add("3Sex", C1500.GetSex(cms.Pat.Person));
                }
            }

            #endregion

            #region subscriber
            if (cms.Sub != null)
            {
                Subscriber sub = cms.Sub;
                if (sub.Person != null)
                {
                    fieldValues.Add("4", sub.Person.Name.ToString());
                    // Because of ?., a subscriber without an address still gets "7Addr" through
                    // "7Zip", with null values, unlike the patient block above.
                    fieldValues.Add("7Addr",  sub.Person.Address?.Address);
                    fieldValues.Add("7City",  sub.Person.Address?.City);
                    fieldValues.Add("7State", sub.Person.Address?.State);
                    fieldValues.Add("7Zip",   sub.Person.Address?.Zip);
                }

                // Box 6 is added whenever a subscriber exists, even if the subscriber has no
                // person.
                fieldValues.Add("6",  C1500.Relationship(cms));
            }
            #endregion

            #region other subsciber and payer
            if (cms.otherSub1 != null)
            {
                OtherSubscriber otherSub = cms.otherSub1;
                // The value is null when the other subscriber has no person or no name, but the
                // key is still added.
                fieldValues.Add("9",  otherSub.OtherSubscriberPerson?.Name?.ToString());
                fieldValues.Add("9a", otherSub.GroupPolicyNumber);
                fieldValues.Add("9d", otherSub.InsuredGroupName);
            }
            #endregion

            #region illness cause
            // Only three qualifiers mark a box, and only "AA" also stores the state; any other
            // non-empty qualifier adds nothing.
            C1500.IllnessCause(claim, out string illCodeQual, out String illState);
            if (!String.IsNullOrEmpty(illCodeQual))
            {
                switch (illCodeQual)
                {
                    case "EM":
                        fieldValues.Add("10a", "Yes"); break;
                    case "AA":
                        fieldValues.Add("10b", "Yes"); 
                        fieldValues.Add("10bState", illState); break; 
                    case "OA":
                        fieldValues.Add("10c", "Yes"); break;
                }
            }
            #endregion

            #region sub policy and DOB
            if (cms.Sub != null)
            {
                Subscriber sub = cms.Sub;
                // Box 11 is always added here; the 11a parts are added only with a birth date and
                // go through ConvertDate, unlike the box 3 parts above.
                fieldValues.Add("11", sub.GroupPolicyNumber);
                if (sub.Person.DOB != null)
                {
                    C1500.ConvertDate(sub.Person.DOB, out String MM, out String DD, out String YYYY);
                    fieldValues.Add("11aMonth", MM);
                    fieldValues.Add("11aDate", DD);
                    fieldValues.Add("11aYear", YYYY);
                    fieldValues.Add("11aSex", C1500.GetSex(sub.Person));
                }
                fieldValues.Add("11c", sub.GroupPolicyName);
                // "Yes" exactly when otherSub1 is present, which is the same condition that wrote
                // box 9 above.
                String otherSub = (cms.otherSub1 != null)?"Yes":"No";
                fieldValues.Add("11d", otherSub); // There is another
            }

            #endregion

            #region benefit
            // With no claim the value is null, but the "13" key is still added.
            String benefitAssignment = cms.Claim?.BenefitAssignment;
            fieldValues.Add("13", benefitAssignment);
            #endregion

            #region date
            // Boxes 14 and 15 are each written only when the helper returns a non-empty qualifier;
            // the nullable date is then passed to ConvertDate as it is.
            C1500.IllOccure(claim, out String illlnessDateQual, out DateTime? illOccureDate);
            if (!String.IsNullOrEmpty(illlnessDateQual))
            {
                C1500.ConvertDate(illOccureDate, out String MM, out String DD, out String YYYY);
                fieldValues.Add("14Month", MM);
                fieldValues.Add("14Date", DD);
                fieldValues.Add("14Year", YYYY);
                fieldValues.Add("14Qualifier", illlnessDateQual);
            }

            C1500.OtherDate(claim, out String otherDateQual, out DateTime? otherDate);
            if (!String.IsNullOrEmpty(otherDateQual))
            {
                C1500.ConvertDate(otherDate, out String MM, out String DD, out String YYYY);
                fieldValues.Add("15Month", MM);
                fieldValues.Add("15Date", DD);
                fieldValues.Add("15Year", YYYY);
                fieldValues.Add("15Qualifier", otherDateQual);
            }

            // The from and to dates of box 16 are checked separately, so either one can appear
            // without the other; box 18 below follows the same pattern.
            if (claim.DisabledFromDate != null)
            {
                C1500.ConvertDate(claim.DisabledFromDate, out String MM, out String DD, out String YYYY);
                fieldValues.Add("16FromMonth", MM);
                fieldValues.Add("16FromDate", DD);
                fieldValues.Add("16FromYear", YYYY);
            }
            if (claim.DisabledToDate != null)
            {
                C1500.ConvertDate(claim.DisabledToDate, out String MM, out String DD, out String YYYY);
                fieldValues.Add("16ToMonth", MM);
                fieldValues.Add("16ToDate", DD);
                fieldValues.Add("16ToYear", YYYY);
            }
            #endregion

            #region referring provider
            if (claim.ReferringProvider != null)
            {
                USProvider referP = claim.ReferringProvider;
                // Both keys depend on the referring provider existing; without one, neither 17Name
                // nor 17b appears.
                fieldValues.Add("17Name", referP.Name.ToString());
                fieldValues.Add("17b", referP.NPI);
            }
            #endregion

            #region hospitalization date 
            if (claim.HospitalAdmissionDate != null)
            {
                C1500.ConvertDate(claim.HospitalAdmissionDate, out String MM, out String DD, out String YYYY);
                fieldValues.Add("18FromMonth", MM);
                fieldValues.Add("18FromDate", DD);
                fieldValues.Add("18FromYear", YYYY);
            }
            if (claim.HospitalDischargeDate != null)
            {
                C1500.ConvertDate(claim.HospitalDischargeDate, out String MM, out String DD, out String YYYY);
                fieldValues.Add("18ToMonth", MM);
                fieldValues.Add("18ToDate", DD);
                fieldValues.Add("18ToYear", YYYY);
            }
            #endregion

            #region local use
            // Box 19 is added unconditionally with whatever ClaimNote returns.
            fieldValues.Add("19", C1500.ClaimNote(claim));
            #endregion

            #region outside lab
            // A null amount gives "20" = "No" with no dollar or cent keys; any non-null amount,
            // including zero, gives "Yes".
            Decimal? outsideLabAmount = C1500.OutsideLab(claim);
            if (outsideLabAmount != null)
            {
                C1500.ConvertMoney(outsideLabAmount, out String dollar, out String cents);
                fieldValues.Add("20", "Yes");
                fieldValues.Add("20Dollar", dollar);
                fieldValues.Add("20Cent", cents);
            }
            else
            {
                fieldValues.Add("20", "No");
            }
            #endregion

            #region ICD
            // The four qualifier codes select which diagnoses are used, and the order of the
            // returned list decides the letters assigned below.
            List<DiagCode> icdList = cms.Claim.GetICDs(new string[] { "BK", "ABK", "BF", "ABF" });
            fieldValues.Add("21ICD", cms.Claim.ICDVersion());

            // Laber does not matter.  It come from icd list
            // Labels are A / a for the fisrt row, B / b second and so on
            Int32 letterA = Convert.ToInt32('a');
            for (int i = 0; i < icdList.Count; i++)
            {
                if (i > 11)
                    break;

                // letterA is 97, so i = 0 gives "21a", i = 2 gives "21c" and i = 11 gives "21l".
                // The check above stops after twelve codes, so any further codes are ignored.
                String label = "21" + Convert.ToChar(letterA + i).ToString();
                fieldValues.Add(label, icdList[i].Code);
            }
           
            #endregion

            #region frequency & prior auth. No
            // The frequency code is always stored; the old control number and box 23 are added
            // only when non-empty.
            fieldValues.Add("22NewCode", claim.ClaimFrequency);
            if (!String.IsNullOrEmpty(claim.PayerClaimControlNo))
                fieldValues.Add("22OldCode", claim.PayerClaimControlNo);
            if (!String.IsNullOrEmpty(claim.PriorAuthoNo))
                fieldValues.Add("23", claim.PriorAuthoNo);
            #endregion

            // Populate fills the same dictionary, so any key it writes must not match a key added
            // in this method, or Add will throw.
            ServiceLines.Populate(cms, fieldValues);

            #region fed tax id
            // "SY" gives "SSN" and "EI" gives "EIN"; any other non-empty qualifier stores only the
            // "25" code, and an empty qualifier stores neither key.
            String taxQual = cms.Provider.Provider?.TaxID?.Qualifier;
            if (!String.IsNullOrEmpty(taxQual))
            {
                if (taxQual == "SY")
                    fieldValues.Add("25SSN", "SSN");
                else if (taxQual == "EI")
                    fieldValues.Add("25SSN", "EIN");
                fieldValues.Add("25", cms.Provider.Provider?.TaxID?.Code);
            }
            #endregion

            #region pat cntrl#
            fieldValues.Add("26", cms.Claim?.PatientControlNo);
            #endregion

            #region accept assigment
            // Only an exact "A" gives "Yes"; null or any other value gives "No".
            String acceptAssign = cms.Claim.ProviderAcceptAssigment == "A" ? "Yes" : "No";
            fieldValues.Add("27", acceptAssign);
            #endregion

            #region charge
            // Boxes 28 and 29 are each added only when their amount is non-null.
            if (cms.Claim.TotalCharge != null)
            {
                C1500.ConvertMoney(cms.Claim.TotalCharge, out String dollar, out String cents);
                fieldValues.Add("28Dollar", dollar);
                fieldValues.Add("28Cent", cents);
            }
            if (cms.Claim.PatientAmountPaid != null)
            {
                C1500.ConvertMoney(cms.Claim.PatientAmountPaid, out String dollar, out String cents);
                fieldValues.Add("29Dollar", dollar);
                fieldValues.Add("29Cent", cents);
            }
            #endregion

            #region service facility
            if (cms.Claim.ServiceFacility != null)
            {
                USProvider svcFacility = cms.Claim.ServiceFacility;
                // Because of ?., a facility without a name still gets a 32Name entry, with a null
                // value.
                fieldValues.Add("32Name", svcFacility.Name?.ToString());
                if (svcFacility.Address != null)
                {
                    fieldValues.Add("32Addr", svcFacility.Address.Address);
                    fieldValues.Add("32CSZ", svcFacility.Address.ToString("CSZ"));
                }
                fieldValues.Add("32a", svcFacility.NPI);
            }
            #endregion

            #region Provider
            USProvider p = cms.Provider?.Provider;
            if (p != null)
            {
                // L1, L2, and L3 are mutual exclusive so there is only contact available
                p.Contact.GetTelNoFrom1stPerson(out string code, out string areaCode, out String phone);
                // The first output, the country code, is discarded; only the area code and number
                // are stored.
                fieldValues.Add("33AreaCode", areaCode);
                fieldValues.Add("33Phone", phone);
                fieldValues.Add("33Name", p.Name?.ToString());
                if (p?.Address != null)
                {
                    fieldValues.Add("33Addr", p.Address.Address);
                    fieldValues.Add("33CSZ", p.Address.ToString("CSZ"));
                }
                // The NPI is added whenever a billing provider exists, regardless of address.
                fieldValues.Add("33a", p.NPI);
            }
            #endregion


            return fieldValues;
        }
    }
}
