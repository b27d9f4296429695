/*
 * Inserts a space before each uppercase letter after the first, so "OneOrMoreSegmentsInError"
 * becomes "One Or More Segments In Error".
 */
using System.Text;

namespace Calvirix.Edi.Bin
{
    static class ErrorString
    {
        internal static string Get(string s)
        {
            var crt = s.ToCharArray();
            var sb = new StringBuilder(128);
            foreach (char c in crt)
            {
                if (char.IsUpper(c) && sb.Length > 0)
                    sb.Append(" ");
                sb.Append(c);
            }
            return sb.ToString();
        }
    }
}
