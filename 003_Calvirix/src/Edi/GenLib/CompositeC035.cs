/*
 * Holds a three-slot composite of string values, each slot tagged with its own order and element
 * number.
 */
namespace Calvirix.Edi.GenLib
{
    public class CompositeC035
    {
        [DEOrder(1)]
        [DENumber("1222")]
        public string DE_1 { set; get; }
        [DEOrder(2)]
        [DENumber("559")]
        public string DE_2 { set; get; }
        [DEOrder(3)]
        [DENumber("1073")]
        public string DE_3 { set; get; }
    }
}
