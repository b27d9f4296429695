/*
 * Models the segment with ID "IEA" as two Required nullable integers. Their element numbers, "I16"
 * and "I12", are not numeric, which the string-typed DENumber argument allows.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Calvirix.Edi.GenLib
{
    public class SegmentIEA : EdiSegment
    {
        [DEOrder(1), DENumber("I16"), Required]
        public int? DE_1 { set; get; }
        /// <summary>
        /// Element "I12" is also slot 13 of SegmentISA.
        /// </summary>
        [DEOrder(2), DENumber("I12"), Required]
        public int? DE_2 { set; get; }
        public SegmentIEA()
        {
            SegmentID = "IEA";
        }
        public SegmentIEA(EdiDataItem DataItem)
                : base(DataItem)
        {
            SegmentID = "IEA";
        }

        internal static new Dictionary<string, EdiDataDefinition> Definition { get; } = BuildDefinition(typeof(SegmentIEA));
        public override string Build()
        {
            return Build<SegmentIEA>(this);
        }
    }
}
