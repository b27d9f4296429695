/*
 * Models the segment with ID "SV2" as ten optional elements: five strings, four nullable decimals
 * and one nested CompositeC003 in slot 2. Build passes the instance to the generic base
 * Build<SegmentSV2>, and the static initializer computes Definition once per type.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Calvirix.Edi.GenLib
{
    public class SegmentSV2 : EdiSegment
    {
        [DEOrder(1), DENumber("234")]
        public string DE_1 { set; get; }
        /// <summary>
        /// Slot 2 is a whole CompositeC003 object, the same composite type as slot 1 of SegmentSV5
        /// and slot 3 of SegmentSVD, and it takes the second DEOrder argument 0.
        /// </summary>
        [DEOrder(2, 0), DENumber("C003")]
        public CompositeC003 DE_2 { set; get; }
        [DEOrder(3), DENumber("782")]
        public decimal? DE_3 { set; get; }
        [DEOrder(4), DENumber("355")]
        public string DE_4 { set; get; }
        [DEOrder(5), DENumber("380")]
        public decimal? DE_5 { set; get; }
        [DEOrder(6), DENumber("1371")]
        public decimal? DE_6 { set; get; }
        [DEOrder(7), DENumber("782")]
        public decimal? DE_7 { set; get; }
        [DEOrder(8), DENumber("1073")]
        public string DE_8 { set; get; }
        [DEOrder(9), DENumber("1345")]
        public string DE_9 { set; get; }
        [DEOrder(10), DENumber("1337")]
        public string DE_10 { set; get; }
        public SegmentSV2()
        {
            SegmentID = "SV2";
        }
        public SegmentSV2(EdiDataItem DataItem)
                : base(DataItem)
        {
            SegmentID = "SV2";
        }

        internal static new Dictionary<string, EdiDataDefinition> Definition { get; } = BuildDefinition(typeof(SegmentSV2));
        public override string Build()
        {
            return Build<SegmentSV2>(this);
        }
    }
}
