/*
 * Reads the product's stored licence and passes it to the prompt that activates it by log-on or
 * file.
 */
using Calvirix.Util;
using Calvirix.Util.License3;
using Calvirix.Util.LicenseSub;

namespace Calvirix.Hipaa.Util
{
    public static class LicenseActivation
    {
        public static void Execute(CalvirixProductKind ProductKind)
        {
            LicenseSubActivation.Execute(LicenseInfo.Read(ProductKind));
        }
    }
}
