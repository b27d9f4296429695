/*
 * Builds editor-ready segment definitions for one HIPAA or acknowledgement document kind by
 * combining two parsed SEF schemas: the base X12 5010 schema and the schema chosen for that kind.
 * Set, segment, composite and name lookups try the document schema first and then the base one.
 * Element types and standard lengths always come from the base schema. SegDef turns a SefSegment
 * into a SegmentDef of DataElementDef items and expands composites into sub-elements.
 * HipaaPrivateSchema returns the document schema's private section as text and collects the
 * segment IDs it marks into SegmentIDs.
 */
using System;
using System.Collections.Generic;
using Calvirix.Edi.Bin.SEF;

namespace Calvirix.Edi.Bin
{
    public class HipaaSchema
    {
        /// <summary>
        /// Base schema, loaded from a fixed archive name; used as the fallback for lookups and as
        /// the only source of element standard definitions.
        /// </summary>
        private SefSchema _x12 = null;
        private SefSchema _hipaa = null;
        public List<string> SegmentIDs { get; private set; }

        public HipaaSchema(HIPAA_STD hipaa)
        {
            _x12 = SefSchema.GetSchemaFromName("X12_5010.SEF");
            // A kind with no mapping makes getSefSchemaFileName throw, so construction fails
            // before SegmentIDs is assigned.
            _hipaa = SefSchema.GetSchemaFromName(getSefSchemaFileName(hipaa));
            SegmentIDs = new List<string>();
        }

        /// <summary>
        /// Returns the set from the document schema if present, else from the base schema, else
        /// null.
        /// </summary>
        private SefTS TsDef(string name)
        {
            if (_hipaa.Dict.SetDictionary.ContainsKey(name))
                return _hipaa.Dict.SetDictionary[name];

            if (_x12.Dict.SetDictionary.ContainsKey(name))
                return _x12.Dict.SetDictionary[name];

            return null;
        }

        /// <summary>
        /// Skips empty lines and lines that start with an apostrophe, and appends every other line
        /// with a newline. A line whose second '*' field is "?0" also adds its first field to
        /// SegmentIDs, once only; for example "AB*?0*1" adds "AB". SegmentIDs keeps its contents
        /// across calls.
        /// </summary>
        public string HipaaPrivateSchema()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder(10240);
            foreach (string a in _hipaa.Dict.PrivateSection)
            {
                if (string.IsNullOrEmpty(a)) continue;
                // This check runs after the empty test, so Substring is never called on an empty
                // string.
                if (a.Substring(0, 1) == "'") continue;
                string[] x = a.Split('*');
                if (x.Length>1 && x[1] == "?0" && !SegmentIDs.Contains(x[0]))
                {
                    SegmentIDs.Add(x[0]);
                }
                sb.Append(a + Environment.NewLine);
            }
            return sb.ToString();
        }

        /// <summary>
        /// The document schema's segment wins over the base schema's; a segment found in neither
        /// throws.
        /// </summary>
        public SegmentDef SegDef(string segmentID)
        {
            SefSegment sefSegment = null;

            if (_hipaa.Dict.SegmentDictionary.ContainsKey(segmentID))
                sefSegment = _hipaa.Dict.SegmentDictionary[segmentID];

            else
            {
                if (_x12.Dict.SegmentDictionary.ContainsKey(segmentID))
                    sefSegment = _x12.Dict.SegmentDictionary[segmentID];
                else
                    throw new Exception("Segment not defined:" + segmentID);
            }
            return sef2Segment(segmentID, sefSegment);
        }

        /// <summary>
        /// Elements are numbered from 1 in list order, and that number feeds RefDesignator, Ordinal
        /// and the position-specific name. The SegmentDef's own ordinal, usage and Max keep their
        /// constructor defaults.
        /// </summary>
        private SegmentDef sef2Segment(string segmentID, SefSegment sefSegment)
        {
            SegmentDef s = new SegmentDef();
            s.DEs = new List<DataElementDef>();

            int nDE = 1;
            foreach (SefDataElement sefDE in sefSegment.DatatElements)
            {
                DataElementDef de;
                // Normal elements are built by sefDef2DeDef, Component elements expand their
                // composite, and any other kind throws.
                if (sefDE.Kind == DEkind.Normal)
                {
                    de = sefDef2DeDef(segmentID, nDE, 0, sefDE);
                    de.Name = getSegmentDeName(segmentID, nDE, de.DeNumber);
                    // Element 3 of an EB segment is marked Repeating even when the schema lists it
                    // as Normal.
                    if (isRepeatingDE(segmentID, nDE))
                        de.Kind = DEkind.Repeating;
                }
                else if (sefDE.Kind == DEkind.Component)
                {
                    // The composite entry gets only its number, usage, ordinal and name, so its
                    // Type, Min and Max keep the DataElementDef defaults. Its sub-elements are
                    // numbered from 1 and named by element number alone.
                    SefComposite comKind = getComDef(sefDE.DeNumber);

                    de = new DataElementDef(segmentID, nDE, 0);
                    de.Kind = DEkind.Component;
                    de.DeNumber = sefDE.DeNumber;
                    de.DeUsage = sefDE.DeUsage;
                    de.Ordinal = nDE;
                    de.Name = getSegmentDeName(segmentID, nDE, de.DeNumber);
                    de.SubDEs = new List<DataElementDef>();
                    int nCDE = 1;
                    foreach (SefDataElement sefCDE in comKind.DatatElements)
                    {
                        DataElementDef cde = sefDef2DeDef(segmentID, nDE, nCDE, sefCDE);
                        cde.Name = getDeName(cde.DeNumber);
                        de.SubDEs.Add(cde);
                        nCDE++;
                    }
                }
                else
                    throw new Exception("Repeating Data Element in Sef2Segment");

                s.DEs.Add(de);
                nDE++;
            }

            return s;
        }

        /// <summary>
        /// Copies the schema entry, then takes Type and Decimal from the base schema's standard
        /// definition, which must exist or the method throws. A Min or Max below zero, as
        /// SefDataElement leaves them by default, is replaced by the standard length. Ordinal is
        /// the component position when nCDE is above 0, else the element position: nDE 2 with nCDE
        /// 3 gives 3.
        /// </summary>
        private DataElementDef sefDef2DeDef(string SegmentID, int nDE, int nCDE, SefDataElement de)
        {
            var d = new DataElementDef(SegmentID, nDE, nCDE);
            d.Kind = de.Kind;
            d.DeUsage = de.DeUsage;
            d.DeNumber = de.DeNumber;
            d.Min = de.Min;
            d.Max = de.Max;
            d.Ordinal = nCDE > 0 ? nCDE : nDE;

            DeStdDef deKind = _x12.DeStandarddDef(de.DeNumber);
            if (deKind == null)
            {
                throw new Exception(de.DeNumber + " is not defined.");
            }
            d.Type = deKind.Type;
            d.Decimal = deKind.Decimal;
            if (de.Min < 0)
                d.Min = deKind.Min;
            if (de.Max < 0)
                d.Max = deKind.Max;

            return d;
        }

        private SefComposite getComDef(string name)
        {
            if (_hipaa.Dict.CompositeDictionary.ContainsKey(name))
                return _hipaa.Dict.CompositeDictionary[name];

            if (_x12.Dict.CompositeDictionary.ContainsKey(name))
                return _x12.Dict.CompositeDictionary[name];

            return null;
        }

        private string getDeName(string DeNumber)
        {
            if (_hipaa.Dict.TextElmNameDict.ContainsKey(DeNumber))
                return _hipaa.Dict.TextElmNameDict[DeNumber];

            if (_x12.Dict.TextElmNameDict.ContainsKey(DeNumber))
                return _x12.Dict.TextElmNameDict[DeNumber];

            throw new Exception("DE not defined:" + DeNumber);
        }

        /// <summary>
        /// Position-specific names come only from the document schema's TextSegNameDict; otherwise
        /// the element's general name is used, which throws if neither schema has it.
        /// </summary>
        private string getSegmentDeName(string segID, int nDE, string DeNumber)
        {
            if (_hipaa.Dict.TextSegNameDict.ContainsKey(segID) &&
                _hipaa.Dict.TextSegNameDict[segID].ContainsKey(nDE))
                return _hipaa.Dict.TextSegNameDict[segID][nDE];

            return getDeName(DeNumber);
        }

        /// <summary>
        /// Maps each supported kind to a file name inside the embedded SEF archive; these names
        /// match the SefFile values in HipaaSefKind's list. Any other kind throws.
        /// </summary>
        private string getSefSchemaFileName(HIPAA_STD hipaa)
        {
            switch (hipaa)
            {
                case HIPAA_STD.X5010_270: return "H_5010_270.SEF";
                case HIPAA_STD.X5010_271: return "H_5010_271.SEF";
                case HIPAA_STD.X5010_276: return "H_5010_276.SEF";
                case HIPAA_STD.X5010_277: return "H_5010_277.SEF";
                case HIPAA_STD.X5010_278: return "H_5010_278.SEF";
                case HIPAA_STD.X5010_820: return "H_5010_820.SEF";
                case HIPAA_STD.X5010_834: return "H_5010_834.SEF";
                case HIPAA_STD.X5010_835: return "H_5010_835.SEF";
                case HIPAA_STD.X5010_837P: return "H_5010_837P.SEF";
                case HIPAA_STD.X5010_837I: return "H_5010_837I.SEF";
                case HIPAA_STD.X5010_837D: return "H_5010_837D.SEF";
                case HIPAA_STD.X5010_277CA: return "H_5010_277CA.SEF";
                // 277STN (GS08 X228) has the 277CA layout (HL 20/21/19/PT), as 017's H277STN parser reads it.
                case HIPAA_STD.X5010_277STN: return "H_5010_277CA.SEF";
                case HIPAA_STD.FA_997: return "FA997.SEF";
                case HIPAA_STD.FA_999: return "FA999.SEF";
                case HIPAA_STD.IAIABC_837: return "IAIABC837.SEF";
                case HIPAA_STD.X4010_270: return "H_4010_270.SEF";
                case HIPAA_STD.X4010_271: return "H_4010_271.SEF";
                case HIPAA_STD.X4010_276: return "H_4010_276.SEF";
                case HIPAA_STD.X4010_277: return "H_4010_277.SEF";
                case HIPAA_STD.X4010_278: return "H_4010_278.SEF";
                case HIPAA_STD.X4010_820: return "H_4010_820.SEF";
                case HIPAA_STD.X4010_834: return "H_4010_834.SEF";
                case HIPAA_STD.X4010_835: return "H_4010_835.SEF";
                case HIPAA_STD.X4010_837P: return "H_4010_837P.SEF";
                case HIPAA_STD.X4010_837I: return "H_4010_837I.SEF";
                case HIPAA_STD.X4010_837D: return "H_4010_837D.SEF";
                default:
                    break;
            }
            throw new Exception("Unknown Document type");

        }

        /// <summary>
        /// Only position 3 of EB qualifies: ("EB", 3) gives true and ("EB", 2) gives false.
        /// </summary>
        private bool isRepeatingDE(string sSegID, int nDE)
        {
            if (nDE == 3 && sSegID == "EB")
                return true;
            return false;
        }
    }
}
