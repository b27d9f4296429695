/*
 * Reads an 837P workbook into a CxEdiFile837P. Read loads the sender, receiver, insured, patient,
 * payer and provider sheets, then the control sheet for the envelope and BHT values. It then links
 * each patient to its payer, rendering provider and billing provider, and finally calls Validate.
 * The BillingProviders map built here, keyed by billing-provider code with subscribers in sheet
 * order, is what ConvertData.Fill walks to emit the 2000A and 2000B loops.
 */
using Calvirix.Apps.DataDef;
using Calvirix.Hipaa.App.Def;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Calvirix.Apps.HipaaGen.Data.MSExcel
{
    class Ex837P
    {
        public static CxEdiFile837P Read(HipaaBook book)
        {
            var c7 = new CxEdiFile837P
            {
                Submitter = ReadSubmitter(book),
                Receiver = ReadReceiver(book),
                BillingProviders = new Dictionary<string, List<C7Subscriber>>(),

                Subscribers = ExSubscriber.Read(book),
                Patients = ExPatient.Read(book),
                PayerTable = CxEdiFile837P.CreateLookupTable<C7Payer>(ExPayer.Read(book)),
                ProviderTable = CxEdiFile837P.CreateLookupTable<C0Provider>(ExProvider.Read(book))
            };
            // The envelope is set here, after the initializer; ConvertData.PreFill later derives
            // patient control numbers from its ExchangeControlNumber.
            ReadControl(c7, book);

            Setup2000Loops(c7);
            c7.Validate();
            return c7;
        }
        /// <summary>
        /// Makes one C7Subscriber per patient row, marked as the patient, rather than drawing from
        /// the Subscribers list. The payer code and the billing-provider code must both be lookup
        /// keys, or an exception names the missing code.
        /// </summary>
        private static void Setup2000Loops(CxEdiFile837P c7)
        {
            foreach (var p in c7.Patients)
            {
                if (p.Relationship.ToLower() != "s") { throw new Exception("Patient must be subscriber, relation = S, Patient: " + p.Name?.First + " " + p.Name?.Last); }
                var s = new C7Subscriber
                {
                    BPCode = p.BPCode,
                    IsPatient = true,
                    PayerCode = p.PayerCode,
                    Patient = p
                };
                if (!c7.PayerTable.ContainsKey(s.PayerCode))
                {
                    throw new IndexOutOfRangeException("Payer code " + s.PayerCode + " not defined in Payer Sheet.");
                };
                s.Payer = c7.PayerTable[s.PayerCode];

                // A rendering provider is looked up only when the claim names one. A code with no
                // provider row throws, and a blank code leaves RenderingProvider unset.
                if (s.Patient.Claim != null)
                {
                    var claim = s.Patient.Claim;
                    if (!string.IsNullOrEmpty(claim.RenderingProviderCode))
                    {
                        if (!c7.ProviderTable.ContainsKey(claim.RenderingProviderCode))
                        {
                            throw new Exception("Providers table (work sheet) does not have row with key: " + claim.RenderingProviderCode);
                        }
                        claim.RenderingProvider = c7.ProviderTable[claim.RenderingProviderCode];
                    }
                }

                if (!c7.ProviderTable.ContainsKey(s.BPCode))
                {
                    throw new IndexOutOfRangeException("Invalid bp code " + s.BPCode + " in Patient Sheet");
                };
                // Groups subscribers by billing-provider code, creating the list when a code is
                // first seen, so each provider's subscribers keep their sheet order.
                if (!c7.BillingProviders.ContainsKey(s.BPCode))
                {
                    c7.BillingProviders.Add(s.BPCode, new List<C7Subscriber>());
                }
                c7.BillingProviders[s.BPCode].Add(s);

            }
        }

        /// <summary>
        /// Reads the first row of the control sheet. A blank ISA control number becomes 1, and the
        /// same number also serves as the GS control number.
        /// </summary>
        private static void ReadControl(CxEdiFile837P c7, HipaaBook book)
        {
            var table = book["control"].Tables[0];
            var row = table.Rows[0];
            int controlNumber = row.GetInt("isa control no") ?? 1;

            var c = new CxEnvelop();
            ((CxEdiFile)c7).Envelop = c;
            // Each separator is the first character of its cell, so these cells must not be empty.
            c.SegmentDelimiter = row["segment separator"].ToCharArray()[0];
            c.DataElementDelimiter = row["data element separator"].ToCharArray()[0];
            c.CompositeDataElementDelimiter = row["composite separator"].ToCharArray()[0];
            c.RepeatDelimiter = row["repeat separator"].ToCharArray()[0];
            c.AuthorizationInfoQualifier = row["isa autho qualifier"];
            c.AuthorizationInfo = row["isa autho"];
            c.SecurityInfoQualifier = row["isa security qualifier"];
            c.SecurityInfo = row["isa security"];
            c.SenderQualifier = row["isa sender qualifier"];
            c.SenderID = row["isa sender id"];
            c.ReceiverQualifier = row["isa receiver qualifier"];
            c.ReceiverID = row["isa receiver id"];
            c.Version = row["isa version"];
            c.AckRequired = row["isa ack"];
            c.ExchangeControlNumber = controlNumber;
            c.Usage = row["isa usage"];

            c.GsFunctionalID = row["GS Function ID"];
            c.GsApplicationSenderCode = row["gs sender app id"];
            c.GsApplicationReceiverCode = row["gs receiver app id"];
            c.GsAgencyCode = row["gs agency"];
            c.GsVersionCode = row["gs version"];
            c.GsControlNumber = controlNumber;

            c.StTxnID = row["st txn id"];
            c.StTxnReference = row["st txn reference"];

            c7.BHTPurpose = row["bht purpose"];
            c7.BHTBatchNo = row["bht batch no"];
            c7.BHTType = row["bht type"];

        }
        /// <summary>
        /// Uses the first row of the sender sheet. The entity type is 2 (non-person) when the first
        /// name is blank and 1 (person) otherwise, and Calvirix1000A writes it into NM1.
        /// </summary>
        private static C7Submitter ReadSubmitter(HipaaBook book)
        {
            var row = book["sender"].Tables[0].Rows[0];
            var s = new C7Submitter
            {
                Entity = new C0Name { Last = row["last name"], First = row["first name"], Middle = row["middle name"] },
                Code = row["code"],
                ETIN = row["etin"]
            };
            s.EntityType = string.IsNullOrEmpty(s.Entity.First) ? "2" : "1";
            s.ContactPerson = row["contact person"];
            s.Email = row["email"];
            s.Phone = row["phone"];
            s.Fax = row["fax"];
            return s;
        }
        /// <summary>
        /// Uses only the first row of the receiver sheet.
        /// </summary>
        private static C7Receiver ReadReceiver(HipaaBook book)
        {
            var row = book["receiver"].Tables[0].Rows[0];
            var r = new C7Receiver
            {
                Code = row["code"],
                Name = row["name"],
                ETIN = row["etin"]
            };
            return r;
        }

    }
}
