/*
 * Models the segment with ID "CR3" as four string elements and one decimal element, none marked
 * Required, each placed by DEOrder and numbered by DENumber. Definition and Build follow the same
 * per-type pattern as the other segment classes.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Calvirix.Edi.GenLib
{
    public class SegmentCR3 : EdiSegment
    {
        [DEOrder(1), DENumber("1322")]
        public string DE_1 { set; get; }
        [DEOrder(2), DENumber("355")]
        public string DE_2 { set; get; }
        /// <summary>
        /// The type is a nullable decimal, so an element left unset stays null and is not confused
        /// with a value of 0.
        /// </summary>
        [DEOrder(3), DENumber("380")]
        public decimal? DE_3 { set; get; }
        [DEOrder(4), DENumber("1335")]
        public string DE_4 { set; get; }
        [DEOrder(5), DENumber("352")]
        public string DE_5 { set; get; }
        public SegmentCR3()
        {
            SegmentID = "CR3";
        }
        public SegmentCR3(EdiDataItem DataItem)
                : base(DataItem)
        {
            SegmentID = "CR3";
        }

        internal static new Dictionary<string, EdiDataDefinition> Definition { get; } = BuildDefinition(typeof(SegmentCR3));
        public override string Build()
        {
            return Build<SegmentCR3>(this);
        }
    }
}
