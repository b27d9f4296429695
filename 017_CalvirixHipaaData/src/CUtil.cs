using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using Calvirix.Edi.Bin;

namespace Calvirix.Hipaa.Data
{
    /// <summary>
    /// Reads the document tree that clsTreeD.Parse builds: a segment node holds its elements in
    /// DataElements (index 0 is the segment ID); a loop node is named by its schema, e.g. "Loop
    /// 2300 Claim Information" or "E Loops-Provider", and its own text is the schema description.
    /// LocateSegment(s) and LocateESegment search the direct children only, so claim-level
    /// segments never pick up those of a nested loop; FindNode(s) searches below groups and loops.
    /// Callable as CUtil.GetDE(nd, 1) or nd.GetDE(1).
    /// </summary>
    public static class CUtil
    {
        /// <summary>
        /// Element nDE of a segment node; "" when the segment has no such element, null for a null
        /// or non-segment node.
        /// </summary>
        public static string GetDE(this clsNodeD nd, int nDE)
        {
            string[] des = nd?.DataElements;
            if (des == null) return null;
            return nDE < des.Length ? des[nDE].Trim() : "";
        }

        /// <summary>
        /// Component nComp (1-based) of element nDE, split on the file's component delimiter.
        /// </summary>
        public static string GetComponentDE(this clsNodeD nd, int nDE, int nComp)
        {
            string de = GetDE(nd, nDE);
            if (de == null) return null;
            string[] comps = de.Split(nd.EdiFile.ComponentDeDelimiter);
            return nComp <= comps.Length ? comps[nComp - 1].Trim() : "";
        }

        public static decimal? GetDeAsDecimal(this clsNodeD nd, int nDE)
        {
            decimal d;
            if (decimal.TryParse(GetDE(nd, nDE), NumberStyles.Number, CultureInfo.InvariantCulture, out d)) return d;
            return null;
        }

        public static double? GetDeAsDouble(this clsNodeD nd, int nDE)
        {
            double d;
            if (double.TryParse(GetDE(nd, nDE), NumberStyles.Float, CultureInfo.InvariantCulture, out d)) return d;
            return null;
        }

        public static int? GetDeAsInt(this clsNodeD nd, int nDE)
        {
            int n;
            if (int.TryParse(GetDE(nd, nDE), out n)) return n;
            return null;
        }

        public static int? GetCompDeAsInt(this clsNodeD nd, int nDE, int nComp)
        {
            int n;
            if (int.TryParse(GetComponentDE(nd, nDE, nComp), out n)) return n;
            return null;
        }

        /// <summary>
        /// CCYYMMDD, optionally followed by a time; null when absent or invalid.
        /// </summary>
        public static DateTime? GetDeAsDateTime(this clsNodeD nd, int nDE)
        {
            return EdiDate.ParseDateTime(GetDE(nd, nDE));
        }

        /// <summary>
        /// The first child segment with this ID, or null.
        /// </summary>
        public static clsNodeD LocateSegment(this clsNodeD ndRoot, string segId)
        {
            List<clsNodeD> nds = LocateSegments(ndRoot, segId);
            return nds.Count > 0 ? nds[0] : null;
        }

        /// <summary>
        /// All child segments with this ID, in file order; empty for a null root.
        /// </summary>
        public static List<clsNodeD> LocateSegments(this clsNodeD ndRoot, string segId)
        {
            List<clsNodeD> nds = new List<clsNodeD>();
            if (ndRoot == null) return nds;
            foreach (TreeNode tn in ndRoot.Nodes)
            {
                clsNodeD nd = tn as clsNodeD;
                if (nd?.DataElements != null && nd.DataElements.Length > 0 && nd.DataElements[0].Trim() == segId)
                {
                    nds.Add(nd);
                }
            }
            return nds;
        }

        /// <summary>
        /// The child group of equivalent segments ("E Segments-" in the schema) with this name, or
        /// null.
        /// </summary>
        public static clsNodeD LocateESegment(this clsNodeD ndRoot, string esName)
        {
            if (ndRoot == null) return null;
            foreach (TreeNode tn in ndRoot.Nodes)
            {
                clsNodeD nd = tn as clsNodeD;
                if (nd != null && nd.DNodeSysType == SDNodeSystem.ESS && Matches(nd, esName)) return nd;
            }
            return null;
        }

        /// <summary>
        /// The first node below ndRoot named text: a loop ("Loop 2300", "E Loops-Provider", or its
        /// description) or a segment ID ("DTP"); null when none.
        /// </summary>
        public static clsNodeD FindNode(this clsNodeD ndRoot, string text)
        {
            List<clsNodeD> nds = FindNodes(ndRoot, text);
            return nds.Count > 0 ? nds[0] : null;
        }

        /// <summary>
        /// All nodes named text (see FindNode) below ndRoot, in file order; the search does not
        /// go on below a found node. Empty for a null root.
        /// </summary>
        public static List<clsNodeD> FindNodes(this clsNodeD ndRoot, string text)
        {
            List<clsNodeD> nds = new List<clsNodeD>();
            if (ndRoot == null) return nds;
            foreach (TreeNode tn in ndRoot.Nodes)
            {
                clsNodeD nd = tn as clsNodeD;
                if (nd == null) continue;
                if (Matches(nd, text)) nds.Add(nd);
                else nds.AddRange(FindNodes(nd, text));
            }
            return nds;
        }

        /// <summary>
        /// The node's own text, its schema description, or its schema title up to a word end
        /// ("Loop 2300" matches "Loop 2300 Claim Information" but not "Loop 2300A ..."); case is
        /// ignored.
        /// </summary>
        private static bool Matches(clsNodeD nd, string text)
        {
            StringComparison ic = StringComparison.OrdinalIgnoreCase;
            if (string.Equals(nd.Text, text, ic)) return true;
            clsNodeS s = nd.DnodeSchema;
            if (s == null) return false;
            return string.Equals(s.Description, text, ic) || string.Equals(s.Text, text, ic)
                || s.Text.StartsWith(text + " ", ic);
        }

        /// <summary>
        /// Logs a note; no dialog, so a batch conversion never waits on it.
        /// </summary>
        public static void Info(string message)
        {
            System.Diagnostics.Trace.WriteLine(message, "Information");
        }

        /// <summary>
        /// Joins with ", "; null for a null or empty list.
        /// </summary>
        public static string List2String(List<string> list)
        {
            if (list == null || list.Count == 0) return null;
            return string.Join(", ", list);
        }
    }
}
