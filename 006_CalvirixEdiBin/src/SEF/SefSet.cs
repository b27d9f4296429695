/*
 * Turns a transaction set's DefString into a tree of NodeS objects. ParseTransactionSet strips
 * leading "^" characters and hands the rest to buildSyntaxTree, which takes the loop header in
 * front of the first "[", splits the remainder into top-level "[segment]" and "{loop}" tokens with
 * splitSegmentLoop, and recurses into the inner text of each loop. parseLoop pulls a loop's name
 * and repeat count out of its header, and parseSegment decodes one bracketed segment reference
 * into name, requirement, ordinal, mask, usage and repeat count. Malformed text raises an
 * Exception that includes the offending part.
 */
namespace Calvirix.Edi.Bin.SEF
{
    using System;
    using System.Collections.Generic;
    using System.Text;

    /// <summary>
    /// Summary description for SefSet.
    /// </summary>
    internal class SefSet
    {
        /// <summary>
        /// Parses the Transaction Set.
        /// </summary>
        /// <param name="ts">The defintion data.</param>
        internal static void ParseTransactionSet(SefTS ts)
        {
            string s = ts.DefString;
            // An empty DefString, or one made only of "^", makes Substring throw once the string
            // is empty.
            while (s.Substring(0, 1) == "^")
            {
                s = s.Substring(1, s.Length - 1);
            }

            ts.Root = buildSyntaxTree(s);
        }

        /// <summary>
        /// Builds the syntax tree.
        /// </summary>
        /// <param name="s">The s.</param>
        /// <returns>The node of syntx tree.</returns>
        private static NodeS buildSyntaxTree(string s)
        {
            // The header is everything before the first "[" anywhere in the text; text with no "["
            // gives x1 of -1 and Substring throws.
            int x1 = s.IndexOf('[');
            string sLoop;
            int nRepeat;

            // e.g.: [0300_HEALTH_CARE_CLAIM_STATUS_NOTIFICATION]
            parseLoop(s.Substring(0, x1), out sLoop, out nRepeat);

            // The requirement marker is removed from the name after parseLoop has cut away the
            // suffixes.
            UserRequirementKind urk = SefUtil.getUserRequirement(sLoop);
            if (urk != UserRequirementKind.Default)
            {
                sLoop = sLoop.Substring(1, sLoop.Length - 1);
            }

            NodeS nd = new NodeS(sLoop);
            nd.Repeat = nRepeat;
            nd.UserRequirement = urk;

            // The rest starts at the first "[", so "0100[ST][BHT]{2000:>1[HL]}" gives the header
            // "0100" and the tokens "[ST]", "[BHT]" and "{2000:>1[HL]}".
            s = s.Substring(x1, s.Length - x1);

            foreach (string st in splitSegmentLoop(s))
            {
                int z = st.Length;
                // Every token from splitSegmentLoop starts and ends with its own bracket or brace,
                // so z is at least 2 and the end test is safe to index.
                if ((st.Substring(0, 1) == "[") && (st.Substring(z - 1, 1) == "]"))
                {
                    // segment
                    nd.Nodes.Add(parseSegment(st));
                }
                else if ((st.Substring(0, 1) == "{") && (st.Substring(z - 1, 1) == "}"))
                {
                    // loop
                    string sTemp = st.Substring(1, z - 2);

                    nd.Nodes.Add(buildSyntaxTree(sTemp));
                }
                else
                {
                    throw new Exception("Invalid token in BuildSyntaxTree:" + st);
                }
            }

            return nd;
        }

        /// <summary>
        /// Parses the segment.
        /// </summary>
        /// <param name="s">The text to parse.</param>
        /// <returns>The segment node.</returns>
        private static NodeS parseSegment(string s)
        {
            // The outer brackets are removed; the fields are the segment part, usage and repeat
            // count.
            s = s.Substring(1, s.Length - 2);
            string[] ss = s.Split(',');

            string sSeg = ss[0];

            UserRequirementKind urk = SefUtil.getUserRequirement(sSeg);
            if (urk != UserRequirementKind.Default)
            {
                sSeg = sSeg.Substring(1, sSeg.Length - 1);
            }

            int n;
            int nOrdinal = 0;
            int nMask = 0;
            // The "@" ordinal is cut before the "*" mask, so the text must read name*mask@ordinal:
            // "REF*3@5" gives ordinal 5, mask 3 and name "REF", while "REF@5*3" fails because
            // "5*3" is not an integer.
            if ((n = sSeg.IndexOf('@')) > 0)
            {
                if (!int.TryParse(sSeg.Substring(n + 1, sSeg.Length - n - 1), out nOrdinal))
                {
                    throw new Exception("Invalid ordinal in segment def:" + s);
                }

                sSeg = sSeg.Substring(0, n);
            }

            // The "> 0" tests mean a "@" or "*" in the first position is not taken as a suffix and
            // stays in the name.
            if ((n = sSeg.IndexOf('*')) > 0)
            {
                if (!int.TryParse(sSeg.Substring(n + 1, sSeg.Length - n - 1), out nMask))
                {
                    throw new Exception("Invalid mask in segment def:" + s);
                }

                sSeg = sSeg.Substring(0, n);
            }

            NodeS nd = new NodeS(sSeg);
            nd.Ordinal = nOrdinal;
            nd.UserRequirement = urk;
            nd.Mask = nMask;

            if (ss.Length > 1)
            {
                nd.NodeUsage = SefUtil.GetDeUsage(ss[1]);
            }

            if (ss.Length > 2)
            {
                // A repeat field starting with ">" means no upper bound and is stored as
                // int.MaxValue; without a third field Repeat is not assigned here.
                if (ss[2].StartsWith(">"))
                {
                    nd.Repeat = int.MaxValue;
                }
                else if (!int.TryParse(ss[2], out n))
                {
                    throw new Exception("Invalid segment repeat count:" + s);
                }
                else
                {
                    nd.Repeat = n;
                }
            }

            return nd;
        }

        /// <summary>
        /// Parses the loop.
        /// </summary>
        /// <param name="sLoop">The source string</param>
        /// <param name="Name">The loop ID</param>
        /// <param name="Repeat">The repeat count</param>
        private static void parseLoop(string sLoop, out string Name, out int Repeat)
        {
            // A header with no ":" part repeats once.
            Repeat = 1;
            Name = string.Empty;

            //// remove field separator
            int n = sLoop.IndexOf('+');
            if (n >= 0)
            {
                // Text after "+" and then after "-" is dropped before the ordinal and repeat are
                // looked at.
                sLoop = sLoop.Substring(0, n);
            }

            n = sLoop.IndexOf('-');
            if (n >= 0)
            {
                sLoop = sLoop.Substring(0, n);
            }

            //// ordinal
            n = sLoop.IndexOf('@');
            // The "@" cut happens before the ":" search, so "2000:5@1" gives Repeat 5, but
            // "2000@1:5" loses the ":5" and keeps Repeat 1.
            if (n >= 0)
            {
                sLoop = sLoop.Substring(0, n);
            }

            n = sLoop.IndexOf(':');
            if (n >= 0)
            {
                int nRepeat;
                string sRepeat = sLoop.Substring(n + 1, sLoop.Length - n - 1);

                // An empty repeat after ":", as in "2000:", makes Substring throw instead of
                // reaching the invalid-repeat exception.
                if (sRepeat.Substring(0, 1) == ">")
                {
                    Repeat = int.MaxValue;
                }
                else if (int.TryParse(sRepeat, out nRepeat))
                {
                    Repeat = nRepeat;
                }
                else
                {
                    throw new Exception("Invalid loop repeat:" + sLoop);
                }

                sLoop = sLoop.Substring(0, n);
            }

            Name = sLoop;
        }

        /// <summary>
        /// Split the sequence pattern string by loop and segments.
        /// </summary>
        /// <param name="s">The sequence pattern [S]{L}</param>
        /// <returns>A list of S or L.</returns>
        private static List<string> splitSegmentLoop(string s)
        {
            // bufS holds an open segment token and bufL an open loop token; k is 0 between tokens,
            // 1 inside a segment and 2 inside a loop, and nLoopLevel counts open braces.
            StringBuilder bufS = null;
            StringBuilder bufL = null;
            List<string> xSort = new List<string>();

            char[] cs = s.ToCharArray();
            int k = 0;
            int nLoopLevel = 0;

            // s[k]
            for (int i = 0; i < cs.Length; i++)
            {
                char ch = cs[i];
                switch (k)
                {
                    // waiting
                    case 0:
                        {
                            // Between tokens no buffer may be open and the brace depth must be
                            // zero.
                            if (bufS != null || bufL != null || nLoopLevel != 0)
                            {
                                throw new Exception("Invalid state 0");
                            }

                            if (ch == '[')
                            {
                                bufS = new StringBuilder();
                                bufS.Append(ch);
                                k = 1;
                            }
                            else if (ch == '{')
                            {
                                nLoopLevel++;
                                bufL = new StringBuilder();
                                bufL.Append(ch);
                                k = 2;
                            }
                            else
                            {
                                // Any other character between tokens, including a stray "}", is
                                // skipped.
                                k = 0;
                            }

                            break;
                        }

                    case 1:
                        {
                            // The segment text keeps its brackets; a bracket or brace inside a
                            // segment is rejected.
                            bufS.Append(ch);
                            if (ch == ']')
                            {
                                xSort.Add(bufS.ToString());
                                bufS = null;
                                k = 0;
                            }
                            else if (ch == '[' || ch == '{' || ch == '}')
                            {
                                throw new Exception("Invalid char in state 1");
                            }

                            break;
                        }

                    case 2:
                        {
                            // Inside a loop every character is kept and only braces change the
                            // depth, so "{A[X]{B[Y]}}" reaches depth 2 and back to 0 and comes out
                            // as one token.
                            bufL.Append(ch);
                            if (ch == '}')
                            {
                                nLoopLevel--;
                                if (nLoopLevel == 0)
                                {
                                    xSort.Add(bufL.ToString());
                                    bufL = null;
                                    k = 0;
                                }
                            }
                            else if (ch == '{')
                            {
                                nLoopLevel++;
                            }

                            break;
                        }
                }
            }

            // An unclosed segment or loop at the end of the text is rejected.
            if (bufL != null || bufS != null || nLoopLevel != 0)
            {
                throw new Exception("Wrong end state");
            }

            return xSort;
        }
    }
}
