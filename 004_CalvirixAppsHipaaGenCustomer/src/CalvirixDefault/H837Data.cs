/*
 * Builds a CxEdiFile837P by asking an I837Reader for each part in a fixed order, then validating
 * the assembled result before returning it.
 */
using Calvirix.Apps.DataDef;
using System.Collections.Generic;

namespace Calvirix.Apps.HipaaGen.Customer.CalvirixDefault
{
    public class H837Data
    {
        public static CxEdiFile837P Read(I837Reader reader)
        {
            var data = new CxEdiFile837P();

            data.Envelop = reader.ReadEdiEnvelop();
            data.Submitter = reader.ReadSubmitter();
            data.Receiver = reader.ReadReceiver();
            // BillingProviders starts as an empty dictionary; no reader call fills it here.
            data.BillingProviders = new Dictionary<string, List<C7Subscriber>>();
            data.Subscribers = reader.ReadSubscribers();
            data.PatientDefault = reader.ReadPatientDefault();
            // ReadPatients receives the defaults read on the line above, so ReadPatientDefault
            // must run first.
            data.Patients = reader.ReadPatients(data.PatientDefault);
            data.PayerTable = reader.ReadPayers();

            data.ProviderTable = reader.ReadProviders();

            data.Validate();

            return data;
        }
    }
}
