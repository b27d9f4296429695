/*
 * Builds an 837P claim file from data supplied by an I837Reader implementation and writes it as
 * one segment per line. Execute picks the reader, then Read837PData loads envelope, parties,
 * payers, providers, subscribers and patients into a CxEdiFile837P. It then applies the unlicensed
 * patient limit, stamps the control number and usage flag, and groups patients by billing
 * provider. Gen837FromC7 validates the model, fills a Hipaa837PConfiguration and builds the X12
 * text, which PrettyPrint837 writes to the output file.
 */
using Calvirix.Apps.HipaaGen.Customer;
using Calvirix.Edi.GenLib;

namespace Calvirix.Apps.HipaaGen
{
    using Calvirix.Apps.DataDef;
    using System;
    using System.IO;

    class Command837Run
    {
        public static void Execute(string StdInputFile, string OutputFile, int nControlNo, bool bProduction, bool bActiveLicense = false, bool bDebug = false)
        {
            I837Reader reader = null;
            int impl = 1;
            switch (impl)
            {
                case 1:
                    reader = new Customer.CalvirixDefault.IniTextImpl.Text837Reader();
                    break;

                case 2:
                    reader = new Customer.CalvirixDefault.SqliteImpl.Sqlite837();
                    break;

                case 3:
                    reader = new Customer.CalvirixDefault.AzureImpl.Azure837();
                    break;

                default:
                    throw new NotImplementedException(String.Format("837 Reader {0} is not implemented yet", impl));
            }
            var c7 = Read837PData(reader, nControlNo, bProduction, bActiveLicense);
            Gen837FromC7(c7, OutputFile); 
        }

        /// <summary>
        /// Validation runs on the finished model before any conversion, so an invalid model stops
        /// the run before the output file is created or overwritten.
        /// </summary>
        private static void Gen837FromC7(CxEdiFile837P c7, string OutputFile)
        {
            c7.Validate();
            Hipaa837PConfiguration configuration = new Hipaa837PConfiguration();
            Data.H837P.ConvertData.Fill(configuration, c7);
            string s = configuration.Build();

            PrettyPrint837(s, OutputFile);
        }

        static void PrettyPrint837(string s, string OutputFile)
        {
            // Splitting on '~' drops the terminators, so each non-empty piece gets its '~' back
            // and the file holds one segment per line. The empty piece that follows the final '~'
            // is written as a blank line.
            string[] segments = s.Split('~');
            for (int i = 0; i < segments.Length; i++)
            {
                if (!String.IsNullOrEmpty(segments[i]))
                    segments[i] = segments[i] + "~";
            }
            File.WriteAllLines(OutputFile, segments);
        }
        static CxEdiFile837P Read837PData(I837Reader _Reader, int nControlNo, bool bProduction, bool bActiveLicense)
        {
            CxEdiFile837P c7 = new CxEdiFile837P();

            // The order matters: ReadPatients takes the patient defaults, so ReadPatientDefault
            // must come first. BillingProviders starts empty and is filled later by
            // Setup2000Loops.
            c7.Envelop = _Reader.ReadEdiEnvelop();
            c7.Submitter = _Reader.ReadSubmitter();
            c7.Receiver = _Reader.ReadReceiver();
            c7.PayerTable = _Reader.ReadPayers();
            c7.ProviderTable = _Reader.ReadProviders();
            c7.BillingProviders = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<C7Subscriber>>();
            c7.Subscribers = _Reader.ReadSubscribers();
            c7.PatientDefault = _Reader.ReadPatientDefault();
            c7.Patients = _Reader.ReadPatients(c7.PatientDefault);

            // The trial limit is applied before the 2000 loops are built, so dropped patients
            // never reach a billing provider group.
            if (!bActiveLicense)
            {
                SetTrialData(c7);
            }
            SetEdiControl(c7, nControlNo, bProduction);

            Loop2000ABC.Setup2000Loops(c7);

            return c7;
        }
       
        static void SetTrialData(CxEdiFile837P c7)
        {
            // Keeps the first three patients. For example, with 5 patients RemoveRange(3, 2) drops
            // indices 3 and 4.
            if (c7.Patients.Count > 3)
            {
                c7.Patients.RemoveRange(3, c7.Patients.Count - 3);
            }
        }

        private static void SetEdiControl(CxEdiFile837P c7, int nControlNo, bool bProduction)
        {
            // The same number is used as the ISA interchange, GS group and BHT batch control
            // number.
            c7.Envelop.ExchangeControlNumber = nControlNo;
            c7.Envelop.GsControlNumber = nControlNo;
            c7.Envelop.Usage = bProduction ? "P" : "T";
            c7.BHTBatchNo = nControlNo.ToString();
            // The readers carry no BHT settings: original ("00") chargeable ("CH") claims, as the
            // 837I filler writes them.
            c7.BHTPurpose = "00";
            c7.BHTType = "CH";
        }
    }
}
