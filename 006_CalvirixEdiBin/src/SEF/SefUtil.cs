/*
 * Helpers for reading SEF schema text: parse an element reference with optional length overrides,
 * map usage and user-requirement codes to enums, and expand brace repeat groups. ExpandRepeat
 * relies on SplitToken to find outermost groups, on getRepeatCount and removeCountString to read
 * each one, and on replace1Occurance to put the expansion back, repeating passes until no braces
 * remain.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Calvirix.Edi.Bin.SEF
{
    static class SefUtil
    {
        /// <summary>
        /// Reads "id" or "id;min:max". An id starting with 'C' gets DEkind.Component, and either
        /// bound may be blank to leave it unset: "1250;2:10" sets DeNumber "1250", Min 2 and Max
        /// 10, while "C003;:5" sets only Max.
        /// </summary>
        internal static void parserDeName(SefDataElement deDef, string s)
        {
            // An '@' anywhere after the first character rejects the reference.
            if (s.IndexOf('@') > 0)
                //support non-ordinal parser
                throw new Exception("Ordinal number is not supported:" + s);
            
            string[] aa = s.Split(';');

            deDef.DeNumber = aa[0];
            if (aa[0].Substring(0, 1) == "C")
                deDef.Kind = DEkind.Component;
            else
                deDef.Kind = DEkind.Normal;

            // With a ';' there must be exactly one, and the part after it must hold exactly one
            // ':'.
            if (aa.Length > 1)
            {
                if (aa.Length != 2)
                    throw new Exception("Invalid de def:" + s);

                string[] bb = aa[1].Split(':');
                if (bb.Length != 2)
                    throw new Exception("Invalid de def (min/max overwrite):" + s);

                bb[0] = bb[0].Trim();
                if (bb[0].Trim().Length > 0)
                {
                    int iMin;
                    if (!Int32.TryParse(bb[0], out iMin))
                        throw new Exception("Invalid de def (min/max overwrite):" + s);
                    deDef.Min = iMin;
                }

                bb[1] = bb[1].Trim();
                if (bb[1].Trim().Length > 0)
                {
                    int iMax;
                    if (!Int32.TryParse(bb[1], out iMax))
                        throw new Exception("Invalid de def (min/max overwrite):" + s);
                    deDef.Max = iMax;
                }
            }
        }

  

        /// <summary>
        /// An empty code counts as optional, "C" maps to Unknown, and any code not listed throws.
        /// </summary>
        internal static Usage GetDeUsage(string s)
        {
            switch (s)
            {
                case "M":
                    return Usage.Required;
                case "O":
                case "":
                    return Usage.IsOptional;
                case "C":
                    return Usage.Unknown;
                case "X":
                    return Usage.Relational;
                default:
                    throw new Exception("Invalid usage in DE in segment:" + s);
            }
        }

        /// <summary>
        /// Only the first character counts; null, empty or an unlisted character gives Default.
        /// </summary>
        internal static UserRequirementKind getUserRequirement(string s)
        {
            UserRequirementKind enumReturn = UserRequirementKind.Default;
            if (string.IsNullOrEmpty(s))
                return enumReturn;

            switch (s.Substring(0, 1))
            {
                case ".":
                    enumReturn = UserRequirementKind.NotUsed;
                    break;
                case "$":
                    enumReturn = UserRequirementKind.Recommended;
                    break;
                case "-":
                    enumReturn = UserRequirementKind.NotRecommended;
                    break;
                case "&":
                    enumReturn = UserRequirementKind.Dependent;
                    break;
                case "!":
                    enumReturn = UserRequirementKind.MustUse;
                    break;
                default:
                    enumReturn = UserRequirementKind.Default;
                    break;
            }
            return enumReturn;

        }

        /// <summary>
        /// Expands groups such as "{2[a]}" into "[a][a]": the leading number is the count, 1 when
        /// absent, and text from the first '[' on is repeated. Each pass expands the outermost
        /// groups, so nested groups are expanded in later passes; if ten passes all find groups, it
        /// throws.
        /// </summary>
        internal static string ExpandRepeat(string s)
        {
            int i;
            for (i = 0; i < 10; i++)
            {
                List<string> aa = SplitToken(s, '{', '}');
                if (aa.Count == 0)
                    break;

                //expand token, save {token} to new token
                foreach (string ss in aa)
                {
                    int iRepeatCount = getRepeatCount(ss);
                    string sRepeatString = removeCountString(ss);

                    //repeat
                    StringBuilder aSB = new StringBuilder(512);
                    for (int j = 0; j < iRepeatCount; j++)
                    {
                        aSB.Append(sRepeatString);
                    }

                    //replace first occurrence
                    s = replace1Occurance(s, "{" + ss + "}", aSB.ToString());
                }
            }

            if (i >= 10)
                throw new Exception("Recursive too deep:" + s);

            return s;
        }

        /// <summary>
        /// official gurantee only two repeat type: [], and [1] (two digi count is too much)
        /// for yyyymm, rule forbid {[3]}, so {...}{...} is highly possible (DTP*342)
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        private static int getRepeatCount(string s)
        {
            // Leading spaces and tabs are skipped and digits are read up to the first non-digit: "
            // 12[x]" gives 12 and "[x]" gives 1. A digit run too large for an int makes TryParse
            // fail and set iCount to 0, so that group expands to nothing.
            int iCount = 1;
            if (!string.IsNullOrEmpty(s))
            {
                char[] aa = s.ToCharArray();
                StringBuilder aSB = new StringBuilder();
                for (int j = 0; j < aa.Length; j++)
                {
                    char c = aa[j];
                    if ((c == ' ' || c == '\t') && aSB.Length == 0)
                        continue;  //trim tb

                    if (!Char.IsDigit(c))
                        break;

                    aSB.Append(c);
                }

                //get count
                if (aSB.Length > 0)
                    Int32.TryParse(aSB.ToString(), out iCount);
            }
            return iCount;
        }

        private static string removeCountString(string s)
        {
            if (string.IsNullOrEmpty(s))
                return "";

            // Drops whatever precedes the first '[', i.e. the count: "3[x]" gives "[x]".
            int iPos = s.IndexOf('[');
            return s.Substring(iPos, s.Length - iPos);
        }

        private static string replace1Occurance(string sOriginal, string oldString, string newString)
        {
            // When oldString is not found the original string is returned unchanged.
            int iPos = sOriginal.IndexOf(oldString);
            if (iPos < 0)
                return sOriginal;

            string sLeft = sOriginal.Substring(0, iPos);
            string sRight = sOriginal.Substring(iPos + oldString.Length, sOriginal.Length - iPos - oldString.Length);
            return sLeft + newString + sRight;
        }

        //used here only
        internal static List<string> SplitToken(string s, char left, char right)
        {
            List<string> aa = new List<string>();
            if (string.IsNullOrEmpty(s))
                return aa;

            char[] cc = s.ToCharArray();
            // iStatus 0 looks for an opening char and 1 collects until depth returns to zero;
            // iParen is the depth. "a{1[b]{2[c]}}d{[e]}" yields "1[b]{2[c]}" and "[e]", nested
            // braces kept as text. A closing char outside any group is ignored, and an unclosed
            // group throws.
            int iStatus = 0;
            int iParen = 0;
            StringBuilder aSB = null;
            for (int i = 0; i < cc.Length; i++)
            {
                char c = cc[i];
                switch (iStatus)
                {
                    case 0: //search left
                        if (c == left)
                        {
                            iParen++;
                            if (aSB != null)
                                throw new Exception("1");

                            aSB = new StringBuilder(128);
                            iStatus = 1;
                        }
                        break;
                    case 1: //search right
                        if (c == right)
                        {
                            iParen--;
                            if (iParen == 0)
                            {
                                aa.Add(aSB.ToString()); //no {}
                                aSB = null;
                                iStatus = 0;
                            }
                            else
                                aSB.Append(c);
                        }
                        else
                        {
                            aSB.Append(c);
                            if (c == left) iParen++;
                        }
                        break;
                }
            }

            if (iStatus != 0 || iParen != 0)
                throw new Exception("Unbalance string in SplitToken:" + s);

            return aa;
        }

    }
}
