/*
 * Holds a person or organisation name parsed from an NM1 or N1 segment, with its ID qualifier and
 * code and a GenericSegment wrapper of the raw segment. Instances come from Parse (find a named
 * loop, then a name segment in it), Create (given the segment node itself) or the public
 * constructor (search a node for NM1, then N1). All three end in parseNode, which maps data
 * element positions to fields. The ToString family renders the name, the ID, or the code getNPI
 * picks.
 */
using System;
using Calvirix.Edi.Bin;

namespace Calvirix.Hipaa.Data
{
    public class USName : IFormattable
    {
        public string SegmentID { get; set; }
        public string EntityID { get; set; }
        public string EntityType { get; set; }
        public string Last { get; set; }
        public string First { get; set; }
        public string Middle { get; set; }
        public string Suffix { get; set; }  //jr, iii
        public QuoteCode IdCode { get; set; }
        public GenericSegment RawSegment { get; set; }

        /// <summary>
        /// Returns null when the root is null or CUtil.FindNode finds no node named LoopName.
        /// Otherwise the public constructor searches that loop node for a name segment.
        /// </summary>
        public static USName Parse(clsNodeD ndRoot, string LoopName)
        {
            if (ndRoot != null)
            {
                clsNodeD ndName = CUtil.FindNode(ndRoot, LoopName);
                if (ndName != null)
                {
                    return new USName(ndName);
                }
            }
            return null;
        }


        public static USName Create(clsNodeD ndName)
        {
            USName rp = null;
            if (ndName != null)
            {
                rp = new USName();
                // Element 0 holds the segment ID, which then decides the field mapping in
                // parseNode.
                rp.SegmentID = ndName.DataElements[0];
                rp.parseNode(ndName, rp.SegmentID);
            }
            return rp;
        }

        /// <summary>
        /// Leaves Last, SegmentID and RawSegment null until Create fills them.
        /// </summary>
        private USName()
        {
            Last = null;
            SegmentID = null;
            RawSegment = null;
        }

        public USName(clsNodeD ndRoot)
        {
            Last = null;
            clsNodeD ndName;
            // NM1 is preferred; N1 is tried only when no NM1 is found.
            if ((ndName = CUtil.LocateSegment(ndRoot, "NM1")) != null)
            {
                SegmentID = "NM1";
            }
            else if ((ndName = CUtil.LocateSegment(ndRoot, "N1")) != null)
            {
                SegmentID = "N1";
            }
            else
            {
                // With neither segment found, parseNode gets a null node and an ID that matches no
                // case. The name fields stay null and ToString returns "".
                SegmentID = "??";
            }
            parseNode(ndName, SegmentID);
        }

        private void parseNode(clsNodeD nd, string ID)
        {
            RawSegment = new GenericSegment(nd);
            switch (ID)
            {
                case "NM1":
                    EntityID = CUtil.GetDE(nd, 1);
                    EntityType = CUtil.GetDE(nd, 2);
                    Last = CUtil.GetDE(nd, 3);
                    First = CUtil.GetDE(nd, 4);
                    Middle = CUtil.GetDE(nd, 5);
                    // Element 6 is skipped. Elements 8 and 9 form the ID qualifier and code.
                    Suffix = CUtil.GetDE(nd, 7);
                    IdCode = new QuoteCode(CUtil.GetDE(nd, 8), CUtil.GetDE(nd, 9));
                    break;

                case "N1":
                    EntityID = CUtil.GetDE(nd, 1);
                    // N1 carries one name field. Setting EntityType to "2" makes ToString return
                    // Last alone.
                    EntityType = "2";
                    Last = CUtil.GetDE(nd, 2);
                    First = "";
                    Middle = "";
                    Suffix = "";
                    IdCode = new QuoteCode(CUtil.GetDE(nd, 3), CUtil.GetDE(nd, 4));
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Example: First "Ann", Middle "B", Last "Lee", Suffix "Jr" gives "Ann B Lee Jr". When
        /// EntityType is "2", only "Lee" is returned.
        /// </summary>
        public override string ToString()
        {
            if (Last == null) return "";
            if (EntityType == "2") return Last;
            string sar = Last;
            if (!string.IsNullOrEmpty(Middle)) sar = Middle + " " + sar;
            if (!string.IsNullOrEmpty(First)) sar = First + " " + sar;
            if (!string.IsNullOrEmpty(Suffix)) sar += (" " + Suffix);
            return sar;
        }

        /// <summary>
        /// Appends two spaces and the ID text, but only when a name was rendered; otherwise it
        /// returns "".
        /// </summary>
        public string NameAndID()
        {
            string sar = ToString();
            if (string.IsNullOrEmpty(sar)) return "";
            if (IdCode != null) sar += "  " + IdCode.ToString();
            return sar;
        }
        /// <summary>
        /// Qualifier "34" returns the bare code; any other qualifier returns IdCode's own text. It
        /// returns null when IdCode is not set.
        /// </summary>
        public string SSNorID()
        {
            string id = null;
            if (IdCode != null)
            {
                if (IdCode.Qualifier == "34")
                {
                    id = IdCode.Code;
                }
                else
                {
                    id = IdCode.ToString();
                }
            }
            return id;
        }

        public string ToString(string format)
        {
            return ToString(format, null);
        }
        public string ToString(string format, IFormatProvider formatProvider)
        {
            switch (format)
            {
                case "G":
                case "N":
                    return ToString();

                // This case needs IdCode to be non-null.
                case "I":   //show ID and Code
                    return IdCode.ToString();

                case "NPI":     //NPI
                    return getNPI();

                default:
                    return ToString();
            }
        }

        /// <summary>
        /// Qualifier "XX" returns the bare code, other qualifiers return IdCode's text, and a
        /// missing IdCode gives "".
        /// </summary>
        private string getNPI()
        {
            if (IdCode != null)
            {
                if (IdCode.Qualifier == "XX")
                {
                    return IdCode.Code;
                }
                else
                {
                    return IdCode.ToString();
                }
            }
            return "";
        }
    }
}
