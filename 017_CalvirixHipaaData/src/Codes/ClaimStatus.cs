/*
 * Maps claim status codes to fixed descriptions through a private dictionary that is filled once
 * when the class is first used. Code never returns null: an unlisted code comes back wrapped in
 * question marks.
 */
using System.Collections.Generic;

namespace Calvirix.Hipaa.Data.Codes
{
    public static class ClaimStatus
    {
        static Dictionary<string, string> _codes = new Dictionary<string, string>()
        {
            { "1", "Processed as Primary" },
            { "2", "Processed as Secondary" },
            { "3", "Processed as Tertiary" },
            { "4", "Denied" },
            { "19", "Processed as Primary, forwarded to additional payer(s)" },
            { "20", "Processed as Secondary, forwarded to additional payer(s)" },
            { "21", "Processed as Tertiary, forwarded to additional payer(s)" },
            { "22", "Reversal of Previous Payment" },
            { "23", "Not a claim, forwarded to additional payer(s)" },
            { "25", "Predetermined Pricing Only, No Payment" }
        };

        public static string Code(string code)
        {
            // A null code throws ArgumentNullException from Dictionary.ContainsKey. An unknown
            // code such as "5" returns "??5??", so the caller can see which code was missing.
            if (_codes.ContainsKey(code))
            {
                return _codes[code];
            }
            else
            {
                return "??" + code + "??";
            }
        }

    } // class
} // namespace
