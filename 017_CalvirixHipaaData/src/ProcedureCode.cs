/*
 * Holds a composite procedure element split into qualifier, code, up to four modifiers and a
 * description, taken from components 1 to 7. It can be built from a clsNodeD through CUtil or from
 * an HSegment. IFormattable gives three renderings: general, code only and modifiers.
 */
using Calvirix.Edi.Bin;
using System;

namespace Calvirix.Hipaa.Data
{
    public class ProcedureCode : IFormattable
    {
        public string Qualifier { get; set; } = null;
        /// <summary>
        /// i.e. HC:D3492
        /// </summary>
        public string Code { get; set; } = null;

        public string Modifier1 { get; set; } = null;
        public string Modifier2 { get; set; } = null;
        public string Modifier3 { get; set; } = null;
        public string Modifier4 { get; set; } = null;

        public string Description { get; set; } = null;

        public ProcedureCode(clsNodeD ndSVn, int nDE)
        {
            Qualifier = CUtil.GetComponentDE(ndSVn, nDE, 1);
            Code = CUtil.GetComponentDE(ndSVn, nDE, 2);
            Modifier1 = CUtil.GetComponentDE(ndSVn, nDE, 3);
            Modifier2 = CUtil.GetComponentDE(ndSVn, nDE, 4);
            Modifier3 = CUtil.GetComponentDE(ndSVn, nDE, 5);
            Modifier4 = CUtil.GetComponentDE(ndSVn, nDE, 6);
            Description = CUtil.GetComponentDE(ndSVn, nDE, 7);

        }
        /// <summary>
        /// nDE selects which element holds the composite. Components past the end of that element
        /// come back null from GetComponentDE, so short composites leave the later fields null.
        /// </summary>
        public ProcedureCode(HSegment segment, int nDE)
        {
            Qualifier = segment.GetComponentDE(nDE, 1);
            Code = segment.GetComponentDE(nDE, 2);
            Modifier1 = segment.GetComponentDE(nDE, 3);
            Modifier2 = segment.GetComponentDE(nDE, 4);
            Modifier3 = segment.GetComponentDE(nDE, 5);
            Modifier4 = segment.GetComponentDE(nDE, 6);
            Description = segment.GetComponentDE(nDE, 7);
        }

        /// <summary>
        /// Stops at the first empty modifier. If Modifier2 is empty, a Modifier3 is dropped, giving
        /// "25" rather than "25,59".
        /// </summary>
        public string Modifiers2String()
        {
            string s = "";
            if (string.IsNullOrEmpty(Modifier1)) return s;
            s = Modifier1;

            if (string.IsNullOrEmpty(Modifier2)) return s;
            s += "," + Modifier2;

            if (string.IsNullOrEmpty(Modifier3)) return s;
            s += "," + Modifier3;

            if (string.IsNullOrEmpty(Modifier4)) return s;
            s += "," + Modifier4;

            return s;
        }


        #region IFormattable Members


        public override string ToString()
        {
            return ToString("G");
        }
        public string ToString(string format)
        {
            return ToString(format, null);
        }
        /// <summary>
        /// formatProvider is not used. A null or unrecognised format falls to default and gives the
        /// general form, the same as "G".
        /// </summary>
        public string ToString(string format, IFormatProvider formatProvider)
        {
            string s = null;
            switch (format)
            {
                case "G":
                case "g":
                    s = GeneralFormat();
                    break;
                case "C":
                case "c":
                    // HC codes print bare, so HC with D3492 gives "D3492", while any other
                    // qualifier keeps its prefix, e.g. "XX:D3492".
                    if(Qualifier=="HC")
                    {
                        s = Code;
                    }
                    else if(string.IsNullOrEmpty(Qualifier) && string.IsNullOrEmpty(Code))
                    {
                        s = null;
                    }
                    else
                    {
                        s = Qualifier + ":" + Code;
                    }
                    break;
                case "M":
                case "m":
                    s = Modifiers2String();
                    break;
                default:
                    s = GeneralFormat();
                    break;
            }
            return s;
        }

        private string GeneralFormat()
        {
            // For example, qualifier HC, code D3492 and modifiers 25 and 59 give "HC:D3492
            // (25,59)". When both qualifier and code are null the result is ":".
            string s = Qualifier + ":" + Code;
            var sMods = Modifiers2String();
            if (!string.IsNullOrEmpty(sMods)) s += " (" + sMods + ")";
            return s;
        }


        #endregion
    }
}
