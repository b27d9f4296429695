/*
 * Models the segment with ID "SVD" as six optional elements: two strings, two decimal? values, a
 * nullable int and a nested CompositeC003 in slot 3. Definition and Build follow the per-type
 * pattern of the other segments.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Calvirix.Edi.GenLib
{
    public class SegmentSVD : EdiSegment
    {
        [DEOrder(1), DENumber("67")]
        public string DE_1 { set; get; }
        [DEOrder(2), DENumber("782")]
        public decimal? DE_2 { set; get; }
        [DEOrder(3, 0), DENumber("C003")]
        public CompositeC003 DE_3 { set; get; }
        [DEOrder(4), DENumber("234")]
        public string DE_4 { set; get; }
        [DEOrder(5), DENumber("380")]
        public decimal? DE_5 { set; get; }
        /// <summary>
        /// Slot 6 is the only integer element here; as an int? it stays null when unset, which
        /// keeps it distinct from a real 0.
        /// </summary>
        [DEOrder(6), DENumber("554")]
        public int? DE_6 { set; get; }
        public SegmentSVD()
        {
            SegmentID = "SVD";
        }
        public SegmentSVD(EdiDataItem DataItem)
                : base(DataItem)
        {
            SegmentID = "SVD";
        }

        internal static new Dictionary<string, EdiDataDefinition> Definition { get; } = BuildDefinition(typeof(SegmentSVD));
        public override string Build()
        {
            return Build<SegmentSVD>(this);
        }
    }
}
