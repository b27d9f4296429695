/*
 * Plain holder for a table name and two element numbers, with no behavior.
 */
namespace Calvirix.Edi.Bin
{
    public class clsCodeInfo
    {
        public string Table { get; set; }
        public int DE { get; set; }
        public int CompDE { get; set; }
    }
}
