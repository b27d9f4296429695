using System;
using System.Linq;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Text;

namespace Calvirix.Util
{
    public static class LicenseCode
    {
        /// <summary>
        /// Identifies this PC by its name and network adapters' addresses, as five groups of four
        /// hex digits.
        /// </summary>
        public static string PcHardwareID()
        {
            string macs = string.Join(",", NetworkInterface.GetAllNetworkInterfaces()
                .Where(n => n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                .Select(n => n.GetPhysicalAddress().ToString())
                .OrderBy(s => s));
            byte[] hash = SHA1.Create().ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName + "|" + macs));
            var sb = new StringBuilder();
            for (int i = 0; i < 10; i += 2)
                sb.AppendFormat("{0:X2}{1:X2} ", hash[i], hash[i + 1]);
            return sb.ToString().Trim();
        }
    }
}
