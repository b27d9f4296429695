/*
 * Dispatches one command-line job, chosen by the first argument, to a single library call. The
 * argument layout is read once before the switch and shared by the jobs. Parse failures in the EDI
 * jobs surface as exceptions from Models and end the run. Spreadsheet results go through Save, and
 * the mail jobs go to the configured mail services.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Calvirix.Edi.Bin;
using Calvirix.Edi.Export.Edi850;
using Calvirix.Edi.Parser;
using Calvirix.Edi.Parser.PO850;
using Calvirix.Hipaa.App.Def;
using Calvirix.Hipaa.App.DxExcel;
using Calvirix.Hipaa.App.Hipaa835.Customers;
using Calvirix.Hipaa.Data;
using Calvirix.Hipaa.Data.H835;
using Calvirix.Hipaa.Data.H837;
using Calvirix.Hipaa.Data.Statistics;
using Calvirix.Hipaa.Data.Xlate;
using Calvirix.Hipaa.Export.RC;
using Calvirix.Util.ServiceEmail;
using Calvirix.Util.ServiceUSMail;

namespace LibraryExample
{
    /// <summary>
    /// One library call per job: LibraryExample.exe job input-file(s) [output-file]; each job
    /// prints one line of what came back (README, "Library calls"). Unlicensed, so the exports
    /// that take a licence flag get false and mask their values.
    /// </summary>
    class Program
    {
        static void Main(string[] args)
        {
            // With recon a.835 b.837 out.xlsx, input is a.835, output is out.xlsx and inputs is
            // {a.835, b.837}. With only validate x.edi, output is null and inputs is empty,
            // because Take gets zero.
            string input = args.Length > 1 ? args[1] : null;
            string output = args.Length > 2 ? args[args.Length - 1] : null;
            string[] inputs = args.Skip(1).Take(args.Length - 2).ToArray();

            // With no arguments the job name is empty, so the default branch lists the jobs.
            switch (args.Length > 0 ? args[0] : "")
            {
                case "recon":
                    RcJob job = RcJob.CreateJobFromFiles(inputs);
                    Save(RcExport2.Create(job.Claims), output);
                    // The counts and errors come from the job built from the files; the workbook
                    // is written before they are printed.
                    Console.WriteLine($"matched {job.Matched}, not matched {job.NoMatch}, errors: {string.Join(" ", job.Errors)}");
                    break;
                case "deidentify":
                    EdiCommand.DeIdentify(input, output);
                    Console.WriteLine("written " + output);
                    break;
                case "validate":
                    // Parse gives error text or null, and null prints "no errors".
                    Console.WriteLine(Parser.Parse(input, out CEdiFile edi) ?? "no errors");
                    break;
                case "lookup":
                    // A folder that holds a Code*ICD10CM* order file, then the code.
                    Console.WriteLine(args[2] + ": " + CodeLookup.TheOne(input).ICD10Description(args[2]));
                    break;
                case "stat835":
                    // Prints each adjustment code with its count and summed amount, separated by
                    // commas.
                    Console.WriteLine(string.Join(", ", C835StatisticsAdjustments.Collect(Models<C835>(input))
                        .Select(a => $"{a.Code} x{a.Count} total {a.TotalAmount}")));
                    break;
                case "stat837":
                    Console.WriteLine(string.Join(", ", C837StatisticsProcCode.Get(Models<C837>(input))
                        .Select(p => $"{p.ProcCode} x{p.Count}")));
                    break;
                case "csv835":
                    var c835 = new C835Export(false);
                    // Flattens every claim payment under every payment group of every parsed 835
                    // and feeds each one to the export before its CSV is read.
                    Models<C835>(input).SelectMany(c => c.ClaimPmtGroups).SelectMany(g => g.ClaimPmts).ToList().ForEach(c835.ClaimPayment);
                    File.WriteAllText(output, c835.CSV);
                    Console.WriteLine("written " + output);
                    break;
                case "csv837":
                    var c837 = new C837Export(false);
                    // Each billing provider of every parsed 837 is added in file order.
                    Models<C837>(input).SelectMany(c => c.BillingProviders).ToList().ForEach(c837.BillingProvider);
                    File.WriteAllText(output, c837.CSV);
                    Console.WriteLine("written " + output);
                    break;
                case "277ca":
                    Save(File2Hipaa.Convert(input), output);
                    Console.WriteLine("written " + output);
                    break;
                case "merge835":
                    // MergeFiles gives error text or null; only null reports the output as
                    // written.
                    Console.WriteLine(EdiUtil.MergeFiles(inputs, output) ?? "written " + output);
                    break;
                case "po850":
                    // Walks interchanges, then groups, then transaction sets, and parses each set
                    // as an 850.
                    List<Edi850Data> pos = new EdiFile(input).SelectMany(isa => isa).SelectMany(gs => gs)
                        .Select(st => new Edi850(st).Parse()).ToList();
                    Edi850Scramble.Execute(false, pos);
                    Save(Edi850Export.Convert(pos), output);
                    Console.WriteLine("written " + output);
                    break;
                case "email":
                    // From, to, and a text file that is the message.
                    int status = EmailViaSendGrid.Send(new EmailInfo
                    {
                        FromEmail = new EmailAddr { EmailAddress = args[1] },
                        ToEmail = new List<EmailAddr> { new EmailAddr { EmailAddress = args[2] } },
                        Subject = Path.GetFileName(args[3]),
                        PlainTextContent = File.ReadAllText(args[3]),
                    }).Result;
                    // Result blocks until the send finishes, then the status code it returned is
                    // printed.
                    Console.WriteLine("status " + status);
                    break;
                case "usmail":
                    // SendMail gives null on success, otherwise the error text.
                    Console.WriteLine(USMailViaPostalMethod.SendMail(input).Result ?? "sent");
                    break;
                default:
                    Console.WriteLine("jobs: recon, deidentify, validate, lookup, stat835, stat837, csv835, csv837, 277ca, merge835, po850, email, usmail");
                    break;
            }
        }

        static List<T> Models<T>(string file)
        {
            // A parse error becomes an exception that ends the job. Otherwise only transaction
            // sets whose data is a T are kept, so an 837 file read as C835 gives an empty list.
            string error = Parser.Parse(file, out CEdiFile edi);
            if (error != null)
                throw new Exception(error);
            return edi.GetSTs().Select(st => st.HipaaData).OfType<T>().ToList();
        }

        static void Save(HipaaBook book, string file)
        {
            // Writes the book to file in the xlsx format.
            new DxExcelFileAsync().WriteAsync(book, file, ExcelOutputFormat.Xlsx);
        }
    }
}
