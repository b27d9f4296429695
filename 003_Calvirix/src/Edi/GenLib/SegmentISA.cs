/*
 * Models the segment with ID "ISA" as sixteen elements, every one marked Required: thirteen
 * strings, two nullable DateTime values and a nullable int. Required from DataAnnotations fails on
 * null and, by default, on an empty or whitespace string, so a blank string element does not pass
 * validation. Definition and Build follow the same per-type pattern as the other segments.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Calvirix.Edi.GenLib
{
    public class SegmentISA : EdiSegment
    {
        [DEOrder(1), DENumber("I01"), Required]
        public string DE_1 { set; get; }
        [DEOrder(2), DENumber("I02"), Required]
        public string DE_2 { set; get; }
        [DEOrder(3), DENumber("I03"), Required]
        public string DE_3 { set; get; }
        [DEOrder(4), DENumber("I04"), Required]
        public string DE_4 { set; get; }
        [DEOrder(5), DENumber("I05"), Required]
        public string DE_5 { set; get; }
        [DEOrder(6), DENumber("I06"), Required]
        public string DE_6 { set; get; }
        /// <summary>
        /// Slot 7 repeats element "I05" from slot 5, so both slots are described by the same
        /// element.
        /// </summary>
        [DEOrder(7), DENumber("I05"), Required]
        public string DE_7 { set; get; }
        [DEOrder(8), DENumber("I07"), Required]
        public string DE_8 { set; get; }
        /// <summary>
        /// Slots 9 and 10 are separate DateTime? values under elements "I08" and "I09". Required
        /// fails on either one while it is null.
        /// </summary>
        [DEOrder(9), DENumber("I08"), Required]
        public DateTime? DE_9 { set; get; }
        [DEOrder(10), DENumber("I09"), Required]
        public DateTime? DE_10 { set; get; }
        [DEOrder(11), DENumber("I65"), Required]
        public string DE_11 { set; get; }
        [DEOrder(12), DENumber("I11"), Required]
        public string DE_12 { set; get; }
        /// <summary>
        /// This is the only integer element in the segment; element "I12" also fills slot 2 of
        /// SegmentIEA.
        /// </summary>
        [DEOrder(13), DENumber("I12"), Required]
        public int? DE_13 { set; get; }
        [DEOrder(14), DENumber("I13"), Required]
        public string DE_14 { set; get; }
        [DEOrder(15), DENumber("I14"), Required]
        public string DE_15 { set; get; }
        [DEOrder(16), DENumber("I15"), Required]
        public string DE_16 { set; get; }
        public SegmentISA()
        {
            SegmentID = "ISA";
        }
        public SegmentISA(EdiDataItem DataItem)
                : base(DataItem)
        {
            SegmentID = "ISA";
        }

        internal static new Dictionary<string, EdiDataDefinition> Definition { get; } = BuildDefinition(typeof(SegmentISA));
        public override string Build()
        {
            return Build<SegmentISA>(this);
        }
    }
}
