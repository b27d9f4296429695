/*
 * Models the segment with ID "MIA" as twenty-four elements, of which only slot 1 is marked
 * Required. The "380" and "782" elements are decimal? and the "127" elements are strings, so in
 * this segment each slot's type follows its element number.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Calvirix.Edi.GenLib
{
    public class SegmentMIA : EdiSegment
    {
        /// <summary>
        /// Element "380" fills slots 1, 2, 3 and 15. Only slot 1 is Required, so a null there fails
        /// validation while nulls in the other slots pass.
        /// </summary>
        [DEOrder(1), DENumber("380"), Required]
        public decimal? DE_1 { set; get; }
        [DEOrder(2), DENumber("380")]
        public decimal? DE_2 { set; get; }
        [DEOrder(3), DENumber("380")]
        public decimal? DE_3 { set; get; }
        /// <summary>
        /// Element "782" fills fifteen slots: 4, 6 to 14, 16 to 19 and 24. Each is a separate
        /// decimal? that can be set or left null on its own.
        /// </summary>
        [DEOrder(4), DENumber("782")]
        public decimal? DE_4 { set; get; }
        [DEOrder(5), DENumber("127")]
        public string DE_5 { set; get; }
        [DEOrder(6), DENumber("782")]
        public decimal? DE_6 { set; get; }
        [DEOrder(7), DENumber("782")]
        public decimal? DE_7 { set; get; }
        [DEOrder(8), DENumber("782")]
        public decimal? DE_8 { set; get; }
        [DEOrder(9), DENumber("782")]
        public decimal? DE_9 { set; get; }
        [DEOrder(10), DENumber("782")]
        public decimal? DE_10 { set; get; }
        [DEOrder(11), DENumber("782")]
        public decimal? DE_11 { set; get; }
        [DEOrder(12), DENumber("782")]
        public decimal? DE_12 { set; get; }
        [DEOrder(13), DENumber("782")]
        public decimal? DE_13 { set; get; }
        [DEOrder(14), DENumber("782")]
        public decimal? DE_14 { set; get; }
        [DEOrder(15), DENumber("380")]
        public decimal? DE_15 { set; get; }
        [DEOrder(16), DENumber("782")]
        public decimal? DE_16 { set; get; }
        [DEOrder(17), DENumber("782")]
        public decimal? DE_17 { set; get; }
        [DEOrder(18), DENumber("782")]
        public decimal? DE_18 { set; get; }
        [DEOrder(19), DENumber("782")]
        public decimal? DE_19 { set; get; }
        /// <summary>
        /// Element "127" fills slots 5 and 20 to 23 as strings. Together with the four "380" slots
        /// and the fifteen "782" slots, this accounts for all twenty-four.
        /// </summary>
        [DEOrder(20), DENumber("127")]
        public string DE_20 { set; get; }
        [DEOrder(21), DENumber("127")]
        public string DE_21 { set; get; }
        [DEOrder(22), DENumber("127")]
        public string DE_22 { set; get; }
        [DEOrder(23), DENumber("127")]
        public string DE_23 { set; get; }
        [DEOrder(24), DENumber("782")]
        public decimal? DE_24 { set; get; }
        public SegmentMIA()
        {
            SegmentID = "MIA";
        }
        public SegmentMIA(EdiDataItem DataItem)
                : base(DataItem)
        {
            SegmentID = "MIA";
        }

        internal static new Dictionary<string, EdiDataDefinition> Definition { get; } = BuildDefinition(typeof(SegmentMIA));
        public override string Build()
        {
            return Build<SegmentMIA>(this);
        }
    }
}
