/*
 * Turns one '*'-split schema line into a tree node, which is either a system node (an "A??" line
 * for a loop, HL group, E-loop group or E-segment group) or a segment node (second field "?0").
 * The constructor parses the fields into Key, KeyDEPosition, Usage, RepeatMax, DeUsage and
 * Description. It then sets the node's display text and image. The document tree builder reads
 * these properties to match data segments. Document nodes built from this schema node can be
 * recorded in DocNodes through AddDocNode.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

namespace Calvirix.Edi.Bin
{
    /*--------------------------------------------------
     * SNode processing: HL, L..., ELL, ELS, ESS
     * DataItem processing: C* --> 
     * -------------------------------------------------*/
    public class clsNodeS : TreeNode
    {
        /// <summary>
        /// Set only while parsing the schema line and shown only in DebugInfo; matching reads
        /// KeyDEPosition instead.
        /// </summary>
        private int KeySegmentPosition; //Id segment position     
        private string _deUsage = "";

        public SDNode SnodeType { get; private set; }
        public SDNodeSystem SnodeSystemType { get; private set; }
        public string Description { get; private set; }
        public string Key { get; private set; }
        public string NodeId { get; private set; }
        public string LoopName { get; private set; }
        public Usage Usage { get; set; }
        public int RepeatMax { get; private set; }

        //Sample: "R-SR-S-I6::S:O-R"
        public int KeyDEPosition { get; private set; }
        /// <summary>
        /// The setter stores the value first, then validates it by splitting on '-'. Each part must
        /// be non-empty and must start with R, S or N, otherwise it throws. For example,
        /// "R-S:S:O-N" splits into "R", "S:S:O" and "N", and all three pass.
        /// </summary>
        public string DeUsage
        {
            get { return _deUsage; }
            private set
            {
                _deUsage = value;
                // A null or empty value is stored without checks, which is what lets the
                // constructor start DeUsage at "".
                if (string.IsNullOrEmpty(value)) return;
                var eds = value.Split('-');
                foreach (string s in eds)
                {
                    // Two adjacent dashes, as in "R--S", produce an empty part and throw here.
                    if(string.IsNullOrEmpty(s)) throw new Exception("Invalid DE usage string: Empty");
                    string s1 = s.Substring(0, 1);
                    if (s1 != "R" && s1 != "S" && s1 != "N")
                        throw new Exception("Invalid DE usage string:" + value);
                    if (s1.IndexOf(':') >= 0)
                    {
                        var cs = s1.Split(':');
                        foreach (string ss in cs)
                        {
                            if (string.IsNullOrEmpty(ss)) throw new Exception("Invalid Component DE usage string: Empty");
                            string s11 = ss.Substring(0, 1);
                            if (ss != "R" && ss != "O" && ss != "N")
                                throw new Exception("Invalid Component DE usage string:" + value);
                        }
                    }
                }
            }
        }

        private List<clsNodeD> _docNodes = new List<clsNodeD>();
        public List<clsNodeD> DocNodes { get { return _docNodes; } }

        /// <summary>
        /// Builds a multi-line text of type, id, usage, repeat limit and key position, ending with
        /// the count of attached document nodes.
        /// </summary>
        public string DebugInfo
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("SNode Type=" + DebugNodeType() + Environment.NewLine +
                    "NodeId=(" + NodeId + ")" + Environment.NewLine +
                    "Usage=" + Usage.ToString() + Environment.NewLine +
                    "Max Repeat Count=" + RepeatMax.ToString() + Environment.NewLine +
                    "Key=[" + Key + "] Pos=[Seg:" + KeySegmentPosition.ToString() + ", DE:" + KeyDEPosition.ToString() + "]" + Environment.NewLine +
                    "Dnode:" + Environment.NewLine);
                sb.Append(_docNodes.Count.ToString() + " NodeD are pointed to by this NodeS.");
                return sb.ToString();
            }
        }

        private string DebugNodeType()
        {
            string s = SnodeType.ToString();
            if (SnodeType == SDNode.System) s += ", " + SnodeSystemType.ToString();
            return s;
        }

        /// <summary>
        /// Key and DeUsage are set before parsing because Display reads Key.Length, and not every
        /// line type assigns Key.
        /// </summary>
        public clsNodeS(string[] aSegment)
        {
            Key = "";
            DeUsage = "";
            ParseSchemaLine(aSegment);
        }
        
        public void AddDocNode(clsNodeD ndDoc)
        {
            _docNodes.Add(ndDoc);
        }
        private void ParseSchemaLine(string[] a)
        {
            // In a system line, a[1] picks the type, and each type keeps its values at different
            // field positions.
            if (a[0] == "A??") //--System Node
            {
                SnodeType = SDNode.System;
                switch (a[1])
                {
                    case "LS":  //-------System segments---------------->>>
                        SnodeSystemType = SDNodeSystem.LS;
                        NodeId = "LS";
                        LoopName = a[2];
                        // Convert.ToInt32 throws a FormatException if this field is not a number.
                        RepeatMax = Convert.ToInt32(a[3]);
                        Key = a[4];
                        Description = a[5];
                        KeySegmentPosition = 0;
                        KeyDEPosition = 0;
                        // A seventh field gives the key element position. For example,
                        // "A??*LS*2000D*100*VCV*Subscriber Level*2" gives RepeatMax 100, Key
                        // "VCV", KeySegmentPosition 1 and KeyDEPosition 2. A seventh field of "0"
                        // leaves both positions at 0.
                        if(a.Length > 6)
                        {
                            KeySegmentPosition = 1;
                            KeyDEPosition = Convert.ToInt32(a[6]);
                            if (KeyDEPosition == 0) KeySegmentPosition = 0;
                        }           
                        //"A??*LS*2000A*1*1000A
                        //"A??*LS*2000D*100*VCV*Subscriber Level*2*IDX$"
                        break;

                    // For "A??*HLS*0*1*Billing Provider Hierarchical Level", KeySegmentPosition is
                    // 0, KeyDEPosition is 1 and Description is the last field. RepeatMax stays 0,
                    // because this line type has no repeat field.
                    case "HLS":
                        SnodeSystemType = SDNodeSystem.HLS;
                        NodeId = "HLS";
                        KeySegmentPosition = Convert.ToInt32(a[2]);
                        KeyDEPosition = Convert.ToInt32(a[3]);
                        Description = a[4];
                        //A??*HLS*0*1*Billing Provider Hierarchical Level
                        break;

                    // For "A??*ELS*31*3*AAB*Claim Information", KeySegmentPosition is 31,
                    // KeyDEPosition is 3 and Description is "AAB". The E-loop matcher later
                    // compares data element 3 of a segment with its child loops' keys.
                    case "ELS":
                        SnodeSystemType = SDNodeSystem.ELS;
                        NodeId = "ELS";
                        KeySegmentPosition = Convert.ToInt32(a[2]);
                        KeyDEPosition = Convert.ToInt32(a[3]);
                        Description = a[4];   
                        //A??*ELS*31*3*AAB*Claim Information
                        break;

                    // For ESS, a[2] must be numeric, because it becomes the key element position.
                    // KeySegmentPosition and RepeatMax stay 0.
                    case "ESS":
                        SnodeSystemType = SDNodeSystem.ESS;
                        NodeId = "ESS";
                        KeyDEPosition = Convert.ToInt32(a[2]);
                        Description = a[3];   
                        //"A??*ESS*DTP*S*Ortho Visit Dates*DK$"
                        break;
                }
            }                
            else if (a[1] == "?0") //---Segment node
            {
                // The field layout is id, "?0", usage letter, repeat limit, description, then an
                // optional key or attribute block. For example, "NM1*?0*R*1*Name*85" gives NodeId
                // "NM1", Usage Required, RepeatMax 1, Description "Name" and Key "85".
                NodeId = a[0];
                Usage = UsageCode(a[2]);
                SnodeType = SDNode.Segment;
                RepeatMax = Convert.ToInt32(a[3]);
				Description = a[4];
                if(a.Length > 5)
                {
					string s = a[5];
                    // A field starting with "%%" (and longer than that) holds attributes. Any
                    // other field is used whole as the key, which may list comma-separated
                    // alternatives.
                    if (s.Length > 2 && s.Substring(0, 2) == "%%") //Definitiion with attributes
                    {
                        parseAttributes(s);
                    }
                    else
                        Key = a[5];      //NEW Definition with one attribute: K = NM1*87*...
                }
            }
            // The text and image are computed once, after all fields are known. Later changes,
            // such as RelaxTree changing Usage, do not update them.
            Text = Display();
            SetNodeImage();
        }

        //======== Read the Attributes of Each Segment Definition =================================
        //Ex: "%%K=PS1$"
        //Ex: "%%V=F-M-S:R-N-S:R-N:N-N%%$"   for itemized
        //Ex:"%%K=BHT*RF%%$"
        //Ex:"%%V=R-R-N-S-S-S%%K=BHT*RF%%$"   for shortcut
        //Ex:"%%V=S%%$"   //Component element: {Usage = R, O, N}   for Auth DE in BG segment.
        private void parseAttributes(string s)
        {
            if (s.Length > 2 && s.Substring(0, 2) == "%%")
            {
                // After "%%" is dropped, the text is split on '%'. For example, "%%V=R-S%%K=BHT"
                // becomes "V=R-S", "" and "K=BHT". The empty piece names neither K nor V and is
                // ignored. If an attribute is repeated, the later one wins.
                string[] a = s.Substring(2, s.Length - 2).Trim().Split('%');
                foreach (string attrib in a)
                {
                    var sa = attrib.Split('=');
                    if (sa[0] == "K")
                        Key = sa[1]; //----Segment key ---
                    else if (sa[0] == "V")
                        DeUsage = sa[1]; //-----long usage----
                }
            }
        }
        
        /// <summary>
        /// Builds the tree label. For example, segment NM1 with description "Name", key "85" and
        /// usage Required shows as "NM1 Name [85] (R)". An LS loop shows as "Loop " plus the loop
        /// name, the description and the key in brackets when present.
        /// </summary>
        private string Display()
        {
            string s = "";
            switch (SnodeType)
            {
                case SDNode.System:
                    switch (NodeId)
                    {
                        case "LS":
                            s = "Loop " + LoopName + " " + Description;
                            if(Key.Length > 0) s += " [" + Key + "]";
                            break;

                        case "HLS":
                            s = "HL " + Description;
                            break;

                        case "ELS":
                            s = "E Loops-" + Description;
                            break;

                        case "ESS":
                            s = "E Segments-" + Description;
                            break; 

                        default:
                            s = "???";
                            break; 
                    }
                    break;

                case SDNode.Segment:
                    s = NodeId + " " + Description;
                    if (Key.Length > 0) s += " [" + Key + "]";
                    if (Usage == Usage.Required) s += " (R)";
                    break;

                default:
                    s = "Unknow node:" + NodeId + ":" + Description;
                    break;
            }
            return s;
        }

        /// <summary>
        /// The image keys must exist in the owning TreeView's image list. A system node's open or
        /// closed image is chosen once, from its state when this runs.
        /// </summary>
        private void SetNodeImage()
        {
            switch (SnodeType)
            {
                case SDNode.System:
                    if (IsExpanded)
                    {
                        ImageKey = "open";
                        SelectedImageKey = "open";
                    }
                    else
                    {
                        ImageKey = "closed";
                        SelectedImageKey = "closed";
                    }
                    break;
                case SDNode.Segment:
                    ImageKey = "data";
                    SelectedImageKey = "data";
                    break;
                default:
                    ImageKey = "error";
                    SelectedImageKey = "error";
                    break;
            }
        }

        /// <summary>
        /// The code is trimmed and upper-cased before mapping, so " s " becomes IsOptional. An
        /// empty or unlisted letter gives Unknown.
        /// </summary>
        private Usage UsageCode(string sUsage)
        {
            Usage e = Usage.Unknown;
            switch (sUsage.Trim().ToUpper())
            {
                case "R":
                case "M":
                    e = Usage.Required;
                    break;

                case "O":
                case "S":
                case "C":
                    e = Usage.IsOptional;
                    break;

                case "X":
                    e = Usage.Relational;
                    break;

                case "N":
                    e = Usage.NotUsed;
                    break;

                default:
                    e = Usage.Unknown;
                    break;
            }
            return e;
        }
    }

    /*----------------------------------------------------
     * Schema Nodes are organzied in a tree unlike Data Nodes.
     * As an instance of schema node, clsNodeD can have more than one parent.
     * Thus, the type of parent is not definite but diverse. 
     * -----------------------------------------------------*/
    /*--Schema file format
    A??*type(2000,2000A,2010A,1000A,ESS,ELS,HLS)*count/type*code or name or {LS|ELS|HLS}
    LE, HLE, ELE
    ?1*usage*count*name
    NM1*IL**2*shortcut
    %%...$
    Sample:
    A??*LS*2000B*100*202*Subscriber Hierarchical Level
    A??*HLS*0*1*Billing Provider Hierarchical Level
    A??*ELS*31*3*AAB*Claim Information
    A??*ESS*DTP*S*Ortho Visit Dates*DK$
    ?0*R*1*HL
    ?0*R*1*NM1*%%K=PS1*V=R-R-S-S-N-N-N-N-N-N%%$
    %%B1!---Additional Notifications--!NTQ,NTE$
    ?0**20*K3
    A??*LE
    A??*HLE
    A??*ELE
    A??*ESE

    Ej segment has details
    %%V=R-R-N-S-S-S%%K=BHT*RF%%$ for shortcut
    %%V=F-M-S:R-N-S:R-N:N-N%%$   for itemized
    %%K=PS1$
    %%V=S%%$   //for Component element: {Usage = R, O, N}
    */
}
