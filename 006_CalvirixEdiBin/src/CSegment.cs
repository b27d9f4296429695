/*
 * Turns one parsed data node into a list of data-element objects, using schema lines to decide how
 * each element is built. For element n of segment SEG it looks up the first schema line containing
 * "SEG*nn*" together with the "A01" lines that directly follow it. More than one matching line
 * makes the element a composite; otherwise IsRepeatingDE decides between repeating and normal.
 * Each element also gets its usage code from the node schema's dash-separated DeUsage list.
 */
using System;
using System.Collections.Generic;

namespace Calvirix.Edi.Bin
{
    public class CSegment
    {
        public string SegmentID { get; set; }
        public int NthSegment { get; set; }

        public List<CDE> DEs { get; private set; }
        public List<DataElementError> DataElementErrors { get; set; }
        public bool HasComponentDE { get; private set; }
        public bool HasRepeatingDE { get; private set; }
        #region CTOR
        public CSegment(clsNodeD ndD, char cCD, char cRD, List<string> schema)
        {
            DEs = new List<CDE>();
            DataElementErrors = null;

            HasComponentDE = false;
            HasRepeatingDE = false;

            SegmentID = ndD.DataElements[0].ToUpper();
            // Stored one-based, from the node's segment number.
            NthSegment = ndD.SegmentNumber + 1;
            bool bISA = (SegmentID == "ISA");
            string[] DeUsage = null;
            string sDeUsage = (ndD.DnodeSchema == null) ? "" : ndD.DnodeSchema.DeUsage;
            if (!String.IsNullOrEmpty(sDeUsage))
            {
                DeUsage = sDeUsage.Split('-');
            }
            // Walks elements 1 to 100 and stops at the first position where the data has run out
            // and no schema line matches, so trailing schema-defined elements still get empty
            // entries.
            for (int nDE = 1; nDE <= 100; nDE++)
            {
                // Numbers are two-digit, so element 5 of CLM searches for "CLM*05*".
                List<string> DeSchema = getSchema(schema, SegmentID + "*" + nDE.ToString("00") + "*");
                if (nDE >= ndD.DataElements.Length && DeSchema.Count == 0)
                    break;
                DEkind kind;
                if (DeSchema.Count > 1)
                {
                    kind = DEkind.Component;
                    HasComponentDE = true;
                }
                else
                {
                    if (IsRepeatingDE(SegmentID, nDE))
                    {
                        kind = DEkind.Repeating;
                        HasRepeatingDE = true;
                    }
                    else
                        kind = DEkind.Normal;
                }

                string du = "";
                if (DeUsage != null)
                {
                    // With DeUsage "R-S-N", element 2 gets "S", and element 4 gets "".
                    if (nDE - 1 < DeUsage.Length)
                    {
                        du = DeUsage[nDE - 1];
                    }
                }
                string s = (nDE < ndD.DataElements.Length) ? ndD.DataElements[nDE] : "";

                // ISA elements use the constructor that takes no component or repeat delimiters
                // and no kind.
                if (bISA)
                    DEs.Add(new CDE(nDE, s, DeSchema, du));
                else
                    DEs.Add(new CDE(nDE, s, cCD, cRD, kind, DeSchema, du));
            }
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Returns the first line containing the key plus the run of following lines that begin
        /// with "A01"; returns an empty list when no line matches.
        /// </summary>
        private List<string> getSchema(List<string> maSchema, string sSegmentID)
        {

            List<string> schema = new List<string>();
            int i = 0; int k = 0;
            for (i = 0; i <= maSchema.Count - 1; i++)
            {
                string schm = maSchema[i];
                if (schm.IndexOf(sSegmentID) >= 0)
                {
                    k = i;
                    schema.Add(schm);
                    break;
                }
            }
            if (schema.Count > 0)
            {
                i = k + 1;
                for (; i <= maSchema.Count - 1; i++)
                {
                    string schm = maSchema[i];
                    if (schm.Substring(0, 3) != "A01")
                        break;
                    schema.Add(schm);
                }
            }

            return schema;
        }

        private static bool IsRepeatingDE(string sSegID, int nDE)
        {
            // Only the third element of an EB segment is treated as repeating.
            return (nDE == 3 && sSegID == "EB");
        }
        #endregion
    }
}
