/*
 * Turns the HL table of a claim status transaction into nested objects: info source, receiver,
 * provider, subscriber and dependent. Each constructor scans every HL in st.HLXs and builds a
 * child for each one whose ParentID equals its own MyID, so the whole tree is built top-down by
 * the constructors. Subscribers and dependents collect claim status tracking entries from nodes
 * named "CLAIM STATUS TRACKING NUMBER". Each tracking entry reads its TRN, STC, AMT, DTP,
 * reference and service line data. C277 builds the same hierarchy as C276 without deriving from
 * TransactionSet, and reuses C276Ui to draw it.
 */
using Calvirix.Edi.Bin;
using Calvirix.Hipaa.Data.Segment;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Calvirix.Hipaa.Data.H276 {
    public class C277 {
        CST _st;

        public List<CInfoSource> InfoSources = new List<CInfoSource>();

        public C277(CST st) {
            _st = st;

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
    /// Holds one claim status tracking loop read from a document node. Its fields start at fixed
    /// defaults so a missing segment leaves a known value rather than an exception.
    /// </summary>
    public class CClaimStatusTracking {
        public string TrackingNumber { get; private set; }
        public decimal? ClaimAmount { get; private set; }
        public EDIdate ClaimDate { get; private set; }

        public List<CServiceLineInfo> ServiceLines { get; private set; }
        internal REFs Refs { get; private set; }

        /// <summary>
        /// Filled only in the constructor and read only by CClaimStatusUi, which prints each entry
        /// through ToString.
        /// </summary>
        private List<STC> _STCs = new List<STC>();

        public CClaimStatusTracking(clsNodeD ndRoot, CEdiFile edi) {
            TrackingNumber = "?";
            ClaimAmount = null;
            ClaimDate = null;
            ServiceLines = new List<CServiceLineInfo>();
            Refs = null;

            // With a null root the object keeps its defaults: tracking number "?", null amount and
            // date, an empty service line list and null Refs.
            if (ndRoot is null) { return; }

            clsNodeD nd = ndRoot.LocateSegment("TRN");
            // The tracking number is data element 2 of the TRN segment; without a TRN it stays
            // "?".
            if (nd is object) { TrackingNumber = nd.GetDE(2); }

            foreach (clsNodeD ndSTC in ndRoot.LocateSegments("STC")) {
                // The file's component delimiter is passed to each STC, so the delimiter of the
                // EDI file being read is the one applied.
                _STCs.Add(new STC(ndSTC, edi.ComponentDeDelimiter));
            }

            nd = ndRoot.LocateSegment("AMT");
            // The amount comes from element 2 of AMT and may remain null, which CClaimStatusUi
            // prints as an empty string.
            if (nd is object) { ClaimAmount = nd.GetDeAsDecimal(2); }

            nd = ndRoot.LocateSegment("DTP");
            if (nd is object) { ClaimDate = new EDIdate(nd); }

            // Refs stays null unless a "References" node exists, and the UI checks for that before
            // printing a Ref line.
            nd = ndRoot.LocateESegment("References");
            if(nd is object) { Refs = new REFs(nd); }

            foreach (clsNodeD nd1 in ndRoot.FindNodes("SERVICE LINE INFORMATION")) {
                ServiceLines.Add(new CServiceLineInfo(nd1, edi));
            };


        }

        /// <summary>
        /// Adds a "Tracking Status" folder under ndRoot containing a summary item, one item per
        /// STC, an optional Ref item, and then a "Service Lines" folder only when at least one line
        /// exists.
        /// </summary>
        public void CClaimStatusUi(TreeNode ndRoot) {
            TreeNode ndSub = CUi.NewFolder("Tracking Status");
            ndRoot.Nodes.Add(ndSub);
            // The amount uses the currency format of the current culture. A null amount or date
            // prints as nothing, so a missing AMT gives "Amount:" with no value.
            ndSub.Nodes.Add(CUi.NewItem($"tracking number:{TrackingNumber} Amount:{ClaimAmount:c} date:{ClaimDate}"));

            foreach (STC ndStc in _STCs) {
                ndSub.Nodes.Add(CUi.NewItem(ndStc.ToString()));
            }

            if (Refs is object) { ndSub.Nodes.Add(CUi.NewItem($"Ref " + Refs.ToString())); }

            if (ServiceLines.Count > 0) {
                TreeNode ndsvc = CUi.NewFolder("Service Lines");
                ndSub.Nodes.Add(ndsvc);
                int svcNumber = 1;
                foreach (CServiceLineInfo svc in ServiceLines) {
                    ndsvc.Nodes.Add(CUi.NewItem("Line " + svcNumber.ToString() + svc.Description));
                    // Status strings are added as siblings of their line item inside the Service
                    // Lines folder, not nested under it.
                    foreach(string status in svc.Status) {
                        ndsvc.Nodes.Add(CUi.NewItem(status));
                    }
                    svcNumber++;
                }
            }
        }
    }

    /// <summary>
    /// Reads the payer name of a top-level HL. Receivers and contact are read only when a "PAYER
    /// NAME" node is found; otherwise the name stays empty and the receiver list stays empty.
    /// </summary>
    public class CInfoSource {
        USName _na;
        public List<CInfoReceiver> Receivers = new List<CInfoReceiver>();

        string _name = "";
        string _contact = "";

        public CInfoSource(CST st, CHL hl) {
            clsNodeD ndRoot = hl.DocNode;
            if (ndRoot is object) {
                clsNodeD nd = ndRoot.FindNode("PAYER NAME");
                if (nd is object) {
                    _na = new USName(nd);
                    _name = _na.ToString();
                    // Every level scans the full HL table for its children, so the work grows with
                    // the HL count times the number of entities built.
                    foreach (CHL hlx in st.HLXs.Values) {
                        if (hlx.ParentID == hl.MyID) {
                            Receivers.Add(new CInfoReceiver(st, hlx));
                        }
                    };

                    _contact = "";
                    // The contact is searched inside the payer name node, not the HL root.
                    clsNodeD ndx = nd.FindNode("PER");
                    if (ndx is object) {
                        PER per = new PER(ndx);
                        _contact = per.ToString();
                    }
                }
            }
        }

        /// <summary>
        /// For name N and contact C this returns "N Contact:C", and just N when the contact is
        /// empty.
        /// </summary>
        public override string ToString() {
            string str = _name;
            if (!string.IsNullOrEmpty(_contact)) {
                str += " Contact:" + _contact;
            }
            return str;
        }
    }

    /// <summary>
    /// Name stays null and no providers are gathered when "INFORMATION RECEIVER NAME" is absent.
    /// </summary>
    public class CInfoReceiver {
        public string Name { get; private set; }

        public List<CProvider> Providers = new List<CProvider>();

        public CInfoReceiver(CST st, CHL hl) {
            clsNodeD ndRoot = hl.DocNode;
            if (ndRoot is object) {
                clsNodeD nd = ndRoot.FindNode("INFORMATION RECEIVER NAME");
                if (nd is object) {
                    USName na = new USName(nd);
                    Name = na.ToString();
                    foreach (CHL hlx in st.HLXs.Values) {
                        if (hlx.ParentID == hl.MyID) {
                            Providers.Add(new CProvider(st, hlx));
                        }
                    };
                }
            }
        }
    }

    /// <summary>
    /// Unlike the other levels, this reads hl.DocNode directly. A missing "PROVIDER NAME" node
    /// leaves Name null and no subscribers.
    /// </summary>
    public class CProvider {
        public string Name { get; private set; }

        public List<CSubscriber> Subscribers = new List<CSubscriber>();

        public CProvider(CST st, CHL hl) {
            if (hl.DocNode is object) {
                clsNodeD nd = hl.DocNode.FindNode("PROVIDER NAME");
                if (nd is object) {
                    USName na = new USName(nd);
                    Name = na.ToString();
                    foreach (CHL hlx in st.HLXs.Values) {
                        if (hlx.ParentID == hl.MyID) {
                            Subscribers.Add(new CSubscriber(st, hlx));
                        }
                    };
                }
            }
        }
    }

    /// <summary>
    /// Dependents are gathered only when a "SUBSCRIBER NAME" node exists, but tracking entries are
    /// collected whenever the HL has a document node.
    /// </summary>
    public class CSubscriber {
        public string Name { get; private set; }
        public List<CDependent> Dependents = new List<CDependent>();
        public List<CClaimStatusTracking> TrackingStatus = new List<CClaimStatusTracking>();

        public CSubscriber(CST st, CHL hl) {
            clsNodeD ndRoot = hl.DocNode;
            if (ndRoot is object) {
                clsNodeD nd = ndRoot.FindNode("SUBSCRIBER NAME");
                if (nd is object) {
                    USName na = new USName(nd);
                    Name = na.ToString();
                    foreach (CHL hlx in st.HLXs.Values) {
                        if (hlx.ParentID == hl.MyID) {
                            // Dependents receive the transaction's EDI file so their tracking
                            // entries can use its component delimiter.
                            Dependents.Add(new CDependent(hlx, st.EdiFile));
                        }
                    };
                }

                foreach (clsNodeD ndTrack in ndRoot.FindNodes("CLAIM STATUS TRACKING NUMBER")) {
                    TrackingStatus.Add(new CClaimStatusTracking(ndTrack, st.EdiFile));
                }
            }
        }
    }

    /// <summary>
    /// The bottom level: it does not scan for child HLs, and it collects tracking entries even when
    /// no dependent name is found.
    /// </summary>
    public class CDependent {
        public string Name { get; private set; }
        public List<CClaimStatusTracking> TrackingStatus = new List<CClaimStatusTracking>();
        

        public CDependent(CHL hl, CEdiFile edi) {
            clsNodeD ndRoot = hl.DocNode;
            if (ndRoot is object) {
                clsNodeD nd = ndRoot.FindNode("DEPENDENT NAME");
                if (nd is object) {
                    USName na = new USName(nd);
                    Name = na.ToString();
                }

                foreach (clsNodeD ndTrack in ndRoot.FindNodes("CLAIM STATUS TRACKING NUMBER")) {
                    TrackingStatus.Add(new CClaimStatusTracking(ndTrack, edi));
                }
            }
        }
    }
}
