/*
 * Keeps one process-wide instance whose lookup methods all forward to a single shared Lookup built
 * from a folder path. TheOne must be called first, because the other methods use the static
 * _lookup that only TheOne creates.
 */
using System.Collections.Generic;
using Calvirix.Edi.Bin.Code;

namespace Calvirix.Edi.Bin
{
    //Singleton class

    public class CodeLookup
    {
        private static Lookup _lookup;
        private static CodeLookup _CodeLookup;

        /// <summary>
        /// The folder is used only on the first call. Later calls return the same instance and
        /// ignore their argument, so a different folder passed afterwards has no effect.
        /// </summary>
        public static CodeLookup TheOne(string sFolder)
        {
            if (_CodeLookup == null)
            {
                _CodeLookup = new CodeLookup();
                _lookup = new Lookup(sFolder);
            }
            return _CodeLookup;
        }
        /// <summary>
        /// Only the segment, data element and component positions are forwarded. sDocName does not
        /// affect the result.
        /// </summary>
        public bool HasCodeMappings(string sDocName,
            string sSegment, int nDE, int nCDE)
        {            
            return _lookup.HasCodeMappings(sSegment, nDE, nCDE);
        }

        public string CodeDescription( string sDocName,
            string sSegment, int nDE, int nCD, string sCode)
        {
            return _lookup.CodeDescription(sSegment, nDE, nCD, sCode);
        }

        public string ICD9Description(string sCode)
        {
            return _lookup.ICD9(sCode); 
        }
        public string ICD10Description(string sCode)
        {
            return _lookup.ICD10(sCode); 
        }

        public List<string> SearchCodes(string sTable, string sPartialCode)
        {
            return _lookup.SearchCodes(sTable, sPartialCode);
        }

        public List<string> SearchDescriptions(string sTable, string sKeyword)
        {
            return _lookup.SearchDescriptions(sTable, sKeyword);
        }
    }
}
