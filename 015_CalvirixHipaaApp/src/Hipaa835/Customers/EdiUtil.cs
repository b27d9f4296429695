/*
 * Merges several parsed EDI files into a single interchange written to one output file. The first
 * file supplies the delimiters and the ISA and GS header segments. Every transaction set from
 * every file is then appended in input order. Finally, a new GE and IEA trailer are built from
 * those headers and the running transaction-set count. Any failure is reported through the
 * returned string rather than thrown: a parse error returns the parser's message, and any
 * exception returns "Error: " plus its message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Calvirix.Edi.Bin;
using Calvirix.Hipaa.Data;
using System.IO;

namespace Calvirix.Hipaa.App.Hipaa835.Customers
{
    public static class EdiUtil
    {
        /// <summary>
        /// The output file is only written when every input parsed without error. A parse error
        /// stops the loop at that file and returns its message. An empty input array ends in the
        /// catch block, because gs and isa are still null when the trailers are built.
        /// </summary>
        public static string MergeFiles(string[] infiles, string outfile)
        {
            string error = null;
 
            try
            {
                List<string> list = new List<string>();
                // These stay '\0' until the first file is parsed; the later files are then
                // compared against them.
                char sDelim = '\0';
                char deDelim = '\0';
                char cDelim = '\0';
                string isa = null;
                string gs = null;
                int nST = 0;
                bool first = true;
                foreach (string f in infiles)
                {
                    CEdiFile ediFile;
                    // A non-empty result from the parser ends the loop early, and the check after
                    // the loop then skips writing the output.
                    error = Parser.Parse(f, out ediFile);
                    if (!string.IsNullOrEmpty(error))
                    {
                        break;
                    }
                    if (first)
                    {
                        sDelim = ediFile.SegmentDelimiter;
                        deDelim = ediFile.DeDelimiter;
                        cDelim = ediFile.ComponentDeDelimiter;
                        // Segments 0 and 1 are taken as the ISA and GS of the first file; those of
                        // the later files are dropped.
                        isa = ediFile.Segments[0];
                        gs = ediFile.Segments[1];
                        list.Add(isa);
                        list.Add(gs);
                    }
                    else
                    {
                        // Each later file must use exactly the first file's segment, element and
                        // component delimiters. A mismatch throws, and the exception is turned
                        // into the returned error text.
                        if(sDelim != ediFile.SegmentDelimiter)
                        {
                            throw new Exception("Inconsistent Segment delimiter.");

                        }
                        if (deDelim != ediFile.DeDelimiter)
                        {
                            throw new Exception("Inconsistent DE delimiter.");

                        }
                        if (cDelim != ediFile.ComponentDeDelimiter)
                        {
                            throw new Exception("Inconsistent Component DE delimiter.");

                        }
                    }
                    // The loop walks interchange, then group, then transaction set. nST counts
                    // sets across all files, so three files with two sets each give nST = 6, which
                    // becomes the GE count.
                    foreach (CISA c in ediFile)
                    {
                        foreach (CGS d in c)
                        {
                            foreach (CST e in d)
                            {
                                list.AddRange(e.GetSegments());
                                nST++;
                            }
                        }
                    }
                    first = false;
                }
                if (string.IsNullOrEmpty(error))
                {
                    // The trailers follow every transaction set, GE before IEA, to close the
                    // single group and interchange.
                    list.Add(setGE(gs, nST, deDelim));
                    list.Add(setIEA(isa, deDelim));
                    StringBuilder sb = new StringBuilder();
                    foreach (string seg in list)
                    {
                        // Each segment is ended with the segment delimiter plus a newline.
                        sb.Append(seg + sDelim.ToString() + Environment.NewLine);
                    }
                    // Deleting first makes the append below write a fresh file instead of
                    // extending an old one.
                    if (File.Exists(outfile))
                    {
                        File.Delete(outfile);
                    }
                    File.AppendAllText(outfile, sb.ToString());
                }
            }
            catch (Exception ex)
            {
                error = "Error: " + ex.Message;
            }
            return error;
        }
        /// <summary>
        /// IEA01 is fixed at 1 because exactly one GS group is written. IEA02 copies ISA13, the
        /// interchange control number, which is element 13 once the "ISA" tag sits at index 0.
        /// </summary>
        private static string setIEA(string isa, char sDelimiter)
        {
            // comble each IEA segment.
            string[] deData = isa.Split(sDelimiter);
            string[] des = new string[] { "IEA", "1", deData[13] };
            return string.Join(sDelimiter.ToString(), des);
        }

        /// <summary>
        /// GE01 is the number of merged transaction sets and GE02 copies GS06, the group control
        /// number. For example, nST = 6 with GS06 "17" gives "GE*6*17" when '*' separates elements.
        /// </summary>
        private static string setGE(string gs, int nST, char sDelimiter)
        {
            // comble each GE segment.
            string[] deData = gs.Split(sDelimiter);
            string[] des = new string[] { "GE", nST.ToString(), deData[6] };
            return string.Join(sDelimiter.ToString(), des);
        }



    }
}
