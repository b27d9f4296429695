/*
 * Produces the worksheet rows for one patient. It starts with a six-cell row holding the payer,
 * receiver and billing provider last names, the provider NPI, the patient's first and last name,
 * and the patient ID. That row is combined with each claim's rows from ExportClaimStatus, and a
 * patient with no claims returns an empty list.
 */
namespace Calvirix.Hipaa.Xlate.H277CA
{
    using App.Def;
    using Data;
    using Data.NJ277CA;
    using System.Collections.Generic;

    internal class ExportPatient
    {
        // ******************************************************************
        public static List<ObjectRow> Execute(
            dynamic source, dynamic receiver,
            dynamic provider,
            dynamic patient)
        {
            var workSheetRows = new List<ObjectRow>();

            ObjectRow row = new ObjectRow();
            row.Add(source.SourceInfo.Last);
            row.Add(receiver.ReceiverInfo.Last);
            row.Add(provider.ProviderInfo.Last);
            row.Add(HipaaUtil.QuoteNumber(provider.NPI));
            // First and Last are joined with one space, so a null first name gives a leading
            // space.
            row.Add(patient.PatientInfo.First + " " +
                patient.PatientInfo.Last);
            row.Add(HipaaUtil.QuoteNumber(patient.PatientID));

            // account status/336
            foreach (var claim in patient.ClaimStatus)
            {
                var svcLineRows = row.AppendChildRows(
                    ExportClaimStatus.Execute(
                        source, receiver, provider, patient, claim), true);
                workSheetRows.AddRange(svcLineRows);
            }

            return workSheetRows;
        }
    }
}
