/*
 * Collects the DTP date segments under an equivalent-segment system node into a lookup. The key is
 * the upper-cased qualifier from the segment's first element, and the format and raw value come
 * from the second and third. The first segment for a key wins, and later duplicates are only
 * logged. getDate and GetDateTime read the raw value back and upper-case the requested key, so
 * lookups ignore case.
 */
using System;
using System.Collections.Generic;
using Calvirix.Edi.Bin;
namespace Calvirix.Hipaa.Data
{
    class CDate
    {
        private Dictionary<string, Date> _dates = new Dictionary<string, Date>();
        public CDate(clsNodeD ndRoot)
        {
            // A null node leaves the lookup empty, so every later lookup returns null.
            if (ndRoot == null) return;
            if (ndRoot.DNodeType != SDNode.System ||
               ndRoot.DNodeSysType != SDNodeSystem.ESS)
                throw new Exception("Expecting Equivalent Segment system node for DTP Dates segment.");

            // go thru children nodes to get values
            for (clsNodeD clsChild = ndRoot.FirstNode as clsNodeD; clsChild != null; clsChild = clsChild.NextNode as clsNodeD)
            { 
                // Children that are not DTP segments are skipped without notice.
                if (clsChild.DNodeType !=  SDNode.Segment || 
                    clsChild.DnodeValue != "DTP")
                    continue;

               // date should be in  DE 1_2_3 - logic in ApEntry moves to DE3
               string sKey = CUtil.GetDE(clsChild, 1).ToUpper();
               string sFormat = CUtil.GetDE(clsChild, 2);
               string sRawVal = CUtil.GetDE(clsChild, 3);

               // Empty values are not stored, so an empty DTP reads as missing.
               if (sRawVal.Length > 0)
               {
                   Date dt = new Date(sFormat, sRawVal);
                   if (!_dates.ContainsKey(sKey))
                   {
                       _dates.Add(sKey, dt);
                   }
                   else
                   {
                       CUtil.Info("duplicate date segment (ID):" + sKey);
                   }
               }
            }
        }
        /// <summary>
        /// Returns null for an unknown key. EDIdate(string) only reads an 8-character value, so a
        /// range such as 20110101-20110131 gives the zero-tick date, which prints as empty.
        /// </summary>
        public EDIdate getDate(string sKey)
        {
            string s = "";
            sKey = sKey.ToUpper();

            if (_dates.ContainsKey(sKey))
            {
                s = _dates[sKey].Value;
                return new EDIdate(s);
            }

            return null;
        }

        /// <summary>
        /// The time part is empty, so "20110512" becomes 2011-05-12 00:00, and any value that is
        /// not exactly 8 characters falls back to EDI2DateTime's 1900-01-01 defaults.
        /// </summary>
        public DateTime? GetDateTime(string sKey)
        {
            sKey = sKey.ToUpper();

            DateTime? dt = null;
            if (_dates.ContainsKey(sKey))
            {
                string val = _dates[sKey].Value;
                dt = EDIdate.EDI2DateTime(val, "");
            }
            return dt;

        }

        private struct Date
        {
            public string Format; 
            public string Value;
            public Date(string f, string v)
            {
                Format = f;
                Value = v;
            }

        }

    }
}
