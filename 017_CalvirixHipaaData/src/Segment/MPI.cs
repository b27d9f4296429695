/*
 * Maps one MPI military node onto status, employment, affiliation, description and rank codes, and
 * turns its optional date element into a service start and end.
 */
using Calvirix.Edi.Bin;
using System;

namespace Calvirix.Hipaa.Data.Segment
{
    // Military Personnel Information
    public class MPI
    {
        public string Status { get; set; }
        public string EmploymentCode { get; set; }
        public string AffiliationCode { get; set; }
        public string Description { get; set; }
        public string RankCode { get; set; }

        public DateTime? ServiceStart { get; set; }
        public DateTime? ServiceEnd { get; set; }

        public MPI(clsNodeD Node)
        {
            if (Node == null) return;

            Status = CUtil.GetDE(Node, 1);
            EmploymentCode = CUtil.GetDE(Node, 2);
            AffiliationCode = CUtil.GetDE(Node, 3);
            Description = CUtil.GetDE(Node, 4);
            RankCode = CUtil.GetDE(Node, 5);

            string fQualifier = CUtil.GetDE(Node, 6);

            // The period is read only when the format qualifier in element 6 is present, otherwise
            // both dates stay null. Start and end come from the EdiDate built from elements 6 and
            // 7.
            if (!string.IsNullOrEmpty(fQualifier))
            {
                EdiDate fromTo = new EdiDate(fQualifier, CUtil.GetDE(Node, 7));
                ServiceStart = fromTo.Date;
                ServiceEnd = fromTo.EndDate;
            }
        }
    }
}
