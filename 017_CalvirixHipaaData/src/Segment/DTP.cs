/*
 * Holds one DTP date or period segment: its qualifier, format qualifier and raw value, plus an
 * EdiDate built from the segment. ToString renders either the raw format:value pair or US-style
 * dates taken from that EdiDate. Instances come only from Create.
 */
using Calvirix.Edi.Bin;
using Calvirix.Hipaa.Data;
using System;

namespace Calvirix.Hipaa.Data.Segment
{
    public class DTP : GenericSegment, IFormattable
    {
        public string Qualifier { get; private set; }
        public string FormatQualifier { get; private set; }
        public string DateTimeValue { get; private set; }

        public EdiDate DateValue { get; set; }

        public static DTP Create(clsNodeD nd)
        {
            return new DTP(nd);
        }

        private DTP(clsNodeD nd) : base(nd)
        {
            // Qualifier is made non-null up front. With a null node the other properties,
            // including DateValue, remain null.
            Qualifier = "";

            if(nd != null)
            {
                Qualifier = CUtil.GetDE(nd, 1);
                FormatQualifier = CUtil.GetDE(nd, 2);
                DateTimeValue = CUtil.GetDE(nd, 3);

                // Built last, so the segment passed in already has all three elements set.
                DateValue = new EdiDate(this);
            }
        }

        public string ToString(string format)
        {
            return ToString(format, null);
        }

        public string ToString(string format, IFormatProvider formatProvider)
        {
            string outString = null;
            switch (format)
            {
                case "G":
                case "g":
                    outString = GeneralFormat();
                    break;
                // Only uppercase D selects the US date form, and lowercase d falls through to the
                // general form.
                case "D":
                    outString = USDate();
                    break;
                default:
                    outString = GeneralFormat();
                    break;
            }

            return outString;
        }

        public override string ToString()
        {
            return ToString("G", null);
        }

        #region Internal private methods  ----------------------
        private string GeneralFormat()
        {
            return FormatQualifier + ":" + DateTimeValue;
        }

        /// <summary>
        /// Needs DateValue to be set, which happens only for segments built from a node. A single
        /// date gives one MM/dd/yyyy value and a period gives two joined by a dash. An end date
        /// without a start yields a string that begins with the dash.
        /// </summary>
        private string USDate()
        {
            string buf = null;

            if (DateValue.Date != null)
            {
                buf = ((DateTime)DateValue.Date).ToString("MM/dd/yyyy");
            }

            if (DateValue.EndDate != null)
            {
                buf += "-" + ((DateTime)DateValue.EndDate).ToString("MM/dd/yyyy");
            }

            return buf;
        }
        #endregion
    }
}
