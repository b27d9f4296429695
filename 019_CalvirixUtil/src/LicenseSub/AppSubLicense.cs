using System;
using System.Collections.Generic;
using System.Linq;

using System.Threading.Tasks;

using Calvirix.Util.License3;

namespace Calvirix.Util.LicenseSub
{
	public	class AppSubLicense
	{
		Dictionary<CalvirixProductKind, LicenseInfo> _Licenses;		// list of product subs for App

		/// <summary>
		/// Reads one license file per kind. A duplicate kind in the list makes Add throw.
		/// </summary>
		public AppSubLicense (List<CalvirixProductKind> Kinds) {		// have a list of kinds to get/put subs
			_Licenses = new Dictionary<CalvirixProductKind, LicenseInfo> ();

			foreach (var kind in Kinds) {		// for each kind
				_Licenses.Add (kind, LicenseInfo.Read (kind));		// load the app's lic file
			}
		}

		/// <summary>
		/// Throws KeyNotFoundException for a kind that was not passed to the constructor.
		/// </summary>
		public LicenseInfo this[CalvirixProductKind kind] {		// indexer
			get {
				return (_Licenses [kind]);														// return the license dates
			}
		}

		/// <summary>
		/// An empty kind list counts as trial.
		/// </summary>
		public bool IsTrial () {					// true if no active subs in the App's sub list
			foreach (var kvPair in _Licenses) {		// for each sub
				if (kvPair.Value.SubscriptionActive) {	// if sub is active because date is valid
					return (false);						// then not trial; return false
				}
			}

			return (true);							// return true if no active date is found
		}

		public string GetEmail () {			// return email if from list of subscriptions if any subscription is active
			if (IsTrial ()) {				// trial user?
				return null;				// return null
			}

			string email = null;
			DateTime maxEndDate = DateTime.MinValue;

			// Picks the email of the license with the latest end date, checking every license and
			// not only the active ones. Ties keep the first one found in dictionary order.
			foreach (var kvPair in _Licenses) {			// for each sub
				LicenseInfo info = kvPair.Value;

				if (info.EndDate > maxEndDate) {		// if the end date is later than the tracked date
					maxEndDate = info.EndDate;			// save the later end date
					email = info.Email;					// save the pair's email
				}
			}

			return (email);
		}

		public List<LicenseSubscriptionInfo> FilterSubs (List<LicenseSubscriptionInfo> subs) {
			List<LicenseSubscriptionInfo> filtered = new List<LicenseSubscriptionInfo> ();

			foreach (var info in subs) {
				// The numeric ProductID is cast to the enum kind, so only subscriptions for kinds
				// this App loaded are kept.
				if (_Licenses.ContainsKey ((CalvirixProductKind)info.ProductID)) {
					filtered.Add (info);
				}
			}

			return (filtered);
		}

		// have all subs associated with an email address; returns a null list if email is empty
		public async Task<(List<LicenseSubscriptionInfo> licenses, string error)> GetSubscriptions (string email)
		{
			string error = null;
			List<LicenseSubscriptionInfo> licenses = null;

			try {
				if (string.IsNullOrWhiteSpace (email)) {		// email is empty so user is trial?
					throw new Exception ("Could not get license info because email is empty.");
				}

				var response = await LicenseSubscriptionApi.SubLicAvailable (email);

				if (!string.IsNullOrEmpty (response.Error)) {
					throw new Exception ("Could not get license info:" + response.Error);
				}

				var rawsubs = LicenseSubscriptionInfo.GetAll (response);

				licenses = FilterSubs (rawsubs);
			} catch (Exception ex) {
				error = ex.Message;
			}

			return (licenses, error);
		}

		public bool RefreshLicense () {
			if (IsTrial ()) {					// trial user?
				return (AppSubLicenseUserNew.Activate (this));
			} else {
				return (AppSubLicenseUserExisting.Activate (this));
			}
		}

		// have username and password to get the sub dates for the product kind and update local sub lic file
		public static async Task<string> Activate (CalvirixProductKind ProductKind, string Email, string Password) {
			string error = null;

			try {
				string HardwareID = LicenseCode.PcHardwareID();			// PC's hardware ID
				int kind = (int)ProductKind;							// which product kind: RFM, etc

				var response = await LicenseSubscriptionApi.SubLicActivate (Email, Password, kind, HardwareID);

				// Fails on either a non-NoError code or any error text, even if the code says
				// NoError.
				if (response.ErrorCode != LicenseSubscriptionApi.ErrorCodes.NoError || !String.IsNullOrEmpty (response.Error)) {
					throw new Exception (response.Error);
				}

				DateTime? startDate = xlateDT (response.Answers, "LicB");			// active start date
				DateTime? endDate = xlateDT (response.Answers, "LicE");				// active end date

				if (!startDate.HasValue || !endDate.HasValue) {
					throw new Exception ("Could not find subscription dates.");
				}

				// save email and pse cmd sub dates and related encrypted info in file
				LicenseInfo.Write (ProductKind, Email, response.Company, (DateTime)startDate, (DateTime)endDate, HardwareID, response.LicenseKey);		// save to local license file
			} catch (Exception ex) {
				error = ex.Message;
			}

			return (error);
		}

		// convert string to date or Null; used to get the subs sent by the server per the specific App
		static DateTime? xlateDT (Dictionary<string, string> dict, string key) {
			DateTime? Result = null;   

			if (dict.ContainsKey (key)) {
				if (DateTime.TryParse (dict [key], out DateTime dt)) {
					Result = dt;
				}
			}

			return (Result);																// return the dt or null
		}
	}
}
