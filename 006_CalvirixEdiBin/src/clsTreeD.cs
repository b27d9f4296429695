/*
 * Matches the segments of one transaction, in order, against the schema tree and builds the
 * matching document tree under the root document node. The schema cursor and the current document
 * parent move forward through each segment's match. Entering a loop or group pushes the pair onto
 * two stacks, and running out of siblings pops them. The stacks, the current split segment and the
 * transaction are static fields shared by every helper, so only one Parse can run at a time. The
 * first segment that cannot be matched records its position and an acknowledgment error, adds up
 * to ten error nodes, and stops the parse.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;

namespace Calvirix.Edi.Bin
{
    /*------------------------------------------------------
     * Analysis Core: Build Document Tree.
     De Dnode(parent)  Dnode(child)      Schema Segment/Usage
     ===================================================
     "ST" 2Nth  -->     "ST" ST          N  N
     "BHT"     -->     "S-R-O-T-ST" BHT          N, R, O, 1
     ""      -->     "BEG" BEG          N, R, O, 1
     "SAC"     --> Loop#1             N, O, M,*      
     "SAC"       -->  "SAC"  SAC             N, O, M
     "NM1"       -->  "NM1"  NM1             N, O, M
     "NM1"       -->  "NM1"  NM1             N, O, M

     "DTP"(?)        -->  "DTP201"  DTP         N, O, 49
     "DTP"(?)        -->  "DTP202"  DTP         N, O, 49
     "DTP"(?)        -->  "DTP203"  DTP         N, O, 49

     "HL" 0Nth  -->     "HL"           N  N
     "HL" 1Nth  -->     "HL"           N  N         

     "LX" 1Nth  -->     "LX" LX           N, R, O, 2000000
     "NM1"       -->  "NM1"  NM1             N, O, M
     "SV3"       -->  "SV3"  SV3             N, O,...

     "SV1"       -->  "SV1"  SV1             N, O, M, 300
     "NM1"       -->  "NM1"  SV1             N, O, M
     "SV1"       -->  "SV1"  SV1             N, O, M, 300
     "NM1"       -->  "NM1"  SV1             N, O, M
     "SV1-a"(?)  -->  "SV1-xx"   SVa             N, O, M
     "SV1-b"(?)  -->  "SV1-yy"   SVb             N, O, M
     "SV1-c"(?)  -->  "SV1-zz"   SVc             M
     ------------------------------------------------
    "N1" : 

    ST*834..SE, A???
    BGN over BHT    
    N1 -->elooop: N1\N3\N4-> ELS
    NY2*EF1-->HLs*ELsE/D?
    243*.............
    IEA...............
    -------------------------------------------------------*/
    public static class clsTreeD
    {
        /// <summary>
        /// The two stacks are always pushed and popped together. Each level pairs a loop or group
        /// schema node with the document parent to return to once that level's children are used
        /// up.
        /// </summary>
        private static Stack<clsNodeS> _stackS;
        private static Stack<clsNodeD> _stackD;

        /// <summary>
        /// NotMatched means the next schema node should be tried. Failed stops the whole parse at
        /// the current segment.
        /// </summary>
        private enum Result { Matched = 1, NotMatched, Failed }
        /// <summary>
        /// Holds the current segment split on the data element delimiter, so ma[0] is the segment
        /// id and ma[1] onward are its elements.
        /// </summary>
        private static string[] ma;
        private static CST _st;
        /// <summary>
        /// This index is zero-based, and acknowledgment errors report it plus one.
        /// </summary>
        private static int _CurrnetSegmentNumber;

        /// <summary>
        /// Progress and cancellation are handled only when both e and worker are supplied.
        /// </summary>
        public static void Parse(clsNodeD ndRootDoc, DoWorkEventArgs e = null, BackgroundWorker worker = null)
        {
            bool bBackground = e != null && worker != null;
            ndRootDoc.Nodes.Clear();       
            _stackS = new Stack<clsNodeS>();
            _stackD = new Stack<clsNodeD>();
            _st = ndRootDoc.Transaction;
            // -1 means no invalid segment was found. It changes only when a match fails.
            _st.InvalidSegmentPosition = -1;
            _st.InvalidDataElementPosition = 0;
            CEdiFile oEdiFile = _st.EdiFile;
            char cNormalDelimiter = oEdiFile.DeDelimiter;
            char cComponentDelimiter = oEdiFile.ComponentDeDelimiter;

            // The root's schema node is pushed first, so that popping it back off in
            // NextSchemaNode ends the parse.
            clsNodeS ndS = (clsNodeS)ndRootDoc.DnodeSchema.FirstNode; //--LS each transaction--   
            clsNodeD ndDocParent = ndRootDoc;
            PushNode(ndRootDoc.DnodeSchema, ndDocParent); //---LS top --
            int nIndex = 0;
            for (int iSeg = 0; iSeg < ndRootDoc.Segments.Count; iSeg++)
            {
                _CurrnetSegmentNumber = iSeg;
                ma = ndRootDoc.Segments[iSeg].Trim().Split(cNormalDelimiter);
                // ndS and ndDocParent are passed by ref, so the next segment starts matching from
                // where this one ended.
                if (MatchNode(ref ndS, ref ndDocParent, cComponentDelimiter) != Result.Matched)
                {
                    if (ndDocParent != null)
                    {
                        ndDocParent.Expand();
                        ndDocParent.EnsureVisible();
                    }
                    _st.InvalidSegmentPosition = iSeg;
                    _st.InvalidSegment = ndRootDoc.Segments[iSeg];
                    // Besides stopping here, the failing segment and up to nine that follow are
                    // shown as error nodes under the root.
                    buildErrorNodes(ndRootDoc.Segments, iSeg, ndRootDoc, cNormalDelimiter);
                    break;
                }
                //======update progress bar=========
                if (bBackground) //Background thread
                {
                    if (worker.CancellationPending)
                    {
                        e.Cancel = true;
                        break;
                    }
                    else
                    {
                        nIndex++;
                        // Progress is reported in batches of 200 segments, with any remainder sent
                        // after the loop. For example, 450 segments give two reports of 200 and a
                        // final report of 50.
                        if (nIndex == 200/*segments*/)
                        {
                            worker.ReportProgress(100, 200);
                            nIndex = 0;
                        }
                    }
                }
            }
            if(bBackground && nIndex > 0) worker.ReportProgress(100, nIndex);
        }

        /// <summary>
        /// Tries schema nodes in turn, starting at ndS, until one matches or fails. Each NotMatched
        /// result moves to the next sibling, or up a level through NextSchemaNode. For E-loop and
        /// E-segment groups, a miss becomes Failed if a required member is absent.
        /// </summary>
        private static Result MatchNode(ref clsNodeS ndS, ref clsNodeD ndDocParent, char cCelimiter)
        {
            Result e = Result.NotMatched;
            while (e == Result.NotMatched && ndS != null)
            {
                if (ndS.SnodeType == SDNode.Segment)
                    e = MatchSegment(ndS, ndDocParent, cCelimiter);
                else
                {
                    switch (ndS.SnodeSystemType)
                    {
                        case SDNodeSystem.LS:
                            e = MatchLoop(ref ndS, ref ndDocParent);
                            break;

                        case SDNodeSystem.HLS:
                            e = MatchHL(ref ndS, ref ndDocParent, cCelimiter);
                            break;

                        case SDNodeSystem.ELS:
                            e = MatchEloop(ref ndS, ref ndDocParent, cCelimiter);
                            if (e == Result.NotMatched && !validELoop(ndS, ndDocParent)) e = Result.Failed;
                            break;

                        case SDNodeSystem.ESS:
                            e = MatchEsegment(ndS, ndDocParent, cCelimiter);
                            if (e == Result.NotMatched && !validESegment(ndS, ndDocParent)) e = Result.Failed;
                            break;
                    }
                }
                // If no schema node is left to try, the segment is unexpected and the parse fails.
                if (e == Result.NotMatched && !NextSchemaNode(ref ndS, ref ndDocParent))
                {
                    setInvalidSegmentInfo(AK304Code.UnexpectedSegment, "Run out Snode to match");
                    e = Result.Failed;
                }
            }
            return e;
        }

        //Report required loops that are not matched
        private static bool validELoop(clsNodeS ndELoop, clsNodeD ndDocParent)
        {
            clsNodeS ndReqSegment1 = null;
            clsNodeD ndDoc = null;
            foreach (clsNodeD ndD in ndDocParent.Nodes)
            {
                if (ndD.DnodeSchema != null && ndD.DnodeSchema == ndELoop)
                {
                    ndDoc = ndD;
                    break;
                }
            }
            foreach (clsNodeS ndS in ndELoop.Nodes)
            {
                clsNodeS ndReqSegment = (clsNodeS)ndS.FirstNode;
                if (ndReqSegment != null && ndReqSegment.Usage == Usage.Required) //--required loop
                {
                    ndReqSegment1 = ndS;
                    if (ndDoc != null)
                    {
                        foreach (clsNodeD ndD in ndDoc.Nodes)
                        {
                            if (ndD.DnodeSchema != null && ndD.DnodeSchema == ndS) //--chidl found
                            {
                                ndReqSegment1 = null;
                                break;
                            }
                        }
                    }
                    if (ndReqSegment1 != null) setInvalidSegmentInfo(AK304Code.MandatorySegmentMissing, "Required loop not found: " + ndReqSegment1.Text);
                }
            }
            return (ndReqSegment1 == null);
        }
        //Report required segments that are not matched
        private static bool validESegment(clsNodeS ndESegment, clsNodeD ndDocParent)
        {
            clsNodeS ndReqSegment1 = null;
            clsNodeD ndDoc = null;
            foreach (clsNodeD ndD in ndDocParent.Nodes)
            {
                if (ndD.DnodeSchema != null && ndD.DnodeSchema == ndESegment)
                {
                    ndDoc = ndD;
                    break;
                }
            }
            foreach (clsNodeS ndS in ndESegment.Nodes)
            {
                if (ndS.Usage == Usage.Required) //--required loop
                {
                    ndReqSegment1 = ndS;
                    if (ndDoc != null)
                    {
                        foreach (clsNodeD ndD in ndDoc.Nodes)
                        {
                            if (ndD.DnodeSchema != null && ndD.DnodeSchema == ndS) //--chidl found
                            {
                                ndReqSegment1 = null;
                                break;
                            }
                        }
                    }
                    if (ndReqSegment1 != null) setInvalidSegmentInfo(AK304Code.MandatorySegmentMissing, "Required segment not found: " + ndReqSegment1.Text);
                }
            }
            return (ndReqSegment1 == null);
        }

        /// <summary>
        /// A segment matches when its id equals the schema id, the key in ma[1] fits, and the
        /// immediately preceding sibling count is below RepeatMax. For example, with RepeatMax 2
        /// and two matching NM1 nodes already last under the parent, a third NM1 is not matched
        /// here.
        /// </summary>
        private static Result MatchSegment(clsNodeS ndS, clsNodeD ndDocParent, char cCelimiter)
        {
            Result e = Result.NotMatched;
            int nRepeatCount = RepeatCount(ndDocParent, ndS);
            if (ma.Length > 1 && ma[0] == ndS.NodeId && MatchSegmentKey(ndS, ma[1], cCelimiter) && nRepeatCount < ndS.RepeatMax)
            {
                e = Result.Matched;
                BuildSegmentNode(ndDocParent, ndS, nRepeatCount + 1);
            }
            else
            {
                // A required segment that has already occurred lets the next schema node try. If
                // it has never occurred, the parse fails, and the message depends on whether only
                // the qualifier was wrong.
                if (ndS.Usage == Usage.Required)
                {
                    if (nRepeatCount > 0) //--already found, defer to next node
                        e = Result.NotMatched;
                    else
                    {
                        e = Result.Failed;
                        if (ma[0] == ndS.NodeId)
                            setInvalidSegmentInfo(AK304Code.UnexpectedSegment, "Incorrect Qualifier.  Expecting:" + ndS.Text);
                        else
                            setInvalidSegmentInfo(AK304Code.UnexpectedSegment, "Required segment not found:" + ndS.Text);
                    }
                }
                else
                    e = Result.NotMatched;
            }
            return e;
        }

        /// <summary>
        /// A loop is entered when its first child segment's id matches and the loop key fits. The
        /// loop and the current parent are pushed so that matching can come back here later. A
        /// numbered loop node and its first segment are built, and matching then continues inside
        /// the loop from that first child.
        /// </summary>
        private static Result MatchLoop(ref clsNodeS ndS, ref clsNodeD ndDocParent)
        {
            Result e = Result.NotMatched;
            clsNodeS ndChild = (clsNodeS)ndS.FirstNode;
            int nRepeatCount = RepeatCount(ndDocParent, ndS);
            if (ma[0] == ndChild.NodeId && MatchLoopKey(ndS) && nRepeatCount < ndS.RepeatMax)
            {
                PushNode(ndS, ndDocParent);
                clsNodeD ndDoc = BuildSystemNode(ndDocParent, ndS, nRepeatCount + 1);
                BuildSegmentNode(ndDoc, ndChild, 1);
                ndDocParent = ndDoc;
                ndS = ndChild;
                e = Result.Matched;
            }
            else
            {
                // Whether a loop is required is taken from the usage of its first segment.
                if (ndChild.Usage == Usage.Required)
                {
                    if (nRepeatCount > 0) //--already found, defer to next node
                        e = Result.NotMatched;
                    else
                    {
                        if (ma[0] == ndChild.NodeId)
                            setInvalidSegmentInfo(AK304Code.UnexpectedSegment, "Invalid Qualifier:" + ndChild.Text);
                        else
                            setInvalidSegmentInfo(AK304Code.UnexpectedSegment, "Required loop not found:" + ndS.Text);
                        e = Result.Failed;
                    }
                }
                else
                    e = Result.NotMatched;
            }
            return e;
        }

        //A??*HLS*0*1*Billing Provider Hierarchical Level
        private static Result MatchHL(ref clsNodeS ndS, ref clsNodeD ndDocParent, char cCelimiter)
        {
            // HL segments are matched by the level code in ma[3], so a line needs at least four
            // elements. Each child loop of the HLS group is tried in order, and the first whose
            // key list contains the code wins.
            if (ma[0] != "HL")
                return Result.NotMatched;
            if (ma.Length <= 3) return Result.NotMatched; //Short line
            clsNodeS ndHL = (clsNodeS)ndS.FirstNode;
            for (; ndHL != null; ndHL = (clsNodeS)ndHL.NextNode) //==== Find an HL matched based on KEY
            {
                if (MatchKey(ndHL, ma[3], cCelimiter))
                {
                    PushNode(ndS, ndDocParent);  //--For HLS
                    // The HL group node is reused when it is the parent's last child. The level's
                    // loop node and its HL segment go beneath it.
                    clsNodeD nd1 = BuildSystemNode(BuildEquivRootNode(ndDocParent, ndS), ndHL, 1);
                    BuildSegmentNode(nd1, (clsNodeS)ndHL.FirstNode, 1); //--build HL
                    string sID = ma[1].Trim();
                    // The transaction's entry stored under the HL id in ma[1] is linked to the new
                    // level node.
                    _st.HLXs[sID].DocNode = nd1;
                    ndDocParent = nd1;                    
                    ndS = (clsNodeS)ndHL.FirstNode;//--For subsequent segments
                    return Result.Matched;
                }
            }
            return Result.NotMatched;
        }

        /// <summary>
        /// Only the first segment id of the first child loop is checked against ma[0]. The key is
        /// then read from the element at the group's KeyDEPosition. For example, a KeyDEPosition of
        /// 3 compares ma[3] with each child loop's key list.
        /// </summary>
        private static Result MatchEloop(ref clsNodeS ndS, ref clsNodeD ndDocParent, char cCelimiter)
        {
            clsNodeS ndNode = (clsNodeS)ndS.FirstNode.FirstNode;
            if (ndNode.NodeId != ma[0]) 
                return Result.NotMatched;
            
            int nKeyDE = ndS.KeyDEPosition;
            if (ma.Length <= nKeyDE) return Result.NotMatched; //Short line
            ndNode = (clsNodeS)ndS.FirstNode; //An segment in LS
            for (; ndNode != null; ndNode = (clsNodeS)ndNode.NextNode)
            {
                if (MatchKey(ndNode, ma[nKeyDE], cCelimiter))
                {
                    PushNode(ndS, ndDocParent);
                    clsNodeD ndChild = BuildSystemNode(BuildEquivRootNode(ndDocParent, ndS), ndNode, 1);
                    BuildSegmentNode(ndChild, (clsNodeS)ndNode.FirstNode, 1);
                    ndDocParent = ndChild;
                    ndS = (clsNodeS)ndNode.FirstNode;
                    return Result.Matched;
                }
            }
            return Result.NotMatched;
        }

        /// <summary>
        /// The group's children are segments themselves. A match adds a segment under the group
        /// node and does not push or descend, so the next segment is tried against this same group
        /// node again.
        /// </summary>
        private static Result MatchEsegment(clsNodeS ndS, clsNodeD ndDocParent, char cCelimiter)
        {
            clsNodeS ndNode = (clsNodeS)ndS.FirstNode;
            if (ndNode.NodeId != ma[0])
                return Result.NotMatched;
            
            int nKeyDe = ndS.KeyDEPosition;
            if (ma.Length <= nKeyDe) return Result.NotMatched; //Short line
            for (; ndNode != null; ndNode = (clsNodeS)ndNode.NextNode)
            {
                if (MatchKey(ndNode, ma[nKeyDe], cCelimiter))
                {
                    //--Since all segments are optional, the absense is taken as a part of case in ESS.
                    BuildSegmentNode(BuildEquivRootNode(ndDocParent, ndS), ndNode, 1);
                    return Result.Matched;
                }
            }
            return Result.NotMatched;
        }

        /// <summary>
        /// Consecutive matches share one group node, because the existing group is reused only
        /// while it is still the parent's last child. Any node added in between causes a new group
        /// to be started.
        /// </summary>
        private static clsNodeD BuildEquivRootNode(clsNodeD ndDocParent, clsNodeS ndSma)
        {
            clsNodeD nd = GetEquivalentRootNodeD(ndDocParent, ndSma);
            if (nd == null)
                nd = BuildSystemNode(ndDocParent, ndSma, 1);
            return nd;
        }

        /// <summary>
        /// Loop and group nodes are built without segment data, labeled with the schema
        /// description, and numbered by nth.
        /// </summary>
        private static clsNodeD BuildSystemNode(clsNodeD ndDocParent, clsNodeS ndSma, int nth)
        {
            clsNodeD nd = new clsNodeD(_st.EdiFile, ndSma, null, ndSma.Description);
            nd.Nth = nth;
            ndDocParent.Nodes.Add(nd);
            return nd;
        }

        /// <summary>
        /// Segment nodes carry the current split segment and its zero-based position in the
        /// transaction.
        /// </summary>
        private static void BuildSegmentNode(clsNodeD ndDocParent, clsNodeS ndSchema, int nth)
        {
            clsNodeD nd = new clsNodeD(_st.EdiFile, ndSchema, ma, null);
            nd.SegmentNumber = _CurrnetSegmentNumber;
            nd.Nth = nth;
            ndDocParent.Nodes.Add(nd);
        }

        /// <summary>
        /// Only the first component of a composite value is compared, and the comparison ignores
        /// case. For example, schema key "AB,CD" matches the value "cd:1" when ':' is the component
        /// delimiter. An empty schema key never matches here.
        /// </summary>
        private static bool MatchKey(clsNodeS ndS, string sKey, char cCelimiter)
        {
            bool bMatched = false;
            //---check for component data element
            if (sKey.IndexOf(cCelimiter) >= 0)
            {
                var sa = sKey.Split(cCelimiter);
                sKey = sa[0];
            }
            if (ndS.Key.Length > 0)
            {
                var sa = ndS.Key.Split(',');
                foreach (string s in sa)
                {
                    if (s.ToUpper() == sKey.ToUpper())
                    {
                        bMatched = true;
                        break;
                    }
                }
            }
            return bMatched;
        }

        /// <summary>
        /// An empty loop key always matches. Otherwise, the element at KeyDEPosition must equal the
        /// key exactly, with case-sensitive comparison and no component splitting. A KeyDEPosition
        /// of 0 compares the segment id itself.
        /// </summary>
        private static bool MatchLoopKey(clsNodeS ndS)
        {

            if (ndS.Key.Length == 0) return true;
            if (ma.Length <= ndS.KeyDEPosition) return false; //Short line
            return (ma[ndS.KeyDEPosition] == ndS.Key);
        }

        /// <summary>
        /// Unlike MatchKey, an empty schema key counts as a match. Otherwise, the first component
        /// is compared case-insensitively with each comma-separated key.
        /// </summary>
        private static bool MatchSegmentKey(clsNodeS ndS, string sKey, char cCelimiter)
        {
            bool bMatched = false;
            if (ndS.Key.Length == 0) //==No Key required.
                bMatched = true;
            else
            {              
                if (sKey.IndexOf(cCelimiter) >= 0) //---check for component data element 
                {
                    var sa = sKey.Split(cCelimiter);
                    sKey = sa[0];
                }
                //---Multiple keys allowed (e.g. A exclusive to B or C)
                var sKeys = ndS.Key.Split(',');
                foreach (string s in sKeys)
                {
                    if (s.ToUpper() == sKey.ToUpper())
                    {
                        bMatched = true;
                        break;
                    }
                }
            }
            return bMatched;
        }

        //Find a schema node for following parsing data.
        private static bool NextSchemaNode(ref clsNodeS ndSchema, ref clsNodeD ndDocParent)
        {
            bool bNotEOD = true;
            if (ndSchema.NextNode == null)
            {
                if (_stackS.Count == 0)
                    bNotEOD = false;
                else
                {
                    ndSchema = _stackS.Pop();
                    ndDocParent = _stackD.Pop();
                    if (_stackS.Count == 0) return false;
                    // Groups such as HLS, ELS and ESS have RepeatMax 0, so they are always retried
                    // after being popped.
                    if (ndSchema.RepeatMax > 0 && RepeatCount(ndDocParent, ndSchema) >= ndSchema.RepeatMax)
                        bNotEOD = NextSchemaNode(ref ndSchema, ref ndDocParent);
                }
            }
            else
                ndSchema = (clsNodeS)ndSchema.NextNode;
            return bNotEOD;
        }

        private static void PushNode(clsNodeS ndSchema, clsNodeD ndDocParent)
        {
            _stackS.Push(ndSchema);
            _stackD.Push(ndDocParent);
        }

        /// <summary>
        /// The acknowledgment receives the one-based segment number, the segment id and the error
        /// code.
        /// </summary>
        private static void setInvalidSegmentInfo(AK304Code code, string sError)
        {
            _st.Ack.AddSegmentError(_CurrnetSegmentNumber + 1, ma[0], code);
        }

        //When parsing error is encountered, build remained nodes of which segment is unknown.
        private static void buildErrorNodes(List<string> segments, int nFirst, clsNodeD ndErrorRoot, char cDE)
        {
            // At most ten segments are added, starting with the failing one, and none of them has
            // a schema node.
            int i = 10;
            while (nFirst < segments.Count && i-- > 0)
            {
                var ma = segments[nFirst++].Split(cDE);
                var nd = new clsNodeD(_st.EdiFile, null, ma, null);
                nd.ImageKey = "error";
                nd.SelectedImageKey = "error";
                ndErrorRoot.Nodes.Add(nd);
            }
        }

        //The number of same schema node under the parent node.
        private static int RepeatCount(clsNodeD ndParent, clsNodeS ndSchema)
        {
            // Only the parent's last child is inspected, and its Nth is returned. For example,
            // children ending in NM1 (Nth 1) and NM1 (Nth 2) give 2. If any other node comes after
            // them, the result is 0.
            int n = 0;
            var ndLast = (clsNodeD)ndParent.LastNode;
            if (ndLast != null && ndLast.DnodeSchema == ndSchema)
                n = ndLast.Nth;
            return n;
        }

        private static int RepeatCount2(clsNodeD ndParent, clsNodeS ndSchema)
        {
            int n = 0;
            foreach (clsNodeD nd in ndParent.Nodes)
                if (nd.DnodeSchema == ndSchema) n++;
            return n;
        }

        private static clsNodeD GetEquivalentRootNodeD(clsNodeD ndParent, clsNodeS ndSchema)
        {
            clsNodeD nd = null;
            var ndLast = (clsNodeD)ndParent.LastNode;
            if (ndLast != null && ndLast.DnodeSchema == ndSchema)
            {
                nd = ndLast;
            }
            return nd;
        }        
    }
}
