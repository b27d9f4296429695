/*
 * Posts a LicenseSub2Request as JSON to the license host's LicenseSub2 endpoint and parses the
 * reply into the same type. Any failure, including an error text inside the reply, comes back as a
 * returned object whose Error holds the message rather than as an exception. The HttpClient is
 * static and shared, and each call resets its Accept header.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace Calvirix.Util
{
    class LicenseWebApi
    {
        static HttpClient _httpClient = new HttpClient();

        public static async Task<LicenseSub2Request> RunAsync(LicenseSub2Request req)
        {            
            _httpClient.DefaultRequestHeaders.Accept.Clear();
            _httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

            StringContent b = new StringContent(req.ToJsonString(), Encoding.UTF8, "application/json");

            Uri u = new Uri(LicenseWebHost.Address + "api/LicenseSub2/");
            LicenseSub2Request CmdResp = null;            
            try
            {
                HttpResponseMessage resp = await _httpClient.PostAsync(u, b);
                resp.EnsureSuccessStatusCode();
                string Ret = await resp.Content.ReadAsStringAsync();
                CmdResp = LicenseSub2Request.FromJsonString(Ret);
                // A server-side error is thrown so the catch below handles it together with
                // transport failures. CmdResp is kept, and its Error becomes the prefixed message.
                if (!String.IsNullOrEmpty(CmdResp.Error))
                {
                    throw new Exception("Web Server returned Error: " + CmdResp.Error);
                }
                
            }
            catch (Exception ex)
            {
                // Null here means the failure came before a reply was parsed, such as a network
                // error, a non-success status or bad JSON.
                if (CmdResp == null)
                {
                    CmdResp = new LicenseSub2Request();
                }
                CmdResp.Error = ex.Message;
            }
            return CmdResp;
        }                
    }
}
