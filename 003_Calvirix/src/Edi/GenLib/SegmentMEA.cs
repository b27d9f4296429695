/*
 * Models the segment with ID "MEA" as twelve optional elements: eight strings, three nullable
 * decimals and one nested CompositeC001 in slot 4. Build passes the instance to the generic base
 * Build<SegmentMEA>.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Calvirix.Edi.GenLib
{
    public class SegmentMEA : EdiSegment
    {
        [DEOrder(1), DENumber("737")]
        public string DE_1 { set; get; }
        [DEOrder(2), DENumber("738")]
        public string DE_2 { set; get; }
        [DEOrder(3), DENumber("739")]
        public decimal? DE_3 { set; get; }
        /// <summary>
        /// Slot 4 holds a whole CompositeC001, the same composite type used in slot 5 of
        /// SegmentCTP, and like that slot it takes a second DEOrder argument of 0.
        /// </summary>
        [DEOrder(4, 0), DENumber("C001")]
        public CompositeC001 DE_4 { set; get; }
        [DEOrder(5), DENumber("740")]
        public decimal? DE_5 { set; get; }
        [DEOrder(6), DENumber("741")]
        public decimal? DE_6 { set; get; }
        [DEOrder(7), DENumber("935")]
        public string DE_7 { set; get; }
        [DEOrder(8), DENumber("936")]
        public string DE_8 { set; get; }
        [DEOrder(9), DENumber("752")]
        public string DE_9 { set; get; }
        [DEOrder(10), DENumber("1373")]
        public string DE_10 { set; get; }
        /// <summary>
        /// Slots 11 and 12 repeat elements "1270" and "1271", the pair that SegmentLQ holds on its
        /// own.
        /// </summary>
        [DEOrder(11), DENumber("1270")]
        public string DE_11 { set; get; }
        [DEOrder(12), DENumber("1271")]
        public string DE_12 { set; get; }
        public SegmentMEA()
        {
            SegmentID = "MEA";
        }
        public SegmentMEA(EdiDataItem DataItem)
                : base(DataItem)
        {
            SegmentID = "MEA";
        }

        internal static new Dictionary<string, EdiDataDefinition> Definition { get; } = BuildDefinition(typeof(SegmentMEA));
        public override string Build()
        {
            return Build<SegmentMEA>(this);
        }
    }
}
