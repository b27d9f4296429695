/*
 * Puts a space before every uppercase letter except one at the start, so a run of capitals such as
 * 'ABC' becomes 'A B C' and empty input returns an empty string.
 */
using System.Text;

namespace Calvirix.Edi.Parser
{
    static class ErrorString
    {
        // convert something like 'SegmentHasDataElementError' to 'Segment Has Data Element Error'
        internal static string Get(string s)
        {
            char[] chars = s.ToCharArray();
            var sb = new StringBuilder(128);

            foreach (var e in chars)
            {
                if (char.IsUpper(e) && sb.Length > 0)
                {
                    sb.Append(" ");
                }
                sb.Append(e);
            }

            return sb.ToString();
        }
    }
}
