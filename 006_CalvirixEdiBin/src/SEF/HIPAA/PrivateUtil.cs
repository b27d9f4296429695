/*
 * Expands macros in schema text. readMacros first cuts every block between an "A??*MACRO*name"
 * line and its "A??*MEND*name" line out of the text into a name-to-body dictionary. expandMacros
 * then runs pass after pass, replacing each reference line with the matching body, until a pass
 * changes nothing. Bodies may contain further references, which later passes expand. Lines are
 * trimmed and blank lines dropped while macros are read, so the result is not a line-for-line copy
 * of the input.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

namespace Calvirix.Edi.Bin.SEF.HIPAA
{
    class PrivateUtil
    {
        public static string ExpandMacro(string schema)
        {
        //read marcos
            string newSchema;
            Dictionary<string, string> macroDic = new Dictionary<string, string>();
            // newSchema is the input with all macro blocks removed; it is the starting text for
            // the expansion loop.
            readMacros(macroDic, schema, out newSchema);


        //expand
            string sExpanded;
            // There is no pass limit: the loop ends only when a pass replaces no line.
            while (true)
            {
                if (expandMacros(newSchema, out sExpanded, macroDic))
                    break;

                newSchema = sExpanded;
            }
            return sExpanded;
        }

        static void readMacros(Dictionary<string, string> keys, string sInput, out string sOutput)
        {
            StringBuilder rSB = new StringBuilder();

            using (StringReader xx = new StringReader(sInput))
            {
                string sMacroName = null, sMacroString = "";
                while (true)
                {
                    string s = xx.ReadLine();
                    if (s == null)
                        break;

                    s = s.Trim();
                    if (s.Length == 0)
                        continue;

                    string[] aa = s.Split('*');
                    // A MACRO line starts collecting; the keyword is matched in any case but the
                    // name is upper-cased, and the closing MEND line must carry that upper-case
                    // name exactly or parsing throws.
                    if (aa.Length > 1 && aa[0] == "A??" && aa[1].ToUpper() == "MACRO")
                    {
                        sMacroName = aa[2].ToUpper();
                        sMacroString = "";
                    }
                    else if (aa.Length > 1 && aa[0] == "A??" && aa[1].ToUpper() == "MEND")
                    {
                        if (sMacroName == null)
                            throw new Exception("Missing Macro beginning.");

                        if (sMacroName != aa[2])
                            throw new Exception("Mismatched Macro name:" + s);

                        // Dictionary.Add throws if a second macro has the same name.
                        keys.Add(sMacroName, sMacroString);

                        sMacroName = null;
                        sMacroString = "";
                        continue;
                    }
                    else if (sMacroName != null)
                        sMacroString += s + System.Environment.NewLine; //within macro, keep the line
                    else
                        rSB.Append(s + System.Environment.NewLine); //other part of file
                }
            }

            sOutput = rSB.ToString();
        }

        static bool expandMacros(string sInput, out string sOutput, Dictionary<string, string> macros)
        {
            // Stays true unless a line is replaced, which is what tells ExpandMacro to stop.
            bool bEnd = true;
            using (StringReader xx = new StringReader(sInput))
            {
                StringBuilder rSB = new StringBuilder();
                using (StringWriter rr = new StringWriter(rSB))
                {
                    while (true)
                    {
                        string s = xx.ReadLine();
                        if (s == null)
                            break;

                        s = s.Trim();
                        // Blank lines and lines starting with "'" are copied through without being
                        // checked for references.
                        if (s.Length == 0)
                        {
                            rr.WriteLine(s);
                            continue;
                        }

                        if (s.Substring(0, 1) == "'") //single ' comment (mostly commenting version#)
                        {
                            rr.WriteLine(s);
                            continue;
                        }

                        string[] aa = s.Split('*');
                        // A reference is a line whose second '*' field is "?1" and whose first
                        // field names a macro; the whole line is replaced by the body, and an
                        // unknown name throws. Each body line already ends with a newline, so
                        // Write is used.
                        if (aa.Length > 1 && aa[1] == "?1")
                        {
                            if (macros.ContainsKey(aa[0]))
                            {
                                if (aa[1] == "?0")  //missing 00 on control name (mostly on version#)
                                {
                                    aa[1] = "00";
                                    rr.WriteLine(string.Join("*", aa));
                                    rr.Write(macros[aa[0]]);
                                }
                                else
                                    rr.Write(macros[aa[0]]);

                                bEnd = false;
                                continue;
                            }
                            else
                                throw new Exception("Missing macro definition for:" + aa[0]);
                        }

                        rr.WriteLine(s);
                    }
                }
                sOutput = rSB.ToString();
            }
            return bEnd;
        }


    }

}
