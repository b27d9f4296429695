/*
 * Models the segment with ID "SE" as a nullable int and a string, neither marked Required. Slot
 * 2's element "329" is also slot 2 of SegmentST, and the generic base Build is reached through
 * Build<SegmentSE>.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Calvirix.Edi.GenLib
{
    public class SegmentSE : EdiSegment
    {
        [DEOrder(1), DENumber("96")]
        public int? DE_1 { set; get; }
        [DEOrder(2), DENumber("329")]
        public string DE_2 { set; get; }
        public SegmentSE()
        {
            SegmentID = "SE";
        }
        public SegmentSE(EdiDataItem DataItem)
                : base(DataItem)
        {
            SegmentID = "SE";
        }

        internal static new Dictionary<string, EdiDataDefinition> Definition { get; } = BuildDefinition(typeof(SegmentSE));
        public override string Build()
        {
            return Build<SegmentSE>(this);
        }
    }
}
