using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Calvirix.Edi.Bin;
using Calvirix.Hipaa.Data;
using Xunit;

namespace Calvirix.Tests.Edi13
{
    /// <summary>
    /// 017's view trees: CUi lists the envelopes and builds a transaction's model tree when it is
    /// opened; UI lists claims and members of a parsed file.
    /// </summary>
    [Collection("Schema parser")]
    public class ViewTreeTests
    {
        static IEnumerable<TreeNode> AtDepth(TreeNodeCollection nodes, int depth) =>
            nodes.Cast<TreeNode>().SelectMany(n => depth == 0 ? new[] { n } : AtDepth(n.Nodes, depth - 1));

        /// <summary>The claim nodes at this depth as "control number:count of service line children".</summary>
        static string Claims(TreeNodeCollection nodes, int depth) => string.Join(" ", AtDepth(nodes, depth).Where(n => n.Text.Contains("PCN"))
            .Select(n => Regex.Match(n.Text, "PCN\\d+").Value + ":" + n.Nodes.Cast<TreeNode>().Count(l => l.Text.StartsWith("Service Line"))));

        [Theory]
        [InlineData("835.txt", "PCN001:1 PCN002:2", 5, "Claim (2 of 2): MARY ROE  Control # PCN002")]
        [InlineData("837P.txt", "PCN001:2 PCN002:1", 4, "Billing Provider (1 of 1): RIVERSIDE CLINIC")]
        public void CUiBuildsTheTransactionTreeWhenOpened(string name, string claims, int uiDepth, string uiLast)
        {
            Assert.Null(Parser.Parse(Path.Combine("data", "edi13", name), out CEdiFile edi));
            var tv = new TreeView();
            CUi.BuildHL(tv, edi);
            TreeNode st = tv.Nodes[0].Nodes[0].Nodes[0];
            Assert.Equal("Transaction (1 of 1)", st.Text);

            CUi.ParseStData(st);
            Assert.Equal(claims, Claims(st.Nodes, 3));

            UI.BuildTree(tv, edi);
            Assert.StartsWith(uiLast, AtDepth(tv.Nodes, uiDepth).Last().Text);
        }
    }
}
