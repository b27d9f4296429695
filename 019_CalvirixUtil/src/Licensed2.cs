/*
 * Holds the data carried to and from the license web API, and one type serves as both request and
 * reply. Both directions use JavaScriptSerializer, which maps public properties by name, so
 * renaming a property changes the JSON field.
 */
using System;
using System.Collections.Generic;

namespace Calvirix.Util
{    
    public class LicenseSub2Request
    {
        public string Command { get; set; }
        public string Email { get; set; }
        public string Company { get; set; }
        public string Password { get; set; }
        public int ProductId { get; set; }
        public bool IsRegisteredUser { get; set; }
        public bool IsCustomer { get; set; }
        public string HardwareID { get; set; }
        public string IpAddress { get; set; }
        public WebApiError ErrorCode { get; set; }
        public string Error { get; set; }

        /// <summary>
        /// Stays null when the JSON has no Licenses field.
        /// </summary>
        public List<LicenseSub2Info> Licenses { get; set; }

        public string ToJsonString()
        {
            System.Web.Script.Serialization.JavaScriptSerializer sr = new System.Web.Script.Serialization.JavaScriptSerializer();            
            return sr.Serialize(this);
        }
        public static LicenseSub2Request FromJsonString(string s)
        {
            System.Web.Script.Serialization.JavaScriptSerializer sr = new System.Web.Script.Serialization.JavaScriptSerializer();
            return sr.Deserialize<LicenseSub2Request>(s);
        }
    }

    public class LicenseSub2Info
    {
        public int ProductID { get; set; }
        public bool Active { get; set; }
        public bool WebActive { get; set; }
        /// <summary>
        /// JavaScriptSerializer writes DateTime as milliseconds since the Unix epoch and reads it
        /// back as UTC.
        /// </summary>
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public string LicenseKey { get; set; }
    }
}
