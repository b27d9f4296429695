/*
 * Models one subscriber HL. The person and the subscriber-level REF, AAA, DTP, PRV, DMG, MPI and
 * HI data come from its Loop 2100C, each nested Loop 2110C becomes an Eligibility, and every child
 * HL becomes a Dependent. Ui renders the subscriber folder with eligibility leaves first, then
 * each dependent's Patient folder.
 */
using Calvirix.Edi.Bin;
using Calvirix.Hipaa.Data.Segment;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Calvirix.Hipaa.Data.H270
{
    public class Subscriber
    {
        public USPerson Person { set; get; }

        public AAAs AAASegments { get; set; }
        public DTPs DTPSegments { get; set; }
        public REFs REFSegments { get; set; }
        public HI HiSegment { get; set; }

        public string ProviderCode { get; set; }
        public string Taxonomy { get; set; }
        public DateTime? DOB { get; set; }
        public string Sex { get; set; }
        public string PrincipalDiagCode { get; set; }
        public List<string> AddionalDiagCodes { get; set; } = new List<string>();
        public List<Dependent> Dependents { get; set; }
        public List<Eligibility> Eligibilities { get; set; }
        public MPI MPISegment { get; set; }

        public Subscriber(CST st, CHL hlSub)
        {
            Person = USPerson.Parse(hlSub.DocNode, "Loop 2100C");
            Dependents = new List<Dependent>();

            // Dependents are the HLs whose ParentID equals this subscriber's MyID; the scan covers
            // every HL in the set.
            foreach (var hlDependent in st.HLXs.Values)
            {
                if (hlDependent.ParentID == hlSub.MyID)
                {
                    Dependents.Add( new Dependent(hlDependent) );
                }
            }

            // ndLoop stays the Loop 2100C node that every later lookup searches, while nd is
            // reused for each single-segment read.
            clsNodeD nd, ndLoop = CUtil.FindNode(hlSub.DocNode, "Loop 2100C");
            REFSegments = new REFs( CUtil.LocateSegments(ndLoop, "REF"));
            AAASegments = new AAAs( CUtil.LocateSegments(ndLoop, "AAA"));

            HiSegment = new HI( CUtil.LocateSegment(ndLoop, "HI" ) );
            DTPSegments = new DTPs( CUtil.LocateSegments(ndLoop, "DTP"));

            nd = CUtil.LocateSegment(ndLoop, "PRV");
            // Only PRV elements 1 and 3 are kept and element 2 is skipped; without a PRV segment
            // both properties stay null.
            if (nd != null)
            {
                ProviderCode = CUtil.GetDE(nd, 1);
                Taxonomy = CUtil.GetDE(nd, 3);
            }
            nd = CUtil.LocateSegment(ndLoop, "DMG");
            if( nd != null)
            {
                // DOB is converted through GetDeAsDateTime into a nullable date, and element 3 is
                // kept as raw text rather than mapped to the Gender enum.
                DOB = CUtil.GetDeAsDateTime(nd, 2);
                Sex = CUtil.GetDE(nd, 3);
            }
            MPISegment = new MPI( CUtil.LocateSegment(ndLoop, "MPI"));

            // The HI segment is read a second time here, this time element by element into plain
            // strings alongside the HiSegment wrapper.
            nd = CUtil.LocateSegment(ndLoop, "HI");
            if (nd != null)
            {
                PrincipalDiagCode = CUtil.GetDE(nd, 1);
                // Elements 2 to 8 are appended in order, stopping at the first empty one. For
                // example, if elements 2 and 3 are filled and 4 is empty, two additional codes are
                // kept even when 5 is filled.
                for(int dx=2; dx< 9; dx++)
                {
                    string erDx = CUtil.GetDE(nd, dx);
                    if (string.IsNullOrEmpty(erDx)) { break; }
                    AddionalDiagCodes.Add(erDx);
                }
            }

            Eligibilities = new List<Eligibility>();
            // Eligibilities are searched only inside Loop 2100C, one per Loop 2110C node, in
            // FindNodes order.
            foreach (var nd1 in CUtil.FindNodes(ndLoop, "Loop 2110C"))
            {
                Eligibilities.Add(new Eligibility(nd1));
            }
        }

        public void Ui(TreeNode ndRoot)
        {
            TreeNode tn = CUi.NewFolder("Subscriber: " + Person.Name.NameAndID());
            ndRoot.Nodes.Add(tn);
            // Eligibility leaves come before the dependent folders, the same order
            // C271.buildSubscriber uses.
            foreach (var e in Eligibilities)
            {
                e.Ui(tn, e);
            }

            foreach (var d in Dependents)
            {
                d.Ui(tn);
            }
        }

    }
} // namespace
