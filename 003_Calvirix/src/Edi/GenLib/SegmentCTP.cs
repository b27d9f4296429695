/*
 * Models the segment with ID "CTP" as eleven elements of mixed types: strings, nullable decimals,
 * a nullable int and one nested CompositeC001. None is marked Required. Build passes the instance
 * to the generic base Build<SegmentCTP>, and the static initializer computes Definition once per
 * type.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Calvirix.Edi.GenLib
{
    public class SegmentCTP : EdiSegment
    {
        [DEOrder(1), DENumber("687")]
        public string DE_1 { set; get; }
        [DEOrder(2), DENumber("236")]
        public string DE_2 { set; get; }
        [DEOrder(3), DENumber("212")]
        public decimal? DE_3 { set; get; }
        [DEOrder(4), DENumber("380")]
        public decimal? DE_4 { set; get; }
        /// <summary>
        /// Slot 5 holds a whole composite object instead of a single value, and its DEOrder is the
        /// only one in this segment that takes a second argument, 0.
        /// </summary>
        [DEOrder(5, 0), DENumber("C001")]
        public CompositeC001 DE_5 { set; get; }
        [DEOrder(6), DENumber("648")]
        public string DE_6 { set; get; }
        [DEOrder(7), DENumber("649")]
        public decimal? DE_7 { set; get; }
        [DEOrder(8), DENumber("782")]
        public decimal? DE_8 { set; get; }
        [DEOrder(9), DENumber("639")]
        public string DE_9 { set; get; }
        [DEOrder(10), DENumber("499")]
        public string DE_10 { set; get; }
        [DEOrder(11), DENumber("289")]
        public int? DE_11 { set; get; }
        public SegmentCTP()
        {
            SegmentID = "CTP";
        }
        public SegmentCTP(EdiDataItem DataItem)
                : base(DataItem)
        {
            SegmentID = "CTP";
        }

        internal static new Dictionary<string, EdiDataDefinition> Definition { get; } = BuildDefinition(typeof(SegmentCTP));
        public override string Build()
        {
            return Build<SegmentCTP>(this);
        }
    }
}
