using Calvirix.Hipaa.Data.H835;

namespace Calvirix.Hipaa.App.Recon
{
    internal static class ReconUtil
    {
        /// <summary>
        /// The line's LQ remark codes as "qualifier:code" joined by ';', e.g. "HE:N130"; null when
        /// the line has none.
        /// </summary>
        internal static string PaymentLineRemarkCodes(ServiceLinePmt SlPmt)
        {
            return SlPmt.RemarkCodes?.ToString();
        }
    }
}
