/*
 * Holds a three-slot composite of strings; slots 2 and 3 use elements "1270" and "1271", the same
 * pair that segment LQ holds directly.
 */
namespace Calvirix.Edi.GenLib
{
    public class CompositeC056
    {
        [DEOrder(1)]
        [DENumber("1109")]
        public string DE_1 { set; get; }
        [DEOrder(2)]
        [DENumber("1270")]
        public string DE_2 { set; get; }
        [DEOrder(3)]
        [DENumber("1271")]
        public string DE_3 { set; get; }
    }
}
