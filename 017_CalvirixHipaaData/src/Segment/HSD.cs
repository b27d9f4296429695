/*
 * Maps elements 1 to 8 of one HSD node onto delivery properties. These are three qualifier and
 * quantity pairs, with the quantities as nullable decimals, followed by the ship pattern and ship
 * time codes.
 */
using Calvirix.Edi.Bin;

namespace Calvirix.Hipaa.Data.Segment
{
    /// <summary>
    /// Health Care Services Delivery
    /// </summary>
    public class HSD
    {
        public string QuantityQualifier { get; set; }
        public decimal? Quantity { get; set; }
        public string UoMQualifier { get; set; }
        public decimal? UoMQuantity { get; set; }
        public string PeriodQualifier { get; set; }
        public decimal? PeriodQuantity { get; set; }
        public string ShipPatternCode { get; set; }
        public string ShipTimeCode { get; set; }

        public HSD(clsNodeD Node)
        {
            // A null node leaves every property null.
            if (Node == null) return;

            QuantityQualifier = CUtil.GetDE(Node, 1);
            Quantity = CUtil.GetDeAsDecimal(Node, 2);
            UoMQualifier = CUtil.GetDE(Node, 3);
            UoMQuantity = CUtil.GetDeAsDecimal(Node, 4);
            PeriodQualifier = CUtil.GetDE(Node, 5);
            PeriodQuantity = CUtil.GetDeAsDecimal(Node, 6);
            ShipPatternCode = CUtil.GetDE(Node, 7);
            ShipTimeCode = CUtil.GetDE(Node, 8);
        }
    }
}
