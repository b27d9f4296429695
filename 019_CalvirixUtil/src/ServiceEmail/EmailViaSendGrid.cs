/*
 * Sends one email through the SendGrid client. The caller fills an EmailInfo with the sender, the
 * recipients, the subject and the plain-text and HTML bodies. Send copies these into a
 * SendGridMessage and returns the HTTP status code of the reply as an int.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using SendGrid;
using SendGrid.Helpers.Mail;

namespace Calvirix.Util.ServiceEmail
{
    public class EmailInfo
    {
        public string Subject { set; get; }
        public EmailAddr FromEmail { set; get; }
        public List<EmailAddr> ToEmail { set; get; }
        public string PlainTextContent { set; get; }
        public string HtmlContent { set; get; }
    }

    /// <summary>
    /// Because EmailAddr is a struct, FromEmail always holds a value, though its two strings may be
    /// null.
    /// </summary>
    public struct EmailAddr
    {
        public string EmailAddress { set; get; }
        public string EmailName { set; get; }
    }

    public class EmailViaSendGrid
    {
        static string _apiKey = "<SENDGRID_API_KEY>";

        public static async Task<int> Send(EmailInfo data)
        {
            var client = new SendGridClient(_apiKey, Properties.Settings.Default.SendGridHost);

            var msg = new SendGridMessage();
            msg.From = new EmailAddress(data.FromEmail.EmailAddress, data.FromEmail.EmailName);

            msg.Subject = data.Subject;
            msg.PlainTextContent = data.PlainTextContent;
            msg.HtmlContent = data.HtmlContent;

            // The message is only partly built at this point, and nothing is sent when the
            // recipient list is null or empty. The exception reaches the caller instead of a
            // status code.
            if (data.ToEmail == null || data.ToEmail.Count == 0)
            {
                throw new Exception("No TO email address in EmailViaSendGrid.");
            }
            for (int i = 0; i < data.ToEmail.Count; i++)
            {
                msg.AddTo(data.ToEmail[i].EmailAddress, data.ToEmail[i].EmailName);
            }

            // Each recipient goes into the one message, so a single request covers all of them.
            var response = await client.SendEmailAsync(msg).ConfigureAwait(false);

            return ((int)response.StatusCode);
        }
    }
}
