/*
 * Models the segment with ID "LQ" as two optional string elements, "1270" and "1271". The same
 * pair appears as slots 2 and 3 of CompositeC056 and as slots 11 and 12 of SegmentMEA.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Calvirix.Edi.GenLib
{
    public class SegmentLQ : EdiSegment
    {
        [DEOrder(1), DENumber("1270")]
        public string DE_1 { set; get; }
        [DEOrder(2), DENumber("1271")]
        public string DE_2 { set; get; }
        public SegmentLQ()
        {
            SegmentID = "LQ";
        }
        public SegmentLQ(EdiDataItem DataItem)
                : base(DataItem)
        {
            SegmentID = "LQ";
        }

        internal static new Dictionary<string, EdiDataDefinition> Definition { get; } = BuildDefinition(typeof(SegmentLQ));
        public override string Build()
        {
            return Build<SegmentLQ>(this);
        }
    }
}
