/*
 * Checks GS fields by length only: a date must be 8 characters and a time 4 to 8; a control number
 * must be 1 to 9 characters and parse as Int32, so "000000905" passes and "12A" fails.
 */
using System;

namespace Calvirix.Edi.Parser
{
    static class ValidGS
    {
        //***************************************
        // Validation of GS segemt:
        // 1. Check the date format
        // 2. Check the time format
        internal static bool ValidDate8(string s)
        {
            return s.Length == 8;
        }

        internal static bool ValidTime(string s)
        {
            return (s.Length >= 4 && s.Length <= 8);
        }

        internal static bool ValidControlNumber(string s)
        {
            if (s.Length == 0 || s.Length > 9)
            {
                return false;
            }

            Int32 n;
            return Int32.TryParse(s, out n);
        }
    }
}
