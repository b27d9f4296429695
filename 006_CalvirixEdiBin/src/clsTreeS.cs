/*
 * Builds the schema tree from schema text, one trimmed line at a time, skipping blank lines and
 * lines starting with ';' or '\''. Each '*'-split line becomes a node under a synthetic root loop.
 * LS, ELS, ESS and HLS lines open a nested level, which is filled recursively until an end marker.
 * RelaxTree then makes every segment except each level's first child optional.
 */
using System;
using System.IO;

namespace Calvirix.Edi.Bin
{
    public static class clsTreeS
    {
        //--Build Schema tree
        //--Root Node: "A??*LS*0000*9999**Root"
        internal static clsNodeS Build(string sSchema)
        {
            // The synthetic root loop has repeat limit 9999 and an empty key, so it shows as "Loop
            // 0000 Root".
            var sRootSchema = "A??*LS*0000*9999**Root";
            clsNodeS ndRoot = new clsNodeS(sRootSchema.Split('*'));
            using (StringReader oReader = new StringReader(sSchema))
            {
                NewTree(oReader, ndRoot);
            }
            return ndRoot;
        }

        internal static void RelaxTree(clsNodeS ndRoot) 
        {
            // i counts every child, including loops. For example, children NM1 (R), N3 (R) and a
            // loop keep NM1 Required, make N3 optional, and recurse into the loop.
            int i = 1;
            foreach(clsNodeS ns1 in ndRoot.Nodes)
            {
                if (ns1.SnodeType == SDNode.System)
                    RelaxTree(ns1);
                else if (ns1.SnodeType == SDNode.Segment)
                {
                    if (i > 1) ns1.Usage = Usage.IsOptional;
                }
                i++;
            }
        }

        //Sample: "A??*ESS*DTP*S*Ortho Visit Dates*DK$"
        //Sample: "Loop: A??*ELS*31*3*AAB*Claim Information"
        private static void NewTree(StringReader oReader, clsNodeS ndRoot)
        {
            bool bEnd = false;
            while (!bEnd)
            {
                string sLine = ReadNextLine(oReader);
                // An empty result means the input has ended. Every level of the recursion then
                // stops in turn.
                if (sLine.Length == 0) break;
                var ma = sLine.Split('*');
                switch (ma[0])
                {
                    case "???": //-----ignored------
                        continue;

                    case "A??": //----------Loop type: 2000A or 2010..
                        switch (ma[1])
                        {
                            case "LS":
                            case "ELS":
                            case "ESS":
                            case "HLS":
                                clsNodeS ndS = new clsNodeS(ma);
                                ndRoot.Nodes.Add(ndS);
                                // The nested level reads lines until any of the four end markers.
                                // The marker is not checked against the kind of node that opened
                                // the level.
                                NewTree(oReader, ndS);
                                break;

                            case "LE":
                            case "HLE":
                            case "ELE":
                            case "ESE":
                                bEnd = true;
                                break;

                            default:
                                throw new Exception("clsTreeS.NewTree-Invalid system node:" + sLine);
                        }
                        continue;

                    default: //-----Schema segment definition line 
                        // Lines other than "A??" must have "?0" as their second field. Any other
                        // value throws.
                        if (ma[1] == "?0") //--------Data segment:Usage or repeat count
                            ndRoot.Nodes.Add(new clsNodeS(ma));
                        else  //--component data element line
                            throw new Exception("Invalid Component Data Element:" + sLine);
                        break;
                }
            }
        }

        /// <summary>
        /// Returns the next trimmed line that is not blank or a comment, or "" when the reader runs
        /// out.
        /// </summary>
        private static string ReadNextLine(StringReader oReader)
        {
            string sLine = "";
            while(true)
            {
                sLine = oReader.ReadLine();
                if (sLine == null)
                {
                    sLine = "";
                    break;
                }
                sLine = sLine.Trim();
                if (sLine.Length > 0 && sLine.Substring(0, 1) != ";" && sLine.Substring(0, 1) != "'") break; //--skip empty and comment line
            }
            return sLine;
        }
    }
}
