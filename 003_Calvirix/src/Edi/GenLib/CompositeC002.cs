/*
 * Holds one composite's five string values in slots 1 to 5, as set by DEOrder, and tags every slot
 * with the same element number "704".
 */
namespace Calvirix.Edi.GenLib
{
    public class CompositeC002
    {
        [DEOrder(1)]
        [DENumber("704")]
        public string DE_1 { set; get; }
        [DEOrder(2)]
        [DENumber("704")]
        public string DE_2 { set; get; }
        [DEOrder(3)]
        [DENumber("704")]
        public string DE_3 { set; get; }
        [DEOrder(4)]
        [DENumber("704")]
        public string DE_4 { set; get; }
        [DEOrder(5)]
        [DENumber("704")]
        public string DE_5 { set; get; }
    }
}
