/*
 * Models the segment with ID "ST" as three optional string elements; slot 2 carries element "329",
 * the same element as slot 2 of SegmentSE.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Calvirix.Edi.GenLib
{
    public class SegmentST : EdiSegment
    {
        [DEOrder(1), DENumber("143")]
        public string DE_1 { set; get; }
        [DEOrder(2), DENumber("329")]
        public string DE_2 { set; get; }
        [DEOrder(3), DENumber("1705")]
        public string DE_3 { set; get; }
        public SegmentST()
        {
            SegmentID = "ST";
        }
        /// <summary>
        /// The base constructor takes DataItem first and this body then sets SegmentID, so the ID
        /// ends as "ST".
        /// </summary>
        public SegmentST(EdiDataItem DataItem)
                : base(DataItem)
        {
            SegmentID = "ST";
        }

        internal static new Dictionary<string, EdiDataDefinition> Definition { get; } = BuildDefinition(typeof(SegmentST));
        public override string Build()
        {
            return Build<SegmentST>(this);
        }
    }
}
