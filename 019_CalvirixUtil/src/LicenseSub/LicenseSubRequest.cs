/*
 * Both directions use JavaScriptSerializer on the public properties, so one object shape is the
 * question going out and the answer coming back. A property added here is sent and read without
 * further code.
 */
using System.Collections.Generic;

namespace Calvirix.Util.LicenseSub
{
    /// <summary>
    /// Question to and answer from the licence server's api/LicenseSub/, sent as JSON.
    /// </summary>
    public class LicenseSubRequest
    {
        public string Question { get; set; }
        public string Email { get; set; }
        public string Password { get; set; }
        public int ProductId { get; set; }
        public string HardwareID { get; set; }
        public string Company { get; set; }
        public string LicenseKey { get; set; }
        public LicenseSubscriptionApi.ErrorCodes ErrorCode { get; set; }
        public string Error { get; set; }
        /// <summary>
        /// Starts empty rather than null, so a new request can be filled with answers without a
        /// check.
        /// </summary>
        public Dictionary<string, string> Answers { get; set; } = new Dictionary<string, string>();

        public string ToJsonString()
        {
            System.Web.Script.Serialization.JavaScriptSerializer sr = new System.Web.Script.Serialization.JavaScriptSerializer();
            return sr.Serialize(this);
        }
        /// <summary>
        /// Properties the JSON leaves out keep their defaults, such as the empty Answers and a zero
        /// ProductId.
        /// </summary>
        public static LicenseSubRequest FromJsonString(string s)
        {
            System.Web.Script.Serialization.JavaScriptSerializer sr = new System.Web.Script.Serialization.JavaScriptSerializer();
            return sr.Deserialize<LicenseSubRequest>(s);
        }
    }
}
