/*
 * Reads one disability loop: elements 1, 7 and 8 of DSB as the type and medical code, plus start
 * and end dates from DTP qualifiers 360 and 361. The codes default to "" when no DSB node is
 * found.
 */
using Calvirix.Edi.Bin;
using System;

namespace Calvirix.Hipaa.Data.H834
{
    public class Disability
    {
        public string TypeCode { get; set; }
        public string MedicalCodeQualifier { get; set; }
        public string MedicalCode { get; set; }
        //type=360 start, 361 end
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }

        public Disability(clsNodeD ndRoot)
        {
            TypeCode = "";
            MedicalCodeQualifier = "";
            MedicalCode = "";
            clsNodeD nd = CUtil.FindNode(ndRoot, "DSB");
            if (nd != null)
            {
                TypeCode = CUtil.GetDE(nd, 1);
                MedicalCodeQualifier = CUtil.GetDE(nd, 7);
                MedicalCode = CUtil.GetDE(nd, 8);
            }
            StartDate = null;
            EndDate = null;

            // A DTP with any other qualifier is ignored, and for a repeated qualifier the last
            // value wins.
            foreach (var nd2 in CUtil.LocateSegments(ndRoot, "DTP"))
            {
                EDIdate d = new EDIdate(nd2);
                if (CUtil.GetDE(nd2, 1) == "360")
                    StartDate = d.FromDate;
                else if (CUtil.GetDE(nd2, 1) == "361")
                    EndDate = d.FromDate;
            }
        }


    }
}
