/*
 * Tree node for one parsed segment of an EDI file, holding its data elements and a link to the
 * schema node it was matched to. Most of its typed information comes through that link: node type,
 * system type, whether it is a control segment, and the icon chosen at construction. A node
 * without a schema link falls back to defaults and shows the error icon. The constructor hands
 * itself to the schema node's AddDocNode, so the schema side also knows about it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Calvirix.Edi.Bin
{
    /// <summary>
    ///     A treeview node class to show all segment information.
    /// </summary>
    public class clsNodeD:TreeNode
    {
        /// <summary>
        /// Text comes from desc when given, otherwise from aValue[0], so aValue must then hold at
        /// least one item; SegmentNumber stays -1 until a caller sets it.
        /// </summary>
        public clsNodeD(CEdiFile edi, clsNodeS ndS, string[] aValue, string desc = null)
        {
            // first init me
            EdiFile = edi;
            SegmentNumber = -1;
            DataElements = aValue;
            Segment = null;
            Segments = null;
            Transaction = null;

            // now init parent
            DnodeSchema = ndS;
            Text = desc == null ? aValue[0] : desc;
            if (ndS != null)
            {
                // also mapping the schema.
                ndS.AddDocNode(this);
            }

            // default icon
            SetNodeIcon();
        }

        public CEdiFile EdiFile { get; private set; }

        /// <summary>
        ///     Fromatted segment string.
        /// </summary>
        public CSegment Segment { get; set; }
        public List<string> Segments { get; set; }
        /// <summary>
        /// Repeat position among same-schema nodes, set by callers; DebugInfo shows it beside
        /// TotalRepeatCount.
        /// </summary>
        public int Nth { get; set; }

        public string[] DataElements { get; private set; }

        /// <summary>
        ///     Its SNode counter part.
        /// </summary>
        public clsNodeS DnodeSchema { get; set; }
        public CST Transaction { get; set; }
        /// <summary>
        /// Same as Text; the tree label doubles as the node value.
        /// </summary>
        public string DnodeValue
        {
            get
            {
                return Text;
            }
        }

        /// <summary>
        /// 0 based number counter from the start of a Transaction.
        /// </summary>
        public int SegmentNumber { get; set; }

        /// <summary>
        ///     Reflect to SNode.
        /// </summary>
        public SDNode DNodeType
        {
            // Without a schema link the node is treated as a plain segment.
            get
            {
                if (DnodeSchema != null)
                    return DnodeSchema.SnodeType;
                return SDNode.Segment;
            }
        }

        /// <summary>
        ///     Reflect to SNode.
        /// </summary>
        public SDNodeSystem DNodeSysType
        {
            get
            {
                if (DnodeSchema != null)
                {
                    return DnodeSchema.SnodeSystemType;
                }
                return SDNodeSystem.Unknown;
            }
        }

        /// <summary>
        /// True only for segment-type schema nodes whose ID is one of the six envelope tags; a node
        /// without a schema is never a control segment.
        /// </summary>
        public bool IsControlSegment
        {
            get
            {
                var rc = false;
                if (DnodeSchema != null)
                {
                    if (DnodeSchema.SnodeType == SDNode.Segment)
                    {
                        var id = DnodeSchema.NodeId;
                        if (id == "ISA" ||
                            id ==  "IEA" ||
                            id == "GS" ||
                            id == "GE" ||
                            id == "ST" ||
                            id ==  "SE")
                        {
                            rc = true;
                        }
                    }
                }
                return rc;
            }
        }
        
        /// <summary>
        /// Counts this node plus the unbroken run of neighboring siblings, before and after, mapped
        /// to the very same schema node object; e.g. siblings N1, N1, N1, REF where the N1s share a
        /// schema node give 3 for any N1. A sibling that is not a clsNodeD, or has another schema,
        /// ends the run, but two nodes that both lack a schema count as the same.
        /// </summary>
        private int TotalRepeatCount
        {
            get
            {
                var count = 1;
                // first does it precede
                var pre = PrevNode as clsNodeD;
                while (pre != null)
                {
                    if (!ReferenceEquals(DnodeSchema,pre.DnodeSchema))
                    {
                        break;
                    }
                    count++;
                    pre = pre.PrevNode as clsNodeD;
                }
                pre = NextNode as clsNodeD;
                while (pre != null)
                {
                    if (!ReferenceEquals(DnodeSchema, pre.DnodeSchema))
                    {
                        break;
                    }
                    count++;
                    pre = pre.NextNode as clsNodeD;
                }
                return count;
            }
        }

        /// <summary>
        ///     Used for debug.  It reflect how the D node it mapped toe the S node.
        /// </summary>
        public string DebugInfo
        {
            get
            {
                string rc = null;
                if (DnodeSchema != null)
                {
                    // Shows the repeat position against the live sibling count and the schema
                    // maximum, followed by the schema node's own debug text.
                    rc = Text + " Repeat= " + Nth + " of " + TotalRepeatCount +
                               "  (Max=" + DnodeSchema.RepeatMax + ")" + Environment.NewLine +
                               "mapped NodeS: " + Environment.NewLine + DnodeSchema.DebugInfo;
                }
                else
                {
                    rc = Environment.NewLine + "????No SNode mapped.????";
                }
                rc = rc + Environment.NewLine + "Segment No in ST=" + SegmentNumber;
                return rc;
            }
        }

        /// <summary>
        ///     For updating EDI element data after editing.
        /// </summary>
        /// <param name="a">The new data to replace.</param>
        public void UpdateData(string[] a)
        {
            // Only DataElements is replaced; Text, and so DnodeValue, keep their old value.
            DataElements = a;
        }

        /// <summary>
        ///     A utility method to set the treeview icons.
        /// </summary>
        private void SetNodeIcon()
        {
            // Image keys name entries in the TreeView's image list; a node without a schema, or of
            // an unlisted type, gets "error".
            var nds = DnodeSchema;
            if (nds == null)
            {
                // don't know, must a mistake
                ImageKey = "error";
                SelectedImageKey = "error";
            }
            else
            {
                switch (nds.SnodeType)
                {
                    case SDNode.System:
                        // This private method runs only from the constructor, so a System node's
                        // open or closed icon reflects its state at that moment; this class does
                        // not update it later.
                        if (IsExpanded)
                        {
                            ImageKey = "open"; // open icon
                            SelectedImageKey = "open"; // selected icon
                        }
                        else
                        {
                            ImageKey = "closed";
                            SelectedImageKey = "closed";
                        }
                        break;

                    case SDNode.Segment:
                        ImageKey = "data";
                        SelectedImageKey = "data"; // selected icon
                        break;

                    default:
                        ImageKey = "error";
                        SelectedImageKey = "error"; // selected icon
                        break;
                }
            }
        }
    }
}
