/*
 * Fills a WinForms TreeView with an outline of a parsed EDI file. It adds a root node named after
 * the file, then one node per ISA, GS and ST envelope, each captioned with its position and the
 * count its parent reports. Under each ST, a builder chosen by the file-level HIPAA standard adds
 * 834 members, 835 claim groups with their claims, or 837 billing providers. The 834 and 837 nodes
 * carry their source object in Tag. NewTreeNode sets the image key that marks a node as a folder
 * or a data item.
 */
using System;
using System.Windows.Forms;
using Calvirix.Edi.Bin;

using Calvirix.Hipaa.Data.H834;
using Calvirix.Hipaa.Data.H837;
using Calvirix.Hipaa.Data.H835;

namespace Calvirix.Hipaa.Data
{
    public class UI
    {
        /// <summary>
        /// If either argument is null it returns before clearing, so the tree keeps its old
        /// contents.
        /// </summary>
        public static void BuildTree(TreeView tv, CEdiFile edi)
        {
            if (edi == null) return;
            if (tv == null) return;
            // Layout is suspended while nodes are added in bulk and resumed once the whole outline
            // is in place.
            tv.SuspendLayout();
            tv.Nodes.Clear();
            TreeNode nd = new TreeNode(edi.Name);
            tv.Nodes.Add(nd);

            int isaCount = 0;
            foreach (CISA isa in edi)
            {
                isaCount++;
                // isaCount numbers nodes from 1, while the "of" figure is the count the file
                // object reports.
                TreeNode ndISA = new TreeNode(string.Format("ISA {0} of {1}", isaCount, edi.IsaCount));
                nd.Nodes.Add(ndISA);
                int gsCount = 0;
                foreach (CGS gs in isa)
                {
                    gsCount++;
                    TreeNode ndGS = new TreeNode(string.Format("GS {0} of {1}", gsCount, isa.GsCount));
                    ndISA.Nodes.Add(ndGS);
                    int stCount = 0;
                    foreach (CST st in gs)
                    {
                        stCount++;
                        string caption = string.Format("ST {0} of {1} -- ", stCount, gs.StCount);
                        TreeNode ndST = null;
                        switch (edi.HipaaStd)
                        {
                            case HIPAA_STD.X4010_834:
                            case HIPAA_STD.X5010_834:
                                {
                                    ndST = new TreeNode(caption + "HIPAA 834");
                                    // The `as` cast gives null when HipaaData is another type. The
                                    // builder then returns at once, leaving an ST node that has
                                    // only its caption.
                                    build834(ndST, st.HipaaData as C834);
                                }
                                break;

                            case HIPAA_STD.X4010_835:
                            case HIPAA_STD.X5010_835:
                                {
                                    ndST = new TreeNode(caption + "HIPAA 835 Payments");
                                    build835(ndST, st.HipaaData as C835);
                                }
                                break;

                            case HIPAA_STD.X4010_837P:
                            case HIPAA_STD.X4010_837I:
                            case HIPAA_STD.X4010_837D:
                            case HIPAA_STD.X5010_837P:
                            case HIPAA_STD.X5010_837I:
                            case HIPAA_STD.X5010_837D:
                                {
                                    ndST = new TreeNode(caption + "HIPAA 837 Claims");
                                    build837(ndST, st.HipaaData as C837);
                                }
                                break;

                            default:
                                {
                                    // Unlisted standards get a captioned node with no children.
                                    ndST = new TreeNode(caption + "Unknown HIPAA data");
                                }
                                break;
                        }
                        ndGS.Nodes.Add(ndST);
                    }
                }
            }
            tv.ResumeLayout();
            // Expands the root, then the first child at each level, stopping at the first node
            // with no children. Example: root, ISA 1, GS 1, ST 1 and the first claim group open,
            // and the walk stops at that group's first claim.
            TreeNode nd1 = nd;
            while (nd1 != null)
            {
                if (nd1.Nodes.Count == 0) break;
                nd1.Expand();
                nd1 = nd1.FirstNode;
            }
            // Scrolls the tree so the root node is in view.
            nd.EnsureVisible();
        }


        /// <summary>
        /// Claim groups become folder nodes and their claims become data leaves. ndx++ and clmNdx++
        /// use the value before incrementing, so captions read "1 of N". {3:C2} formats amounts as
        /// currency in the current culture.
        /// </summary>
        private static void build835(TreeNode ndST, C835 c835)
        {
            if (c835 == null || ndST == null) return;
            int ndx = 1;
            foreach (ClaimPmtGroup grp in c835.ClaimPmtGroups)
            {
                TreeNode nGroup = NewTreeNode(string.Format("Claim Group ({0} of {1}): {2} Charge:{3:C2}",
                    ndx++, c835.ClaimPmtGroups.Count,
                    grp.LineNumber,
                    grp.TotalClaimCharge),
                    true
                    );

                ndST.Nodes.Add(nGroup);
                int clmNdx = 1;
                foreach (ClaimPmt clm in grp.ClaimPmts)
                {
                    string sClaim = string.Format("{0} {1}  Control # {2} Claim amount {3:C2} ",
                        clm.PatientName.First, clm.PatientName.Last,
                        clm.PatientControlNo,
                        clm.ChargeAmount);
                    TreeNode ndChild = NewTreeNode(string.Format("Claim ({0} of {1}): ",
                        clmNdx++, grp.ClaimPmts.Count)
                        + sClaim,
                        false
                        );
                    nGroup.Nodes.Add(ndChild);
                }
            }
        }

        private static void build837(TreeNode ndST, C837 h837)
        {
            if (h837 == null) return;
            int ndx = 1;
            foreach (BillingProvider p in h837.BillingProviders)
            {
                TreeNode nd = NewTreeNode(string.Format("Billing Provider ({0} of {1}): {2}", ndx++, h837.BillingProviders.Count, p.Provider.Name.ToString()), false);
                // Tag keeps the provider object so code handling the node can read it back.
                nd.Tag = p;
                ndST.Nodes.Add(nd);
            }
        }


        private static void build834(TreeNode ndST, C834 h834)
        {
            if (h834 == null) return;
            int ndx = 1;
            foreach (Member m in h834.Members)
            {
                TreeNode nd = NewTreeNode(string.Format("Member ({0} of {1}): {2}", ndx++, h834.Members.Count, m.Person.Name.ToString()), false);
                nd.Tag = m;
                ndST.Nodes.Add(nd);
            }
        }
        /// <summary>
        /// A folder node gets the "closed" image and any other node gets "data", for both normal
        /// and selected state; the keys name images in the tree view's image list.
        /// </summary>
        private static TreeNode NewTreeNode(string sCaption, bool Folder = false)
        {
            TreeNode nd = new TreeNode(sCaption);
            if (Folder)
            {
                nd.ImageKey = "closed";
                nd.SelectedImageKey = "closed";
            }
            else
            {
                nd.ImageKey = "data";
                nd.SelectedImageKey = "data";
            }
            return nd;
        }
    }
}
