/*
 * Wraps AAA validation segments. Each AAA maps elements 1 to 4 of one node to YesNo, Agency,
 * Reason and Action. AAAs builds one AAA per node in list order, and callers read entries by index
 * or render the tail of the list as text.
 */
using Calvirix.Edi.Bin;
using System.Collections.Generic;

namespace Calvirix.Hipaa.Data.Segment
{
    public class AAA
    {
        public string YesNo { get; set; }
        public string Agency { get; set; }
        public string Reason { get; set; }
        public string Action { get; set; }

        public AAA()
        {
        }

        public AAA(clsNodeD nd)
        {
            YesNo = CUtil.GetDE(nd, 1);
            Agency = CUtil.GetDE(nd, 2);
            Reason = CUtil.GetDE(nd, 3);
            Action = CUtil.GetDE(nd, 4);
        }

        public override string ToString()
        {
            // Agency is left out of the text, so YesNo Y, Reason 72 and Action C renders as
            // (Valid:Y Reason:72 Action:C).
            return "(Valid:" + YesNo + " Reason:" + Reason + " Action:" + Action + ")";
        }
    }

    /// <summary>
    /// Validation status code
    /// </summary>
    public class AAAs
    {
        private List<AAA> _AAASegments = new List<AAA>();

        public AAAs(List<clsNodeD> Nodes)
        {
            if (Nodes != null)
            {
                foreach (clsNodeD nd in Nodes)
                {
                    _AAASegments.Add(new AAA(nd));
                }
            }
        }

        public AAA this[int i]
        {
            get
            {
                // An index at or past the end yields a blank AAA with all properties null instead
                // of throwing, so callers can ask for entry 0 of an empty list.
                if (_AAASegments.Count > i)
                {
                    return _AAASegments[i];
                }

                return new AAA();
            }
        }

        public string Remaining(int StartIndex)
        {
            // Joins entries from StartIndex onward with ", ". With three entries and StartIndex 1,
            // entries 1 and 2 are joined. Starting at or past the end returns null, not an empty
            // string.
            string buf = null;
            for (int i = StartIndex; i < _AAASegments.Count; i++)
            {
                if (buf != null) buf += ", ";
                buf += _AAASegments[i].ToString();
            }

            return buf;
        }
    }
}
