/*
 * Keeps a document tree and a schema tree highlighted in step. Selecting a document node colours
 * it and the schema node it links to through DnodeSchema; selecting a schema node colours it and
 * every document node in its DocNodes. Each selection first calls clearHightLight, which restores
 * the normal colour on whatever was coloured before, using _ndActiveSma and _ndActiveDocs as the
 * record of it. NodeCollapsedOrExpanded swaps a node's folder image and passes collapse or expand
 * from a document node on to its schema node.
 */
namespace Calvirix.Edi.Bin
{
    using System.Collections.Generic;
    using System.Windows.Forms;

    /// <summary>
    /// Summary description for TreeView.
    /// </summary>
    public class clsTreeView
    {
        /// <summary>
        /// moDocTree
        /// </summary>
        private TreeView _tvDoc;
        /// <summary>
        /// moSchemaTree
        /// </summary>
        private TreeView _tvSma;
        /// <summary>
        /// The schema node currently coloured, or null when none is.
        /// </summary>
        private clsNodeS _ndActiveSma;
        /// <summary>
        /// Document nodes currently coloured; one for a document selection, possibly many for a
        /// schema selection.
        /// </summary>
        private List<clsNodeD> _ndActiveDocs = new List<clsNodeD>();

        private System.Drawing.Color moNormalDocColor;
        private System.Drawing.Color moActiveDocColor;
        private System.Drawing.Color moNormalSmaColor;
        private System.Drawing.Color moActiveSmaColor;

        /// <summary>
        /// Initializes a new instance of the <see cref="clsTreeView" /> class.
        /// </summary>
        /// <param name="tvD">The tv d.</param>
        /// <param name="tvS">The tv s.</param>
        public clsTreeView(TreeView tvD, TreeView tvS)
        {
            this._tvDoc = tvD;
            this._tvSma = tvS;
            // Both trees use white as the normal colour; active document nodes turn lime and the
            // active schema node yellow.
            this.moNormalDocColor = System.Drawing.Color.White;
            this.moActiveDocColor = System.Drawing.Color.Lime;
            this.moNormalSmaColor = System.Drawing.Color.White;
            this.moActiveSmaColor = System.Drawing.Color.Yellow;
        }

        /// <summary>
        /// Documents the node selected.
        /// </summary>
        public void DocNodeSelected()
        {
            // The previous highlight is cleared first, so only one selection is coloured at a
            // time.
            this.clearHightLight();
            if (_tvDoc.SelectedNode != null)
            {
                // The document tree must hold only clsNodeD nodes, since the result of the cast is
                // used without a null check.
                clsNodeD selectedNode = this._tvDoc.SelectedNode as clsNodeD;
                selectedNode.BackColor = this.moActiveDocColor;
                this._ndActiveDocs.Add(selectedNode);
                this._ndActiveSma = selectedNode.DnodeSchema;
                if (this._ndActiveSma != null)
                {
                    this._ndActiveSma.BackColor = this.moActiveSmaColor;
                    // EnsureVisible expands the parents and scrolls the schema tree so the linked
                    // node can be seen.
                    this._ndActiveSma.EnsureVisible();
                }
            }
        }

        /// <summary>
        /// Schemas the node selected.
        /// </summary>
        public void SchemaNodeSelected()
        {
            this.clearHightLight();
            if (_tvSma.SelectedNode != null)
            {
                // As for the document tree, the schema tree must hold only clsNodeS nodes; the
                // linked document nodes are coloured but not scrolled into view.
                this._ndActiveSma = this._tvSma.SelectedNode as clsNodeS;
                this._ndActiveSma.BackColor = this.moActiveSmaColor;
                foreach (clsNodeD docnode in this._ndActiveSma.DocNodes)
                {
                    this._ndActiveDocs.Add(docnode);
                    docnode.BackColor = this.moActiveDocColor;
                }
            }
        }

        /// <summary>
        /// Updates the folder image of the node and collapses or expands the related schema node.
        /// </summary>
        /// <param name="e">The Click Event</param>
        public void NodeCollapsedOrExpanded(TreeViewEventArgs e)
        {
            // Leaf nodes keep their image; only nodes with children switch between the "open" and
            // "closed" image keys.
            if ((e == null) || (e.Node == null) || (e.Node.Nodes.Count == 0))
            {
                return;
            }

            if (e.Node.IsExpanded)
            {
                e.Node.ImageKey = "open";
                e.Node.SelectedImageKey = "open";
            }
            else
            {
                e.Node.ImageKey = "closed";
                e.Node.SelectedImageKey = "closed";
            }

            if (e.Node is clsNodeD)
            {
                clsNodeD nodeD = ((clsNodeD)e.Node);
                if (nodeD.DnodeSchema != null)
                {
                    if (e.Action == TreeViewAction.Collapse)
                    {
                        // Collapse(true) closes the schema node while leaving its children's own
                        // expanded state as it was; the mirroring only runs from document to
                        // schema nodes.
                        nodeD.DnodeSchema.Collapse(true);
                    }
                    else if (e.Action == TreeViewAction.Expand)
                    {
                        nodeD.DnodeSchema.Expand();
                    }
                }
            }
        }

        /// <summary>
        /// Clears the hight light.
        /// </summary>
        private void clearHightLight()
        {
            if (this._ndActiveSma != null)
            {
                // The schema node is reset and forgotten before the document nodes, so a later
                // selection starts from an empty record.
                this._ndActiveSma.BackColor = this.moNormalSmaColor;
                this._ndActiveSma = null;
            }

            foreach (clsNodeD ndD in this._ndActiveDocs)
            {
                ndD.BackColor = this.moNormalDocColor;
            }

            this._ndActiveDocs.Clear();
        }
    }
}
