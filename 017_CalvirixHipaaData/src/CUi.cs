/*
 * Presents EDI files in a WinForms TreeView in two stages. BuildHL lays out interchange,
 * functional group and transaction folders. It tags each transaction node with its CST and gives
 * it a single placeholder child, so the node can be expanded before anything is parsed.
 * ParseStData later swaps that placeholder for the parsed transaction, chooses a parser by the
 * file's HIPAA standard and stores the result on the CST's HipaaData. For standards without a
 * parser it falls back to an HL hierarchy, and it only acts on nodes prepared by BuildHL.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Seg = Calvirix.Hipaa.Data.Segment;

using Calvirix.Edi.Bin;

namespace Calvirix.Hipaa.Data
{
    public static class CUi
    {
        //This class is part of Hipaa UI that presents Hipaa Data into TreeView, editor etc.

        private const string FakeNode = "ZZZZZZ";

        public static void BuildHL(TreeView tv, CEdiFile edi)
        {
            // Reassigned for the first transaction of every group, so after the loops it holds the
            // first transaction of the last group.
            TreeNode ndExpand = null;
            tv.Nodes.Clear();
            try
            {
                // Layout is suspended while nodes are added and resumed in finally, even after an
                // error.
                tv.SuspendLayout();
                int n1 = 0;
                foreach (CISA i in edi)
                {
                    ++n1;
                    TreeNode tn1 = NewFolder("Transmission (" + n1.ToString() + " of " + edi.IsaCount.ToString() + ")");
                    tv.Nodes.Add(tn1);
                    int n2 = 0;
                    foreach (CGS g in i)
                    {
                        ++n2;
                        TreeNode tn2 = NewFolder("Functional Group (" + n2.ToString() + " of " + i.GsCount.ToString() + ")");
                        tn1.Nodes.Add(tn2);
                        int n3 = 0;
                        foreach (CST st in g)
                        {
                            ++n3;
                            TreeNode tn3 = NewFolder("Transaction (" + n3.ToString() + " of " + g.StCount.ToString() + ")");
                            // ParseStData reads the transaction back from this Tag.
                            tn3.Tag = st;
                            tn2.Nodes.Add(tn3);


                            // The child makes the node expandable, and its text is what
                            // ParseStData checks for.
                            TreeNode tnd = NewItem(FakeNode);
                            tn3.Nodes.Add(tnd);

                            if (n3 == 1)
                            {
                                ndExpand = tn3;
                            }

                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The error is shown, and the nodes added so far stay in the tree.
                MessageBox.Show("Error:" + ex.Message);
            }
            finally
            {
                // Expands from the remembered node up through its group and interchange so that it
                // ends up visible.
                for (TreeNode ndCurrent = ndExpand; ndCurrent != null; ndCurrent = ndCurrent.Parent)
                {
                    ndCurrent.Expand();
                }
                if (ndExpand != null)
                {
                    ndExpand.Expand();
                    ndExpand.EnsureVisible();
                }
                tv.ResumeLayout();
            }
        }

        /// <summary>
        /// The guards make the parse run once: after the placeholder is cleared, the node no longer
        /// has exactly one child with the placeholder text, so later calls return at once.
        /// </summary>
        public static void ParseStData(TreeNode ndRoot)
        {
            if (ndRoot == null) return;
            if (ndRoot.Tag == null) return;
            if (ndRoot.Nodes.Count != 1) return;
            if (ndRoot.Nodes[0].Text != FakeNode) return;

            try
            {
                // The node is cleared before parsing, so a failed parse leaves it empty and is not
                // retried.
                ndRoot.Nodes.Clear();
                CST st = ndRoot.Tag as CST;
                if (st == null)
                {
                    throw new Exception("Unknown HIPAA transaction data");
                }

                //always parse document first
                clsTreeD2.PartialParse(st.DocNode);

                // The tree is built only when this position is negative; otherwise the node stays
                // empty.
                if (st.InvalidSegmentPosition < 0)
                {
                    CEdiFile edi = st.EdiFile;
                    // The 837 (D, I, P), 835 and 834 parsers also receive the CEdiFile, while the
                    // 276/277 and 270/271 parsers build from the node alone.
                    switch (st.EdiFile.HipaaStd)
                    {
                        case HIPAA_STD.X5010_837D:
                        case HIPAA_STD.X5010_837I:
                        case HIPAA_STD.X5010_837P:
                            {
                                H837.C837 c837 = new H837.C837(st);
                                st.HipaaData = c837;
                                c837.BuildTree(edi, ndRoot);
                            }
                            break;
                        case HIPAA_STD.X5010_835:
                            {
                                H835.C835 c835 = new H835.C835(st);
                                st.HipaaData = c835;
                                c835.BuildTree(edi, ndRoot);
                            }
                            break;
                        case HIPAA_STD.X5010_834:
                            {
                                H834.C834 c834 = new H834.C834(st);
                                st.HipaaData = c834;
                                c834.BuildTree(edi, ndRoot);
                            }
                            break;
                        case HIPAA_STD.X5010_276:
                            {
                                H276.C276 c276 = new H276.C276(st);
                                st.HipaaData = c276;
                                c276.BuildTree(ndRoot);
                            }
                            break;
                        case HIPAA_STD.X5010_277:
                            {
                                H276.C277 c277 = new H276.C277(st);
                                st.HipaaData = c277;
                                c277.BuildTree(ndRoot);
                            }
                            break;
                        case HIPAA_STD.X5010_270:
                            {
                                H270.C270 c270 = new H270.C270(st);
                                st.HipaaData = c270;
                                c270.BuildTree(ndRoot);
                            }
                            break;
                        case HIPAA_STD.X5010_271:
                            {
                                H270.C271 c271 = new H270.C271(st);
                                st.HipaaData = c271;
                                c271.BuildTree(ndRoot);
                            }
                            break;
                        default:
                            {
                                // Any other standard has no parsed data, so the HL hierarchy is
                                // shown instead.
                                st.HipaaData = null;
                                BuildTree(ndRoot);
                            }
                            break;
                    }
                }

            }
            catch (Exception ex)
            {
                // Failures are logged through CUtil.Info and not rethrown.
                CUtil.Info("Could not parse HIPAA data:" + ex.Message);
            }

            // Runs whether or not parsing succeeded.
            ndRoot.ExpandAll();
        }

        /// <summary>
        /// Image keys name entries in the TreeView's image list; folders use "closed" and items use
        /// "data".
        /// </summary>
        internal static TreeNode NewFolder(String sCaption)
        {
            TreeNode nd = new TreeNode(sCaption);
            nd.ImageKey = "closed";
            nd.SelectedImageKey = "closed";
            return nd;
        }

        internal static TreeNode NewItem(String sCaption)
        {
            TreeNode nd = new TreeNode(sCaption);
            nd.ImageKey = "data";
            nd.SelectedImageKey = "data";
            return nd;
        }

        #region unfinished codes
        /// <summary>
        /// shows the HL hierarchy of a transaction whose data is not parsed
        /// </summary>
        /// <param name="ndRoot"></param>
        private static void BuildTree(TreeNode ndRoot)
        {
            // A node reached without a CST gets a single message node instead.
            CST st = ndRoot.Tag as CST;
            if (st == null)
            {
                ndRoot.Nodes.Add(new TreeNode("Data not parsed.  Contact us for more info."));
                return;
            }

            ndRoot.Text = ndRoot.Text + "   (Data not parsed.  Contact us for more info.)";

            //subscriber level
            foreach (CHL hlS in st.HLXs.Values)
            {
                // An HL with no parent ID is a root, and buildSubtree adds its descendants.
                if (string.IsNullOrEmpty(hlS.ParentID))
                {
                    TreeNode ndS = NewFolder("HL:" + getName(hlS));
                    ndRoot.Nodes.Add(ndS);
                    buildSubtree(ndS, hlS, st.HLXs);
                }//end if
            }//end foreach
        }
        /// <summary>
        /// Adds each HL whose ParentID equals hlRoot.MyID and recurses into it. Every call scans
        /// the whole dictionary, so n HLs take on the order of n² comparisons.
        /// </summary>
        private static void buildSubtree(TreeNode ndRoot, CHL hlRoot, Dictionary<string, CHL> hls)
        {
            foreach (CHL hlSub in hls.Values)
            {
                if (hlSub.ParentID == hlRoot.MyID)
                {
                    TreeNode ndSub = NewFolder("HL:" + getName(hlSub));
                    ndRoot.Nodes.Add(ndSub);
                    buildSubtree(ndSub, hlSub, hls);
                }
            }
            // A node with no child HLs gets the leaf icon.
            if (ndRoot.Nodes.Count == 0)
            {
                ndRoot.ImageKey = "data";
                ndRoot.SelectedImageKey = "data";
            }
        }

        /// <summary>
        /// Uses the first NM1 line of the HL: element 3, followed by ", " and element 4 when
        /// element 4 is non-blank. For example, "NM1*IL*1*LAST*FIRST" gives "LAST, FIRST", and an
        /// HL without an NM1 line shows "???".
        /// </summary>
        private static string getName(CHL hl)
        {
            string sName = "???";
            foreach (string sLine in hl)
            {
                if (sLine.Substring(0, 3) == "NM1")
                {
                    string[] parts = sLine.Split('*');
                    if (parts.Length > 3)
                    {
                        sName = parts[3];
                    }
                    if (parts.Length > 4)
                    {
                        if (parts[4].Trim().Length > 0)
                        {
                            sName = sName + ", " + parts[4].Trim();
                        }
                    }
                    break;
                }
            }
            return sName;
        }
        #endregion
    }
}
