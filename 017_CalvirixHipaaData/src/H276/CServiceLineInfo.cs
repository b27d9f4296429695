/*
 * Summarises one service line: it parses the SVC segment, every STC segment, and the first DTP and
 * REF found under the given node. The text of each STC is kept in Status, and the SVC, DTP and REF
 * wrappers are combined into the one-line Description.
 */
using Calvirix.Edi.Bin;
using Calvirix.Hipaa.Data.Segment;
using System.Collections.Generic;

namespace Calvirix.Hipaa.Data.H276
{
    public class CServiceLineInfo
    {
        SVC _svc = null;
        DTP _dtp = null;
        REF _ref = null;

        public string Description { get; private set; }
        public List<string> Status { get; private set; }

        public CServiceLineInfo(clsNodeD ndRoot, CEdiFile edi)
        {
            Description = "";
            Status = new List<string>();

            clsNodeD nd = CUtil.LocateSegment(ndRoot, "SVC");
            if (nd != null) { _svc = new SVC(nd); }

            List<clsNodeD> nds = CUtil.LocateSegments(ndRoot, "STC");
            foreach (clsNodeD x in nds)
            {
                // STC is given the file's ComponentDeDelimiter, so the file must already be parsed
                // before this object is built.
                var stc = new STC(x, edi.ComponentDeDelimiter);
                Status.Add(stc.ToString());
            }

            nd = CUtil.LocateSegment(ndRoot, "DTP");
            if (nd != null) { _dtp = DTP.Create(nd); }

            nd = CUtil.LocateSegment(ndRoot, "REF");
            if (nd != null) { _ref = REF.Create(nd); }

            // A missing segment leaves its field null, and string.Format renders null as empty.
            // Example: with no DTP or REF the result is " X on: Reference:", where X is the SVC
            // text.
            Description = string.Format(" {0} on:{1} Reference:{2}", _svc, _dtp, _ref);
        }

    } // class
} // namespace
