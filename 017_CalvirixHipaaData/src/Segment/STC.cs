/*
 * Summarizes a status segment. The date comes from element 2, and the status text from elements 1,
 * 10 and 11. ToString prints these after "Status on ".
 */
using System;
using Calvirix.Edi.Bin;

namespace Calvirix.Hipaa.Data.Segment
{
    /// <summary>
    /// Transaction Status.
    /// </summary>
    class STC
    {
        string _claimStatus1;
        string _claimStatus2;
        string _claimStatus3;
        DateTime? _ediDate;

        public STC(clsNodeD nd, char componentDeDelimiter)
        {
            // An element that does not parse as a date leaves _ediDate null, and the date part is
            // then omitted.
            _ediDate = EdiDate.ParseDateTime(CUtil.GetDE(nd, 2));
            _claimStatus1 = CUtil.GetDE(nd, 1);
            _claimStatus2 = CUtil.GetDE(nd, 10);
            _claimStatus3 = CUtil.GetDE(nd, 11);
        }

        public override string ToString()
        {
            // With no date but a status, the result reads "Status on , X".
            string s = "Status on ";
            if(_ediDate != null)
            {
                s += _ediDate.Value.ToString("MM/dd/yyyy");
            }
            if(!string.IsNullOrEmpty(_claimStatus1))
            {
                s += ", " + _claimStatus1;
            }
            if(!string.IsNullOrEmpty(_claimStatus2))
            {
                s += ", " + _claimStatus2;
            }
            if(!string.IsNullOrEmpty(_claimStatus3))
            {
                s += ", " + _claimStatus3;
            }
            return s;
        }
        /// <summary>
        /// Splits the element on c and prefixes each piece with a space, e.g. "A:B" split on ':'
        /// gives " A B".
        /// </summary>
        string claimStatus(string sDE, char c)
        {
            string s = "";
            if(!string.IsNullOrEmpty(sDE))
            {
                foreach(string x in sDE.Split(c))
                {
                    s += " " + x;
                }
            }
            return s;
        }
    }
}
