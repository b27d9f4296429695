/*
 * Models the segment with ID "LIN" as thirty-one string elements. Slot 1 is optional. Slots 2 to
 * 31 form fifteen pairs, each pair being element "235" in an even slot followed by element "234"
 * in the next odd slot. Only the first pair is marked Required. Definition and Build follow the
 * per-type pattern of the other segments.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Calvirix.Edi.GenLib
{
    public class SegmentLIN : EdiSegment
    {
        /// <summary>
        /// Slot 1 is optional and uses element "350", the same element as slot 1 of SegmentFRM.
        /// </summary>
        [DEOrder(1), DENumber("350")]
        public string DE_1 { set; get; }
        /// <summary>
        /// The first pair, slots 2 and 3, is the only Required part; a null, empty or whitespace
        /// string in either slot fails DataAnnotations validation.
        /// </summary>
        [DEOrder(2), DENumber("235"), Required]
        public string DE_2 { set; get; }
        [DEOrder(3), DENumber("234"), Required]
        public string DE_3 { set; get; }
        /// <summary>
        /// Pair k sits in slots 2k and 2k+1. For example, pair 2 is DE_4 and DE_5, and the last
        /// pair, pair 15, is DE_30 and DE_31.
        /// </summary>
        [DEOrder(4), DENumber("235")]
        public string DE_4 { set; get; }
        [DEOrder(5), DENumber("234")]
        public string DE_5 { set; get; }
        [DEOrder(6), DENumber("235")]
        public string DE_6 { set; get; }
        [DEOrder(7), DENumber("234")]
        public string DE_7 { set; get; }
        [DEOrder(8), DENumber("235")]
        public string DE_8 { set; get; }
        [DEOrder(9), DENumber("234")]
        public string DE_9 { set; get; }
        [DEOrder(10), DENumber("235")]
        public string DE_10 { set; get; }
        [DEOrder(11), DENumber("234")]
        public string DE_11 { set; get; }
        [DEOrder(12), DENumber("235")]
        public string DE_12 { set; get; }
        [DEOrder(13), DENumber("234")]
        public string DE_13 { set; get; }
        [DEOrder(14), DENumber("235")]
        public string DE_14 { set; get; }
        [DEOrder(15), DENumber("234")]
        public string DE_15 { set; get; }
        [DEOrder(16), DENumber("235")]
        public string DE_16 { set; get; }
        [DEOrder(17), DENumber("234")]
        public string DE_17 { set; get; }
        [DEOrder(18), DENumber("235")]
        public string DE_18 { set; get; }
        [DEOrder(19), DENumber("234")]
        public string DE_19 { set; get; }
        [DEOrder(20), DENumber("235")]
        public string DE_20 { set; get; }
        [DEOrder(21), DENumber("234")]
        public string DE_21 { set; get; }
        [DEOrder(22), DENumber("235")]
        public string DE_22 { set; get; }
        [DEOrder(23), DENumber("234")]
        public string DE_23 { set; get; }
        [DEOrder(24), DENumber("235")]
        public string DE_24 { set; get; }
        [DEOrder(25), DENumber("234")]
        public string DE_25 { set; get; }
        [DEOrder(26), DENumber("235")]
        public string DE_26 { set; get; }
        [DEOrder(27), DENumber("234")]
        public string DE_27 { set; get; }
        [DEOrder(28), DENumber("235")]
        public string DE_28 { set; get; }
        [DEOrder(29), DENumber("234")]
        public string DE_29 { set; get; }
        [DEOrder(30), DENumber("235")]
        public string DE_30 { set; get; }
        [DEOrder(31), DENumber("234")]
        public string DE_31 { set; get; }
        /// <summary>
        /// Each constructor sets SegmentID. In the DataItem constructor the assignment runs after
        /// the base constructor, so it overrides any ID set there.
        /// </summary>
        public SegmentLIN()
        {
            SegmentID = "LIN";
        }
        public SegmentLIN(EdiDataItem DataItem)
                : base(DataItem)
        {
            SegmentID = "LIN";
        }

        internal static new Dictionary<string, EdiDataDefinition> Definition { get; } = BuildDefinition(typeof(SegmentLIN));
        public override string Build()
        {
            return Build<SegmentLIN>(this);
        }
    }
}
