// Stand-in for the SendGrid mail server (v3 "mail/send") that 019's EmailViaSendGrid reaches
// through the SendGrid client library. It checks the message as the service does (an API key, a
// sender, a recipient, a subject and some content), writes each accepted message as a JSON file
// into its folder and answers 202 Accepted; a message it refuses gets 401/400 with the reason.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Web.Script.Serialization;

namespace Calvirix.StandIn
{
    /// <summary>
    /// Accepts a POST to a path ending in /mail/send, checks the Authorization header and the
    /// message's from, to, subject and content, and either stores the raw JSON under a new GUID
    /// (also sent back in X-Message-Id) or refuses with SendGrid's error shape.
    /// </summary>
    public class SendGridServer : StandInServer
    {
        readonly string _folder;

        public SendGridServer(string folder)
        {
            _folder = folder;
            Directory.CreateDirectory(folder);
        }

        protected override void Answer(HttpListenerRequest request, byte[] body, HttpListenerResponse response)
        {
            if (request.HttpMethod != "POST" || !request.Url.AbsolutePath.EndsWith("/mail/send"))
            {
                Refuse(response, 404, "Not found: " + request.Url.AbsolutePath);
                return;
            }
            string auth = request.Headers["Authorization"];
            // Any header of "Bearer " plus at least one character passes, unlike SendGrid, which
            // answers 401 to a key it does not recognise.
            if (auth == null || !auth.StartsWith("Bearer ") || auth.Length <= 7)
            {
                Refuse(response, 401, "The provided authorization grant is invalid, expired, or revoked");
                return;
            }
            string json = Encoding.UTF8.GetString(body);
            var msg = new JavaScriptSerializer().Deserialize<Dictionary<string, object>>(json);
            var personalizations = (msg.TryGetValue("personalizations", out var p) ? p as ArrayList : null) ?? new ArrayList();
            string error = null;
            if (!(msg.TryGetValue("from", out var from) && from is Dictionary<string, object> f && f.ContainsKey("email")))
                error = "The from object must be provided for every email send.";
            else if (!personalizations.Cast<Dictionary<string, object>>().Any(x => x.TryGetValue("to", out var to) && ((ArrayList)to).Count > 0))
                error = "The to array is required for all personalization objects, and must have at least one email object.";
            else if (!msg.ContainsKey("subject") && !personalizations.Cast<Dictionary<string, object>>().All(x => x.ContainsKey("subject")))
                error = "The subject is required.";
            else if (!(msg.TryGetValue("content", out var content) && content is ArrayList c && c.Count > 0))
                error = "Unless a valid template_id is provided, the content parameter is required.";
            if (error != null)
            {
                Refuse(response, 400, error);
                return;
            }
            string id = Guid.NewGuid().ToString("N");
            File.WriteAllText(Path.Combine(_folder, id + ".json"), json);
            response.Headers["X-Message-Id"] = id;
            Reply(response, 202, "application/json", "");
        }

        static void Refuse(HttpListenerResponse response, int status, string message)
        {
            var errors = new { errors = new[] { new { message = message } } };
            Reply(response, status, "application/json", new JavaScriptSerializer().Serialize(errors));
        }
    }
}
