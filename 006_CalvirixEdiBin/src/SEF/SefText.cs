/*
 * Parses comma-separated text entries of the form "id,kind,text" into dictionaries supplied by the
 * caller. Segment entries of kind "1" are syntax notes filed by segment name and element position;
 * composite and element entries of kind "0" are names filed by id. Entries of other kinds are
 * accepted and ignored, and any entry without exactly three comma fields throws.
 */
using System;
using System.Collections.Generic;

namespace Calvirix.Edi.Bin.SEF
{
    class SefText
    {
        internal static void parseSets(string s)
        {
            return;
        }

        internal static void parseSegs(Dictionary<string, Dictionary<int, string>> SegSyntaxNoteDictionary, string s)
        {
            // Exactly three fields are required, so text that itself contains a comma is rejected.
            string[] aa = s.Split(',');
            if (aa.Length != 3)
                throw new Exception("Invalid Segment Text:" + s);

            if (aa[1] == "1") //Syndax Note
            {
                //see technote: SEF format
                string[] aaL = aa[0].Split('~');
                // The id must be "name~position" with an integer position: "NM1~3,1,note" files
                // "note" under ["NM1"][3], and a second note for the same pair throws.
                if (aaL.Length != 2)
                    throw new Exception("Invalid Segment Text:" + s);

                int iPos;
                string sSegName = aaL[0];
                if (!Int32.TryParse(aaL[1], out iPos))
                    throw new Exception("Invalid Segment Text:" + s);

                Dictionary<int, string> subDictionary;
                if (SegSyntaxNoteDictionary.ContainsKey(sSegName))
                    subDictionary = SegSyntaxNoteDictionary[sSegName];
                else
                {
                    subDictionary = new Dictionary<int, string>();
                    SegSyntaxNoteDictionary.Add(sSegName, subDictionary);
                }

                if (subDictionary.ContainsKey(iPos))
                    throw new Exception("Duplicate Segment DE syntax note:" + s);

                subDictionary.Add(iPos, aa[2]);
            }
        }

        internal static void parseComs(Dictionary<string, string> ElmNameDictionary, string s)
        {
            string[] aa = s.Split(',');
            if (aa.Length != 3)
                throw new Exception("Invalid Composite Text:" + s);

            // Only kind "0" is stored; a repeated id throws instead of overwriting the earlier
            // name.
            if (aa[1] == "0")
            {
                if (ElmNameDictionary.ContainsKey(aa[0]))
                    throw new Exception("Duplicate Composite Text:" + s);

                ElmNameDictionary.Add(aa[0], aa[2]);
            }
        }

        internal static  void parseElms(Dictionary<string, string> ElmNameDictionary, string s)
        {
            string[] aa = s.Split(',');
            if (aa.Length != 3)
                throw new Exception("Invalid Elm Text:" + s);

            // Same rule as composites: kind "0" entries only, and a repeated element id throws.
            if (aa[1] == "0")
            {
                if (ElmNameDictionary.ContainsKey(aa[0]))
                    throw new Exception("Duplicate Elm Text:" + s);

                ElmNameDictionary.Add(aa[0], aa[2]);
            }
        }
    }
}
