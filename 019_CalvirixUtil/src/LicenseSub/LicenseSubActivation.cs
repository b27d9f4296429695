using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Forms;
using Calvirix.Util.License3;

namespace Calvirix.Util.LicenseSub
{
    /// <summary>
    /// Activates a product's subscription on this PC, with the user's log-on at the licence
    /// server or from a licence file.
    /// </summary>
    public static class LicenseSubActivation
    {
        public static void Execute(LicenseInfo License)
        {
            var answer = MessageBox.Show("Activate " + License.ProductName + " with your e-mail and password?" +
                "\n\nYes: log on to the license server.\nNo: use a license file.", "License",
                MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
            if (answer == DialogResult.No)
            {
                LicenseSubActivateByFile.Activate(License.Product);
            }
            else if (answer == DialogResult.Yes)
            {
                if (new AppSubLicense(new List<CalvirixProductKind> { License.Product }).RefreshLicense())
                    Prog.Info("Done. The license is activated on this PC; please start the program again.");
            }
        }
    }

    /// <summary>
    /// Log-on of a user without an active subscription: activates every subscription of the
    /// e-mail that the program uses. Failures are shown, and give false.
    /// </summary>
    internal static class AppSubLicenseUserNew
    {
        public static bool Activate(AppSubLicense App)
        {
            if (!AppUserLogin.GetLogin(out string email, out string pwd))
                return false;
            // Run off the caller's thread: the calls resume on any thread, so a form's context
            // cannot block them.
            var (subs, error) = Task.Run(() => App.GetSubscriptions(email)).Result;
            if (error == null && subs.Count == 0)
                error = "No subscription found for " + email + ".";
            for (int i = 0; error == null && i < subs.Count; i++)
            {
                var kind = (CalvirixProductKind)subs[i].ProductID;
                error = Task.Run(() => AppSubLicense.Activate(kind, email, pwd)).Result;
            }
            if (error != null)
            {
                Prog.Warning(error);
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// Renewal for a user with an active subscription: the same log-on and activation.
    /// </summary>
    internal static class AppSubLicenseUserExisting
    {
        public static bool Activate(AppSubLicense App)
        {
            return AppSubLicenseUserNew.Activate(App);
        }
    }
}
