/*
 * Builds fixed, valid LicenseInfo records for the HIPAA_835_Analytics_Sub product, with the
 * subscription flag worked out from the current clock at each call.
 */
using System;

namespace Calvirix.Util.License3
{
	public static class LicenseInfoFixed
	{
		public static LicenseInfo GetRalvitec()
        {
			LicenseInfo li = new LicenseInfo(CalvirixProductKind.HIPAA_835_Analytics_Sub)
			{
				Valid = true,
				Email = "it@ralvitec.com",
				Company = "ralvitec.com",
				StartDate = new DateTime(2022, 9, 30),
				EndDate = new DateTime(2023, 9, 30),
				LicenseKey = "xxxx",
				HardwareID = "yyyy",
				SubscriptionActive = false
			};
			// This replaces the initializer's false: the subscription counts as active until ten
			// days after EndDate, so it is true at five days past EndDate and false at eleven.
			li.SubscriptionActive = li.EndDate + TimeSpan.FromDays(10) > DateTime.Now;
			return li;
		}

		/// <summary>
		/// Differs from GetRalvitec only in Email, and each call builds a new instance.
		/// </summary>
		public static LicenseInfo GetAnotherNewCompany()
		{
			LicenseInfo li = new LicenseInfo(CalvirixProductKind.HIPAA_835_Analytics_Sub)
			{
				Valid = true,
				Email = "????.com",
				Company = "ralvitec.com",
				StartDate = new DateTime(2022, 9, 30),
				EndDate = new DateTime(2023, 9, 30),
				LicenseKey = "xxxx",
				HardwareID = "yyyy",
				SubscriptionActive = false
			};
			// Same ten-day grace rule as GetRalvitec, evaluated at each call.
			li.SubscriptionActive = li.EndDate + TimeSpan.FromDays(10) > DateTime.Now;
			return li;
		}
	}
}
