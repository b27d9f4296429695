using System;
using System.Collections.Generic;
using System.Linq;

namespace Calvirix.Apps.DataDef
{
    /// <summary>
    /// EDI Envelop per X12 standards; In 837P envelop, the following fields are expected to be overwritten:
    /// [Version]
    /// [AuthorizationInfoQualifier], [AuthorizationInfo], [SecurityInfoQualifier], [SecurityInfo],
    /// [GsFunctionalID], [GsVersionCode]
    /// </summary>
    public class CxEnvelop
    {
        public char SegmentDelimiter { get; set; }
        public char DataElementDelimiter { get; set; }
        public char CompositeDataElementDelimiter { get; set; }
        public char RepeatDelimiter { get; set; }
        public string AuthorizationInfoQualifier { get; set; }
        public string AuthorizationInfo { get; set; }
        public string SecurityInfoQualifier { get; set; }
        public string SecurityInfo { get; set; }
        public string SenderQualifier { get; set; }
        public string SenderID { get; set; }
        public string ReceiverQualifier { get; set; }
        public string ReceiverID { get; set; }
        public string Date { get; set; }
        public string Time { get; set; }
        public const string VersionCode837P = "005010X222A1";
        public const string VersionCode837I = "005010X223A2";
        public string Version { get; set; }
        public int ExchangeControlNumber { get; set; }
        public string AckRequired { get; set; }
        public string Usage { get; set; }
        public string GsFunctionalID { get; set; }
        public string GsApplicationSenderCode { get; set; }
        public string GsApplicationReceiverCode { get; set; }
        public int GsControlNumber { get; set; }
        public string GsAgencyCode { get; set; }
        public string GsVersionCode { get; set; }
        public string StTxnID { get; set; }
        public int StControlNo { get; set; }
        public string StTxnReference { get; set; }
    }

    public enum C0NameKind { Unknown, Person, NonPerson }

    /// <summary>
    /// CxEdiFile is abstract class for 837P, 837I and 835
    /// </summary>
    public abstract class CxEdiFile
    {
        public CxEnvelop Envelop { get; set; }
    }

    /// <summary>
    /// CxEdiFile837P is the top structure to create NSF A837P professional claim
    /// </summary>
    public class CxEdiFile837P : CxEdiFile
    {
        public string BHTPurpose { get; set; }
        public string BHTBatchNo { get; set; }
        public string BHTType { get; set; }
        public C7Receiver Receiver { get; set; }
        public C7Submitter Submitter { get; set; }
        public Dictionary<string, List<C7Subscriber>> BillingProviders { get; set; }
        public List<C7Subscriber> Subscribers { get; set; }
        public List<C7Patient> Patients { get; set; }
        public C7Patient PatientDefault { get; set; }
        public Dictionary<string, C7Payer> PayerTable { get; set; }
        public Dictionary<string, C0Provider> ProviderTable {  get; set; }
        // Create Lookup table for providers and claims
        public static Dictionary<string, T> CreateLookupTable<T>(List<T> Records) where T : AnExcelRow
        {
            // Keys are the trimmed, lower-cased Code, so callers must normalise a lookup value the
            // same way; " Pay01 " and "pay01" both land on key "pay01".
            Dictionary<string, T> result = new Dictionary<string, T>();
            foreach (var record in Records)
            {
                // Check key value is null or empty.
                if (string.IsNullOrEmpty(record.Code))
                {
                    // One blank Code aborts the whole table build instead of skipping the row, so
                    // a sheet with a trailing empty row fails here.
                    throw new Exception("Key is null or blank in the table [Code] column");
                }
                // Lower key for case-insensitive matching
                string key = record.Code.Trim().ToLower();
                // Check duplications of key value
                if (result.ContainsKey(key))
                {
                    // Duplicates are detected after normalisation, so "ABC" and "abc " in the same
                    // sheet collide and throw.
                    throw new Exception($"Duplicate key [{key}] defined in the same table (work sheet)");
                }
                // Records are stored by reference; later changes to a row object show through the
                // table.
                result.Add(key, record);
            }
            return result;
        }

        /// <summary>
        /// Walks every billing provider and subscriber and throws on the first problem found, so
        /// only one error is reported per run.
        /// </summary>
        public void Validate()
        {
            // A null map and an empty map are both rejected before any subscriber is examined.
            if(BillingProviders == null || BillingProviders.Count==0)
            {
                throw new Exception($"CxEdiFile837P validation failed: no billing provider");
            }
            foreach(var pair in BillingProviders)
            {
                var subList = pair.Value;
                // Every billing provider key must carry at least one subscriber; an empty list is
                // an error, not a skip.
                if(subList==null || subList.Count==0)
                {
                    throw new Exception($"CxEdiFile837P validation failed: no subscriber under billing provider {pair.Key}");
                }
                foreach (var sub in subList)
                {
                    ValidateSubscriber(sub);
                }
            }
        }
        /// <summary>
        /// Only patient-subscribers are accepted: IsPatient must be true, the single Patient set
        /// and the Patients list left null.
        /// </summary>
        void ValidateSubscriber(C7Subscriber sub) // validate before X12 translation.
        {
            // Null-conditional access keeps the name usable in messages even when Name is null; it
            // then renders as a single space.
            string name = $"{sub.Name?.First} {sub.Name?.Last}";
            // A subscriber with a non-null Patients list fails even if that list is empty.
            if (!sub.IsPatient || sub.Patient==null || sub.Patients!=null)
            {
                throw new Exception($"CxEdiFile837P validation failed: patient is not subscriber. {name}");
            }
            // Payer sequence and filing code are read from the patient, not the subscriber, for
            // the SBR segment.
            if (string.IsNullOrEmpty(sub.Patient.PayerSequence))
            {
                throw new Exception($"CxEdiFile837P validation failed: Payer Sequence for SBR is missing. {name}");
            }
            if (string.IsNullOrEmpty(sub.Patient.FilingCode))
            {
                throw new Exception($"CxEdiFile837P validation failed: Filing Code for SBR is missing. {name}");
            }
            ValidatePatient(sub.Patient);
        }
        /// <summary>
        /// Gender and DOB are checked before the claim, so a claim error is reported only for
        /// patients that pass both.
        /// </summary>
        void ValidatePatient(C7Patient pat) // validate before X12 translation.
        {
            string pname = $"{pat.Name?.First} {pat.Name?.Last}";
            // The null or empty check must precede ToUpper, which would throw on a null Sex.
            ValidateString(pat.Sex, "patient gender");
            string sex = pat.Sex.ToUpper();
            // Comparison is case-insensitive through ToUpper; "m" passes, but " M" with a space
            // fails.
            if (sex != "M" && sex != "F" && sex!="U")
            {
                throw new Exception($"CxEdiFile837P validation failed: patient has invalid gender {pat.Sex}. {pname}");
            }
            if (!pat.DOB.HasValue)
            {
                throw new Exception($"CxEdiFile837P validation failed: patient DOB is missing. {pname}");
            }
            // Only the single Claim is validated; entries in the Claims list are not examined
            // here.
            ValidateClaim(pat.Claim);
        }
        /// <summary>
        /// A null claim or a null ServiceLines list throws a NullReferenceException rather than a
        /// validation message.
        /// </summary>
        void ValidateClaim(C7Claim claim) // validate before X12 translation.
        {
            ValidateString(claim.FacilityCode, "Claim Facility code");
            ValidateString(claim.Frequence, "Claim Frequency code");
            // An empty ServiceLines list passes, so a claim with no lines is not rejected here.
            foreach (var sl in claim.ServiceLines)
            {
                ValidateServiceLine(sl);
            }
        }
        /// <summary>
        /// HcpcsQualifier defaults to "HC", so only an explicit blank or null fails this check.
        /// </summary>
        void ValidateServiceLine(C7SvcLine sl) // validate before X12 translation.
        {
            ValidateString(sl.HCPCS, "HCPCS code");
            ValidateString(sl.HcpcsQualifier, "HCPCS code Qualifier");
        }
        void ValidateString(string value, string fieldName)
        {
            // Whitespace-only values count as present, since only null and empty are rejected.
            if (string.IsNullOrEmpty(value))
            {
                throw new Exception($"CxEdiFile837P validation failed: {fieldName} is missing");
            }
        }
    }
    
    /// <summary>
    /// CxEdi835 is the top structure to create NSF 835 healthcare remittance
    /// </summary>
    public class CxEdi835 : CxEdiFile
    {

    }

    /// <summary>
    /// An abstract class of row from an Excel worksheet, taking Excel row description as
    /// input. There are many set of constants in Excel worksheet and they all comes with
    /// Unique-Key-Value called [Code], which can be letters or a number, e.g. 28.
    /// They are encapsulated as AnExcelRow objects in your code.
    /// </summary>
    public abstract class AnExcelRow
    {
        /// <summary>
        /// The code-column is the Key Value of an Excel constants, e.g. Payer definition
        /// </summary>
        public string Code { get; set; }
    }

    /// <summary>
    /// C7Receiver represents single receiver in 837 messages for all loops. Members of this
    /// class are from ECS_Receivers Excel sheet. Not all fields are in 837, though.
    /// </summary>
    public class C7Receiver
    {
        public string Code { get; set; }
        public string Name { get;set; }
        public string ETIN { get; set; }
    }
    
    /// <summary>
    /// C7Submitter represents single submitter in 837 messages for all loops. Members of this
    /// class are from ECS_Submitters Excel sheet. Not all fields are in 837, though.
    /// </summary>
    public class C7Submitter
    {
        public string Code { get; set; }
        public string EntityType { get; set; }
        public C0Name Entity { get; set; }
        public string ETIN { get; set; }
        public string ContactPerson { get; set; }
        public string Email { get; set; }
        public string Phone { get; set; }
        public string Fax { get; set; }
    }



    /// <summary>
    /// Represent Billing Submitters who is originator of the claim objects, i.e. member
    /// of billing summary transaction. Some fields are redundant where in 837
    /// specification.
    /// </summary>
    public class C7BillingProvider : AnExcelRow
    {
        public C0Name Name { get; set; }
        public string NPI { get; set; }
        public string Taxonomy {  get; set; }
        public string EIN { get; set; }
        public string SSN { get; set; }
        public C0Address Addr { get; set; }
        /// <summary>
        /// Initialised to an empty list so callers can add subscribers without a null check.
        /// </summary>
        public List<C7Subscriber> Subscribers { get; set; } = new List<C7Subscriber>();
    }

    /// <summary>
    /// Subscriber information, which is patient if as patient; otherwise it is insurance
    /// subscriber. In both cases, insurance payer information(PayerCode) and the relationship 
    /// between patients and subscribers are included. The premature part is if subscriber is
    /// patient, then it has only one claim. If the subscriber is not patient, but patient data
    /// has a many-to-one cardinality to the instance mapping the subscriber, then the subscriber
    /// will have many claims too.
    /// </summary>
    public class C7Subscriber
    {
        public string Code { get; set; }
        public bool IsPatient { get; set; }
        public string PayerCode { get; set; }    // Payer code
        public string BPCode { get; set; }      // Billing provider code
        public C7Payer Payer { get; set; }
        public string PropertyCasultyNo { get; set; }
        public C0Name Name { get; set; }
        public string SSN { get; set; }
        public C0Address Addr { get; set; }
        public C7Patient Patient { get; set; }
        public List<C7Patient> Patients { get; set; }
    }

    /// <summary>
    /// Patient/Member information, which is Service Consumer. Pateint information is required
    /// for every claim.
    /// </summary>
    public class C7Patient
    {
        public string Code { get; set; }        // Redundant
        public string BPCode { get; set; } // Billing provider code, used for grouping
        public string RPCode { get; set; } // Rendering Provider code, used for grouping
        public string PayerSequence { get; set; }
        public string FilingCode { get; set; }
        public C0Name Name { get; set; }
        public C0Address Addr { get; set; }
        public string Sex { get; set; }
        public DateTime? DOB { get; set; }
        public DateTime? DOD { get; set; }        // Date of death
        public decimal? Weight { get; set; }
        public string SSN { get; set; }
        public string Relationship { get; set; }

        // Premature member subscriber properties.
        public C0Name InsuredName { get; set; }
        public string InsuranceID { get; set;}
        public C0Address InsuredAddr { get; set; }
        public string PayerCode { get; set; } // Payer ID code

        // Premature member claim properties
        public C7Claim Claim { get; set; }   // Single claim only for premature member subscriber.
        /// <summary>
        /// Both Claim and Claims exist; the validator reads only Claim.
        /// </summary>
        public List<C7Claim> Claims { get; set; }
    }
}
