using System.Configuration;

namespace Calvirix.Util.Properties
{
    internal sealed class Settings : ApplicationSettingsBase
    {
        private static Settings defaultInstance = ((Settings)(ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// True: licences come from this PC's licence files; false: from a log-on session.
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("False")]
        public bool UseHardwareID
        {
            get { return ((bool)(this["UseHardwareID"])); }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string Email
        {
            get { return ((string)(this["Email"])); }
            set { this["Email"] = value; }
        }

        /// <summary>
        /// Licence server; the default is the stand-in on this machine (stubs/LicenseServer).
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("http://127.0.0.1:5719/")]
        public string LicenseWebHost
        {
            get { return ((string)(this["LicenseWebHost"])); }
        }

        /// <summary>
        /// SendGrid mail server; the default is the stand-in on this machine.
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("http://127.0.0.1:5720")]
        public string SendGridHost
        {
            get { return ((string)(this["SendGridHost"])); }
        }

        /// <summary>
        /// PostalMethods letter endpoint; the default is the stand-in on this machine.
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("http://127.0.0.1:5721/v1/Letter/send")]
        public string PostalMethodsEndPoint
        {
            get { return ((string)(this["PostalMethodsEndPoint"])); }
        }
    }
}
