/*
 * Sends license and subscription queries to a web host as JSON over HTTP and returns the decoded
 * reply. Every public method funnels into RunAsync, differing only in the command string placed in
 * the request's Question field and in which credentials are supplied. RunAsync builds a
 * LicenseSubRequest, posts it to the LicenseSub endpoint through one shared HttpClient and
 * deserializes the response into the same type. Failures from the post onward come back as a
 * result with its Error field set rather than as exceptions.
 */
using System;
using System.Text;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace Calvirix.Util.LicenseSub
{
    public class LicenseSubscriptionApi
    {
        public enum ErrorCodes
        {
            NoError,
        }

        /// <summary>
        /// One client shared by all calls, so header changes made in RunAsync apply to every
        /// request it sends.
        /// </summary>
        static private HttpClient _httpClient = new HttpClient();

        public static async Task<LicenseSubRequest> GetSubscription(string Email
                                                                , string Password
                                                                , int ProductID
                                                                , string HardwareID)
        {
            return (await RunAsync("S", Email, Password, ProductID, HardwareID));
        }

        public static async Task<LicenseSubRequest> ActivateSubscription(string Email
                                                                       , string Password
                                                                       , int ProductID
                                                                       , string HardwareID)
        {
            return (await RunAsync("SA2", Email, Password, ProductID, HardwareID));
        }

        /// <summary>
        /// Only the email is sent; password and hardware ID go out as null and the product ID as
        /// zero.
        /// </summary>
        public static async Task<LicenseSubRequest> SubLicAvailable(string Email)
        {
            return (await RunAsync("SubAvail", Email, null, 0, null));
        }

        public static async Task<LicenseSubRequest> SubLicActivate(string Email
                                                                 , string Password
                                                                 , int ProductID
                                                                 , string HardwareID)
        {
            return (await RunAsync("SubAct", Email, Password, ProductID, HardwareID));
        }

        /// <summary>
        /// Passes any command string straight through, so callers can send commands that have no
        /// dedicated wrapper.
        /// </summary>
        public static async Task<LicenseSubRequest> TestApi(string sCmd
                                                          , string Email
                                                          , string Password
                                                          , int ProductID
                                                          , string HardwareID)
        {
            return (await RunAsync(sCmd, Email, Password, ProductID, HardwareID));
        }

        private static async Task<LicenseSubRequest> RunAsync(string cmd
                                                            , string email
                                                            , string password
                                                            , int productId
                                                            , string hardwareID)
        {
            LicenseSubRequest LicSubReq = new LicenseSubRequest();
            LicSubReq.Email = email;
            LicSubReq.Password = password;
            LicSubReq.ProductId = productId;
            LicSubReq.HardwareID = hardwareID;
            LicSubReq.Question = cmd;

            // Default headers are cleared and set again on the shared client on each call rather
            // than on the individual request.
            _httpClient.DefaultRequestHeaders.Accept.Clear();
            _httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

            var content = new StringContent(LicSubReq.ToJsonString(), Encoding.UTF8, "application/json");
            // Plain concatenation, so Address must end with a slash for the path to join
            // correctly.
            var uri = new Uri(LicenseWebHost.Address + "api/LicenseSub/");

            LicenseSubRequest LicKey = null;

            try
            {
                var res = await _httpClient.PostAsync(uri, content);

                res.EnsureSuccessStatusCode();

                string jsonString = await res.Content.ReadAsStringAsync();

                LicKey = LicenseSubRequest.FromJsonString(jsonString);
                // A reply the server marks with an error is turned into an exception so it takes
                // the same path as transport failures.
                if (!String.IsNullOrEmpty(LicKey.Error))
                {
                    throw new Exception("Web Server returned Error: " + LicKey.Error);
                }
            }
            catch (Exception exc)
            {
                // LicKey is still null when the post, status check or parsing failed before a
                // reply object existed, and the caller then gets an otherwise empty request
                // holding only the error. A server-side error keeps the parsed reply, with Error
                // replaced by the prefixed message.
                if (LicKey == null)
                {
                    LicKey = new LicenseSubRequest();
                }
                LicKey.Error = exc.Message;
            }

            return LicKey;
        }
    }
}
