// Stand-in for the PostalMethods letter API (POST v1/Letter/send, multipart form with the PDF in
// "mail") that 019's USMailViaPostalMethod calls. It needs the Secret-Key header and a PDF file,
// writes each accepted letter into its own folder (fields.txt and the PDF as received) and answers
// with the letter's id; a letter it refuses gets 401/400 with the reason.
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Web.Script.Serialization;

namespace Calvirix.StandIn
{
    public class PostalMethodsServer : StandInServer
    {
        readonly string _folder;
        int _lastId;

        public PostalMethodsServer(string folder)
        {
            _folder = folder;
            Directory.CreateDirectory(folder);
        }

        protected override void Answer(HttpListenerRequest request, byte[] body, HttpListenerResponse response)
        {
            if (request.HttpMethod != "POST" || !request.Url.AbsolutePath.EndsWith("/v1/Letter/send"))
            {
                Result(response, 404, false, "Not found: " + request.Url.AbsolutePath);
                return;
            }
            if (string.IsNullOrEmpty(request.Headers["Secret-Key"]))
            {
                Result(response, 401, false, "Secret-Key header is missing.");
                return;
            }
            var content = new ByteArrayContent(body);
            content.Headers.ContentType = MediaTypeHeaderValue.Parse(request.ContentType);
            var parts = content.ReadAsMultipartAsync().Result.Contents;
            var fields = new StringBuilder();
            byte[] pdf = null;
            foreach (var part in parts)
            {
                string name = part.Headers.ContentDisposition.Name.Trim('"');
                if (name == "mail")
                    pdf = part.ReadAsByteArrayAsync().Result;
                else
                    fields.AppendLine(name + "=" + part.ReadAsStringAsync().Result);
            }
            if (pdf == null || pdf.Length < 4 || Encoding.ASCII.GetString(pdf, 0, 4) != "%PDF")
            {
                Result(response, 400, false, "The mail file must be a PDF document.");
                return;
            }
            int id = System.Threading.Interlocked.Increment(ref _lastId);
            string letter = Path.Combine(_folder, "letter-" + id);
            Directory.CreateDirectory(letter);
            File.WriteAllText(Path.Combine(letter, "fields.txt"), fields.ToString());
            File.WriteAllBytes(Path.Combine(letter, "mail.pdf"), pdf);
            Result(response, 200, true, id);
        }

        static void Result(HttpListenerResponse response, int status, bool success, object result)
        {
            Reply(response, status, "application/json", new JavaScriptSerializer().Serialize(new { success = success, result = result }));
        }
    }
}
