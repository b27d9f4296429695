using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Calvirix.Hipaa.Data.H837;

namespace Calvirix.Hipaa.Data
{
    /// <summary>
    /// Tree-node and code-text helpers for the data views (BuildTree, EraView, MemberView).
    /// </summary>
    public static class CView
    {
        /// <summary>
        /// A folder node, like CUi.NewFolder.
        /// </summary>
        public static TreeNode NewNode(string caption)
        {
            return CUi.NewFolder(caption);
        }

        /// <summary>
        /// A data node shown with the given image of the host's image list.
        /// </summary>
        public static TreeNode NewLeaf(string caption, int imageIndex)
        {
            return new TreeNode(caption, imageIndex, imageIndex);
        }

        /// <summary>
        /// The table's text for code; a code not in the table is returned unchanged.
        /// </summary>
        public static string CodeLookup(Dictionary<string, string> table, string code)
        {
            string text;
            return code != null && table.TryGetValue(code, out text) ? text : code;
        }

        /// <summary>
        /// Joins the codes with ", "; format "d" adds each code's date, "r" its date range, "m"
        /// its amount, "y" its present-on-admission indicator; "s" and others give the codes alone.
        /// </summary>
        public static string Codes2String(List<DiagCode> codes, string format)
        {
            List<string> items = new List<string>();
            foreach (DiagCode c in codes)
            {
                switch (format)
                {
                    case "d": items.Add(string.Format("{0} {1:d}", c.Code, c.EdiDate?.Date)); break;
                    case "r": items.Add(string.Format("{0} {1:d}-{2:d}", c.Code, c.EdiDate?.Date, c.EdiDate?.EndDate)); break;
                    case "m": items.Add(string.Format("{0} {1:C}", c.Code, c.Amount)); break;
                    case "y": items.Add((c.Code + " " + c.POA).Trim()); break;
                    default: items.Add(c.Code); break;
                }
            }
            return string.Join(", ", items);
        }

        /// <summary>
        /// Adds "title: code" under parent when the procedure code is present.
        /// </summary>
        public static void AddProcCode(ProcedureCode pc, TreeNode parent, string title)
        {
            string s = pc?.ToString();
            if (!string.IsNullOrEmpty(s)) parent.Nodes.Add(NewLeaf(title + ": " + s, 2));
        }

        /// <summary>
        /// Adds "title: begin" or "title: begin - end" under parent when the begin date is set.
        /// </summary>
        public static void AddDateRange(DateTime? begin, DateTime? end, TreeNode parent, string title)
        {
            if (begin == null) return;
            string s = title + ": " + begin.Value.ToString("d");
            if (end != null && end != begin) s += " - " + end.Value.ToString("d");
            parent.Nodes.Add(NewLeaf(s, 2));
        }
    }
}
