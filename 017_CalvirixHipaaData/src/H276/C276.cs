/*
 * Builds a display tree for a claim status transaction set. The constructor keeps every HL whose
 * ParentID is null or empty as a top-level info source. Each CInfoSource then builds its own
 * receivers, providers, subscribers and dependents from the same HL table. C276Ui.BuildTree walks
 * that hierarchy and adds one WinForms folder per entity at each level. It hands each claim status
 * tracking entry to CClaimStatusTracking.CClaimStatusUi to draw.
 */
using Calvirix.Edi.Bin;
using Calvirix.Hipaa.Data.Segment;
using System.Collections.Generic;
using System.Windows.Forms;


namespace Calvirix.Hipaa.Data.H276 {
    public class C276 : TransactionSet {
        CST _st;

        public List<CInfoSource> InfoSources = new List<CInfoSource>();

        public C276(CST st) : base(st) {
            _st = st;

            // A null ParentID and an empty ParentID both count as a root here, so either form
            // marks an info source.
            foreach (CHL hl in _st.HLXs.Values) {
                if (string.IsNullOrEmpty(hl.ParentID)) {
                    InfoSources.Add(new CInfoSource(st, hl));
                }
            }
        }

        public void BuildTree(TreeNode ndRoot) {
            C276Ui.BuildTree(ndRoot, InfoSources);
        }
    }

    /// <summary>
    /// Shared by C276 and C277, which build the same CInfoSource hierarchy.
    /// </summary>
    public static class C276Ui {
        public static void BuildTree(TreeNode ndRoot, List<CInfoSource> InfoSources) {
            foreach (CInfoSource src in InfoSources) {
                TreeNode ndSrc = CUi.NewFolder("Info Source: " + src.ToString());
                ndRoot.Nodes.Add(ndSrc);
                foreach (CInfoReceiver rcvr in src.Receivers) {
                    TreeNode ndRcvr = CUi.NewFolder("Info Receiver: " + rcvr.Name);
                    ndSrc.Nodes.Add(ndRcvr);
                    foreach (CProvider prov in rcvr.Providers) {
                        TreeNode ndProv = CUi.NewFolder("Provider: " + prov.Name);
                        ndRcvr.Nodes.Add(ndProv);
                        foreach (CSubscriber sbsc in prov.Subscribers) {
                            TreeNode ndSbsc = CUi.NewFolder("Subscriber: " + sbsc.Name);
                            ndProv.Nodes.Add(ndSbsc);
                            // A subscriber's own tracking entries are added before its dependent
                            // folders, so they appear first under the subscriber node.
                            foreach (CClaimStatusTracking track in sbsc.TrackingStatus) {
                                track.CClaimStatusUi(ndSbsc);
                            }
                            foreach (CDependent dep in sbsc.Dependents) {
                                TreeNode ndDep = CUi.NewFolder("Dependent: " + dep.Name);
                                ndSbsc.Nodes.Add(ndDep);
                                foreach (CClaimStatusTracking track in dep.TrackingStatus) {
                                    track.CClaimStatusUi(ndDep);
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
