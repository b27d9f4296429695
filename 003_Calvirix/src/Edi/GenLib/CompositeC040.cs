/*
 * Holds a six-slot composite of strings in which odd slots carry element "128" and even slots
 * carry "127", so the slots run as three alike pairs: 1 and 2, 3 and 4, 5 and 6.
 */
namespace Calvirix.Edi.GenLib
{
    //C040	Reference Identifier
    public class CompositeC040
    {
        [DEOrder(1)]
        [DENumber("128")]
        public string DE_1 { set; get; }
        [DEOrder(2)]
        [DENumber("127")]
        public string DE_2 { set; get; }
        [DEOrder(3)]
        [DENumber("128")]
        public string DE_3 { set; get; }
        [DEOrder(4)]
        [DENumber("127")]
        public string DE_4 { set; get; }
        [DEOrder(5)]
        [DENumber("128")]
        public string DE_5 { set; get; }
        [DEOrder(6)]
        [DENumber("127")]
        public string DE_6 { set; get; }
    }
}
