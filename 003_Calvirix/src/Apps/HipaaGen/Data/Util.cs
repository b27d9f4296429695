/*
 * Formats a date for EDI segments as eight digits: year, then month, then day.
 */
using Calvirix.Edi.GenLib;
using Calvirix.Edi.GenLib.H837I;
using System;

namespace Calvirix.Apps.HipaaGen.Data
{
    static class Util
    {
        public static string ToEdiString(this DateTime date)
        {
            return date.ToString("yyyyMMdd");
        }

    }
}
