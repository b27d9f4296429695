/*
 * Reads 837 setup from text configuration sections that the constructor loads once. The envelope,
 * submitter, receiver and patient defaults each come from the 'default' record of their section.
 * Payers and providers are built from every record of their section and keyed by record name.
 * Patients come from an Excel workbook instead, and the defaults from ReadPatientDefault are
 * passed down to the patient, claim and service-line readers. Every field is read through
 * GetValue, which lowercases the key and trims the value, so a missing key yields null rather than
 * an exception.
 */
using System;
using System.Collections.Generic;
using Calvirix.Apps.HipaaGen.Customer.ConfigReader.TextFileReader;
using Calvirix.Apps.DataDef;
using Calvirix.Hipaa.App.Def;
using Calvirix.Hipaa.App.DxExcel;

namespace Calvirix.Apps.HipaaGen.Customer.CalvirixDefault.IniTextImpl
{
    public class Text837Reader : I837Reader
    {
        public Text837Reader()
        {
            // Every Read method indexes this dictionary by section name, so a section that was not
            // loaded makes that method throw KeyNotFoundException.
            _sections = InitFile.ReadFile(null);
        }

        public CxEnvelop ReadEdiEnvelop()
        {
            // Each delimiter takes the first character of its trimmed value, so these four keys
            // must be present and non-blank. A null value fails on ToCharArray, and an empty one
            // fails on index 0.
            var cells = _sections["edicontrol"].Records["default"].Values;

            // The ISA, GS and ST control numbers are all set to 0 here; this reader takes no value
            // for them from the section.
            var ev = new CxEnvelop
            {
                SegmentDelimiter = GetValue(cells, "SegmentDelimiter").ToCharArray()[0],
                DataElementDelimiter = GetValue(cells, "DEDelimiter").ToCharArray()[0],
                CompositeDataElementDelimiter = GetValue(cells, "CompositeDEDelimiter").ToCharArray()[0],
                RepeatDelimiter = GetValue(cells, "RepeatDelimiter").ToCharArray()[0],
                AuthorizationInfoQualifier = GetValue(cells, "AuthorizationInfoQualifier"),
                AuthorizationInfo = GetValue(cells, "AuthorizationInfo"),
                SecurityInfoQualifier = GetValue(cells, "SecurityInfoQualifier"),
                SecurityInfo = GetValue(cells, "SecurityInfo"),
                SenderQualifier = GetValue(cells, "SenderQualifier"),
                SenderID = GetValue(cells, "SenderID"),
                ReceiverQualifier = GetValue(cells, "ReceiverQualifier"),
                ReceiverID = GetValue(cells, "ReceiverID"),
                Version = GetValue(cells, "Version"),
                AckRequired = GetValue(cells, "AckRequired"),
                ExchangeControlNumber = 0,
                Usage = GetValue(cells, "Usage"),
                GsFunctionalID = GetValue(cells, "GsFunctionalID"),
                GsApplicationSenderCode = GetValue(cells, "GsApplicationSenderCode"),
                GsApplicationReceiverCode = GetValue(cells, "GsApplicationReceiverCode"),
                GsAgencyCode = GetValue(cells, "GsAgencyCode"),
                GsVersionCode = GetValue(cells, "GsVersionCode"),
                GsControlNumber = 0,
                StTxnID = GetValue(cells, "StTxnID"),
                StControlNo = 0,
                StTxnReference = GetValue(cells, "StTxnReference"),
            };

            return ev;
        }

        public C7Submitter ReadSubmitter()
        {
            var cells = _sections["submitter"].Records["default"].Values;

            // The entity name keys (last, first, middle, prefix, suffix) match those read by
            // ReadName, but they are read inline here.
            var sm = new C7Submitter()
            {
                Code = GetValue(cells, "code"),
                EntityType = GetValue(cells, "type"),
                ETIN = GetValue(cells, "ETIN"),
                ContactPerson = GetValue(cells, "contact person"),
                Email = GetValue(cells, "email"),
                Phone = GetValue(cells, "phone"),
                Fax = GetValue(cells, "fax"),
                Entity = new C0Name()
                {
                    Last = GetValue(cells, "last"),
                    First = GetValue(cells, "first"),
                    Middle = GetValue(cells, "middle"),
                    Prefix = GetValue(cells, "prefix"),
                    Suffix = GetValue(cells, "suffix"),
                }
            };

            return sm;
        }

        public C7Receiver ReadReceiver()
        {
            var cells = _sections["receiver"].Records["default"].Values;

            var rc = new C7Receiver
            {
                Code = GetValue(cells, "code"),
                ETIN = GetValue(cells, "etin"),
                Name = GetValue(cells, "name")
            };

            return rc;
        }

        public Dictionary<string, C7Payer> ReadPayers()
        {
            var dict = new Dictionary<string, C7Payer>();

            // Each record in the payer section becomes one payer whose Code is the record name.
            // dict.Add throws if two records ever share a key.
            foreach (var kvp in _sections["payer"].Records)
            {
                var cells = kvp.Value.Values;

                var payor = new C7Payer
                {
                    Code = kvp.Key,
                    Name = GetValue(cells, "name"),
                    PayerID = GetValue(cells, "payerid")
                };

                dict.Add(kvp.Key, payor);
            }

            return dict;
        }

        public Dictionary<string, C0Provider> ReadProviders()
        {
            var dict = new Dictionary<string, C0Provider>();

            // Each provider record supplies a name, an address and identifiers; the record name
            // becomes both the dictionary key and Code.
            foreach (var kvp in _sections["provider"].Records)
            {
                var cells = kvp.Value.Values;

                var prv = new C0Provider
                {
                    Code = kvp.Key,

                    Name = ReadName(cells),
                    Addr = ReadAddress(cells),
                    NPI = GetValue(cells, "npi"),
                    EIN = GetValue(cells, "ein"),
                    SSN = GetValue(cells, "ssn"),
                    Taxonomy = GetValue(cells, "taxonomy"),
                    StateLicense = GetValue(cells, "statelicense")
                };

                // A blank first name marks an organization, as in the provider sheet.
                prv.Name.Kind = string.IsNullOrEmpty(prv.Name.First) ? C0NameKind.NonPerson : C0NameKind.Person;
                // dict.Add throws ArgumentException on a duplicate record key rather than
                // overwriting the earlier provider.
                dict.Add(kvp.Key, prv);
            }

            return dict;
        }

        public List<C7Patient> ReadPatients(C7Patient DefaultPatient)
        {
            // The path is relative, so it resolves against the process's current working
            // directory: input, then ConfigText, then H837Claims.xlsx.
            var path = System.IO.Path.Combine("input", "ConfigText", "H837Claims.xlsx");
            var book = DxExcelRead.ReadHipaaBook(path);

            // The workbook rows, not the text sections, supply patients, claims and service lines.
            return Text837ReaderPatient.Read(book, DefaultPatient);
        }

        public C7Patient ReadPatientDefault()
        {
            // These defaults reach every patient built from the workbook: payer sequence and
            // filing code are copied per patient, and the claim and service line are
            // shallow-cloned per claim and per line.
            var cells = _sections["patientdefault"].Records["default"].Values;

            var pat = new C7Patient
            {
                PayerSequence = GetValue(cells, "Ins Payer Seq"),
                FilingCode = GetValue(cells, "Ins Filing Code")
            };

            pat.Claim = new C7Claim
            {
                FacilityCode = GetValue(cells, "Facility Code"),
                Frequence = GetValue(cells, "Frequency"),
                ProviderSOF = GetValue(cells, "Provider SOF"),
                ProviderAcceptAssignment = GetValue(cells, "Provider Accept Assignment"),
                BenefitAssignment = GetValue(cells, "Benefit Assignment"),
                ROI = GetValue(cells, "ROI"),
                PatientSignaureSource = GetValue(cells, "Patient Signaure"),
                DelayReasonCode = GetValue(cells, "Delay Reason")
            };

            var line = new C7SvcLine();
            line.HcpcsQualifier = GetValue(cells, "HCPCS Qualifier");
            line.UnitOfMeasurement = GetValue(cells, "UOM");
            line.EMR = GetValue(cells, "EMR");
            line.EPSDT = GetValue(cells, "EPSDT");
            line.FamilyPlanning = GetValue(cells, "Family Planning");
            line.CoPayStatus = GetValue(cells, "CoPay Status");

            // Text837ReaderClaim and Text837ReaderPatient clone each new service line from this
            // stored default line.
            pat.Claim.DefaultServiceLine = line;

            return pat;
        }

        public List<C7Subscriber> ReadSubscribers()
        {
            return null;
        }

        private C0Name ReadName(Dictionary<string, string> dict)
        {
            var name = new C0Name
            {
                Last = GetValue(dict, "last"),
                First = GetValue(dict, "first"),
                Middle = GetValue(dict, "middle"),
                Prefix = GetValue(dict, "prefix"),
                Suffix = GetValue(dict, "suffix")
            };

            return name;
        }

        private C0Address ReadAddress(Dictionary<string, string> dict)
        {
            var address = new C0Address
            {
                Address1 = GetValue(dict, "address1"),
                Address2 = GetValue(dict, "address2"),
                City = GetValue(dict, "city"),
                State = GetValue(dict, "state"),
                Zip = GetValue(dict, "zip")
            };

            return address;
        }

        private string GetValue(Dictionary<string, string> dict, string key)
        {
            string result = null;
            // Only the lookup key is lowercased, not the stored keys. For example, 'DEDelimiter'
            // looks up 'dedelimiter' and matches only an entry stored in lower case.
            var key1 = key.ToLower();

            if (dict.ContainsKey(key1))
            {
                result = dict[key1];
            }

            // A missing key gives null, not an empty string. A present value loses its leading and
            // trailing spaces, so ' x ' becomes 'x'.
            if (result != null) { result = result.Trim(); }

            return result;
        }

        /// <summary>
        /// Set once by the constructor and read by every section-based Read method.
        /// </summary>
        private Dictionary<string, InitSection> _sections;
    }
}
