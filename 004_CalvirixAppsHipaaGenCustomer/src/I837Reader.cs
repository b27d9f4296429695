/*
 * Contract for sources that supply the pieces of an 837 claim file. These are the envelope,
 * submitter, receiver, payers and providers keyed by string, subscribers, and patients built from
 * a default patient.
 */
using Calvirix.Apps.DataDef;
using System.Collections.Generic;

namespace Calvirix.Apps.HipaaGen.Customer
{
    public interface I837Reader
    {
        CxEnvelop ReadEdiEnvelop();
        C7Submitter ReadSubmitter();
        C7Receiver ReadReceiver();
        Dictionary<string, C7Payer> ReadPayers();
        Dictionary<string, C0Provider> ReadProviders();
        List<C7Subscriber> ReadSubscribers();
        List<C7Patient> ReadPatients(C7Patient DefaultPatient);
        C7Patient ReadPatientDefault();
    }
}
