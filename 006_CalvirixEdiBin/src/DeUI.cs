/*
 * Expands a segment's raw element array into display rows for a UI. Each row carries a position
 * label, the value and a description taken from the HIPAA segment definition and the code lookup.
 * getDe4UI loops over the positions and hands each defined element to createDEs, which emits one
 * row for a normal element. Composite and repeating elements get a header row plus one row per
 * piece, and HI composites take an ICD-aware path. getDe4UI stores the lookup in a static field
 * that codeLookup and setupDE4HI read, so those helpers depend on getDe4UI having set it first.
 */
using System;
using System.Collections.Generic;

namespace Calvirix.Edi.Bin
{
    public static class DeUI
    {
        /// <summary>
        /// Shared by every call; each getDe4UI call replaces it.
        /// </summary>
        static CodeLookup _codeLookup = null;

        /// <summary>
        /// aDE[0] is the segment ID and aDE[1..] are its element values, so aDE[1] is element 1.
        /// </summary>
        public static List<DataElementData> getDe4UI(HipaaSchema hipaa, CodeLookup codelookup,
                                              string[] aDE, char ComponentDeDelimiter,
                                              char RepeatingDelimiter, out bool bHasComposite)
        {
            _codeLookup = codelookup;
            bHasComposite = false;

            if (aDE == null)
                throw new Exception("null DE string array");

            #region Find which schema to use

            string sSegmentID = aDE[0];

            SegmentDef segSchema = hipaa.SegDef(sSegmentID);
            #endregion

            var list = new List<DataElementData>();

            for (int nDE = 0; nDE < 99; nDE++)
            {
                // Continues while either data or definitions remain, up to 99 elements; positions
                // with a definition but no data get an empty value.
                if (nDE + 1 >= aDE.Length && nDE >= segSchema.DEs.Count)
                    break;
                string sDEValue = (nDE + 1 < aDE.Length) ? aDE[nDE + 1] : "";
                DataElementDef DeDef = (nDE < segSchema.DEs.Count) ? segSchema.DEs[nDE] : null;
                if (DeDef == null)
                {
                    list.Add(new DataElementData(
                        DataElementKind.Regular,
                        (nDE + 1).ToString(),
                        sDEValue,
                        "",
                        "?? data element is not defined."));
                }
                else
                {
                    var DEs = createDEs(sSegmentID, nDE + 1, sDEValue, DeDef, ComponentDeDelimiter, RepeatingDelimiter);
                    // createDEs returns more than one row for every component or repeating
                    // element, since Split always gives at least one piece, so any such element
                    // sets the flag.
                    if (DEs.Count > 1)
                        bHasComposite = true;
                    list.AddRange(DEs);
                }
            }
            return list;
        }

        /// <summary>
        /// convert DE string into list of string with description
        /// </summary>
        /// <param name="SegmentID"></param>
        /// <param name="nDE"></param>
        /// <param name="sDEValue"></param>
        /// <param name="DeDef"></param>
        /// <param name="cCDE"></param>
        /// <param name="cRDE"></param>
        /// <returns></returns>
        static List<DataElementData> createDEs(string SegmentID, int nDE, string sDEValue,
                                           DataElementDef DeDef, char cCDE, char cRDE)
        {

            var list = new List<DataElementData>();

            string s = DeDef.Name;

            switch (DeDef.Kind)
            {
                case DEkind.Normal:
                    // Component number 0 means the element as a whole.
                    string s1 = codeLookup(SegmentID, nDE, 0, sDEValue);
                    if (!String.IsNullOrEmpty(s1))
                        s = s + ": " + s1;
                    list.Add(new DataElementData(
                        DataElementKind.Regular,
                        nDE.ToString(),
                        sDEValue,
                        "",
                        s));
                    break;
                case DEkind.Component:
                    list.Add(new DataElementData(
                        DataElementKind.Composite,
                        nDE.ToString(),
                        sDEValue,
                        "",
                        s));
                    // split
                    string[] CDEs = sDEValue.Split(cCDE);
                    //  nnn-xx   composite DE data
                    if (SegmentID == "HI")
                    {
                        // HI composites use setupDE4HI, which labels rows "05-01" rather than the
                        // "5 - 1" form used below.
                        setupDE4HI(CDEs, list, DeDef, nDE);
                        break;
                    }

                    for (int j = 0; j < 99; j++)
                    {
                        if (j >= CDEs.Length && j >= DeDef.SubDEs.Count)
                            break;

                        string sCDE = j < CDEs.Length ? CDEs[j] : "";

                        DataElementDef CDeDef = j < DeDef.SubDEs.Count ? DeDef.SubDEs[j] : null;
                        string sCDesc = CDeDef == null ?
                            "??? Sub Data Element is not defined." : CDeDef.Name;
                        // sDEValue is reused here as the row label, not the value.
                        sDEValue = nDE.ToString() + " - " + (j + 1).ToString();

                        s1 = codeLookup(SegmentID, nDE, j + 1, sCDE);
                        if (!string.IsNullOrEmpty(s1))
                            sCDesc = sCDesc + ": " + s1;

                        list.Add(new DataElementData(
                            DataElementKind.SubDataElement,
                            sDEValue,
                            "",
                            sCDE,
                            sCDesc));
                    }

                    break;
                case DEkind.Repeating:
                    list.Add(new DataElementData(
                        DataElementKind.Composite,
                        nDE.ToString(),
                        sDEValue,
                        "",
                        s));
                    // split
                    string[] RDEs = sDEValue.Split(cRDE);

                    for (int j = 0; j < RDEs.Length; j++)
                    {
                        s = DeDef.Name;
                        // Every repeat is looked up as component 0, against the same code list as
                        // the whole element.
                        s1 = codeLookup(SegmentID, nDE, 0, RDEs[j]);
                        if (!string.IsNullOrEmpty(s1))
                            s = s + ": " + s1;

                        list.Add(new DataElementData(
                            DataElementKind.SubDataElement,
                            nDE.ToString() + " - " + (j + 1).ToString(),
                            "",
                            RDEs[j],
                            s));
                    }
                    break;
            }
            return list;
        }

        /// <summary>
        /// Returns null when no code mapping exists for the position or when the value is empty.
        /// </summary>
        static string codeLookup(string SegmentID, int nDE, int nCDE, string sDEValue)
        {
            string sDesc = null;
            if (_codeLookup.HasCodeMappings("Doc???", SegmentID, nDE, nCDE))
            {
                if (!string.IsNullOrEmpty(sDEValue))
                {
                    sDesc = _codeLookup.CodeDescription("Doc???", SegmentID, nDE, nCDE, sDEValue);
                }
            }
            return sDesc;
        }

        /// <summary>
        /// Special rule for composite DE of "HI" segment
        /// </summary>
        /// <param name="aDE"></param>
        /// <param name="list"></param>
        /// <param name="deDef"></param>
        /// <param name="n"></param>
        static void setupDE4HI(string[] aDE, List<DataElementData> list, DataElementDef deDef, int n)
        {
            string s;
            string sCDesc = "";
            bool b9 = false, b10 = false;


            for (int j = 0; j < 100; j++)
            {
                if (j >= aDE.Length && j >= deDef.SubDEs.Count)
                    break;

                s = j < aDE.Length ? aDE[j] : "";
                if (j == 0)
                {
                    if (s == "BK" || s == "BF")
                    {
                        b9 = true;
                        sCDesc = "ICD-9-CM";
                    }
                    else if (s == "ABK" || s == "ABF")
                    {
                        b10 = true;
                        sCDesc = "ICD-10-CM";
                    }
                    else
                    {
                        sCDesc = "Code Qualifier";
                    }
                }
                else if (j == 1)
                {
                    if (b9)
                    {
                        sCDesc = _codeLookup.ICD9Description(s);
                    }
                    else if (b10)
                    {
                        sCDesc = _codeLookup.ICD10Description(s);
                    }
                    else
                    {
                        sCDesc = "Industry Code";
                    }
                }
                else
                {
                    sCDesc = j < deDef.SubDEs.Count ?
                        deDef.SubDEs[j].Name : "??? Component Data Element is not defined.";
                }

                list.Add(new DataElementData(
                            DataElementKind.SubDataElement,
                            n.ToString("00") + "-" + (j + 1).ToString("00"),
                            "",
                            s,
                            sCDesc));
            }
        }
    }
}
