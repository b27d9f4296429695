/*
 * Models the segment with ID "SV5" as seven elements. The first three, a CompositeC003, a string
 * and a decimal?, are marked Required, and the last four are optional.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Calvirix.Edi.GenLib
{
    public class SegmentSV5 : EdiSegment
    {
        /// <summary>
        /// Required on this composite only checks that the object is not null; the attribute does
        /// not make DataAnnotations validate the composite's own properties.
        /// </summary>
        [DEOrder(1, 0), DENumber("C003"), Required]
        public CompositeC003 DE_1 { set; get; }
        [DEOrder(2), DENumber("355"), Required]
        public string DE_2 { set; get; }
        [DEOrder(3), DENumber("380"), Required]
        public decimal? DE_3 { set; get; }
        [DEOrder(4), DENumber("782")]
        public decimal? DE_4 { set; get; }
        [DEOrder(5), DENumber("782")]
        public decimal? DE_5 { set; get; }
        [DEOrder(6), DENumber("594")]
        public string DE_6 { set; get; }
        [DEOrder(7), DENumber("923")]
        public string DE_7 { set; get; }
        public SegmentSV5()
        {
            SegmentID = "SV5";
        }
        public SegmentSV5(EdiDataItem DataItem)
                : base(DataItem)
        {
            SegmentID = "SV5";
        }

        internal static new Dictionary<string, EdiDataDefinition> Definition { get; } = BuildDefinition(typeof(SegmentSV5));
        public override string Build()
        {
            return Build<SegmentSV5>(this);
        }
    }
}
