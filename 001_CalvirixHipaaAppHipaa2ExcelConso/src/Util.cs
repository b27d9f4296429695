/*
 * Provides the console helpers behind Program's license, help and demo-notice actions, using
 * Program's four subscription licenses. ActivateLicense activates exactly one license chosen by
 * the activation switches. LogLicense records a demo notice when the file's standard has no active
 * subscription. ShowLicense and ShowHelp print product and license details. Most messages pass
 * through LogMsg, so they reach both the console and the log file.
 */
using System;
using System.Reflection;
using Calvirix.Edi.Bin;
using Calvirix.Hipaa.App.Def;
using Calvirix.Util;
using Calvirix.Util.License3;
using Calvirix.Util.LicenseSub;

namespace Calvirix.Hipaa.App.Hipaa2ExcelConsole
{
    static class Util
    {
        public static void ActivateLicense(ExeParameters p)
        {
            // Counts every activation switch that was given. For example, /ACTIVATE835 with
            // /ACTIVATE837P gives a count of 2, so only the message is shown and nothing is
            // activated.
            int nActivates = 0;
            LicenseInfo License = null;
            if (p.Activate834)
            {
                License = Program.License834;
                nActivates++;
            }
            if (p.Activate835)
            {
                License = Program.License835;
                nActivates++;
            }
            if (p.Activate837P)
            {
                License = Program.License837P;
                nActivates++;
            }
            if (p.Activate837I)
            {
                License = Program.License837I;
                nActivates++;
            }

            if (nActivates > 1)
            {
                LogMsg("You can only activate one license at a time.");
                return;
            }

            if (nActivates == 0)
            {
                LogMsg("No license to activate.");
                return;
            }

            // Reached only when exactly one switch was given, so License is that product's
            // license.
            LicenseSubActivation.Execute(License);
        }

        /// <summary>
        /// The notice goes through LogMsg, so it is both printed and logged. Standards other than
        /// 834, 835, 837P and 837I always count as unlicensed.
        /// </summary>
        public static void LogLicense(CEdiFile edi, XlateParameter p)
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
                LogMsg(new String('+', 72));
                LogMsg(string.Format("++++ {0} conversion is for demo only", edi.HipaaStd));
                LogMsg(new String('+', 72));
            }
        }

        /// <summary>
        /// The version line goes to the console only. Each license with an active subscription goes
        /// to both the console and the log.
        /// </summary>
        public static void ShowLicense()
        {
            var ex = Assembly.GetExecutingAssembly();
            Console.WriteLine(string.Format("HIPAA to Excel Console Program, Rev: " + ex.GetName().Version));

            if (Program.License834.SubscriptionActive)
                LogMsg(LicInfo(Program.License834));
            if (Program.License835.SubscriptionActive)
                LogMsg(LicInfo(Program.License835));
            if (Program.License837P.SubscriptionActive)
                LogMsg(LicInfo(Program.License837P));
            if (Program.License837I.SubscriptionActive)
                LogMsg(LicInfo(Program.License837I));

            if (!Program.License834.SubscriptionActive && 
                !Program.License835.SubscriptionActive && 
                !Program.License837P.SubscriptionActive && 
                !Program.License837I.SubscriptionActive)
            {
                LogMsg("No license found.");
                LogMsg("Looking for license file: " + 
                    System.IO.Path.Combine(CalvirixApp.LicenseFolder, "License-nn.lic"));
            }
        }

        /// <summary>
        /// The {3:d} and {4:d} formats give short dates in the current culture.
        /// </summary>
        static string LicInfo(LicenseInfo Lic)
        {
            return String.Format("{0}, Licensed to: {1}, {2}, Valid:{3:d} - {4:d}", 
                    Lic.ProductName, Lic.Email, Lic.Company, Lic.StartDate, Lic.EndDate);
        }

        public static void ShowHelp()
        {
            LogMsg(@"HipaaConvert.exe /Input=""c:\inputfile.txt"" /Output=""c:\outputFile.xlsx""");
            LogMsg("For detail command line syntax, go to www.software-vendor.example, then click 'Doc' at top of the page.");

            var ex = Assembly.GetExecutingAssembly().GetName();
            LogMsg(string.Format("HIPAA File to Excel Console Program, Rev: {0}", ex.Version));
        }

        /// <summary>
        /// Log lines land in Log.Folder as it stands at the time. For the license and help actions
        /// that is still the default folder, because /LOG is applied only on the conversion path.
        /// </summary>
        public static void LogMsg(string message)
        {
            Console.WriteLine(message);
            Log.Write(message);
        }
    }
}
