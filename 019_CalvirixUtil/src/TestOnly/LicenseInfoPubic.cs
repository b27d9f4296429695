/*
 * Exposes LicenseInfo's read and write calls as public static methods that pass their arguments
 * through unchanged. License files can then be loaded by product kind or by path, and written,
 * from outside.
 */
using System;

using Calvirix.Util.License3;

namespace Calvirix.Util.TestOnly
{
    public class LicenseInfoPubic
	{
		public static LicenseInfo Read(CalvirixProductKind kind)
		{
			return (LicenseInfo.Read(kind));
		}

		public static LicenseInfo Read(string LicFile)
		{
			return (LicenseInfo.Read(LicFile));
		}

		public static void Write (CalvirixProductKind ProductKind, string Email, string Company, DateTime StartDate, DateTime EndDate, string HardwareID, string LicenseKey) 
		{
			LicenseInfo.Write (ProductKind, Email, Company, StartDate, EndDate, HardwareID, LicenseKey);
		}
	}
}
