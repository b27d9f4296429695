/*
 * Holds one row of display data for a data element: its kind, position label, whole value,
 * component value and description.
 */
namespace Calvirix.Edi.Bin
{
    public class DataElementData
    {
        public DataElementKind Kind { get; private set; }
        public string Nth { get; private set; }
        public string Data1 { get; set; }
        public string Data2 { get; set; }
        public string Description { get; private set; }
        public DataElementData(DataElementKind kind, string sNth, string s1, string s2, string s3)
        {
            Kind = kind;
            Nth = sNth;
            Data1 = s1;
            Data2 = s2;
            Description = s3;
        }
    }
}
