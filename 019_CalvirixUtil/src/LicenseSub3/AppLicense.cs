/*
 * Keeps license info per product, read from local storage when the UseHardwareID setting is on,
 * otherwise taken from a Sub2Session logon. Create builds the object and then runs Logon, keeping
 * its error text in Error.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace Calvirix.Util.LicenseSub3 {
    class AppLicense {
        private Dictionary<CalvirixProductKind, License3.LicenseInfo> _Licenses = new Dictionary<CalvirixProductKind, License3.LicenseInfo>();
        private LicenseSub2.Sub2Session _Session;
        #region Public
        public string Error { get; set; }
        /// <summary>
        /// Reads a product that has not been loaded yet, caches it in _Licenses, and returns the
        /// cached entry on later calls.
        /// </summary>
        public License3.LicenseInfo this[CalvirixProductKind kind] {
            get {
                if (!_Licenses.ContainsKey(kind)) {
                    _Licenses.Add(kind, License3.LicenseInfo.Read(kind));
                }
                return _Licenses[kind];
            }
        }
        public static async Task<AppLicense> Create(List<CalvirixProductKind> Kinds) {
            AppLicense appLic = new AppLicense(Kinds);
            appLic.Error = await appLic.Logon();
            return appLic;
        }
        #endregion Public
        #region Private
        private AppLicense(List<CalvirixProductKind> Kinds) {
            // In hardware-ID mode every requested kind is read at once; otherwise _Licenses stays
            // empty until Logon fills it from the session.
            if(Properties.Settings.Default.UseHardwareID) {
                foreach(var kind in Kinds) {
                    _Licenses.Add(kind, License3.LicenseInfo.Read(kind));
                }
            } else {
                _Session = new LicenseSub2.Sub2Session(Kinds);
            }

        }
        /// <summary>
        /// Returns null in hardware-ID mode. Run it once per instance, because a second successful
        /// logon would Add the same products again, and Dictionary.Add throws on a duplicate key.
        /// </summary>
        public async Task<string> Logon() {
            string errors = null;
            if(!Properties.Settings.Default.UseHardwareID) {
                errors = await _Session.LogOn();
                if(string.IsNullOrEmpty(errors)) {
                    foreach(var lic in _Session.MyLicenses) {
                        _Licenses.Add(lic.Product, lic);
                    }
                }
            }
            return errors;
        }
        public bool UseHardwareID { get { return Properties.Settings.Default.UseHardwareID; } }
        #endregion Private
        /// <summary>
        /// Works only in session mode, since _Session is assigned only when UseHardwareID was off
        /// at construction.
        /// </summary>
        public bool Restart() {
            return _Session.Restart();
        }
    }
}
