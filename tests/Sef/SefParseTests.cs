using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Calvirix.Edi.Bin;
using Xunit;

namespace Calvirix.Tests.Sef
{
    /// <summary>
    /// Parses the example files in data/sef through 006's schema path, the calls 017's Parser.Parse makes:
    /// HipaaSchema (the embedded SEF ZIP) → BinUI.BuildSchemaTree → clsTreeD2.PartialBuild → clsTreeD.Parse per ST.
    /// </summary>
    public class SefParseTests
    {
        static CEdiFile Parse(string name)
        {
            var edi = new CEdiFile(Path.Combine("data", "sef", name));
            var tvS = new TreeView();
            var tvD = new TreeView();
            BinUI.BuildSchemaTree(tvS, new HipaaSchema(edi.HipaaStd).HipaaPrivateSchema(), false, edi.HipaaStd.ToString());
            clsTreeD2.PartialBuild(edi, tvD, tvS);
            foreach (CST st in edi.GetSTs())
                clsTreeD.Parse(st.DocNode, null, null);
            return edi;
        }

        static CST ParseValid(string name, HIPAA_STD std)
        {
            var edi = Parse(name);
            Assert.Equal(std, edi.HipaaStd);
            foreach (CST st in edi.GetSTs())
                Assert.True(st.InvalidSegmentPosition < 0, st.InvalidSegment);
            return edi.GetSTs()[0];
        }

        /// <summary>Descendant document nodes of the schema loop (LS) with this loop name, in file order.</summary>
        static List<clsNodeD> Loops(TreeNode nd, string loop)
        {
            var found = new List<clsNodeD>();
            foreach (clsNodeD c in nd.Nodes)
            {
                if (c.DnodeSchema != null && c.DNodeSysType == SDNodeSystem.LS && c.DnodeSchema.LoopName == loop)
                    found.Add(c);
                found.AddRange(Loops(c, loop));
            }
            return found;
        }

        /// <summary>The child group node (ESS/ELS/HLS) with this description.</summary>
        static clsNodeD Group(TreeNode nd, string desc)
        {
            return nd.Nodes.Cast<clsNodeD>().Single(c => c.DNodeType == SDNode.System && c.DnodeSchema.Description == desc);
        }

        /// <summary>The direct child segments as "ID" or "ID*key" for keyed schema segments.</summary>
        static string Segs(TreeNode nd)
        {
            return string.Join(" ", nd.Nodes.Cast<clsNodeD>().Where(c => c.DNodeType == SDNode.Segment)
                .Select(c => c.DnodeSchema.Key.Length > 0 ? c.Text + "*" + c.DataElements[1].Split(':')[0] : c.Text));
        }

        [Fact]
        public void Parses835PaymentsIntoClaimAndServiceLoops()
        {
            CST st = ParseValid("835.txt", HIPAA_STD.X5010_835);
            clsNodeD root = st.DocNode;
            Assert.Equal("ST BPR TRN REF*EV DTM*405 PLB SE", Segs(root));
            Assert.Equal("N1*PR N3 N4 REF*2U PER*BL", Segs(Loops(root, "1000A").Single()));
            Assert.Equal("N1*PE N3 N4 REF*TJ", Segs(Loops(root, "1000B").Single()));
            var claims = Loops(Loops(root, "2000").Single(), "2100");
            Assert.Equal(2, claims.Count);
            Assert.Equal("CLP AMT", Segs(claims[0]));
            Assert.Equal("NM1*QC NM1*82", Segs(Group(claims[0], "Names")));
            Assert.Equal("DTM*232 DTM*233 DTM*050", Segs(Group(claims[0], "Date")));
            Assert.Equal("NM1*QC NM1*IL", Segs(Group(claims[1], "Names")));
            var lines = Loops(claims[0], "2110");
            Assert.Equal(2, lines.Count);
            Assert.Equal("SVC DTM*472 CAS CAS AMT LQ", Segs(lines[1]));
            Assert.Equal("REF*6R", Segs(Group(lines[1], "Reference")));
            Assert.Single(Loops(claims[1], "2110"));
        }
    }
}
