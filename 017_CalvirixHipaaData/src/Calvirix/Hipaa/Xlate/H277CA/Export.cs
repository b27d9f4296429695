/*
 * Builds the one-sheet workbook for 277 claim acknowledgment data. Execute walks each
 * transaction's sources, receivers, providers and patients through dynamic binding and asks
 * ExportPatient for each patient's rows, which ExportClaimStatus and ExportSvcLineStatus fill. The
 * header row comes from ExcelColumns, so the number of cells those classes add must match its
 * groups. HCClaimStatusExport is the shared writer of one status code triple.
 */
namespace Calvirix.Hipaa.Xlate.H277CA
{
    using App.Def;
    using Data;
    using Data.NJ277CA;
    using System;
    using System.Collections.Generic;

    public static class Export
    {
        // ******************************************************************
        // Takes the transactions of either 277 reader (NJ277CA or H277STN): their members have
        // the same names, so they are read at run time.
        internal static HipaaBook Execute(
            IEnumerable<dynamic> H277s)
        {
            // prepare flat report style excel sheet
            var table = new HipaaTable(2, 1, "Claim Payments Data");
            table.Columns = new List<string>();
            table.Columns.AddRange(ExcelColumns);

            // Members are bound at run time, so an absent member raises RuntimeBinderException
            // only when it is reached.
            foreach (var received in H277s)
            {
                foreach (var source in received.H277Sources)
                {
                    foreach (var receiver in source.Receivers)
                    {
                        foreach (var provider in receiver.Providers)
                        {
                            // Rows are added only per patient, so a provider with no patients, or
                            // a patient with no claims, adds nothing.
                            foreach (var patient in provider.Patients)
                            {
                                table.Rows.AddRange(
                                    ExportPatient.Execute(
                                        source, receiver, provider, patient));
                            }
                        }
                    }
                }
            }

            var s = new HipaaSheet { Name = "Alvatra 277" };
            s.Tables.Add(table);
            var book = new HipaaBook{ WorkSheets = { s } };
            return book;
        }

        // ******************************************************************
        private static List<string> ExcelColumns = new List<string> {

            // 6
            "Payer", "Receiver", "Billing Provider", "BP NPI", "Patient", "Patient ID",
            // 5
            "Trace Number", "Error 1", "Error 2", "Error 3", "Patient Ctrl No",
            // 4
            "Claim Svc Begin", "Claim Svc End", "837 Receipt", "Action",
            // 11
            "Effective", "Charged", "CategoryCode01", "StatusCode01", "EntityCode01", "CategoryCode10", "StatusCode10", "EntityCode10", "CategoryCode11", "StatusCode11", "EntityCode11",
            // 12
            "Action", "Effective", "Charged", "CategoryCode01", "StatusCode01", "EntityCode01", "CategoryCode10", "StatusCode10", "EntityCode10", "CategoryCode11", "StatusCode11", "EntityCode11",
            // 14
            "Line #", "Proc Code Q", "Proc Code", "M1", "M2", "M3", "M4", "Charge Amount", "Revenue Code", "Unit of Service", "Line Ctrl No", "Svc Start", "Svc End", "Action",
            // 9
            "CategoryCode01", "StatusCode01", "EntityCode01", "CategoryCode10", "StatusCode10", "EntityCode10", "CategoryCode11", "StatusCode11", "EntityCode11",
            // 10
            "Action", "CategoryCode01", "StatusCode01", "EntityCode01", "CategoryCode10", "StatusCode10", "EntityCode10", "CategoryCode11", "StatusCode11", "EntityCode11"
        };

        // ******************************************************************
        internal static void HCClaimStatusExport(
            ObjectRow row, HCClaimStatus HCStatus)
        {
            // Both branches add exactly three cells, nulls when the status is missing, so later
            // columns stay under their headers.
            if (HCStatus == null)
            {
                for (int i = 0; i < 3; i++) { row.Add(null); }
            }
            else
            {
                row.Add(HCStatus.StatusCategory);
                row.Add(HCStatus.StatusCode);
                row.Add(HCStatus.EntityCode);
            }
        }
    }
}
