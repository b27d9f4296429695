/*
 * Shared formatter for entities with a name and an address. A null or empty format means "G"; "G"
 * and "N" give the name's text and "A" the address's text, and either is null when that part is
 * null. Any other format throws FormatException.
 */
using System;
using Calvirix.Edi.Bin;


namespace Calvirix.Hipaa.Data
{
    internal static class USEntity
    {
        internal static string EntityToString(string format, USName Name, USAddress Address)
        {
            if (string.IsNullOrEmpty(format)) format = "G";
            string rp = null;    //return value
            switch (format)
            {
                case "G":
                case "N":
                    rp = Name == null ? null : Name.ToString();
                    break;

                case "A":
                    rp = Address == null ? null : Address.ToString();
                    break;

                default:
                    throw (new FormatException(string.Format("The {0} format string is not supported.", format)));
            }
            return rp;

        }

    }
}
