using System;

namespace Calvirix.Util
{
    /// <summary>
    /// The products a licence is issued for. The number of each kind names its licence file
    /// (License-n.lic) and is the product id the licence server knows.
    /// </summary>
    public enum CalvirixProductKind
    {
        Console834,
        Console835,
        Console837,
        HIPAA_835_Analytics_Sub,
        HipaaConvert834Subscription,
        HipaaConvert835Subscription,
        HipaaConvert837PSubscription,
        HipaaConvert837ISubscription,
        HipaaGen,
        ICDCoderTool,
    }

    public static class CalvirixProduct
    {
        public static string Name(CalvirixProductKind kind)
        {
            return kind.ToString();
        }
    }

    /// <summary>
    /// Error codes of the licence server's api/LicenseSub2/ answers.
    /// </summary>
    public enum WebApiError
    {
        None,
        SystemWeb,
    }

    /// <summary>
    /// Base address of the licence server, ending with "/"; set by the LicenseWebHost setting.
    /// </summary>
    public static class LicenseWebHost
    {
        public static string Address
        {
            get { return Properties.Settings.Default.LicenseWebHost; }
        }
    }

    /// <summary>
    /// The date and time given by the licence server (its Date header), or this PC's clock when
    /// the server cannot be reached.
    /// </summary>
    public static class WebTime
    {
        public static string DateTimeString
        {
            get
            {
                try
                {
                    using (var hc = new System.Net.Http.HttpClient { Timeout = TimeSpan.FromSeconds(5) })
                    {
                        var res = System.Threading.Tasks.Task.Run(() => hc.GetAsync(LicenseWebHost.Address)).Result;
                        if (res.Headers.Date.HasValue)
                            return res.Headers.Date.Value.LocalDateTime.ToString();
                    }
                }
                catch (Exception)
                {
                }
                return DateTime.Now.ToString();
            }
        }
    }
}
