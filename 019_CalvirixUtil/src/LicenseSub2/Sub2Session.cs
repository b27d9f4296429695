using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using Calvirix.Util.License3;

namespace Calvirix.Util.LicenseSub2
{
    /// <summary>
    /// A program's log-on at the licence server (api/LicenseSub2/). Its licences are what the
    /// server reports for the user's e-mail; before a log-on, and when it fails, none is active.
    /// </summary>
    public class Sub2Session
    {
        public List<LicenseInfo> MyLicenses { get; private set; }
        public string MyEmail { get; private set; }
        public string MyPassword { get; private set; }
        public string MyHardwareID { get; private set; }
        public int MyProductID { get; private set; }
        public bool IsCustomer { get; private set; }

        public Sub2Session(List<CalvirixProductKind> Kinds)
        {
            MyLicenses = Kinds.ConvertAll(kind => new LicenseInfo(kind));
            MyProductID = (int)Kinds[0];
        }

        /// <summary>
        /// Logs on with the saved e-mail, or asks for one and saves it. Gives the error, or null.
        /// </summary>
        public async Task<string> LogOn()
        {
            MyEmail = Properties.Settings.Default.Email;
            if (string.IsNullOrEmpty(MyEmail))
            {
                if (!AppUserLogin.GetLogin(out string email, out string pwd))
                    return "No e-mail address was given.";
                MyEmail = email;
                MyPassword = pwd;
                Properties.Settings.Default.Email = email;
                Properties.Settings.Default.Save();
            }
            MyHardwareID = LicenseCode.PcHardwareID();
            LicenseSub2Request resp = await Sub2WebApi.LogUser("LON", this);
            if (!string.IsNullOrEmpty(resp.Error) || resp.ErrorCode != WebApiError.None)
                return resp.Error ?? resp.ErrorCode.ToString();
            IsCustomer = resp.IsCustomer;
            foreach (var info in resp.Licenses ?? new List<LicenseSub2Info>())
            {
                LicenseInfo li = MyLicenses.Find(l => l.ProductID == info.ProductID);
                if (li == null)
                    continue;
                li.Email = MyEmail;
                li.StartDate = info.StartDate;
                li.EndDate = info.EndDate;
                li.LicenseKey = info.LicenseKey;
                li.Valid = li.SubscriptionActive = info.WebActive;
            }
            return null;
        }

        public async Task LogOff()
        {
            if (!string.IsNullOrEmpty(MyEmail))
                await Sub2WebApi.LogUser("LOF", this);
        }

        public LicenseInfo MyLicense(CalvirixProductKind kind)
        {
            return MyLicenses.Find(l => l.Product == kind);
        }

        public bool IsSubscriptionActive(CalvirixProductKind kind)
        {
            LicenseInfo li = MyLicense(kind);
            return li != null && li.SubscriptionActive;
        }

        /// <summary>
        /// Forgets the saved e-mail and starts the program again; true when the caller must end.
        /// </summary>
        public bool Restart()
        {
            if (MessageBox.Show("Log on with another e-mail than " + MyEmail + "? The program will restart.", "License",
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return false;
            Properties.Settings.Default.Email = "";
            Properties.Settings.Default.Save();
            Process.Start(Assembly.GetEntryAssembly().Location);
            return true;
        }
    }
}
