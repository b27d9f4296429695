/*
 * Parses SEF schema text into an EdiDictionary in two passes. ReadSefFile reads the text line by
 * line, joins lines ending in "_" with the lines that follow, skips blank and "*" lines, and lets
 * dot-prefixed header lines set a State that decides what happens to each later line: text
 * sections go straight to the SefText parsers, .PRIVATE lines are stored verbatim, and
 * name=definition lines are collected into one list per section. Once the text is read, the lists
 * are built in a fixed order (elements, composites, segments, codes, sets) so that composites and
 * segments can be checked against entries already in the dictionary. The static Dict field holds
 * the dictionary under construction and is shared by ReadSEF, ReadSefFile and validateDEs, so two
 * calls running at once would overwrite each other's dictionary.
 */
namespace Calvirix.Edi.Bin.SEF
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Text;

    /// <summary>
    /// Summary description for SefFile.
    /// </summary>
    internal class SefFile
    {
        /// <summary>
        /// The content dictionary
        /// </summary>
        private static EdiDictionary Dict;

        /// <summary>
        /// Read the SEF Schema file
        /// </summary>
        /// <param name="schema">The schema content to parsing.</param>
        /// <returns>The dictionary</returns>
        public static EdiDictionary ReadSEF(string schema)
        {
            // A new dictionary is made on each call; ReadSefFile and validateDEs reach it only
            // through the static field, so it must be assigned before ReadSefFile runs.
            Dict = new EdiDictionary();
            ReadSefFile(schema);
            return Dict;
        }

        /// <summary>
        /// Reads the schema.
        /// </summary>
        /// <param name="schema">The schema.</param>
        private static void ReadSefFile(string schema)
        {
            // Definitions are kept as raw name/value pairs until the whole text is read, because a
            // composite or segment line may name an element that appears later in the file.
            List<NV> xSetDefs = new List<NV>();
            List<NV> xSegDefs = new List<NV>();
            List<NV> xComDefs = new List<NV>();
            List<NV> xDeDefs = new List<NV>();
            List<NV> xCodeDefs = new List<NV>();
            List<string> xPrivateDefs = new List<string>();

            // buf is non-null only while a continuation is pending, that is, after a line ending
            // in "_" and before the line that completes it.
            StringBuilder buf = null;
            State state = State.None;
            using (StringReader sr = new StringReader(schema))
            {
                string sLine;
                while (true)
                {
                    sLine = sr.ReadLine();
                    if (sLine == null)
                    {
                        // Reaching the end of the text with buf still set means the last
                        // non-blank, non-comment line ended in "_", so the definition is
                        // incomplete.
                        if (buf == null)
                        {
                            break;
                        }
                        else
                        {
                            throw new Exception("Unexpected eof. line continuation mode");
                        }
                    }

                    // Lines are trimmed first, so the "*", "_" and "." tests look at the first and
                    // last non-blank characters.
                    sLine = sLine.Trim();
                    if (sLine.Length == 0)
                    {
                        // Blank lines, and the comment lines below, are skipped even in the middle
                        // of a continuation and do not end it.
                        continue;
                    }

                    // comments
                    if (sLine.Substring(0, 1) == "*")
                    {
                        continue;
                    }

                    // The underscore is dropped and nothing is inserted between the parts, so
                    // "ABC=[X]_" followed by "[Y]" becomes "ABC=[X][Y]".
                    if (sLine.Substring(sLine.Length - 1, 1) == "_")
                    {
                        // line continues
                        if (buf == null)
                        {
                            buf = new StringBuilder();
                        }

                        buf.Append(sLine.Substring(0, sLine.Length - 1));
                        continue;   // so that sLine should not append
                    }
                    else
                    {
                        // append the line to the buffer
                        if (buf != null && buf.Length > 0)
                        {
                            // The current line completes the buffered text, which then replaces
                            // the current line.
                            buf.Append(sLine);
                            sLine = buf.ToString();
                            buf = null;
                        }
                    }

                    // The header test runs after joining, so a header split over continued lines
                    // is handled as one line.
                    if (sLine.Substring(0, 1) == ".")
                    {
                        if (sLine.StartsWith(".TEXT"))
                        {
                            // The section name after the comma is compared exactly and
                            // case-sensitively, so ".TEXT,sets" is not a known section.
                            string[] rgExt = sLine.Split(','); // .TEXT,SETS
                            if (rgExt.Length != 2)
                            {
                                throw new Exception("Invalid .TEXT line:" + sLine);
                            }

                            switch (rgExt[1])
                            {
                                case "SETS":
                                    state = State.Text_Sets;
                                    break;
                                case "SEGS":
                                    state = State.Text_Segs;
                                    break;
                                case "COMS":
                                    state = State.Text_Coms;
                                    break;
                                case "ELMS":
                                    state = State.Text_Elms;
                                    break;
                                default:
                                    // An unknown .TEXT section, like an unknown header further
                                    // down, is tolerated only while in .PRIVATE, where the state
                                    // stays Private and the line is dropped.
                                    if (state == State.Private)
                                    {
                                        break;
                                    }
                                    throw new Exception("Invalid .TEXT line:" + sLine);
                            }
                        }
                        else
                        {
                            // Only the first space-separated word is compared, so a header such as
                            // ".VER" followed by a value still matches.
                            string[] tt = sLine.Split(' ');
                            switch (tt[0])
                            {
                                case ".INI":
                                case ".VER":
                                case ".PUBLIC":
                                case ".DATE":
                                    // These headers carry no definitions; State.None makes the
                                    // lines after them be ignored until the next header.
                                    state = State.None;
                                    break;
                                case ".PRIVATE":
                                    state = State.Private;
                                    break;
                                case ".SETS":
                                    state = State.Set;
                                    break;
                                case ".SEGS":
                                    state = State.Segment;
                                    break;
                                case ".COMS":
                                    state = State.Composite;
                                    break;
                                case ".ELMS":
                                    state = State.DataElement;
                                    break;
                                case ".CODES":
                                    state = State.Code;
                                    break;
                                default:
                                    if (state == State.Private)
                                    {
                                        break;
                                    }
                                    throw new Exception("Unknown def line:" + sLine);
                            }
                        }

                        continue;
                    }

                    // A line that is not a header is routed by the state set by the last header.
                    switch (state)
                    {
                        case State.None:
                            break;
                        case State.Text_Sets:
                            SefText.parseSets(sLine);
                            break;
                        case State.Text_Segs:
                            SefText.parseSegs(Dict.TextSegNameDict, sLine);
                            break;
                        case State.Text_Coms:
                            SefText.parseComs(Dict.TextElmNameDict, sLine);
                            break;
                        case State.Text_Elms:
                            SefText.parseElms(Dict.TextElmNameDict, sLine);
                            break;
                        case State.Private:
                            // Private lines are kept verbatim and in order, even when they look
                            // like name=definition lines.
                            Dict.PrivateSection.Add(sLine);
                            break;
                        default:
                            {
                                // Only the Set, Segment, DataElement, Composite and Code states
                                // reach this branch; the line must split into exactly two parts,
                                // so a definition whose value contains "=" is rejected.
                                string[] ss = sLine.Split(new char[] { '=' });
                                if (ss.Length != 2)
                                {
                                    throw new Exception("Invalid schema definition:" + sLine);
                                }

                                string sName = ss[0].Trim();
                                string sDef = ss[1].Trim();

                                switch (state)
                                {
                                    case State.Set:
                                        xSetDefs.Add(new NV(sName, sDef));
                                        break;
                                    case State.Segment:
                                        xSegDefs.Add(new NV(sName, sDef));
                                        break;
                                    case State.DataElement:
                                        xDeDefs.Add(new NV(sName, sDef));
                                        break;
                                    case State.Composite:
                                        xComDefs.Add(new NV(sName, sDef));
                                        break;
                                    case State.Code:
                                        xCodeDefs.Add(new NV(sName, sDef));
                                        break;
                                }
                            }

                            break;
                    }
                }
            }

            // construct dictionary
            bool validate = true;
            // Elements go in first because validateDEs looks up composite and segment members in
            // DeDictionary.
            foreach (NV de in xDeDefs)
            {
                Dict.DeDictionary.Add(de.Name, SefElm.ReadDataElement(de.Name, de.Value));
            }

            foreach (NV com in xComDefs)
            {
                // Composites are built and checked before segments, because a segment member of
                // Component kind is looked up in CompositeDictionary.
                SefComposite cda = SefCom.ReadComponentStructure(com.Value);
                if (validate)
                {
                    // validate is set to true above and never changed, so every composite and
                    // segment is checked, and the first undefined reference throws out of ReadSEF.
                    validateDEs(cda.DatatElements);
                }

                Dict.CompositeDictionary.Add(com.Name, cda);
            }

            foreach (NV seg in xSegDefs)
            {
                SefSegment sge = SefSeg.ReadSegment(seg.Value);

                if (validate)
                {
                    validateDEs(sge.DatatElements);
                }

                Dict.SegmentDictionary.Add(seg.Name, sge);
            }

            // Code lists are stored as the comma-separated values of their definition, with no
            // cross-checks.
            foreach (NV cd in xCodeDefs)
            {
                Dict.CodeDictionary.Add(cd.Name, SefCode.ReadCode(cd.Value));
            }

            foreach (NV set in xSetDefs)
            {
                // Sets keep their definition only as DefString; SefSet.ParseTransactionSet is what
                // turns that text into a tree.
                SefTS ts = new SefTS();
                ts.Name = set.Name;
                ts.DefString = set.Value;
                Dict.SetDictionary.Add(set.Name, ts);
            }
        }

        /// <summary>
        /// Validates the DEs.
        /// </summary>
        /// <param name="DEs">A list of DataElement definitions.</param>
        private static void validateDEs(List<SefDataElement> DEs)
        {
            // Members of Normal kind must already be in DeDictionary and members of Component kind
            // in CompositeDictionary; Repeating members are not checked, and the first missing
            // number throws.
            foreach (SefDataElement de in DEs)
            {
                switch (de.Kind)
                {
                    case DEkind.Normal:
                        if (!Dict.DeDictionary.ContainsKey(de.DeNumber))
                        {
                            throw new Exception("DE is not defined in dictionary:" + de.DeNumber);
                        }

                        break;
                    case DEkind.Component:
                        if (!Dict.CompositeDictionary.ContainsKey(de.DeNumber))
                        {
                            throw new Exception("Compnent DE is not defined in dictionary:" + de.DeNumber);
                        }

                        break;
                    case DEkind.Repeating:
                        break;
                }
            }
        }

        /// <summary>
        /// The parser state
        /// </summary>
        private enum State
        {
            /// <summary>
            /// None ignores lines, Set through Code collect name=value lines, the Text_ states
            /// forward lines to SefText, and Private stores raw lines.
            /// </summary>
            None = 0,
            Set,
            Segment,
            DataElement,
            Composite,
            Code,
            Text_Sets,
            Text_Segs,
            Text_Coms,
            Text_Elms,
            Private
        }

        /// <summary>
        /// An internal class for string parsing.
        /// </summary>
        private class NV
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="NV" /> class.
            /// </summary>
            /// <param name="n">The name of item.</param>
            /// <param name="v">The value of item.</param>
            public NV(string n, string v)
            {
                this.Name = n;
                this.Value = v;
            }

            /// <summary>
            /// Gets or sets the name.
            /// </summary>
            /// <value>The name.</value>
            public string Name { get; set; }

            /// <summary>
            /// Gets or sets the value.
            /// </summary>
            /// <value>The value.</value>
            public string Value { get; set; }
        }
    }
}
