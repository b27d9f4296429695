/*
 * Models the segment with ID "GS" as eight Required elements: five strings, two nullable DateTime
 * values and a nullable int. Under DataAnnotations a null property fails Required, and so does an
 * empty or whitespace string unless AllowEmptyStrings is set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Calvirix.Edi.GenLib
{
    public class SegmentGS : EdiSegment
    {
        [DEOrder(1), DENumber("479"), Required]
        public string DE_1 { set; get; }
        [DEOrder(2), DENumber("142"), Required]
        public string DE_2 { set; get; }
        [DEOrder(3), DENumber("124"), Required]
        public string DE_3 { set; get; }
        [DEOrder(4), DENumber("373"), Required]
        public DateTime? DE_4 { set; get; }
        /// <summary>
        /// Slots 4 and 5 are both DateTime?, with different element numbers, "373" and "337".
        /// Element "373" is also slot 4 of SegmentFRM.
        /// </summary>
        [DEOrder(5), DENumber("337"), Required]
        public DateTime? DE_5 { set; get; }
        [DEOrder(6), DENumber("28"), Required]
        public int? DE_6 { set; get; }
        [DEOrder(7), DENumber("455"), Required]
        public string DE_7 { set; get; }
        [DEOrder(8), DENumber("480"), Required]
        public string DE_8 { set; get; }
        public SegmentGS()
        {
            SegmentID = "GS";
        }
        public SegmentGS(EdiDataItem DataItem)
                : base(DataItem)
        {
            SegmentID = "GS";
        }

        internal static new Dictionary<string, EdiDataDefinition> Definition { get; } = BuildDefinition(typeof(SegmentGS));
        public override string Build()
        {
            return Build<SegmentGS>(this);
        }
    }
}
