/*
 * Rebuilds a TreeView from SEF schema text, replacing any existing nodes with a single root named
 * after the document, then relaxes that tree unless bRigidRule is set.
 */
using System.Windows.Forms;

namespace Calvirix.Edi.Bin
{
	public static class BinUI
	{		
		public static void BuildSchemaTree(TreeView tvS, string sSchema, bool bRigidRule, string sDocName)
		{
            using (new System.IO.StringReader(sSchema))
            {
                tvS.BeginUpdate();
                tvS.Nodes.Clear();

                clsNodeS nodeS = clsTreeS.Build(sSchema);
                nodeS.Text = sDocName;
                tvS.Nodes.Add(nodeS);
                tvS.EndUpdate();
            }
			if (!bRigidRule && tvS.Nodes.Count > 0)
				clsTreeS.RelaxTree(tvS.Nodes[0] as clsNodeS);
		}		
	}
}
