/*
 * Finds text in the data tree by searching depth-first from a starting node through the rest of
 * the tree. Segment nodes are matched on their data elements joined with '*'. Transaction sets
 * that are still unparsed are matched on their raw segment strings. When one of those matches, it
 * is parsed so that the search can return the segment node inside it.
 */
using System;

namespace Calvirix.Edi.Bin
{
    public class SearchResultEventArg: EventArgs
    {
        public bool bEndOfDocumentReached { get; set; }
        public clsNodeD ndFound { get; set; }

        public SearchResultEventArg() { }
    }

    public static class Search
    {
        /// <summary>
        /// Searches ndD's own subtree first, so a match at ndD itself is returned. When that
        /// subtree has no match, NextNode moves on to the next sibling of ndD or of its nearest
        /// ancestor. Returns null once the end of the tree is passed.
        /// </summary>
        public static clsNodeD Execute(clsNodeD ndD, string sWhat, bool bMatchCase)
        {
            clsNodeD ndTarget = null;
            do
            {
                ndTarget = searchTree(ndD, sWhat, bMatchCase);
                if (ndTarget != null)
                    break;
                ndD = NextNode(ndD);
            }
            while (ndD != null);
            if (ndTarget != null && clsTreeD2.UnParsedTransmission(ndTarget))
            {
                clsTreeD2.PartialParse(ndTarget);
                ndTarget = searchTree(ndTarget, sWhat, bMatchCase);
            }
            return ndTarget;
        }

        /// <summary>
        /// Returns nd's next sibling, or that of the closest ancestor that has one; returns null
        /// when nd is in the last branch at every level.
        /// </summary>
        public static clsNodeD NextNode(clsNodeD nd)
        {
            clsNodeD nextNode = null;
            for (; nd != null; nd = nd.Parent as clsNodeD)
            {
                if (nd.NextNode != null)
                {
                    nextNode = nd.NextNode as clsNodeD;
                    break;
                }
            }
            return nextNode;
        }

        private static clsNodeD searchTree(clsNodeD ndRoot, string sWhat, bool bMatchCase)
        {
            clsNodeD ndTarget = null;

            if (ndRoot != null)
            {
                if (ndRoot.DNodeType == SDNode.Segment)
                {
                    if (matchDNode(ndRoot, sWhat, bMatchCase))
                        ndTarget = ndRoot;
                }
                else if (clsTreeD2.UnParsedTransmission(ndRoot))
                {
                    if (matchTransmission(ndRoot, sWhat, bMatchCase))
                        ndTarget = ndRoot;
                }
                else
                {
                    foreach (var nd in ndRoot.Nodes)
                    {
                        ndTarget = searchTree(nd as clsNodeD, sWhat, bMatchCase);
                        if (ndTarget != null)
                            break;
                    }
                }
            }
            return ndTarget;
        }

        private static bool matchDNode(clsNodeD ndD, string sWhat, bool bMatchCase)
        {
            bool bFound = false;
            // For example, elements NM1, IL and 1 give "NM1*IL*1", which "il*1" matches when case
            // is ignored, because both sides are uppercased.
            string s = string.Join("*", ndD.DataElements);
            if (!bMatchCase)
            {
                sWhat = sWhat.ToUpper();
                s = s.ToUpper();
            }
            if (s.IndexOf(sWhat) >= 0)
                bFound = true;
            return bFound;
        }

        private static bool matchTransmission(clsNodeD ndD, string sWhat, bool bMatchCase)
        {
            bool bFound = false;
            if (!bMatchCase)
                sWhat = sWhat.ToUpper();
            foreach (var s in ndD.Segments)
            {
                string ss = bMatchCase ? s : s.ToUpper();
                if (ss.IndexOf(sWhat) >= 0)
                {
                    bFound = true;
                    break;
                }
            }
            return bFound;
        }
    }
}
