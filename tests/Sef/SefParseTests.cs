/*
 * Parses sample X12 files from data/sef and walks each transaction set's document tree to check
 * which segments land in which loops and groups. ParseValid asserts a clean parse of the expected
 * standard, with no segment errors or notes in any ST, and returns the first ST. Loops, Group and
 * Segs then navigate its clsNodeD nodes, which are Windows Forms TreeNodes, by loop name, group
 * description and keyed segment text. One test moves a segment out of place and checks both
 * Parser.Parse's error text and the Ack left by running the schema steps by hand; the last one
 * parses SEF text from a string.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Calvirix.Edi.Bin;
using Calvirix.Hipaa.Data;
using Xunit;

namespace Calvirix.Tests.Sef
{
    /// <summary>
    /// Parses the example files in data/sef with 017's Parser.Parse, which runs 006's schema path: HipaaSchema
    /// (the embedded SEF ZIP) → BinUI.BuildSchemaTree → clsTreeD2.PartialBuild → clsTreeD.Parse per ST.
    /// </summary>
    [Collection("Schema parser")]
    public class SefParseTests
    {
        static string Data(string name) => Path.Combine("data", "sef", name);

        static CST ParseValid(string name, HIPAA_STD std)
        {
            // Parse returns null on success and the error text otherwise.
            Assert.Null(Parser.Parse(Data(name), out CEdiFile edi));
            Assert.Equal(std, edi.HipaaStd);
            foreach (CST st in edi.GetSTs())
            {
                // A negative InvalidSegmentPosition means no bad segment; when it is not negative,
                // the segment text becomes the failure message.
                Assert.True(st.InvalidSegmentPosition < 0, st.InvalidSegment);
                Assert.Empty(st.Ack.SegmentErrors);
                Assert.Empty(st.Ack.Notes);
            }
            // Only the first ST's tree is returned for the checks that follow.
            return edi.GetSTs()[0];
        }

        /// <summary>Descendant document nodes of the schema loop (LS) with this loop name, in file order.</summary>
        static List<clsNodeD> Loops(TreeNode nd, string loop)
        {
            // Depth-first, with each node before its children, so matches come out in file order.
            // Recursion continues below a match, so a same-named loop nested inside another would
            // also be returned. Nodes without a schema are skipped but still searched.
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
            // Looks only at direct children, and Single throws unless exactly one system node has
            // this description, so the text must match the schema exactly: 837P uses "Other
            // Subscribers/Payer Name" where 837I uses "Other Subscriber/Payer Name".
            return nd.Nodes.Cast<clsNodeD>().Single(c => c.DNodeType == SDNode.System && c.DnodeSchema.Description == desc);
        }

        /// <summary>The direct child segments as "ID" or "ID*key" for keyed schema segments.</summary>
        static string Segs(TreeNode nd)
        {
            // For a keyed segment, the element at index 1 is cut at the first ':', so a composite
            // such as HI's "ABK:..." contributes only "ABK", giving "HI*ABK"; unkeyed segments
            // show just their ID.
            return string.Join(" ", nd.Nodes.Cast<clsNodeD>().Where(c => c.DNodeType == SDNode.Segment)
                .Select(c => c.DnodeSchema.Key.Length > 0 ? c.Text + "*" + c.DataElements[1].Split(':')[0] : c.Text));
        }

        [Fact]
        public void Parses835PaymentsIntoClaimAndServiceLoops()
        {
            CST st = ParseValid("835.txt", HIPAA_STD.X5010_835);
            clsNodeD root = st.DocNode;
            // Only the root's own segments are listed; everything in loops or groups sits deeper
            // and is left out.
            Assert.Equal("ST BPR TRN REF*EV DTM*405 PLB SE", Segs(root));
            Assert.Equal("N1*PR N3 N4 REF*2U PER*BL", Segs(Loops(root, "1000A").Single()));
            Assert.Equal("N1*PE N3 N4 REF*TJ", Segs(Loops(root, "1000B").Single()));
            // The claim loops 2100 are searched inside the single 2000 loop.
            var claims = Loops(Loops(root, "2000").Single(), "2100");
            Assert.Equal(2, claims.Count);
            Assert.Equal("CLP AMT", Segs(claims[0]));
            Assert.Equal("NM1*QC NM1*82", Segs(Group(claims[0], "Names")));
            Assert.Equal("DTM*232 DTM*233 DTM*050", Segs(Group(claims[0], "Date")));
            Assert.Equal("REF*1L REF*1B", Segs(Group(claims[0], "Reference")));
            Assert.Equal("NM1*QC NM1*IL", Segs(Group(claims[1], "Names")));
            var lines = Loops(claims[0], "2110");
            Assert.Equal(2, lines.Count);
            // This line's REF*6R is not listed here because it sits in the line's Reference group,
            // which is checked next.
            Assert.Equal("SVC DTM*472 CAS CAS AMT LQ", Segs(lines[1]));
            Assert.Equal("REF*6R", Segs(Group(lines[1], "Reference")));
            Assert.Single(Loops(claims[1], "2110"));
        }

        [Fact]
        public void Parses837PClaimsUnderSubscriberAndPatientLevels()
        {
            CST st = ParseValid("837P.txt", HIPAA_STD.X5010_837P);
            clsNodeD root = st.DocNode;
            Assert.Equal("NM1*41 PER*IC", Segs(Loops(root, "1000A").Single()));
            clsNodeD hls = Group(root, "Hierarchical Levels");
            // Hierarchical levels are direct children of the group, in file order; the second
            // 2000B (index 2) has no claim, as checked below.
            Assert.Equal(new[] { "2000A", "2000B", "2000B", "2000C" }, hls.Nodes.Cast<clsNodeD>().Select(n => n.DnodeSchema.LoopName));
            // HLXs is keyed by HL ID, and Assert.Same checks that the entry for "4" is the very
            // node object at the fourth level of the tree.
            Assert.Same(hls.Nodes[3], st.HLXs["4"].DocNode);
            Assert.Equal("NM1*85 N3 N4 REF*EI", Segs(Loops(hls.Nodes[0], "2010AA").Single()));
            Assert.Equal("HL SBR", Segs(hls.Nodes[1]));
            Assert.Equal("NM1*IL N3 N4 DMG", Segs(Loops(hls.Nodes[1], "2010BA").Single()));
            clsNodeD claim = Loops(hls.Nodes[1], "2300").Single();
            Assert.Equal("CLM HI*ABK", Segs(claim));
            Assert.Equal("REF*G1", Segs(Group(claim, "Ref")));
            Assert.Equal("NM1*82 PRV*PE", Segs(Loops(Group(claim, "Provider"), "2310B").Single()));
            var lines = Loops(claim, "2400");
            Assert.Equal(2, lines.Count);
            Assert.Equal("LX SV1", Segs(lines[1]));
            Assert.Equal("DTP*472", Segs(Group(lines[1], "Date")));
            Assert.Empty(Loops(hls.Nodes[2], "2300"));
            clsNodeD claim2 = Loops(hls.Nodes[3], "2300").Single();
            Assert.Equal("NM1*QC N3 N4 DMG", Segs(Loops(hls.Nodes[3], "2010CA").Single()));
            clsNodeD other = Loops(claim2, "2320").Single();
            // The 2330 loops are not segments of 2320, so they are reached only through its group
            // on the next line.
            Assert.Equal("SBR AMT*D OI", Segs(other));
            Assert.Equal(new[] { "2330A", "2330B" }, Group(other, "Other Subscribers/Payer Name").Nodes.Cast<clsNodeD>().Select(n => n.DnodeSchema.LoopName));
            Assert.Single(Loops(claim2, "2400"));
        }

        [Fact]
        public void Parses837IClaimsWithProcedureInformationAndOtherSubscriber()
        {
            CST st = ParseValid("837I.txt", HIPAA_STD.X5010_837I);
            clsNodeD hls = Group(st.DocNode, "Hierarchical Levels");
            Assert.Equal(4, hls.Nodes.Count);
            clsNodeD claim = Loops(hls.Nodes[1], "2300").Single();
            Assert.Equal("CLM CL1", Segs(claim));
            Assert.Equal("DTP*096 DTP*434 DTP*435", Segs(Group(claim, "Date")));
            Assert.Equal("HI*ABK HI*ABJ HI*ABF HI*BG", Segs(Group(claim, "Procedure Information")));
            Assert.Equal("NM1*71 PRV*AT", Segs(Loops(Group(claim, "Provider"), "2310A").Single()));
            var lines = Loops(claim, "2400");
            Assert.Equal(2, lines.Count);
            Assert.Equal("LX SV2", Segs(lines[1]));
            clsNodeD claim2 = Loops(hls.Nodes[3], "2300").Single();
            clsNodeD other = Loops(claim2, "2320").Single();
            Assert.Equal(new[] { "2330A", "2330B" }, Group(other, "Other Subscriber/Payer Name").Nodes.Cast<clsNodeD>().Select(n => n.DnodeSchema.LoopName));
            Assert.Single(Loops(claim2, "2400"));
        }

        [Fact]
        public void Parses834MembersWithCoveragesAndReportingCategories()
        {
            CST st = ParseValid("834.txt", HIPAA_STD.X5010_834);
            clsNodeD root = st.DocNode;
            Assert.Equal("ST BGN REF*38 DTP*007 QTY*TO SE", Segs(root));
            Assert.Equal(new[] { "1000A", "1000B" }, Group(root, "Sponsor").Nodes.Cast<clsNodeD>().Select(n => n.DnodeSchema.LoopName));
            var members = Loops(root, "2000");
            Assert.Equal(2, members.Count);
            Assert.Equal("INS DTP*356", Segs(members[0]));
            Assert.Equal("REF*0F REF*1L", Segs(Group(members[0], "Reference")));
            Assert.Equal("NM1*IL PER*IP N3 N4 DMG", Segs(Loops(Group(members[0], "Member Information"), "2100A").Single()));
            var coverages = Loops(members[0], "2300");
            Assert.Equal(2, coverages.Count);
            Assert.Equal("HD DTP*348", Segs(coverages[1]));
            clsNodeD category = Loops(members[0], "2710").Single();
            Assert.Equal("N1*75 REF*ZZ", Segs(Loops(category, "2750").Single()));
            Assert.Equal("LS LE", Segs(Loops(members[0], "2700").Single()));
            Assert.Single(Loops(members[1], "2300"));
            // The second member has no 2700 loop, and Loops then returns an empty list rather than
            // throwing.
            Assert.Empty(Loops(members[1], "2700"));
        }

        [Fact]
        public void Parses271SubscribersAndDependentsWithBenefits()
        {
            CST st = ParseValid("271.txt", HIPAA_STD.X5010_271);
            clsNodeD hls = Group(st.DocNode, "Hierarchical Levels");
            Assert.Equal(new[] { "2000A", "2000B", "2000C", "2000C", "2000D" }, hls.Nodes.Cast<clsNodeD>().Select(n => n.DnodeSchema.LoopName));
            Assert.Equal("NM1*PR PER*IC", Segs(Loops(hls.Nodes[0], "2100A").Single()));
            clsNodeD name = Loops(hls.Nodes[2], "2100C").Single();
            Assert.Equal("NM1*IL N3 N4 DMG DTP*346", Segs(name));
            var benefits = Loops(name, "2110C");
            Assert.Equal(3, benefits.Count);
            Assert.Equal("EB DTP*291", Segs(benefits[1]));
            // LS and LE are the third benefit's own segments; the 2120C loop under the same
            // benefit is found separately below.
            Assert.Equal("EB MSG LS LE", Segs(benefits[2]));
            Assert.Equal("NM1", Segs(Loops(benefits[2], "2120C").Single()));
            var dependent = Loops(Loops(hls.Nodes[4], "2100D").Single(), "2110D");
            Assert.Equal(2, dependent.Count);
            Assert.Equal("III", Segs(Loops(dependent[1], "2115D").Single()));
        }

        /// <summary>
        /// Both 277 variants share the level and service-line layout; the cases differ only in the
        /// first patient's claim segments and in how many claims the last patient has.
        /// </summary>
        [Theory]
        [InlineData("277CA.txt", HIPAA_STD.X5010_277CA, "TRN*2 STC REF*1K DTP*472", 1)]
        [InlineData("277STN.txt", HIPAA_STD.X5010_277STN, "TRN*2 STC REF*1K REF*EJ DTP*472", 2)]
        public void Parses277ClaimStatusPerPatient(string file, HIPAA_STD std, string claim, int lastPatientClaims)
        {
            CST st = ParseValid(file, std);
            clsNodeD hls = Group(st.DocNode, "Hierarchical Levels");
            Assert.Equal(new[] { "2000A", "2000B", "2000C", "2000D", "2000D" }, hls.Nodes.Cast<clsNodeD>().Select(n => n.DnodeSchema.LoopName));
            Assert.Equal("TRN*1 DTP*050 DTP*009", Segs(Loops(hls.Nodes[0], "2200A").Single()));
            Assert.Equal("TRN*2 STC QTY*90 QTY*AA AMT*YU AMT*YY", Segs(Loops(hls.Nodes[1], "2200B").Single()));
            var claims = Loops(hls.Nodes[3], "2200D");
            Assert.Equal(2, claims.Count);
            Assert.Equal(claim, Segs(claims[0]));
            Assert.Equal("SVC STC REF*FJ DTP*472", Segs(Loops(claims[0], "2220D").Single()));
            Assert.Equal("SVC STC REF*FJ DTP*472", Segs(Loops(claims[1], "2220D").Single()));
            Assert.Equal(lastPatientClaims, Loops(hls.Nodes[4], "2200D").Count);
        }

        [Fact]
        public void SegmentOutOfPlaceIsReportedOnTheTransactionSet()
        {
            // TS3 moved in front of the LX that opens loop 2000: it fits nowhere in the header.
            var lines = File.ReadAllLines(Data("835.txt")).ToList();
            // The file holds one segment per line. This relies on TS3 lying after LX: inserting
            // its copy at lx shifts the original down by one, which is why ts3 + 1 is removed.
            int lx = lines.FindIndex(l => l.StartsWith("LX*")), ts3 = lines.FindIndex(l => l.StartsWith("TS3*"));
            lines.Insert(lx, lines[ts3]);
            lines.RemoveAt(ts3 + 1);
            string file = Path.GetTempFileName();
            File.WriteAllLines(file, lines);

            // On failure, Parse leaves edi null and puts the ST control number, segment number and
            // segment value in the error text.
            string err = Parser.Parse(file, out CEdiFile edi);
            Assert.Null(edi);
            Assert.Contains("Control Number:0001", err);
            // After the move, lines[lx] is the TS3 line; the trailing space keeps the number from
            // matching as the prefix of a longer one.
            Assert.Contains("Error on segment " + (lx - 1) + " ", err);
            // Lines end with the '~' terminator, which the reported value leaves out.
            Assert.Contains("Segment value: " + lines[lx].TrimEnd('~'), err);

            // The same steps through 006 leave the error on the transaction set and its Ack.
            edi = new CEdiFile(file);
            // The schema tree is built first because PartialBuild takes it as input; Parse then
            // runs on the ST's document node.
            var tvS = new TreeView();
            BinUI.BuildSchemaTree(tvS, new HipaaSchema(edi.HipaaStd).HipaaPrivateSchema(), false, "");
            clsTreeD2.PartialBuild(edi, new TreeView(), tvS);
            CST st = edi.GetSTs()[0];
            clsTreeD.Parse(st.DocNode, null, null);
            // InvalidSegmentPosition (lx - 2) and the Ack's NthSegment (lx - 1) point at the same
            // TS3 line but count one apart.
            Assert.Equal(lx - 2, st.InvalidSegmentPosition);
            Assert.Equal(lines[lx].TrimEnd('~'), st.InvalidSegment);
            var error = st.Ack.SegmentErrors.Single();
            Assert.Equal(lx - 1, error.NthSegment);
            Assert.Equal("TS3", error.SegmentID);
            Assert.Equal(AK304Code.UnexpectedSegment, error.Code);
        }

        [Fact]
        public void SegmentElementLengthOverrideSetsMinAndMax()
        {
            // In the SEF text, REF uses element 127 with ";2:30". The asserts show this replaces
            // the 1..50 length from .ELMS with a minimum of 2 and a maximum of 30 for this
            // segment; DatatElements[1] is the second element, 127.
            var sef = SefSchema.CreateFromString(".SEGS\nREF=[128,M][127;2:30,X]\n.ELMS\n128=ID,2,3\n127=AN,1,50\n");
            var de = sef.SegDef("REF").DatatElements[1];
            Assert.Equal(2, de.Min);
            Assert.Equal(30, de.Max);
        }
    }
}
