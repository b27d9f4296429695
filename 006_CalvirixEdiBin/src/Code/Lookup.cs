/*
 * Combines the segment-to-table names from Mappings with the tables loaded by CodeTables, both
 * built from the same folder. Lookups return "Not found" when a table cannot be loaded. When the
 * table loads but lacks the code, they return the empty string that CodeTable.Value gives instead.
 */
using System;
using System.Collections.Generic;

namespace Calvirix.Edi.Bin.Code
{
    class Lookup
    {
        CodeTables _codeTables;
        Mappings _mapping;

        const String _notFound = "Not found";

        public Lookup(String sFolder)
        {
            _mapping = new Mappings(sFolder);
            _codeTables = new CodeTables(sFolder);
        }
        internal bool HasCodeMappings(string sSegment, int nDE, int nCDE)
        {
            return _mapping.HasCodeMappings(sSegment, nDE, nCDE);
        }

        internal string ICD9(string sCode)
        {
            String sResult = _notFound;
            CodeTable ct = _codeTables.Get(CodeTables.ICD9Table);
            if (ct != null)
            {
                // In case of 9CM, code doesn't have DOT
                int iDot = sCode.IndexOf('.');
                // Only the first dot is removed, so "250.00" becomes "25000".
                if (iDot >= 0)
                {
                    // remove dot
                    sCode = sCode.Remove(iDot, 1);
                }
                sResult = ct.Value(sCode);
            }
            return sResult;
        }
        internal string ICD10(string sCode)
        {
            String sResult = _notFound;
            CodeTable ct = _codeTables.Get(CodeTables.ICD10Table);
            if (ct != null)
            {
                // In case of CM, code doesn't have DOT
                int iDot = sCode.IndexOf('.');
                // Only the first dot is removed, so "S31.912A" becomes "S31912A".
                if (iDot >= 0)
                {
                    // remove dot
                    sCode = sCode.Remove(iDot, 1);
                }
                sResult = ct.Value(sCode);
            }
            return sResult;
        }
        internal string CodeDescription(string sSeg, int nDE, int nCD, string sCode)
        {
            string sResult = _notFound;
            // An empty table name means this segment, element and component have no mapping, so
            // the result stays "Not found".
            string s = _mapping.GetTable(sSeg, nDE, nCD);
            if (!string.IsNullOrEmpty(s))
            {
                CodeTable ct = _codeTables.Get(s);
                if (ct != null)
                {
                    sResult = ct.Value(sCode);
                }
            }
            return sResult;
        }


        internal List<string> SearchCodes(string sTable, string sPartialCode)
        {
            List<string> codeList = new List<string>();

            // An unknown or failed table gives an empty list rather than null.
            CodeTable ct = _codeTables.Get(sTable);
            if (ct != null)
            {
                codeList = ct.SearchDescriptions(sPartialCode);
            }
            return codeList;
        }
        internal List<string> SearchDescriptions(string sTable, string sKeyword)
        {
            List<string> codeList = new List<string>();

            CodeTable ct = _codeTables.Get(sTable);
            if (ct != null)
            {
                codeList = ct.SearchKeywords(sKeyword);
            }
            return codeList;
        }

    }
}
