using System.Net.Http;
using System.Net.Http.Headers;

/*
  https://www.lob.com/guides?#welcome-to-lob
  https://www.lob.com/docs#introduction
  https://www.lob.com/docs/csharp
 */

namespace Calvirix.Util.ServiceUSMail
{
    class USMailViaLOB
    {
		/// <summary>
		/// Holds the Lob API key; this class has no members that send mail.
		/// </summary>
		const string _PrivateTestKey = "";		// Lob API Key private
	}
}
