/*
 * Runs the command-line conversion of HIPAA EDI files to Excel or CSV. Program.Main parses the
 * switches, then does exactly one action: show the license, show help, activate a subscription,
 * configure the output, or convert each file pair. A conversion reads the EDI and builds fresh
 * translation parameters from the subscription licenses and switches. It logs any demo-only
 * notice, builds the HipaaBook and hands it to ExcelFile. A failure on one file is logged and the
 * loop goes on, while a parse failure prints a usage hint.
 */
using System;
using System.IO;
using System.Linq;
using Calvirix.Edi.Bin;
using Calvirix.Hipaa.App.Def;
using Calvirix.Hipaa.App.HipaaExport;
using Calvirix.Util;
using Calvirix.Util.License3;
using Calvirix.Util.LicenseSub;
using Convert = Calvirix.Hipaa.App.HipaaExport.Convert;

#region Examples
// ---- Convert to CSV
// HipaaConvert.exe /Input=File-7.txt /OutPut=Sheet7.csv
// HipaaConvert.exe /Input=File-7.txt /OutPut=Sheet7.csv /OverWrite=True
// ---- Convert to XLSX
// HipaaConvert.exe /Input=File-7.txt /OutPut=Sheet7.xlsx /XLSX /OverWrite=True
//
#endregion Examples
namespace Calvirix.Hipaa.App.Hipaa2ExcelConsole
{
    /// <summary>
    /// Runs the same conversion flow from MainXX, but with per-product console licenses and one 837
    /// license covering both 837P and 837I.
    /// </summary>
    class ProgramPERPETUAL
    {
        public static LicenseInfo License834;
        public static LicenseInfo License835;
        public static LicenseInfo License837;

        static void MainXX(string[] args)
        {
            try
            {
                License834 = LicenseInfo.ReadConsoleLicense(CalvirixProductKind.Console834);
                License835 = LicenseInfo.ReadConsoleLicense(CalvirixProductKind.Console835);
                License837 = LicenseInfo.ReadConsoleLicense(CalvirixProductKind.Console837);

                // Built once and shared by every file in the loop below.
                var p = new Def.XlateParameter
                {
                    CombineSTs = true,
                    DuplicateRow = true,

                    H834SubLicensed  = License834.Valid,
                    H835SubLicensed  = License835.Valid,
                    H837PSubLicensed = License837.Valid,
                    H837ISubLicensed = License837.Valid,
                };

                ExeParameters exe = ExeParameters.Parse(args);
                if (exe.ShowLicense)
                {
                    ShowLicense();
                }
                else if (exe.ShowHelp)
                {
                    ShowHelp();
                }
                else
                {
                    // The log folder is applied only on the conversion path. Before this point,
                    // log writes go to the default folder.
                    Log.Folder = exe.LogFolder;

                    Log.Write("HIPAA to Excel starts with: " + Args2String(args));
                    foreach (var io in exe.InOutFiles)
                    {
                        try
                        {
                            Log.Write("Convert " + io.Infile + " to " + io.Outfile);

                            CEdiFile edi = Convert.ToEDI(io.Infile, false);
                            LogLicense(edi, p);

                            HipaaBook book = Convert.ToHipaaBook(edi, p);
                            // The output format is set after the book is built, just before
                            // writing.
                            p.OutputFormat = exe.OutputExcel ? Def.ExcelOutputFormat.Xlsx : Def.ExcelOutputFormat.CSV;
                            ExcelFile.Write(edi, book, io.Outfile, p);
                        }
                        catch (Exception ex)
                        {
                            Log.Write(ex);
                        }
                    }
                    Log.Write("Done\r\n");
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Invalid parameter:" + ex.Message);
                Console.WriteLine("type 'HipaaConvert.exe /Help' to show help info.");

                // Parse failures are logged together with the raw arguments.
                Log.Write("Invalid parameter:" + ex.Message + " args=[" + Args2String(args) + "]");
            }
        }

        /// <summary>
        /// Prints the program version and each valid license's holder. If none is valid, it shows
        /// where the license file is expected.
        /// </summary>
        static void ShowLicense()
        {
            var ex = System.Reflection.Assembly.GetExecutingAssembly();
            Console.WriteLine(string.Format("HIPAA to Excel Console Program, Rev: " + ex.GetName().Version));

            if (License834.Valid)
                Console.WriteLine("HIPAA 834 to Excel, Licensed to: " + License834.Email + ", " + License834.Company);
            if (License835.Valid)
                Console.WriteLine("HIPAA 835 to Excel, Licensed to: " + License835.Email + ", " + License835.Company);
            if (License837.Valid)
                Console.WriteLine("HIPAA 837 to Excel, Licensed to: " + License837.Email + ", " + License837.Company);

            if (!License834.Valid && !License835.Valid && !License837.Valid)
            {
                Console.WriteLine("No license found.");
                Console.WriteLine("Looking for license file:" + Path.Combine(System.Windows.Forms.Application.StartupPath, "License-nn.lic"));
            }
        }

        static void ShowHelp()
        {
            Console.WriteLine(@"HipaaConvert.exe /Input=""c:\inputfile.txt"" /Output=""c:\outputFile.xlsx""");
            Console.WriteLine("For detail command line syntax, go to www.software-vendor.example, then click 'Doc' at top of the page.");
        }

        static string Args2String(string[] args)
        {
            if (args == null || args.Length == 0)
                return null;

            return String.Join(" ", args);
        }

        /// <summary>
        /// Standards not listed keep isODBC false, so they also get the demo notice. This copy also
        /// prints the notice to the console.
        /// </summary>
        static void LogLicense(CEdiFile edi, XlateParameter p)
        {
            bool isODBC = false;
            switch (edi.HipaaStd)
            {
            case HIPAA_STD.X4010_834:
            case HIPAA_STD.X5010_834:
                isODBC = p.H834SubLicensed;
                break;
            case HIPAA_STD.X4010_835:
            case HIPAA_STD.X5010_835:
                isODBC = p.H835SubLicensed;
                break;
            case HIPAA_STD.X4010_837P:
            case HIPAA_STD.X5010_837P:
                isODBC = p.H837PSubLicensed;
                break;
            case HIPAA_STD.X4010_837I:
            case HIPAA_STD.X5010_837I:
                isODBC = p.H837ISubLicensed;
                break;
            }

            if (!isODBC)
            {
                Log.Write(new String('+', 72));
                Log.Write(string.Format("++++ {0} conversion is for demo only", edi.HipaaStd));
                Log.Write(new String('+', 72));

                Console.WriteLine(string.Format("+++++ {0} converion is for demo only. +++++", edi.HipaaStd));
            }
        }
    }
    /// <summary>
    /// The four subscription licenses are read in static field initializers, before Main's body
    /// runs. Util reads them from here.
    /// </summary>
    class Program
    {
        public static LicenseInfo License834 = LicenseInfo.Read(CalvirixProductKind.HipaaConvert834Subscription);
        public static LicenseInfo License835 = LicenseInfo.Read(CalvirixProductKind.HipaaConvert835Subscription);
        public static LicenseInfo License837P = LicenseInfo.Read(CalvirixProductKind.HipaaConvert837PSubscription);
        public static LicenseInfo License837I = LicenseInfo.Read(CalvirixProductKind.HipaaConvert837ISubscription);

        [STAThread]
        static void Main(string[] args)
        {
            try
            {
                ExeParameters exe = ExeParameters.Parse(args);
                // Only the first matching action runs, in the order license, help, activate,
                // configure. For example, "/H /CSV" only shows help.
                if (exe.ShowLicense)
                {
                    Util.ShowLicense();
                }
                else if (exe.ShowHelp)
                {
                    Util.ShowHelp();
                }
                else if (exe.ActivateLicense)
                {
                    Util.ActivateLicense(exe);
                }
                else if (exe.ConfigOutput)
                {
                    Convert.Configure();
                }
                else
                {
                    Log.Folder = exe.LogFolder;

                    Log.Write("HIPAA to Excel starts with: " + Args2String(args));
                    foreach (var io in exe.InOutFiles)
                    {
                        try
                        {
                            Log.Write("Convert " + io.Infile + " to " + io.Outfile);

                            CEdiFile edi = Convert.ToEDI(io.Infile, false);

                            // Fresh parameters are built for each file, so settings from one file
                            // never carry over to the next.
                            XlateParameter p = SetXlateParameter(exe);
                            Util.LogLicense(edi, p);

                            HipaaBook book = Convert.ToHipaaBook(edi, p);
                            ExcelFile.Write(edi, book, io.Outfile, p);
                        }
                        catch (Exception ex)
                        {
                            Log.Write(ex);
                        }
                    }
                    Log.Write("Done\r\n");
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Invalid parameter:" + ex.Message);
                Console.WriteLine("type 'HipaaConvert.exe /Help' to show help info.");

                Log.Write("Invalid parameter:" + ex.Message + " args=[" + Args2String(args) + "]");
            }
        }

        /// <summary>
        /// OutputCSV is already true unless /EXCEL was given, so CSV is chosen in every other case.
        /// /R2 switches all four revisions to Normalized; otherwise they stay as GetXP returns
        /// them.
        /// </summary>
        static XlateParameter SetXlateParameter(ExeParameters p)
        {
            XlateParameter q = Convert.GetXP();
            q.H834SubLicensed  = License834.SubscriptionActive;
            q.H835SubLicensed  = License835.SubscriptionActive;
            q.H837PSubLicensed = License837P.SubscriptionActive;
            q.H837ISubLicensed = License837I.SubscriptionActive;
            q.Export835Header  = p.Output835Header;
            q.OutputFormat     = (p.OutputCSV) ? ExcelOutputFormat.CSV : ExcelOutputFormat.Xlsx;
            if (p.UseR2Format)
            {
                q.H834Rev  = H834Format.Normalized;
                q.H835Rev  = H835Format.Normalized;
                q.H837PRev = H837PFormat.Normalized;
                q.H837IRev = H837IFormat.Normalized;
            }

            return q;
        }

        /// <summary>
        /// Returns null for no arguments, so the log line ends right after "starts with: ".
        /// </summary>
        static string Args2String(string[] args)
        {
            if (args == null || args.Length == 0)
                return null;

            return String.Join(" ", args);
        }
    }
}
