/*
 * Posts a PDF as a letter to a mail service. SendMail builds a multipart form with a fixed
 * description, company, return address and print options, plus the file's bytes. It sends the form
 * to the configured endpoint with a secret-key header through one shared HttpClient. It returns
 * null, or an exception message in place of throwing.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using System.IO;

/*
  https://www.postalmethods.com/UI/contributor/HowToUse.html?Method=US-First-Class-Mail
 */

namespace Calvirix.Util.ServiceUSMail
{
	public	class USMailViaPostalMethod
	{
		static HttpClient _hc;
		public static string Error;

		static readonly string _EndPoint = Properties.Settings.Default.PostalMethodsEndPoint;
		const string _TestSecretKey = "<POSTALMETHODS_TEST_SECRET_KEY>";		// Postal Method Test API Key
		const string _ProductionSecretKey = "<POSTALMETHODS_PRODUCTION_SECRET_KEY>";		// Postal Method Production API Key

		/// <summary>
		/// The static constructor runs once before first use, so every SendMail call shares this
		/// client and its 60-second timeout.
		/// </summary>
		static USMailViaPostalMethod()
		{
			_hc = new HttpClient ();
			Error = null;

			_hc.BaseAddress = new Uri("http://localhost:8080");
			_hc.Timeout = new TimeSpan(0, 0, 60);
			_hc.DefaultRequestHeaders.Clear();		// Define request headers
		}

		public static async Task<string> SendMail (string MailPdfFile) {
			string error = null;

			try {
				var msg = new HttpRequestMessage ();
				msg.Method = HttpMethod.Post;
				// An absolute RequestUri is sent as it is, without reference to BaseAddress.
				msg.RequestUri = new Uri (_EndPoint);
				msg.Headers.Accept.Add (new MediaTypeWithQualityHeaderValue ("application/json"));
				msg.Headers.Add ("Secret-Key", _TestSecretKey);

				// The boundary includes the current time. The using block disposes the form and
				// its parts after the reply has been read.
				using (var content = new MultipartFormDataContent ("Boundary----" + System.DateTime.Now.ToString())) {
					content.Add (new StringContent ("Test PostalMethods API Description"), "myDescription");
					content.Add (new StringContent ("Example Mailing Co."), "Company");  

					content.Add (new StringContent ("100 Sample Street"), "returnAddress.AddressLine1");
					content.Add (new StringContent ("Springfield"), "returnAddress.City");  
					content.Add (new StringContent ("IL"), "returnAddress.State");  
					content.Add (new StringContent ("62701"), "returnAddress.Zipcode");  

					content.Add (new StringContent ("false"), "isDoubleSided");
					content.Add (new StringContent ("false"), "isColored");

					// The whole file is read into memory. A missing or unreadable path throws, and
					// the catch below handles it.
					var byteContent = new ByteArrayContent (File.ReadAllBytes (MailPdfFile));

					byteContent.Headers.ContentType = new MediaTypeHeaderValue ("application/pdf");

					content.Add (byteContent, "mail", "mail.pdf");

					msg.Content = content;

					var Response = await _hc.SendAsync (msg);

					// The reply body is read and then dropped. A non-success status raises
					// nothing, so only exceptions set the returned string.
					await Response.Content.ReadAsStringAsync ();
				}
			} catch (Exception ex) {
				error = ex.Message;
			}

			return (error);
		}
	}
}
