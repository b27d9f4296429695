// Host of the stand-in servers (licence server, SendGrid, PostalMethods) that 019 calls: a small
// HttpListener loop on a loopback address. Start: StandInServers.exe license|sendgrid|postalmethods
// [prefix]; the mail stand-ins write what they receive under ./received/.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;

namespace Calvirix.StandIn
{
    /// <summary>
    /// Serves HTTP on one prefix. Start adds the prefix, starts the listener and runs Loop on a
    /// task. Loop reads each request body whole, passes it to the subclass's Answer, and replies
    /// 500 with the message when Answer throws. Dispose closes the listener, which makes the
    /// pending wait throw and ends the loop. Main picks the server from the first argument, with
    /// license as the default, and runs it until Enter.
    /// </summary>
    public abstract class StandInServer : IDisposable
    {
        readonly HttpListener _listener = new HttpListener();

        /// <summary>
        /// Listens on the prefix (e.g. "http://127.0.0.1:5719/") and answers each request.
        /// </summary>
        public void Start(string prefix)
        {
            _listener.Prefixes.Add(prefix);
            _listener.Start();
            Task.Run(Loop);
        }

        public void Dispose()
        {
            _listener.Close();
        }

        async Task Loop()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext ctx;
                try
                {
                    ctx = await _listener.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }
                try
                {
                    var body = new MemoryStream();
                    ctx.Request.InputStream.CopyTo(body);
                    Answer(ctx.Request, body.ToArray(), ctx.Response);
                }
                catch (Exception ex)
                {
                    Reply(ctx.Response, 500, "text/plain", ex.Message);
                }
            }
        }

        protected abstract void Answer(HttpListenerRequest request, byte[] body, HttpListenerResponse response);

        protected static void Reply(HttpListenerResponse response, int status, string contentType, string text)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            response.StatusCode = status;
            response.ContentType = contentType;
            response.ContentLength64 = bytes.Length;
            response.OutputStream.Write(bytes, 0, bytes.Length);
            response.Close();
        }

        static void Main(string[] args)
        {
            string kind = args.Length > 0 ? args[0].ToLower() : "license";
            StandInServer server;
            string prefix;
            switch (kind)
            {
            case "license":
                server = new LicenseServer();
                prefix = "http://127.0.0.1:5719/";
                break;
            case "sendgrid":
                server = new SendGridServer(Path.Combine("received", "sendgrid"));
                prefix = "http://127.0.0.1:5720/";
                break;
            case "postalmethods":
                server = new PostalMethodsServer(Path.Combine("received", "postalmethods"));
                prefix = "http://127.0.0.1:5721/";
                break;
            default:
                Console.WriteLine("Usage: StandInServers.exe license|sendgrid|postalmethods [prefix]");
                return;
            }
            if (args.Length > 1)
                prefix = args[1];
            server.Start(prefix);
            Console.WriteLine("Stand-in " + kind + " server on " + prefix + "; press Enter to stop.");
            Console.ReadLine();
            server.Dispose();
        }
    }
}
