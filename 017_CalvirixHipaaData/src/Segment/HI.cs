/*
 * Holds the diagnosis codes of one HI segment as DiagCode entries and renders them as a
 * comma-separated list. Format C joins each entry's own C format. G, any other format and the
 * plain ToString join each DiagCode's default text.
 */
using Calvirix.Edi.Bin;
using System;
using System.Collections.Generic;
using Calvirix.Hipaa.Data.H837;

namespace Calvirix.Hipaa.Data.Segment
{
    public class HI : IFormattable
    {
        public List<DiagCode> Codes { get; set; } = new List<DiagCode>();

        public HI(clsNodeD Node)
        {
            if (Node == null) return;

            // Reads at most elements 1 through 12 and stops at the first empty one, so codes after
            // a gap are not collected.
            for (int i = 1; i < 13; i++)
            {
                string buf = CUtil.GetDE(Node, i);
                if (string.IsNullOrEmpty(buf)) break;

                // Each element is a composite whose components, split on the file's component
                // delimiter, go to DiagCode in their original order.
                string[] dcode = buf.Split(Node.EdiFile.ComponentDeDelimiter);
                Codes.Add(new DiagCode(dcode));
            }
        }

        public override string ToString()
        {
            return GeneralFormat();
        }

        public string ToString(string format, IFormatProvider formatProvider = null)
        {
            string buf = null;
            switch (format)
            {
                case "c":
                case "C":
                    buf = JustCodeFormat();
                    break;
                case "g":
                case "G":
                    buf = GeneralFormat();
                    break;
                default:
                    buf = GeneralFormat();
                    break;
            }

            return buf;
        }

        string JustCodeFormat()
        {
            // Both renderings return null for a segment with no codes.
            string dc = null;
            foreach (DiagCode diagCode in Codes)
            {
                if (dc != null) dc += ", ";
                dc += diagCode.ToString("C", null);
            }

            return dc;
        }

        string GeneralFormat()
        {
            string dc = null;
            foreach (DiagCode diagCode in Codes)
            {
                if (dc != null) dc += ", ";
                dc += diagCode.ToString();
            }

            return dc;
        }
    }
}
