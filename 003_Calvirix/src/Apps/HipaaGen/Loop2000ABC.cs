/*
 * Turns each patient into a subscriber record and groups the subscribers by billing provider code
 * in c7.BillingProviders. It also resolves each subscriber's payer and each claim's rendering
 * provider from the payer and provider tables. It needs Patients, PayerTable and ProviderTable
 * loaded and BillingProviders initialised first.
 */
using Calvirix.Apps.DataDef;
using System;
using System.Collections.Generic;

namespace Calvirix.Apps.HipaaGen
{
    public class Loop2000ABC
    {

        public static void Setup2000Loops(CxEdiFile837P c7)
        {
            foreach (C7Patient patient in c7.Patients)
            {
                // Only self-subscribed patients are supported; the relationship check ignores
                // case, so "S" and "s" both pass.
                if (patient.Relationship.ToLower() != "s")
                {
                    throw new Exception("Patient must be subscriber, relation = S, Patient: " + patient.Name?.First + " " + patient.Name?.Last);
                }

                C7Subscriber subscriber = new C7Subscriber()
                {
                    BPCode = patient.BPCode,
                    IsPatient = true,
                    PayerCode = patient.PayerCode,
                    Patient = patient
                };

                // A missing payer, rendering provider or billing provider code throws at once.
                // Patients already processed stay in BillingProviders.
                if (!c7.PayerTable.ContainsKey(subscriber.PayerCode))
                {
                    throw new IndexOutOfRangeException("Payer code " + subscriber.PayerCode + " not defined in Payer Sheet.");
                }
                subscriber.Payer = c7.PayerTable[subscriber.PayerCode];

                if (subscriber.Patient.Claim != null)
                {
                    C7Claim claim = subscriber.Patient.Claim;
                    if (!string.IsNullOrEmpty(claim.RenderingProviderCode))
                    {
                        if (!c7.ProviderTable.ContainsKey(claim.RenderingProviderCode))
                            throw new Exception("Providers table (work sheet) does not have row with key: " + claim.RenderingProviderCode);
                        claim.RenderingProvider = c7.ProviderTable[claim.RenderingProviderCode];
                    }
                }

                if (!c7.ProviderTable.ContainsKey(subscriber.BPCode))
                {
                    throw new IndexOutOfRangeException("Invalid bp code " + subscriber.BPCode + " in Patient Sheet");
                }
                // A billing provider's list is created on its first patient, so the patients under
                // each code keep their input order.
                if (!c7.BillingProviders.ContainsKey(subscriber.BPCode))
                {
                    c7.BillingProviders.Add(subscriber.BPCode, new List<C7Subscriber>());
                }
                c7.BillingProviders[subscriber.BPCode].Add(subscriber);
            }
        }
    }
}
