/*
 * Models the segment with ID "PS1" as three optional elements: "127" as a string, "782" as a
 * decimal? and "156" as a string. Each takes the same type that element has in the other segments
 * and composites here, with Definition and Build as in the other segment classes.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Calvirix.Edi.GenLib
{
    public class SegmentPS1 : EdiSegment
    {
        [DEOrder(1), DENumber("127")]
        public string DE_1 { set; get; }
        [DEOrder(2), DENumber("782")]
        public decimal? DE_2 { set; get; }
        [DEOrder(3), DENumber("156")]
        public string DE_3 { set; get; }
        public SegmentPS1()
        {
            SegmentID = "PS1";
        }
        public SegmentPS1(EdiDataItem DataItem)
                : base(DataItem)
        {
            SegmentID = "PS1";
        }

        internal static new Dictionary<string, EdiDataDefinition> Definition { get; } = BuildDefinition(typeof(SegmentPS1));
        public override string Build()
        {
            return Build<SegmentPS1>(this);
        }
    }
}
