/*
 * Holds a US postal address read from an N3 segment (two address lines) and an N4 segment (city,
 * state, ZIP), and formats it as text. The constructor starts each field as an empty string and
 * fills whichever of the two segments it finds under the given node. The IFormattable overloads
 * route either to a one-line general form or to a city-state-ZIP form.
 */
using System;
using Calvirix.Edi.Bin;


namespace Calvirix.Hipaa.Data
{
    /// <summary>
    /// Segments N3 and N4
    /// </summary>
    public class USAddress : IFormattable
    {
        /// <summary>
        /// Address Information
        /// </summary>
        public string Address { get; set; }

        /// <summary>
        /// Address Information
        /// </summary>
        public string Address2 { get; set; }

        /// <summary>
        /// City Name
        /// </summary>
        public string City { get; set; }
        /// <summary>
        /// State or Province Code
        /// </summary>
        public string State { get; set; }
        /// <summary>
        /// Postal Code
        /// </summary>
        public string Zip { get; set; }

        /// <summary>
        /// A null root, or a root without N3 or N4, leaves the matching fields as empty strings.
        /// </summary>
        public USAddress(clsNodeD ndRoot)
        {
            Address = "";
            Address2 = "";
            City = "";
            State = "";
            Zip = "";
            if (ndRoot != null)
            {
                clsNodeD ndX;
                if ((ndX = CUtil.LocateSegment(ndRoot, "N3")) != null)
                {
                    Address = CUtil.GetDE(ndX, 1);
                    Address2 = CUtil.GetDE(ndX, 2);
                }
                if ((ndX = CUtil.LocateSegment(ndRoot, "N4")) != null)
                {
                    City = CUtil.GetDE(ndX, 1);
                    State = CUtil.GetDE(ndX, 2);
                    Zip = CUtil.GetDE(ndX, 3);
                }
            }
        }


        public string ToString(string format, IFormatProvider formatProvider)
        {
            string rp = null;
            // A null or unknown format falls to the general form, and formatProvider is not used.
            switch (format)
            {
                case "G":   //General
                case "g":   //General: no formatting needed
                    rp = GeneralFormat();
                    break;

                case "CSZ":     //City State and Zip
                    rp = CSZ();
                    break;

                default:
                    rp = GeneralFormat();
                    break;
            }
            return rp;
        }

        public override string ToString()
        {
            return ToString("G", null);
        }
        public string ToString(string format)
        {
            return ToString(format, null);
        }


        /// <summary>
        /// Example: "1 Main St", "", "Town", "NY", "12345" gives "1 Main St, Town, NY 12345". With
        /// only Address set, the text "1 Main St, " is trimmed and its trailing comma removed,
        /// giving "1 Main St".
        /// </summary>
        private string GeneralFormat()
        {
            string rp = string.IsNullOrEmpty(Address) ? "" : Address;
            if (rp.Length > 0) rp += ", ";
            if (!string.IsNullOrEmpty(Address2)) rp += Address2 + ", ";
            rp += City;
            if (City.Length > 0) rp += ", ";
            rp += State;
            if (Zip.Length > 0) rp += " " + Zip;
            rp = rp.Trim();
            if (rp.Length > 0)
            {
                if (rp.Substring(rp.Length - 1, 1) == ",")
                    rp = rp.Substring(0, rp.Length - 1);
            }
            return rp;

        }

        /// <summary>
        /// Returns null when Address is null. Otherwise it builds from a null start, which string
        /// concatenation treats as empty. Example: "Town", "NY", "12345" gives "Town, NY 12345",
        /// and all-empty fields give "".
        /// </summary>
        private string CSZ()
        {
            string rp = null;
            if (Address != null)
            {
                rp += City;
                if (!string.IsNullOrEmpty(rp)) rp += ", ";
                rp += State;
                if (!string.IsNullOrEmpty(State)) rp += " ";
                rp += Zip;
                if (!string.IsNullOrEmpty(rp)) rp = rp.Trim();
            }
            return rp;
        }

    }
}
