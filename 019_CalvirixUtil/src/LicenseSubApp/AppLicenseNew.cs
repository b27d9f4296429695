/*
 * Loads the stored license for each requested product. If none has an active subscription, it asks
 * the user for credentials, sends a logon request to the license web API, and writes the licenses
 * the user confirms. After a successful response, Create builds a new object so that MyLicenses
 * and IsSubscriptionActive reflect what ProcessLicenseResponse wrote. Server errors and exceptions
 * end up in Error instead of being thrown to the caller.
 */
using Calvirix.Util.License3;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Calvirix.Util.LicenseSubApp {
    public class AppLicenseNew {
        public List<LicenseInfo> MyLicenses { get; private set; }
        public bool IsSubscriptionActive { get; private set; }
        public string Error { get; set; }
        /// <summary>
        /// Linear search that returns the first license for the product and throws if that product
        /// was not requested.
        /// </summary>
        public LicenseInfo this[CalvirixProductKind kind] {
            get {
                foreach(var lic in MyLicenses) {
                    if(lic.Product == kind) {
                        return lic;
                    }
                }
                throw new Exception(string.Format("No license found for {0}", kind));
            }
        }
        private AppLicenseNew(List<CalvirixProductKind> Kinds) {
            MyLicenses = new List<LicenseInfo>();
            foreach (var kind in Kinds) {
                MyLicenses.Add(LicenseInfo.Read(kind));
            }
            IsSubscriptionActive = false;
            // One active license is enough: with two products where only the second is active, the
            // flag becomes true and Create skips the login.
            foreach(var lic in MyLicenses) {
                if(lic.SubscriptionActive) {
                    IsSubscriptionActive = true;
                    break;
                }
            }
        }
        public static async Task<AppLicenseNew> Create(List<CalvirixProductKind> Kinds) {
            AppLicenseNew appLic = new AppLicenseNew(Kinds);
            if(appLic.IsSubscriptionActive) {
                return appLic;
            }
            // ask user to login
            if(AppUserLogin.GetLogin(out string email, out string pwd)) {
                // The email is saved before the request, so it persists even if the request fails.
                Properties.Settings.Default.Email = email;
                Properties.Settings.Default.Save();
                try {
                    var resp = await LicenseWebApi.RunAsync(BuildLicenseRequest(email, pwd, Kinds));
                    if(resp.ErrorCode == WebApiError.None) {
                        ProcessLicenseResponse(resp);
                        // Reads storage again so that the licenses just written are picked up.
                        appLic = new AppLicenseNew(Kinds);
                    } else if(resp.ErrorCode == WebApiError.SystemWeb) {
                        appLic.Error = "Our License Server could not process your request: " + resp.Error;
                    } else {
                        appLic.Error = resp.Error;
                    }
                } catch(Exception ex) {
                    appLic.Error = ex.Message;
                }
            }
            return appLic;
        }
        // All products will be created with the same credentials
        private static LicenseSub2Request BuildLicenseRequest(string email, string pwd, List<CalvirixProductKind> Kinds) {
            var lsr = new LicenseSub2Request {
                Command = "LON",
                Email = email,
                Password = pwd,
                IsCustomer = true,
                HardwareID = LicenseCode.PcHardwareID(),
                ProductId = (int)Kinds[0],
            };
            var clist = new List<LicenseSub2Info>();
            foreach (var prod in Kinds) {
                clist.Add(new LicenseSub2Info() { ProductID = (int)prod, Active = false });
            }
            lsr.Licenses = clist;
            return lsr;
        }
        private static void ProcessLicenseResponse(LicenseSub2Request resp) {
            foreach(var lic in resp.Licenses) {
                // Only licenses the server reports as web-active but not yet active, and that the
                // user confirms, are written locally. They use the response's email and hardware
                // ID.
                if(!lic.Active && lic.WebActive) {
                    CalvirixProductKind kind = (CalvirixProductKind)lic.ProductID;
                    if (AppActivationConfirmation.Confirm(kind, lic.StartDate, lic.EndDate)) {
                        Prog.Info("License Activated.");
                        LicenseInfo.Write(kind, resp.Email, "", lic.StartDate, lic.EndDate, resp.HardwareID, lic.LicenseKey);
                    }
                }
            }
        }
    }
}
