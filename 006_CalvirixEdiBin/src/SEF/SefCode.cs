namespace Calvirix.Edi.Bin.SEF
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Summary description for Code.
    /// </summary>
    internal class SefCode
    {
        /// <summary>
        /// Break the string to a list.
        /// </summary>
        /// <param name="s">The string to parser.</param>
        /// <returns>The list.</returns>
        internal static List<string> ReadCode(string s)
        {
            // No trimming is applied, so spaces around commas stay part of the codes.
            return new List<string>(s.Split(','));
        }
    }
}
