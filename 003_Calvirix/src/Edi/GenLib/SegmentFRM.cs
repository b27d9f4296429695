/*
 * Models the segment with ID "FRM" as three string elements, a nullable DateTime and a nullable
 * decimal, all optional. The System using is needed for DateTime.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Calvirix.Edi.GenLib
{
    public class SegmentFRM : EdiSegment
    {
        [DEOrder(1), DENumber("350")]
        public string DE_1 { set; get; }
        [DEOrder(2), DENumber("1073")]
        public string DE_2 { set; get; }
        [DEOrder(3), DENumber("127")]
        public string DE_3 { set; get; }
        /// <summary>
        /// This class applies no date format of its own. It only stores the value, and null leaves
        /// the element unset.
        /// </summary>
        [DEOrder(4), DENumber("373")]
        public DateTime? DE_4 { set; get; }
        [DEOrder(5), DENumber("332")]
        public decimal? DE_5 { set; get; }
        public SegmentFRM()
        {
            SegmentID = "FRM";
        }
        public SegmentFRM(EdiDataItem DataItem)
                : base(DataItem)
        {
            SegmentID = "FRM";
        }

        internal static new Dictionary<string, EdiDataDefinition> Definition { get; } = BuildDefinition(typeof(SegmentFRM));
        public override string Build()
        {
            return Build<SegmentFRM>(this);
        }
    }
}
