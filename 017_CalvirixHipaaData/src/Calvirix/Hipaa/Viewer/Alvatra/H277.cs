/*
 * Reads an X12 277 file and writes a CSV listing with one line per chain of payer, receiver,
 * provider and subscriber. ParseFile walks every ISA, GS and ST envelope. For each ST, Parse277ST
 * first sorts that ST's HL loops by level code into the shared static tables. Parse277Source then
 * builds an H277Source tree for each level-20 HL, and the tree's constructors look up their
 * children in those same tables. The tables are cleared for each ST, so a tree can only be built
 * while its ST is current; the finished sources build up in H277Sources until Dump writes them.
 */
namespace Calvirix.Hipaa.Viewer.Alvatra
{
    using Data;
    using Edi.Bin;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Text;

    internal class H277
    {
        /// <summary>
        /// Collects the source trees of every ST in the file. ParseFile resets it to null and
        /// Parse277Source creates it on first use.
        /// </summary>
        public static List<H277Source> H277Sources { get; set; }

        /// <summary>
        /// Per-ST lookup tables keyed by HL ID, filled by Parse277ST. The H277Source, H277Receiver,
        /// H277Provider and H277Subscriber constructors read them to find children whose ParentID
        /// matches. They are static, so every ParseFile call shares them.
        /// </summary>
        public static Dictionary<string, CHL> HLSources = new Dictionary<string, CHL>();
        public static Dictionary<string, CHL> HLReceivers = new Dictionary<string, CHL>();
        public static Dictionary<string, CHL> HLProviders = new Dictionary<string, CHL>();
        public static Dictionary<string, CHL> HLSubs = new Dictionary<string, CHL>();
        public static Dictionary<string, CHL> HLPats = new Dictionary<string, CHL>();


        // ******************************************************************
        public static void ParseFile(string infile, string outfile)
        {
            CEdiFile file = new CEdiFile(infile);
            // An unrecognised standard is overwritten with the 5010 277 value before the envelopes
            // are read.
            if (file.HipaaStd == HIPAA_STD.Unknown) { file.HipaaStd = HIPAA_STD.X5010_277; }

            // Cleared so that sources from an earlier call are not dumped again; Parse277Source
            // recreates the list.
            H277Sources = null;
            foreach (CISA ISA in file)
            {
                foreach (CGS GS in ISA)
                {
                    foreach (CST ST in GS)
                    {
                        // Parse277ST must run before Parse277Source, because the node constructors
                        // read the tables it fills. Each ST's sources are added to H277Sources, so
                        // every ST reaches the dump.
                        Parse277ST(ST);
                        Parse277Source();
                    }
                }
            }

            string file_295 = outfile;
            // Dump appends to the file, so an existing output file is deleted first to keep old
            // lines out.
            if (File.Exists(file_295))
            {
                File.Delete(file_295);
            }
            Dump(file_295, H277Sources);
        }

        static void Dump(string file, List<H277Source> h277Sources)
        {
            // The header names four columns, and each later line holds the source, receiver,
            // provider and subscriber names, each passed through Quote.
            File.AppendAllText(file, "Src, Receiver, Provider, Patient" + Environment.NewLine);
            // Lines are written only at the subscriber level, so a source, receiver or provider
            // with no children writes no line.
            foreach (var source in h277Sources)
            {
                var q1 = Quote(source.Name);
                foreach (var receiver in source.Receivers)
                {
                    var q2 = q1 + "," + Quote(receiver.Name);
                    foreach (var provider in receiver.Providers)
                    {
                        var q3 = q2 + "," + Quote(provider.Name);
                        foreach (var sub in provider.Subs)
                        {
                            var q4 = q3 + "," + Quote(sub.Name);
                            File.AppendAllText(file, q4 + Environment.NewLine);
                        }
                    }
                }
            }
        }

        // ******************************************************************
        public static string Quote(string str)
        {
            // Null or empty input returns null, which string concatenation in Dump turns into an
            // empty field.
            if (String.IsNullOrEmpty(str))
            {
                return null;
            }
            //Replace the " with "" because in the CSV format, " is represented as "".
            if (str.Contains(",") || str.Contains("\"") || str.Contains("\r") || str.Contains("\n"))
            {
                // Only values holding a comma, quote, CR or LF are wrapped. For example, A, "B"
                // becomes "A, ""B""" with the outer quotes added and each inner quote doubled.
                var sb = new StringBuilder();
                sb.Append('\"');
                foreach (char nextChar in str)
                {
                    sb.Append(nextChar);
                    // if this char is ", then put two " in output
                    if (nextChar == '"')
                    {
                        sb.Append('\"');
                    }
                }
                sb.Append('\"');
                return sb.ToString();
            }
            else { return str; }
        }

        // ******************************************************************
        static void Parse277ST(Edi.Bin.CST st)
        {
            // All five tables are emptied for each ST, so HL IDs from a previous ST cannot be
            // matched as parents.
            HLSources.Clear();
            HLReceivers.Clear();
            HLProviders.Clear();
            HLSubs.Clear();
            HLPats.Clear();
            foreach (var hl in st.HLXs.Values)
            {
                // Level codes map to tables: 20 to sources, 21 to receivers, 19 to providers and
                // PT to subscribers. Any other code throws, and a repeated MyID throws from
                // Dictionary.Add.
                switch (hl.HlType)
                {
                    case "20":
                        HLSources.Add(hl.MyID, hl); break;
                    case "21":
                        HLReceivers.Add(hl.MyID, hl); break;
                    case "19":
                        HLProviders.Add(hl.MyID, hl); break;
                    case "PT":
                        HLSubs.Add(hl.MyID, hl); break;
                    default:
                        throw new Exception("Unknown HL type:" + hl.HlType);
                }
            }
        }
        static void Parse277Source()
        {
            /*  ST
                HL 20
                    NM1 PR
                        HL 21
                            NM1 41
                                HL 19
                                    NM1 1P
                                        HL PT
                                            NM1 QC
                                                TRN + 
                                                    STC 
                                                        SVC x * 
                                                            STC
                                                            REF
                                                            DTP
                        HL 21
            */
            if (H277Sources == null) { H277Sources = new List<H277Source>(); }
            // Each level-20 HL becomes one H277Source, whose constructor builds its whole
            // receiver, provider and subscriber subtree from the tables that Parse277ST filled.
            foreach (var source in HLSources.Values)
            {
                var h277src = new H277Source(source);
                H277Sources.Add(h277src);
            }
        }

        /// <summary>
        /// 2: Organization name
        /// otherwise: First Last
        /// </summary>
        /// <param name="tokens"></param>
        /// <returns></returns>
        public static string GetName(string[] tokens)
        {
            // The tokens are an NM1 segment split on '*', so tokens[2] is the entity type
            // qualifier. A value of 2 returns tokens[3] alone; anything else returns tokens[4] and
            // then tokens[3], so NM1*QC*1*LAST*FIRST gives FIRST LAST. Too few tokens throws
            // IndexOutOfRangeException.
            return (tokens[2] == "2") ?
                tokens[3] : tokens[4] + " " + tokens[3];
        }
    }
}
