/*
 * Checks license reading and the online activation, subscription and log-on calls against a local
 * LicenseServer that refuses every request. The static field starts that server on the
 * LicenseWebHost address when the class is first used, before any test body runs, so the client
 * calls reach it. It is internal, so other test classes can share the same instance.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using Calvirix.StandIn;
using Calvirix.Util;
using Calvirix.Util.License3;
using Calvirix.Util.LicenseSub;
using Calvirix.Util.LicenseSub2;
using Xunit;

namespace Calvirix.Tests.Util
{
    public class LicenseTests
    {
        // The refusing licence-server stand-in, on the address the LicenseWebHost setting names.
        internal static readonly LicenseServer Server = StartServer();

        static LicenseServer StartServer()
        {
            var server = new LicenseServer();
            server.Start(LicenseWebHost.Address);
            return server;
        }

        [Fact]
        public void NoLicenseFileIsNeitherValidNorActive()
        {
            // No license file exists for this product, yet the result still carries the product
            // and an error instead of throwing.
            var li = LicenseInfo.Read(CalvirixProductKind.ICDCoderTool);

            Assert.False(li.Valid);
            Assert.False(li.SubscriptionActive);
            Assert.Equal(CalvirixProductKind.ICDCoderTool, li.Product);
            Assert.Contains("does not exist", li.Error);
        }

        [Theory]
        [InlineData("WRONGKEY", true, "Invalid license key.")]
        [InlineData("WRONGKEY", false, "License is for another PC.")]
        public void LicenseFileWithWrongKeyOrPcIsNotActive(string key, bool thisPc, string error)
        {
            string file = Path.GetTempFileName();
            // A minimal license file with a distant EndDate, whose HardwareID is this PC's or
            // "0000". With a wrong key on the wrong PC, the PC error is the one reported, and
            // EndDate is still read although the license is invalid.
            File.WriteAllText(file, "; test\nProduct:" + (int)CalvirixProductKind.HipaaGen + "\nEmail:a@b.example\nCompany:B\n" +
                "StartDate:2020-01-01\nEndDate:2099-12-31\nHardwareID:" + (thisPc ? LicenseCode.PcHardwareID() : "0000") + "\nLicenseKey:" + key + "\n");

            var li = LicenseInfo.ReadAndCheckSubscription(file);

            Assert.False(li.Valid);
            Assert.False(li.SubscriptionActive);
            Assert.Equal(error, li.Error);
            Assert.Equal(new DateTime(2099, 12, 31), li.EndDate);
        }

        [Fact]
        public async Task ActivationIsRefusedByTheServer()
        {
            // The elapsed-time assertion at the end checks that both refusals return within 10
            // seconds.
            var watch = Stopwatch.StartNew();
            string error = await AppSubLicense.Activate(CalvirixProductKind.HipaaConvert835Subscription, "a@b.example", "pwd");
            var (subs, subError) = await new AppSubLicense(new List<CalvirixProductKind> { CalvirixProductKind.HipaaGen }).GetSubscriptions("a@b.example");

            // Refusal messages name the request ('SubAct', 'SubAvail', 'LON') and, where one is
            // given, the email.
            Assert.Contains("License refused", error);
            Assert.Contains("'SubAct' for a@b.example", error);
            Assert.Null(subs);
            Assert.Contains("'SubAvail'", subError);
            // A refused activation leaves the stored license inactive.
            Assert.False(LicenseInfo.Read(CalvirixProductKind.HipaaConvert835Subscription).SubscriptionActive);
            Assert.True(watch.Elapsed < TimeSpan.FromSeconds(10));
        }

        [Fact]
        public async Task LogOnIsRefusedAndKeepsTheEmail()
        {
            // Sets the saved email before the session is made; MyEmail is checked against it after
            // the refused log-on.
            Calvirix.Util.Properties.Settings.Default.Email = "a@b.example";
            var session = new Sub2Session(new List<CalvirixProductKind> { CalvirixProductKind.HipaaGen });

            string error = await session.LogOn();

            Assert.Contains("'LON' for a@b.example", error);
            Assert.Equal("a@b.example", session.MyEmail);
            Assert.False(session.IsSubscriptionActive(CalvirixProductKind.HipaaGen));
            Assert.False(session.MyLicense(CalvirixProductKind.HipaaGen).SubscriptionActive);
        }
    }
}
