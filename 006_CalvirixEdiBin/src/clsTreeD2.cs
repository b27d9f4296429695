/*
 * Builds the data tree for an EDI file as a shell that mirrors the schema tree and defers parsing
 * each transaction set. PartialBuild adds one node per CISA with header and trailer nodes, and one
 * node per CGS. Each CST node gets its raw segments and a single dummy child. UnParsedTransmission
 * detects that dummy, and Parse or PartialParse parse such a node on demand, as Search.Execute
 * does after a match. The schema tree must already hold its root in tvS.
 */
using System.Windows.Forms;

namespace Calvirix.Edi.Bin
{

	public static class clsTreeD2
	{
		/// <summary>
		/// Text of the dummy child that marks a transaction-set node as not yet parsed.
		/// </summary>
		private const string _FakeNodeId = "ZZZZZZ";

		public static bool UnParsedTransmission(clsNodeD ndD)
		{
			bool bUnParsed = false;
			// All checks must hold: a System node of kind LS whose only child carries the dummy
			// text.
			if (ndD != null && ndD.DNodeType == SDNode.System && ndD.DNodeSysType == SDNodeSystem.LS
								&& ndD.Nodes.Count == 1 && ndD.FirstNode.Text == _FakeNodeId)
				bUnParsed = true;

			return bUnParsed;
		}

		public static void Parse(TreeNode treeNode)
		{
			clsNodeD theNodeD = treeNode as clsNodeD;
			if (UnParsedTransmission(theNodeD))
				clsTreeD.Parse(theNodeD, null, null);
        }

        /// <summary>
        /// A CEdiException is shown to the user and not rethrown, so the caller carries on as if
        /// the call had returned normally.
        /// </summary>
        public static void PartialParse(TreeNode treeNode)
        {
            try
            {
                Parse(treeNode);
            }
            catch(CEdiException ce)
            {
               CST st = ce.TransactionSet;
               // An envelope error carries no transaction set; its own text tells the reason.
               if (st == null)
               {
                   MessageBox.Show("Parsing failed:  " + ce.ToString(), "Information", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                   return;
               }

                // The position is shown one-based: an InvalidSegmentPosition of 0 is reported as
                // segment 1.
                MessageBox.Show("Parsing failed:  " + st.ErrorReason + System.Environment.NewLine +
                    System.Environment.NewLine + "Failed on segment " + (st.InvalidSegmentPosition +1).ToString()
                    + " inside the transaction set." + System.Environment.NewLine + "Segment value: "
                    + st.InvalidSegment, "Information", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

		// Build duplicate of Schema tree for data
		public static void PartialBuild(CEdiFile edi, TreeView tvD, TreeView tvS)
		{
			tvD.Nodes.Clear();
            // The root node is labelled with the file name without its directory.
            clsNodeD nodeD = new clsNodeD(edi, tvS.Nodes[0] as clsNodeS, null, System.IO.Path.GetFileName(edi.Name));

			tvD.Nodes.Add(nodeD);

			clsNodeS nodeRootS = nodeD.DnodeSchema;
			// The schema root's first child stands for an interchange; buildTransmission uses its
			// first, second and last children as the header, group and trailer schema nodes.
			clsNodeS nodeIsaS = nodeRootS.FirstNode as clsNodeS;
			int isaCount = 1;

            foreach (CISA isa in edi)
            {
                clsNodeD nodeIsaD = new clsNodeD(edi, nodeIsaS, null, nodeIsaS.Description + oneOfN(isaCount++, edi.IsaCount));
				isa.DocNode = nodeIsaD;
				nodeD.Nodes.Add(nodeIsaD);

				buildTransmission(nodeIsaD, nodeRootS.FirstNode as clsNodeS, isa);
			}
		}

		private static void buildTransmission(clsNodeD ndTransmission, clsNodeS ndRootSma, CISA isa)
		{
			CEdiFile edi = isa.EdiFile;

			ndTransmission.Nodes.Add(new clsNodeD(edi, ndRootSma.FirstNode as clsNodeS, isa.ISA, null));

			int gsCount = 1;
			foreach (CGS gs in isa)
			{
				clsNodeS ndGs = ndRootSma.FirstNode.NextNode as clsNodeS;
                clsNodeD ndGsD = new clsNodeD(edi, ndGs, null, ndGs.Description + oneOfN(gsCount++, isa.GsCount));
				gs.DocNode = ndGsD;
				ndTransmission.Nodes.Add(ndGsD);

				buildFunctionalGroup(ndGsD, ndGs, gs);

			}
			ndTransmission.Nodes.Add(new clsNodeD(edi, ndRootSma.LastNode as clsNodeS, isa.IEA, null));
		}

		private static void buildFunctionalGroup(clsNodeD ndFunctionalGroup, clsNodeS ndRootSma, CGS gs)
		{
			CEdiFile edi = gs.ISA.EdiFile;

			ndFunctionalGroup.Nodes.Add(new clsNodeD(edi, ndRootSma.FirstNode as clsNodeS, gs.GS, null));

			// Add fake transmission sub node
			int nCountST = 1;
			// The group schema's first, second and last children serve as header, transaction set
			// and trailer. Each CST node keeps its CST and segment strings so Search can match
			// them before parsing.
			clsNodeS nodeSchemaSt = ndRootSma.FirstNode.NextNode as clsNodeS;
			foreach (CST st in gs)
			{
                clsNodeD childD = new clsNodeD(edi, nodeSchemaSt, null, nodeSchemaSt.Description + oneOfN(nCountST++, gs.StCount));
				st.DocNode = childD;
				childD.Transaction = st;
				childD.Segments = st.GetSegments();

				ndFunctionalGroup.Nodes.Add(childD);

				clsNodeD nodeDummy = new clsNodeD(edi, null, null, _FakeNodeId);
				childD.Nodes.Add(nodeDummy);
                childD.Collapse(false);
            }
			ndFunctionalGroup.Nodes.Add(new clsNodeD(edi, ndRootSma.LastNode as clsNodeS, gs.GE, null));
		}

		/// <summary>
		/// For example, (2, 5) gives " (2 of 5)", which is appended to the schema description in
		/// each repeated node's label.
		/// </summary>
		private static string oneOfN(int n, int total)
		{
			return " (" + n.ToString() + " of " + total.ToString() + ")";
		}
	}

}
