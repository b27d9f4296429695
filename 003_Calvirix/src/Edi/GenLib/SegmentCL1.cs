/*
 * Models the segment with ID "CL1" as four string elements, none marked Required, whose DEOrder
 * and DENumber attributes give each value's position and element number. Definition is built once
 * per type from typeof(SegmentCL1), and Build hands the instance to the base class's generic
 * Build.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Calvirix.Edi.GenLib
{
    public class SegmentCL1 : EdiSegment
    {
        [DEOrder(1), DENumber("1315")]
        public string DE_1 { set; get; }
        [DEOrder(2), DENumber("1314")]
        public string DE_2 { set; get; }
        [DEOrder(3), DENumber("1352")]
        public string DE_3 { set; get; }
        [DEOrder(4), DENumber("1345")]
        public string DE_4 { set; get; }
        public SegmentCL1()
        {
            SegmentID = "CL1";
        }
        public SegmentCL1(EdiDataItem DataItem)
                : base(DataItem)
        {
            SegmentID = "CL1";
        }

        internal static new Dictionary<string, EdiDataDefinition> Definition { get; } = BuildDefinition(typeof(SegmentCL1));
        public override string Build()
        {
            return Build<SegmentCL1>(this);
        }
    }
}
