/*
 * Wraps one SEF schema parsed into an EdiDictionary and answers lookups on it. GetSchemaFromName
 * takes the text from the shared SEFStore cache, but each call still parses a new SefSchema;
 * CreateFromString parses text the caller supplies. Most lookups return null for an unknown key,
 * while the element-name lookups throw.
 */
using System;
using System.Collections.Generic;
using Calvirix.Edi.Bin.SEF;

namespace Calvirix.Edi.Bin
{
    public class SefSchema
    {
        #region Static

        public static SefSchema CreateFromString(string s)
        {
            return new SefSchema(s);
        }

        public static SefSchema GetSchemaFromName(string schemaName)
        {
            SEFStore store = SEFStore.TheOne();
            string schemaFile = store.GetSefSchema(schemaName);

            return new SefSchema(schemaFile);
        }

        #endregion      // Static

        public EdiDictionary Dict { get; private set; }

        #region ctor

        private SefSchema(string schema)
        {
            Dict = SefFile.ReadSEF(schema);
        }

        #endregion // ctor

        #region Properties

        /// <summary>
        /// Returns the dictionary's own list of raw private-section lines, not a copy.
        /// </summary>
        public List<string> sefPrivateSection()
        {
            return Dict.PrivateSection;
        }

        public SefTS TsDef(string name)
        {
            if (Dict.SetDictionary.ContainsKey(name))
                return Dict.SetDictionary[name];

            // else
            return null;
        }

        /// <summary>
        /// Builds a new list from the set dictionary's keys; the list is empty if Dict is null.
        /// </summary>
        public List<string> SefTsNames()
        {
            List<string> l = new List<string>();

            if (Dict != null)
                l.AddRange(Dict.SetDictionary.Keys);

            return l;
        }

        public SefSegment SegDef(string name)
        {
            if (Dict.SegmentDictionary.ContainsKey(name))
                return Dict.SegmentDictionary[name];

            // else
            return null;
        }

        public SefComposite ComDef(string name)
        {
            if (Dict.CompositeDictionary.ContainsKey(name))
                return Dict.CompositeDictionary[name];

            // else
            return null;
        }

        public string DeName(string DeNumber)
        {
            if (Dict.TextElmNameDict.ContainsKey(DeNumber))
                return Dict.TextElmNameDict[DeNumber];

            throw new Exception("DE not defined:" + DeNumber);
        }

        /// <summary>
        /// Tries the per-segment name at 1-based position nDE first, then the element's general
        /// name, which throws when absent.
        /// </summary>
        public string SegmentDataElementName(string segID, int nDE, string DeNumber)
        {
            if (Dict.TextSegNameDict.ContainsKey(segID) &&
                Dict.TextSegNameDict[segID].ContainsKey(nDE))
                return Dict.TextSegNameDict[segID][nDE];

            return DeName(DeNumber);
        }


        /// <summary>
        /// Returns null when the element number is unknown; HipaaSchema turns that into an
        /// exception.
        /// </summary>
        public DeStdDef DeStandarddDef(string DeNumber)
        {
            if (Dict.DeDictionary.ContainsKey(DeNumber))
                return Dict.DeDictionary[DeNumber];
            return null;
        }

        #endregion Properties
    }
}
