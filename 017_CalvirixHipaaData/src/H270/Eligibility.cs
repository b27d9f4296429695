/*
 * Gathers the segments of one eligibility loop node. A single EB and a single HSD segment are
 * wrapped individually, and the repeating REF, DTP, AAA and MSG segments are passed as lists to
 * their collection classes. Each wrapper receives the lookup result directly, with no check here.
 */
using Calvirix.Edi.Bin;
using Calvirix.Hipaa.Data.Segment;
using System.Windows.Forms;

namespace Calvirix.Hipaa.Data.H270
{
    public class Eligibility
    {
        public EB EBSegment { get; set; }
        public HSD HSDSegment { get; set; }
        public REFs REFSegments { get; set; }
        public DTPs DTPSegments { get; set; }
        public AAAs AAASegments { get; set; }
        public MSGs MSGSegments { get; set; }

        public Eligibility(clsNodeD ndRoot)
        {
            EBSegment = new EB( CUtil.LocateSegment(ndRoot, "EB") );
            HSDSegment = new HSD( CUtil.LocateSegment(ndRoot, "HSD") );
            REFSegments = new REFs( CUtil.LocateSegments(ndRoot, "REF") );
            DTPSegments = new DTPs(CUtil.LocateSegments(ndRoot, "DTP") );
            AAASegments = new AAAs( CUtil.LocateSegments(ndRoot, "AAA") );

            MSGSegments = new MSGs( CUtil.LocateSegments(ndRoot, "MSG") );
        }

        /// <summary>
        /// Adds a fixed "Eligibility" leaf; neither this object's segments nor the e argument
        /// change the label.
        /// </summary>
        public void Ui(TreeNode ndRoot, Eligibility e)
        {
            ndRoot.Nodes.Add(CUi.NewItem("Eligibility"));
        }
    } // class
} // namespace
