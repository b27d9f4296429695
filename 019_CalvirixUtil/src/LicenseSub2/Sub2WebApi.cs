/*
 * Sends license queries to the web service: each method fills in a LicenseSub2Request, awaits
 * LicenseWebApi.RunAsync, and uses the reply, which comes back as the same type.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Calvirix.Util.LicenseSub2
{
	class Sub2WebApi
	{
        public static async Task<bool> IsCustomer(string email)
        {
			LicenseSub2Request request = new LicenseSub2Request()
			{
				Command = "RUSER",
				Email = email
			};
			LicenseSub2Request response = await LicenseWebApi.RunAsync(request);

            // Only the reply's IsCustomer flag is read.
            return response.IsCustomer;
		}

        public static async Task<LicenseSub2Request> LogUser(string cmd, Sub2Session session)
		{
			List<LicenseSub2Info> liInfos = new List<LicenseSub2Info>();
            // Each session license is cut down to its product ID and subscription flag before
            // sending.
            foreach(var li in session.MyLicenses)
            {
				liInfos.Add(
					new LicenseSub2Info()
					{
						ProductID = li.ProductID,
						Active = li.SubscriptionActive,
					}
				);
            }
			LicenseSub2Request request = new LicenseSub2Request()
			{
				Command = cmd,
				Email = session.MyEmail,
				Password = session.MyPassword,
				IsCustomer = session.IsCustomer,
				HardwareID = session.MyHardwareID,
				ProductId = session.MyProductID,
				Licenses = liInfos,
			};
			LicenseSub2Request response = await LicenseWebApi.RunAsync(request);
			return response;
		}
	}
}
