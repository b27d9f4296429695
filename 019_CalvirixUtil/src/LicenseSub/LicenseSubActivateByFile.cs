/*
 * Lets the user pick a license file, checks it through LicenseInfo, and installs it only if it is
 * valid, active and issued for the requested product. Each failed check returns early and leaves
 * the picked file where it was. On success the file is moved to the product's license path and the
 * application restarts.
 */
using Calvirix.Util.License3;
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

namespace Calvirix.Util.LicenseSub
{
    internal static class LicenseSubActivateByFile
    {
        public static void Activate(CalvirixProductKind ProductKind)
        {
            var ofd = new OpenFileDialog()
            {
                Title = "Please find license file",
                CheckFileExists = true,
                InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyComputer),
                Filter = "License (*.lic)|*.lic|All files (*.*)|*.*"
            };
            if (ofd.ShowDialog() != DialogResult.OK)
                return;
            var lfn = ofd.FileName;
            var li = LicenseInfo.ReadAndCheckSubscription(lfn);
            if (!li.Valid)
                return;
            if (li.SubscriptionActive == false)
            {
                Prog.Info("Subscription expired: " + li.StartDate.ToString("d") + " - " + li.EndDate.ToString("d"));
                return;
            }
            if (li.Product != ProductKind)
            {
                Prog.Info("You are using license file for '" + li.ProductName + "' to activate '" + CalvirixProduct.Name(ProductKind) + "'");
                return;
            }
            // File.Move throws if the destination already exists, so any old license is deleted
            // first. The move also removes the picked file from its original folder.
            var fn = LicenseFile.FQN(ProductKind);
            if (File.Exists(fn))
                File.Delete(fn);
            File.Move(lfn, fn);
            Prog.Info("Done. A new license is activated on this PC." + Environment.NewLine + Environment.NewLine +
                "This program will restart to activate the license.");
            Application.Restart();
        }
    }
}
