/*
 * Reads the eight components of one composite element into a procedure code, up to four modifiers,
 * a description and a second code, and renders them through IFormattable. The format letter picks
 * the rendering: C gives the code alone, M gives the modifiers alone, and G or any other letter
 * gives qualifier, code and modifiers.
 */
using Calvirix.Edi.Bin;
using System;

namespace Calvirix.Hipaa.Data.Segment
{
    public class C003 : IFormattable
    {
        public string Qualifier { get; set; }
        public string Code { get; set; }
        public string Modifier1 { get; set; }
        public string Modifier2 { get; set; }
        public string Modifier3 { get; set; }
        public string Modifier4 { get; set; }
        public string Description { get; set; }
        public string Code2nd { get; set; }

        /// <summary>
        /// nDE is the position of the composite element in the segment, and components 1 to 8 are
        /// read by position within it.
        /// </summary>
        public C003(clsNodeD Node, int nDE)
        {
            Qualifier = CUtil.GetComponentDE(Node, nDE, 1);
            Code = CUtil.GetComponentDE(Node, nDE, 2);
            Modifier1 = CUtil.GetComponentDE(Node, nDE, 3);
            Modifier2 = CUtil.GetComponentDE(Node, nDE, 4);
            Modifier3 = CUtil.GetComponentDE(Node, nDE, 5);
            Modifier4 = CUtil.GetComponentDE(Node, nDE, 6);
            Description = CUtil.GetComponentDE(Node, nDE, 7);
            // C003-08 holds the second product/service ID.
            Code2nd = CUtil.GetComponentDE(Node, nDE, 8);
        }

        public override string ToString()
        {
            return ToString("G", null);
        }

        public string ToString(string format, IFormatProvider formatProvider = null)
        {
            string buf = null;
            switch (format)
            {
                case "G":
                case "g":
                    buf = GeneralFormat();
                    break;
                case "C":
                case "c":
                    // The HC qualifier is dropped from the code-only form: Qualifier HC with Code
                    // X1 gives X1, while Qualifier ZZ with the same code gives ZZ:X1.
                    buf = Qualifier == "HC" ? Code : Qualifier + ":" + Code;
                    break;
                case "M":
                case "m":
                    buf = Modifiers2String();
                    break;
                default:
                    buf = GeneralFormat();
                    break;
            }

            return buf;
        }

        string GeneralFormat()
        {
            string buf = null;
            // With no code the result is null even if modifiers are present. Otherwise modifiers
            // are appended in parentheses, so ZZ:X1 with modifiers A and B becomes ZZ:X1 (A,B).
            if (!string.IsNullOrEmpty(Code))
            {
                buf = Qualifier + ":" + Code;
                string mod = Modifiers2String();
                if (!string.IsNullOrEmpty(mod))
                {
                    buf += " (" + mod + ")";
                }
            }

            return buf;
        }

        string Modifiers2String()
        {
            // Modifiers are taken in order and stop at the first empty one, so A, empty, C yields
            // just A. No modifiers yields an empty string, not null.
            string buf = "";
            if (string.IsNullOrEmpty(Modifier1)) return buf;
            buf = Modifier1;

            if (string.IsNullOrEmpty(Modifier2)) return buf;
            buf += "," + Modifier2;

            if (string.IsNullOrEmpty(Modifier3)) return buf;
            buf += "," + Modifier3;

            if (string.IsNullOrEmpty(Modifier4)) return buf;
            buf += "," + Modifier4;

            return buf;
        }
    }
}
