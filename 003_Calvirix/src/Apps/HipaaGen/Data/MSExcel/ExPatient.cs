/*
 * Reads patients and their claims from the Patient sheet, filling claim and service-line fields
 * from defaults on the Patient Default sheet. Read loads those defaults into the static
 * DefaultPatient field first. It then treats each row with a last name as a new patient with a
 * claim, and each row with a blank last name as one more service line on the patient above it.
 * Because DefaultPatient is static and replaced at the start of every Read, the defaults come from
 * the workbook being read.
 */
using Calvirix.Apps.DataDef;
using Calvirix.Hipaa.App.Def;
using System;
using System.Collections.Generic;

namespace Calvirix.Apps.HipaaGen.Data.MSExcel
{
    class ExPatient
    {
        private static C7Patient DefaultPatient;
        public static List<C7Patient> Read(HipaaBook book)
        {
            DefaultPatient = ReadPatientDefault(book, "Patient Default");
            HipaaTable table = book["Patient"].Tables[0];
            List<C7Patient> list = new List<C7Patient>();
            C7Patient patient = null;
            foreach (ObjectRow row in table.Rows)
            {
                // The first data row must carry a last name, since a continuation row needs an
                // earlier patient to join.
                if (string.IsNullOrEmpty(row["last name"]))
                {
                    var s = ExSvcLine.Read(row, DefaultPatient.Claim.DefaultServiceLine);
                    patient.Claim.ServiceLines.Add(s);
                    continue;
                }
                patient = ReadPatient(row, DefaultPatient);
                patient.Claim = ExClaim.Read(row, DefaultPatient.Claim);
                list.Add(patient);
            }
            return list;
        }
        /// <summary>
        /// Only the first row of the default sheet is read. Payer sequence and filing code are
        /// copied to each patient, and the rest seed the default claim and default service line
        /// handed to ExClaim.Read and ExSvcLine.Read.
        /// </summary>
        private static C7Patient ReadPatientDefault(HipaaBook book, string SheetName)
        {
            HipaaTable table = book[SheetName].Tables[0];
            C7Patient patient = new C7Patient();

            ObjectRow row = table.Rows[0];
            patient.PayerSequence = row["Ins Payer Seq"];
            patient.FilingCode = row["Ins Filing Code"];
            patient.Claim = new C7Claim();
            patient.Claim.FacilityCode = row["Facility Code"];
            patient.Claim.Frequence = row["Frequency"];
            patient.Claim.ProviderSOF = row["Provider SOF"];
            patient.Claim.ProviderAcceptAssignment = row["Provider Accept Assignment"];
            patient.Claim.BenefitAssignment = row["Benefit Assignment"];
            patient.Claim.ROI = row["ROI"];
            patient.Claim.PatientSignaureSource = row["Patient Signaure"];
            patient.Claim.DelayReasonCode = row["Delay Reason"];

            patient.Claim.DefaultServiceLine = new C7SvcLine();
            patient.Claim.DefaultServiceLine.HcpcsQualifier = row["HCPCS Qualifier"];
            patient.Claim.DefaultServiceLine.UnitOfMeasurement = row["UOM"];
            patient.Claim.DefaultServiceLine.EMR = row["EMR"];
            patient.Claim.DefaultServiceLine.EPSDT = row["EPSDT"];
            patient.Claim.DefaultServiceLine.FamilyPlanning = row["Family Planning"];
            patient.Claim.DefaultServiceLine.CoPayStatus = row["CoPay Status"];
            return patient;
        }
        private static C7Patient ReadPatient(ObjectRow row, C7Patient DefaultPatient)
        {
            var p = new C7Patient();
            p.Code = row["code"];
            p.BPCode = row["bp code"];
            p.RPCode = row["rp code"];
            p.PayerCode = row["payer code"];
            p.Relationship = row["relationship"];
            p.Name = new C0Name();
            p.Name.Last = row["last name"];
            p.Name.First = row["first name"];
            p.Name.Middle = row["middle name"];
            p.SSN = row["ssn"];
            p.Addr = new C0Address();
            p.Addr.Address1 = row["address 1"];
            p.Addr.Address2 = row["address 2"];
            p.Addr.City = row["city"];
            p.Addr.State = row["state"];
            p.Addr.Zip = row["zip"];
            p.Sex = row["sex"];
            // Blank or unparsable dates become null, so a bad DOD leaves PAT without a death date.
            p.DOB = ExUtil.S2D(row["dob"]);
            p.DOD = ExUtil.S2D(row["dod"]);
            // Blank bp, rp and payer codes become default, and all three are lowercased, so
            // lookups are made with lowercase keys.
            if (string.IsNullOrEmpty(p.BPCode)) { p.BPCode = "default"; };
            if (string.IsNullOrEmpty(p.RPCode)) { p.RPCode = "default"; };
            if (string.IsNullOrEmpty(p.PayerCode)) { p.PayerCode = "default"; };
            p.BPCode = p.BPCode.ToLower();
            p.RPCode = p.RPCode.ToLower();
            p.PayerCode = p.PayerCode.ToLower();
            p.PayerSequence = DefaultPatient.PayerSequence;
            p.FilingCode = DefaultPatient.FilingCode;

            p.InsuranceID = row["Ins Member ID"];
            p.Weight = row.GetDecimal("weight");
            // A blank relationship counts as self. Any other value stops the read, since only
            // patients who are the insured are supported.
            if (string.IsNullOrEmpty(p.Relationship)) { p.Relationship = "s"; }
            p.Relationship = p.Relationship.ToLower();
            if (p.Relationship != "s")
            {
                throw new Exception("Patient " + p.Name.Last + " is not the insured.  Not supported at this time.");
            }
            return p;
        }
    }
}
