/*
 * Checks search, highlighting and validation on the viewer's document and schema trees. Each test
 * builds both trees through Build, which leaves every transaction set unparsed, then either lets
 * Search parse on demand or calls PartialParse itself.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Calvirix.Edi.Bin;
using Xunit;

namespace Calvirix.Tests.Edi13
{
    /// <summary>
    /// The schema and document trees as the viewer builds them: HipaaSchema → BinUI.BuildSchemaTree →
    /// clsTreeD2.PartialBuild, each transaction set left unparsed until it is opened or found.
    /// </summary>
    [Collection("Schema parser")]
    public class TreeTests
    {
        /// <summary>
        /// The schema tree is built first because PartialBuild takes both tree views; the returned
        /// file gives the tests the STs whose DocNode roots they inspect.
        /// </summary>
        static CEdiFile Build(string file, TreeView tvD, TreeView tvS)
        {
            var edi = new CEdiFile(file);
            BinUI.BuildSchemaTree(tvS, new HipaaSchema(edi.HipaaStd).HipaaPrivateSchema(), false, edi.HipaaStd.ToString());
            clsTreeD2.PartialBuild(edi, tvD, tvS);
            return edi;
        }

        static clsNodeD Find(clsNodeD root, string text)
        {
            // The false argument lets the search reach into an unparsed set; the first search in
            // the next test shows that with true nothing is found there.
            return Search.Execute(root, text, false);
        }

        [Fact]
        public void SearchParsesTheUnparsedSetAndFindsTheSegment()
        {
            TreeView tvD = new TreeView(), tvS = new TreeView();
            var edi = Build(Path.Combine("data", "edi13", "835.txt"), tvD, tvS);
            CST st = edi.GetSTs()[0];
            // Right after Build the transaction set is still unparsed.
            Assert.True(clsTreeD2.UnParsedTransmission(st.DocNode));

            Assert.Null(Search.Execute((clsNodeD)tvD.Nodes[0], "doe*jane", true));
            // The pattern uses * between elements and matches regardless of case; finding the
            // patient NM1 parses the set, and -1 shows no invalid segment was recorded.
            clsNodeD found = Search.Execute((clsNodeD)tvD.Nodes[0], "doe*jane", false);

            Assert.Equal("NM1", found.DataElements[0]);
            Assert.Equal("QC", found.DataElements[1]);
            Assert.False(clsTreeD2.UnParsedTransmission(st.DocNode));
            Assert.Equal(-1, st.InvalidSegmentPosition);
        }

        [Fact]
        public void TreeViewHighlightsMatchingDocumentAndSchemaNodes()
        {
            TreeView tvD = new TreeView(), tvS = new TreeView();
            var edi = Build(Path.Combine("data", "edi13", "835.txt"), tvD, tvS);
            clsTreeD2.PartialParse(edi.GetSTs()[0].DocNode);
            clsNodeD clp = Find((clsNodeD)tvD.Nodes[0], "CLP*PCN001");
            var view = new clsTreeView(tvD, tvS);

            tvD.SelectedNode = clp;
            // Selecting a document node colors it lime and its schema node yellow.
            view.DocNodeSelected();
            Assert.Equal(Color.Lime, clp.BackColor);
            Assert.Equal(Color.Yellow, clp.DnodeSchema.BackColor);

            clsNodeS bpr = Find((clsNodeD)tvD.Nodes[0], "BPR*I").DnodeSchema;
            tvS.SelectedNode = bpr;
            // Selecting a schema node resets the earlier highlight to white and colors every
            // document node of that schema node lime.
            view.SchemaNodeSelected();
            Assert.Equal(Color.White, clp.BackColor);
            Assert.Equal(Color.White, clp.DnodeSchema.BackColor);
            Assert.All(bpr.DocNodes, d => Assert.Equal(Color.Lime, d.BackColor));

            var loop = (clsNodeD)clp.Parent;
            loop.Expand();
            // Reporting the expansion sets the open image and expands the loop's schema node,
            // keeping both trees in step.
            view.NodeCollapsedOrExpanded(new TreeViewEventArgs(loop, TreeViewAction.Expand));
            Assert.Equal("open", loop.ImageKey);
            Assert.True(loop.DnodeSchema.IsExpanded);
        }

        [Fact]
        public void MissingRequiredSegmentOfEquivalentGroupIsReportedOnce()
        {
            string file = Path.GetTempFileName();
            // The patient NM1 segment is removed from the sample so its group lacks a required
            // segment.
            File.WriteAllText(file, File.ReadAllText(Path.Combine("data", "edi13", "835.txt"))
                .Replace("NM1*QC*1*DOE*JANE****MI*W123456789~\n", "").Replace("SE*17*", "SE*16*"));
            TreeView tvD = new TreeView(), tvS = new TreeView();
            var edi = Build(file, tvD, tvS);
            CST st = edi.GetSTs()[0];
            clsTreeD2.PartialParse(st.DocNode);

            // The segment reported invalid is the DTM*232 that now sits where the NM1 was, and the
            // missing segment yields exactly one AK3 error.
            Assert.StartsWith("DTM*232", st.InvalidSegment);
            var error = Assert.Single(st.Ack.SegmentErrors);
            Assert.Equal(AK304Code.MandatorySegmentMissing, error.Code);
        }
    }
}
