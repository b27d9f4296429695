/*
 * Sends an email through EmailViaSendGrid and a letter through USMailViaPostalMethod to local
 * SendGridServer and PostalMethodsServer instances, then reads what those servers stored to check
 * the request content. Each server listens at the root of the host named in its setting and saves
 * to a folder unique to this run. The last test sends requests the servers refuse and checks what
 * each sender returns.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Calvirix.StandIn;
using Calvirix.Util.Properties;
using Calvirix.Util.ServiceEmail;
using Calvirix.Util.ServiceUSMail;
using Xunit;

namespace Calvirix.Tests.Util
{
    public class MailServiceTests
    {
        // The SendGrid and PostalMethods stand-ins, on the addresses the settings name; each keeps
        // what it receives under Received.
        static readonly string Received = Path.Combine(Path.GetTempPath(), "calvirix-mail-" + Guid.NewGuid().ToString("N"));
        static readonly SendGridServer SendGrid = Start(new SendGridServer(Path.Combine(Received, "sendgrid")), Settings.Default.SendGridHost);
        static readonly PostalMethodsServer Postal = Start(new PostalMethodsServer(Path.Combine(Received, "postalmethods")), Settings.Default.PostalMethodsEndPoint);

        static T Start<T>(T server, string address) where T : StandInServer
        {
            server.Start(new Uri(address).GetLeftPart(UriPartial.Authority) + "/");
            return server;
        }

        [Fact]
        public async Task EmailReachesTheServer()
        {
            int status = await EmailViaSendGrid.Send(new EmailInfo
            {
                FromEmail = new EmailAddr { EmailAddress = "from@a.example", EmailName = "Sender" },
                ToEmail = new List<EmailAddr> { new EmailAddr { EmailAddress = "to@b.example", EmailName = "Receiver" } },
                Subject = "Your 835 file",
                PlainTextContent = "The file is converted.",
            });

            // Send returns the HTTP status code, here 202 Accepted.
            Assert.Equal(202, status);
            string json = File.ReadAllText(Directory.GetFiles(Path.Combine(Received, "sendgrid")).Single());
            // These substring checks depend on the JSON writing name before email, with no
            // whitespace between tokens.
            Assert.Contains("\"from\":{\"name\":\"Sender\",\"email\":\"from@a.example\"}", json);
            Assert.Contains("\"to\":[{\"name\":\"Receiver\",\"email\":\"to@b.example\"}]", json);
            Assert.Contains("\"subject\":\"Your 835 file\"", json);
            Assert.Contains("\"value\":\"The file is converted.\"", json);
        }

        [Fact]
        public async Task LetterReachesTheServer()
        {
            string pdf = Path.GetTempFileName();
            File.WriteAllText(pdf, "%PDF-1.4\n1 0 obj << >> endobj\ntrailer << >>\n%%EOF\n");

            // A null error means the letter was accepted.
            string error = await USMailViaPostalMethod.SendMail(pdf);

            Assert.Null(error);
            // Each letter gets its own folder, holding the PDF as mail.pdf and the form fields in
            // fields.txt; the PDF must arrive byte for byte.
            string letter = Directory.GetDirectories(Path.Combine(Received, "postalmethods")).Single();
            Assert.Equal(File.ReadAllBytes(pdf), File.ReadAllBytes(Path.Combine(letter, "mail.pdf")));
            Assert.Contains("returnAddress.City=Springfield", File.ReadAllText(Path.Combine(letter, "fields.txt")));
        }

        [Fact]
        public async Task RefusedRequestsComeBackAsTheSenderReadsThem()
        {
            string notPdf = Path.GetTempFileName();
            File.WriteAllText(notPdf, "plain text");

            // No subject and no content, which the server answers with 400.
            int status = await EmailViaSendGrid.Send(new EmailInfo
            {
                FromEmail = new EmailAddr { EmailAddress = "from@a.example" },
                ToEmail = new List<EmailAddr> { new EmailAddr { EmailAddress = "to@b.example" } },
            });
            string error = await USMailViaPostalMethod.SendMail(notPdf);

            // SendGrid's status comes back; the letter's refusal is read and discarded.
            Assert.Equal(400, status);
            Assert.Null(error);
        }
    }
}
