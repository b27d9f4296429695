using System;
using System.Collections.Generic;
using Calvirix.Apps.DataDef;

namespace Calvirix.Apps.HipaaGen.Customer.CalvirixDefault.AzureImpl
{
    /// <summary>
    /// No Azure data source exists yet: every read says so, as Command837Run does for a reader it
    /// does not have.
    /// </summary>
    public partial class Azure837
    {
        static NotImplementedException NoSource()
        {
            return new NotImplementedException("837 Reader Azure837 has no data source yet");
        }

        public CxEnvelop ReadEdiEnvelop() { throw NoSource(); }
        public C7Submitter ReadSubmitter() { throw NoSource(); }
        public C7Receiver ReadReceiver() { throw NoSource(); }
        public Dictionary<string, C7Payer> ReadPayers() { throw NoSource(); }
        public Dictionary<string, C0Provider> ReadProviders() { throw NoSource(); }
        public List<C7Subscriber> ReadSubscribers() { throw NoSource(); }
        public List<C7Patient> ReadPatients(C7Patient DefaultPatient) { throw NoSource(); }
        public C7Patient ReadPatientDefault() { throw NoSource(); }
    }
}
