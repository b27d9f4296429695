using Calvirix.Edi.Bin;

namespace Calvirix.Hipaa.Data.H837
{
    /// <summary>
    /// Drug identification of a service line (Loop 2410): LIN03 national drug code, CTP03 unit
    /// price, CTP04 quantity, CTP05-1 unit of measure and the REF prescription or link number.
    /// </summary>
    public class DrugID
    {
        public string NDC { get; set; }
        public decimal? UnitPrice { get; set; }
        public decimal? UnitCount { get; set; }
        public string UoM { get; set; }
        public string PrescriptionNoString { get; set; }

        /// <summary>
        /// nd2400 is the service line loop; without Loop 2410 every member stays null.
        /// </summary>
        public DrugID(clsNodeD nd2400)
        {
            clsNodeD nd2410 = CUtil.FindNode(nd2400, "Loop 2410");
            clsNodeD nd = CUtil.LocateSegment(nd2410, "LIN");
            if (nd != null) NDC = CUtil.GetDE(nd, 3);
            nd = CUtil.LocateSegment(nd2410, "CTP");
            if (nd != null)
            {
                UnitPrice = CUtil.GetDeAsDecimal(nd, 3);
                UnitCount = CUtil.GetDeAsDecimal(nd, 4);
                UoM = CUtil.GetComponentDE(nd, 5, 1);
            }
            nd = CUtil.LocateSegment(nd2410, "REF");
            if (nd != null) PrescriptionNoString = CUtil.GetDE(nd, 2);
        }

        /// <summary>
        /// "NDC quantity unit", e.g. "00002140701 2 UN"; empty without a drug code.
        /// </summary>
        public override string ToString()
        {
            if (string.IsNullOrEmpty(NDC)) return "";
            return (NDC + " " + UnitCount + " " + UoM).Trim();
        }
    }
}
