// Stand-in for the vendor's licence server (api/LicenseSub/ and api/LicenseSub2/ that 019's
// LicenseSubscriptionApi and LicenseWebApi post JSON to). It always refuses: every question gets an
// answer with Error and ErrorCode set, so no licence is ever granted. Any other request (e.g. the
// web time read) gets a plain answer with the server's Date header.
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Web.Script.Serialization;

namespace Calvirix.StandIn
{
    public class LicenseServer : StandInServer
    {
        protected override void Answer(HttpListenerRequest request, byte[] body, HttpListenerResponse response)
        {
            string path = request.Url.AbsolutePath.ToLower();
            if (request.HttpMethod != "POST" || !(path.EndsWith("/api/licensesub/") || path.EndsWith("/api/licensesub2/")))
            {
                Reply(response, 200, "text/plain", "License server stand-in");
                return;
            }
            var sr = new JavaScriptSerializer();
            var question = sr.Deserialize<Dictionary<string, object>>(Encoding.UTF8.GetString(body));
            question.TryGetValue(path.EndsWith("2/") ? "Command" : "Question", out object command);
            question.TryGetValue("Email", out object email);
            var answer = new Dictionary<string, object>
            {
                { "Email", email },
                { "ErrorCode", 1 },
                { "Error", "License refused: the license server stand-in grants no license ('" + command + "' for " + email + ")." },
            };
            Reply(response, 200, "application/json", sr.Serialize(answer));
        }
    }
}
