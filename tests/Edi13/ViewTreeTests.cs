using System.Collections.Generic;
using System.IO;
using System.Linq;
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
        static IEnumerable<string> Texts(TreeNodeCollection nodes) =>
            nodes.Cast<TreeNode>().SelectMany(n => new[] { n.Text }.Concat(Texts(n.Nodes)));

        [Theory]
        [InlineData("835.txt", "Payee: RIVERSIDE CLINIC", "PCN002", "PCN002")]
        [InlineData("837P.txt", "DOE", "PCN002", "Billing Provider (1 of 1): RIVERSIDE CLINIC")]
        public void CUiBuildsTheTransactionTreeWhenOpened(string name, string text1, string text2, string uiText)
        {
            Assert.Null(Parser.Parse(Path.Combine("data", "edi13", name), out CEdiFile edi));
            var tv = new TreeView();
            CUi.BuildHL(tv, edi);
            TreeNode st = tv.Nodes[0].Nodes[0].Nodes[0];
            Assert.Equal("Transaction (1 of 1)", st.Text);

            CUi.ParseStData(st);

            var texts = Texts(st.Nodes).ToList();
            Assert.Contains(texts, t => t.Contains(text1));
            Assert.Contains(texts, t => t.Contains(text2));

            UI.BuildTree(tv, edi);
            Assert.Contains(Texts(tv.Nodes), t => t.Contains(uiText));
        }
    }
}
