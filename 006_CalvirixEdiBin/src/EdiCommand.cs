/*
 * Command-level helpers for EDI files. DeIdentify streams a scrambled copy of an input file to an
 * output file, and ScrambleFile rewrites a loaded file's segments in place. The debugging members
 * save the start of a file or check schema nodes.
 */
using System;
using System.IO;
using System.Text;
using Calvirix.Edi.Bin.DeID;

namespace Calvirix.Edi.Bin
{
    public static class EdiCommand
    {
        #region  control command

        public static void DeIdentify(string infile, string outfile)
        {
            if (!File.Exists(infile))
                throw new Exception("Input file does not exist: " + infile);
            if (string.IsNullOrEmpty(outfile))
                throw new Exception("No output file is specified.");

            // An existing output file is deleted first, because the writes below only append.
            if (File.Exists(outfile))
                File.Delete(outfile);

            CEdiFile edi = new CEdiFile(infile);

            var sb = new StringBuilder(10500);
            // DeIdentity reads the loaded file from this static field, so it must be set before
            // any Scramble call.
            DeIdentity._edi = edi;

            foreach (var segment in edi.Segments)
            {
                if (string.IsNullOrEmpty(segment))
                    continue;       // skip blank segment

                var s = DeIdentity.Scramble(segment);

                // When the delimiter is CR or LF, the NewLine added next already ends the segment,
                // so it is not written twice.
                if (edi.SegmentDelimiter != '\r' && edi.SegmentDelimiter != '\n')
                {
                    s = s + edi.SegmentDelimiter;
                }
                sb.Append(s + Environment.NewLine);

                // Flushes about every 10 KB to bound memory; the final append writes whatever
                // remains.
                if (sb.Length > 10240)
                {
                    File.AppendAllText(outfile, sb.ToString());
                    sb.Length = 0;
                }
            }
            File.AppendAllText(outfile, sb.ToString());
        }

        public static void ScrambleFile(CEdiFile edi)
        {
            for (int i = 0; i < edi.Segments.Count; ++i)
            {
                // Overwrites each segment in the loaded file, so the original text is lost.
                edi.Segments[i] = ScrambleSegment.Scramble(edi.Segments[i], edi);
            }
        }

        public static string BeautifySegment(string s, CEdiFile edi)
        {
            return s + edi.SegmentDelimiter;
        }
        #endregion

        #region Debugging support
        /// <summary>
        /// save first 256 bytes of the source file as a log file
        /// </summary>
        /// <param name="ex"></param>
        /// <param name="inFile"></param>
        public static void SaveFileFirst256Char(Exception ex, string inFile, string outFile)
        {
            JustISA.Save256Char(ex, inFile, outFile);
        }

        /// <summary>
        /// Debug tool, check datanode.
        /// </summary>
        public static void CheckDataNodes(clsNodeD ndRoot)
        {
        }

        /// <summary>
        /// Debug tool, check schema node.
        /// </summary>
        /// <param name="ndRoot"></param>
        public static void CheckSchemaNodes(clsNodeS ndRoot)
        {
            // Throws only for a node whose ID is "XXX".
            if (ndRoot.NodeId == "XXX")
            {
                throw new Exception("");
            }
        }
        #endregion
    }
}
