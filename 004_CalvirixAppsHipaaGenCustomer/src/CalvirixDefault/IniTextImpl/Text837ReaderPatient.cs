/*
 * Turns the first table of the workbook's Patient sheet into patients. A row with a last name
 * starts a new patient and claim. A row without one adds a further service line to the most recent
 * patient's claim. Each new patient gets its codes defaulted and lowercased and its payer sequence
 * and filing code copied from the defaults. Only self-insured patients are accepted.
 */
using System;
using System.Collections.Generic;
using Calvirix.Apps.DataDef;

namespace Calvirix.Apps.HipaaGen.Customer.CalvirixDefault.IniTextImpl
{
    using Calvirix.Hipaa.App.Def;
    using Calvirix.Hipaa.App.DxExcel;

    using static ExUtil;

    internal class Text837ReaderPatient
    {
        public static List<C7Patient> Read(Calvirix.Hipaa.App.Def.HipaaBook book, C7Patient DefaultPatient)
        {
            // Only the first table on the 'Patient' sheet is read; any other tables on that sheet
            // are ignored.
            var table = book["Patient"].Tables[0];
            var pats = new List<C7Patient>();
            // Holds the patient that continuation rows attach to, and stays null until the first
            // row with a last name.
            C7Patient pat = null;

            foreach (var row in table.Rows)
            {
                var col = row["last name"];

                // If the very first row has no last name, pat is still null and the Add below
                // throws NullReferenceException.
                if (string.IsNullOrEmpty(col))
                {
                    // A continuation row contributes only its service-line fields; its patient and
                    // claim columns are not read.
                    var ls = Text837ReaderSvcLine.Read(row, DefaultPatient.Claim.DefaultServiceLine);
                    pat.Claim.ServiceLines.Add(ls);
                }
                else
                {
                    pat = ReadPatient(row, DefaultPatient);

                    // ReadPatient leaves Claim unset. It is built here from the same row, which
                    // also supplies the claim's first service line.
                    pat.Claim = Text837ReaderClaim.Read(row, DefaultPatient.Claim);

                    pats.Add(pat);
                }
            }

            return pats;
        }


        private static C7Patient ReadPatientDefaultDelete(HipaaBook book, string SheetName)
        {
            var table = book[SheetName].Tables[0];
            var pat = new C7Patient();

            var row = table.Rows[0];

            pat.PayerSequence = row["Ins Payer Seq"];
            pat.FilingCode = row["Ins Filing Code"];

            pat.Claim = new C7Claim()
            {
                FacilityCode = row["Facility Code"],
                Frequence = row["Frequency"],
                ProviderSOF = row["Provider SOF"],
                ProviderAcceptAssignment = row["Provider Accept Assignment"],
                BenefitAssignment = row["Benefit Assignment"],
                ROI = row["ROI"],
                PatientSignaureSource = row["Patient Signaure"],
                DelayReasonCode = row["Delay Reason"]
            };

            pat.Claim.DefaultServiceLine = new C7SvcLine
            {
                HcpcsQualifier = row["HCPCS Qualifier"],
                UnitOfMeasurement = row["UOM"],
                EMR = row["EMR"],
                EPSDT = row["EPSDT"],
                FamilyPlanning = row["Family Planning"],
                CoPayStatus = row["CoPay Status"]
            };

            return pat;
        }

        /// <summary>
        /// Maps one row's patient columns, then applies defaults and checks before returning. Dates
        /// that S2D cannot parse become null instead of failing.
        /// </summary>
        private static C7Patient ReadPatient(ObjectRow row, C7Patient DefaultPatient)
        {
            var pat = new C7Patient
            {
                Code = row["code"],
                BPCode = row["bp code"],
                RPCode = row["rp code"],
                PayerCode = row["payer code"],
                Relationship = row["relationship"],
                Name = new C0Name
                {
                    Last = row["last name"],
                    First = row["first name"],
                    Middle = row["middle name"]
                },
                SSN = row["ssn"],
                Addr = new C0Address
                {
                    Address1 = row["address 1"],
                    Address2 = row["address 2"],
                    City = row["city"],
                    State = row["state"],
                    Zip = row["zip"],
                },
                Sex = row["sex"],
                DOB = S2D(row["dob"]),
                DOD = S2D(row["dod"])
            };

            // Blank bp, rp and payer codes fall back to 'default'; all three are then lowercased,
            // so 'BP' becomes 'bp'.
            if (string.IsNullOrEmpty(pat.BPCode))
            {
                pat.BPCode = "default";
            }

            if (string.IsNullOrEmpty(pat.RPCode))
            {
                pat.RPCode = "default";
            }

            if (string.IsNullOrEmpty(pat.PayerCode))
            {
                pat.PayerCode = "default";
            }

            pat.BPCode = pat.BPCode.ToLower();
            pat.RPCode = pat.RPCode.ToLower();
            pat.PayerCode = pat.PayerCode.ToLower();

            // Payer sequence and filing code come only from the defaults, so the row's 'ins payer
            // seq' and 'ins filing code' columns are not read.
            pat.PayerSequence = DefaultPatient.PayerSequence;
            pat.FilingCode = DefaultPatient.FilingCode;

            pat.InsuranceID = row["Ins Member ID"];

            pat.Weight = row.GetDecimal("weight");

            // A blank relationship counts as 's'. After lowercasing, 'S' is accepted, but any
            // other value such as '01' throws below.
            if (string.IsNullOrEmpty(pat.Relationship))
            {
                pat.Relationship = "s";
            }
            pat.Relationship = pat.Relationship.ToLower();

            if (pat.Relationship != "s")
            {
                throw new Exception($"Patient {pat.Name.Last} is not the insured.  Not supported at this time.");
            }

            return pat;
        }
    }
}
