/*
 * Models the segment with ID "GE" as two nullable integers, both marked Required, so
 * DataAnnotations validation reports an error while either one is null.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Calvirix.Edi.GenLib
{
    public class SegmentGE : EdiSegment
    {
        [DEOrder(1), DENumber("97"), Required]
        public int? DE_1 { set; get; }
        /// <summary>
        /// Element "28" also fills slot 6 of SegmentGS.
        /// </summary>
        [DEOrder(2), DENumber("28"), Required]
        public int? DE_2 { set; get; }
        public SegmentGE()
        {
            SegmentID = "GE";
        }
        public SegmentGE(EdiDataItem DataItem)
                : base(DataItem)
        {
            SegmentID = "GE";
        }

        internal static new Dictionary<string, EdiDataDefinition> Definition { get; } = BuildDefinition(typeof(SegmentGE));
        public override string Build()
        {
            return Build<SegmentGE>(this);
        }
    }
}
