/*
 * Holds a five-slot composite of strings: slots 1 to 3 repeat element "1362", and slots 4 and 5
 * carry elements "156" and "26".
 */
namespace Calvirix.Edi.GenLib
{
    public class CompositeC024
    {
        [DEOrder(1)]
        [DENumber("1362")]
        public string DE_1 { set; get; }
        [DEOrder(2)]
        [DENumber("1362")]
        public string DE_2 { set; get; }
        [DEOrder(3)]
        [DENumber("1362")]
        public string DE_3 { set; get; }
        [DEOrder(4)]
        [DENumber("156")]
        public string DE_4 { set; get; }
        [DEOrder(5)]
        [DENumber("26")]
        public string DE_5 { set; get; }
    }
}
