/*
 * Parses one segment definition string into a SefSegment. ReadSegment expands repeat notation with
 * SefUtil.ExpandRepeat, then parseSegLine scans the text one character at a time: bracketed groups
 * become member tokens, the text after "+" becomes the syntax string, and comma-separated text
 * after that becomes masks. Each member token is then turned into a SefDataElement by
 * parseSegmentDE, which reads an optional requirement marker, the element name, its usage and a
 * repeat count.
 */
namespace Calvirix.Edi.Bin.SEF
{
    using System;
    using System.Collections.Generic;
    using System.Text;

    /// <summary>
    /// Summary description for SefSeg.
    /// </summary>
    internal class SefSeg
    {
        /// <summary>
        /// Parses the segment string.
        /// </summary>
        /// <param name="s">The string to parse.</param>
        /// <returns>The parsed segment definition.</returns>
        internal static SefSegment ReadSegment(string s)
        {
            // Repeat notation is expanded before tokenizing, so parseSegLine only ever sees plain
            // bracketed tokens.
            string sSeg = SefUtil.ExpandRepeat(s);

            SefSegment sge = new SefSegment();

            List<string> Tokens;
            string Syntax;
            List<string> Masks;
            // For "[A][B]+P0102,X,Y" this yields the tokens "A" and "B", the syntax "P0102" and
            // the masks "X" and "Y".
            parseSegLine(sSeg, out Tokens, out Syntax, out Masks);

            sge.Syntax = Syntax;
            sge.Masks = Masks;

            // [BGN*1/2][DTM*1/1][REF*]
            foreach (string sDE in Tokens)
            {
                sge.DatatElements.Add(parseSegmentDE(sDE));
            }

            return sge;
        }

        /// <summary>
        /// Parses the segment line.
        /// </summary>
        /// <param name="s">The s.</param>
        /// <param name="Tokens">The tokens.</param>
        /// <param name="Syntax">The syntax.</param>
        /// <param name="Masks">The masks.</param>
        private static void parseSegLine(string s, out List<string> Tokens, out string Syntax, out List<string> Masks)
        {
            Tokens = new List<string>();
            Syntax = string.Empty;
            Masks = new List<string>();

            StringBuilder buf = null;
            // None is the state between tokens; the next character decides whether a token, the
            // syntax or the masks start.
            SegState state = SegState.None;
            foreach (char c in s.ToCharArray())
            {
                switch (state)
                {
                    case SegState.None:
                        if (c == '[')
                        {
                            state = SegState.DataElement;
                        }
                        else if (c == '+')
                        {
                            state = SegState.Syntax;
                        }
                        else if (c == ',')
                        {
                            state = SegState.Mask;
                        }
                        else
                        {
                            // Any other character between tokens, including a blank, makes the
                            // whole definition invalid.
                            throw new Exception("Invalid seg def:" + s);
                        }

                        // A new buffer is started for the section just opened; the opening
                        // character itself is not stored.
                        buf = new StringBuilder();
                        break;
                    case SegState.DataElement:
                        // Brackets do not nest: a "[" inside a token is kept as text, and the
                        // first "]" ends the token.
                        if (c == ']')
                        {
                            Tokens.Add(buf.ToString());
                            buf = null;
                            state = SegState.None;
                        }
                        else
                        {
                            buf.Append(c);
                        }

                        break;
                    // Once the syntax or mask sections start, the state never returns to None, so
                    // any later "[" is kept as text and never becomes a token.
                    case SegState.Syntax:
                        if (c == ',')
                        {
                            // A comma ends the syntax and starts the masks; text can also go
                            // straight to masks from None with ",", as in "[A],X", which leaves
                            // Syntax empty.
                            Syntax = buf.ToString();
                            buf = new StringBuilder();
                            state = SegState.Mask;
                        }
                        else
                        {
                            buf.Append(c);
                        }

                        break;
                    case SegState.Mask:
                        if (c == ',')
                        {
                            // Each comma closes one mask, so "X,,Y" gives an empty middle mask and
                            // a trailing comma leaves an empty last mask.
                            Masks.Add(buf.ToString());
                            buf = new StringBuilder();
                            state = SegState.Mask;
                        }
                        else
                        {
                            buf.Append(c);
                        }

                        break;
                }
            }

            // buf is set whenever the state is not None, so this flushes pending syntax or mask
            // text, while an unclosed token (state DataElement) throws.
            if ((state != SegState.None) && (buf != null))
            {
                if (state == SegState.Syntax)
                {
                    Syntax = buf.ToString();
                }
                else if (state == SegState.Mask)
                {
                    Masks.Add(buf.ToString());
                }
                else
                {
                    throw new Exception("Invalid seg def:" + s);
                }
            }
        }

        /// <summary>
        /// Parses the segment de.
        /// </summary>
        /// <param name="sDE">The s DE.</param>
        /// <returns>The parsed data element</returns>
        private static SefDataElement parseSegmentDE(string sDE)
        {
            if (string.IsNullOrEmpty(sDE))
            {
                throw new Exception("Null or empty DE def string");
            }

            SefDataElement de = new SefDataElement();
            // When SefUtil.getUserRequirement reports a non-default requirement, the first
            // character is treated as its marker and removed before the name is read.
            de.UserRequirement = SefUtil.getUserRequirement(sDE);
            if (de.UserRequirement != UserRequirementKind.Default)
            {
                sDE = sDE.Substring(1, sDE.Length - 1);
            }

            // The token holds up to three comma-separated fields: name, usage and repeat count,
            // for example a name with usage and count 5 gives Count 5.
            string[] ss = sDE.Split(',');
            SefUtil.parserDeName(de, ss[0]);

            if (ss.Length > 1)
            {
                de.DeUsage = SefUtil.GetDeUsage(ss[1].Trim());
            }

            if (ss.Length > 2)
            {
                ss[2] = ss[2].Trim();
                // An empty third field, as in a name and usage followed by a comma, leaves Count
                // unchanged.
                if (ss[2].Length > 0)
                {
                    int rn;
                    if (!int.TryParse(ss[2], out rn))
                    {
                        throw new Exception("Invalid DE count in def:" + sDE);
                    }

                    de.Count = rn;
                }
            }

            // A fourth field is rejected only after the first three have been parsed, so a bad
            // count is reported first.
            if (ss.Length > 3)
            {
                throw new Exception("Invalid DE def:" + sDE);
            }

            return de;
        }

        /// <summary>
        /// The seg parser state
        /// </summary>
        private enum SegState
        {
            None = 0,
            DataElement,
            Syntax,
            Mask
        }
    }
}
