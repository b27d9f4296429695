/*
 * Reads one coordination-of-benefits loop: elements 1–4 of the COB segment, its REF segments, the
 * DTP dates with qualifiers 344 and 345, and each nested Loop 2330 as a USPayer. The constructor
 * does all the parsing, and C834.HcCOB later renders the result.
 */
using Calvirix.Edi.Bin;
using Calvirix.Hipaa.Data.Segment;
using System;
using System.Collections.Generic;

namespace Calvirix.Hipaa.Data.H834
{
    public class COB
    {
        public string PayerResponsibilityCode { get; set; }
        public string PolicyNumber { get; set; }
        public string CobCode { get; set; }
        public string CobServiceTypeCode { get; set; }

        public List<REF> REFs { get; set; }
        //DTP-344: Begin, 345: End
        public DateTime? CobBeginDate { get; set; }
        public DateTime? CobEndDate { get; set; }

        //loop 2330
        public List<USPayer> CobEntities { get; set; }

        public COB(clsNodeD ndRoot)
        {
            // The codes default to "" rather than null, so a loop without a COB segment still
            // renders as text without null values.
            PayerResponsibilityCode = "";
            PolicyNumber = "";
            CobCode = "";
            CobServiceTypeCode = "";

            clsNodeD nd = CUtil.LocateSegment(ndRoot, "COB");
            if (nd != null)
            {
                PayerResponsibilityCode = CUtil.GetDE(nd, 1);
                PolicyNumber = CUtil.GetDE(nd, 2);
                CobCode = CUtil.GetDE(nd, 3);
                CobServiceTypeCode = CUtil.GetDE(nd, 4);
            }
            REFs = Segments.Read(ndRoot, "REF", REF.Create);
            CobBeginDate = null;
            CobEndDate = null;

            // Each DTP is checked against both qualifiers. If several DTPs share a qualifier, the
            // last one wins, and dates without a matching DTP stay null.
            foreach (var nd2 in CUtil.LocateSegments(ndRoot, "DTP"))
            {

                EDIdate d = new EDIdate(nd2);
                if (CUtil.GetDE(nd2, 1) == "344")
                    CobBeginDate = d.FromDate;
                else if (CUtil.GetDE(nd2, 1) == "345")
                    CobEndDate = d.FromDate;
            }

            CobEntities = parseEntities(ndRoot);
        }


        /// <summary>
        /// Never returns null. The list is empty when there are no Loop 2330 nodes, and
        /// HcCOBEntities then adds no group.
        /// </summary>
        List<USPayer> parseEntities(clsNodeD ndRoot)
        {
            List<USPayer> result = new List<USPayer>();
            var nds = CUtil.FindNodes(ndRoot, "Loop 2330");

            foreach (var nd in nds)
            {
                USPayer n = USPayer.Create(nd);
                result.Add(n);
            }
            return result;
        }

    }
}
