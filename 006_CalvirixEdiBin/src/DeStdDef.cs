namespace Calvirix.Edi.Bin
{
    /// <summary>
    /// One entry per element number in the standard section of the SEF file.
    /// </summary>
    public class DeStdDef
    {
        //  Entry: 001,AN,0,0,
        public string Number { get; set; }
        public EdiDataType Type { get; set; }       // type
        public int Decimal { get; set; }            // Decimal
        public int Min { get; set; }                // min length
        public int Max { get; set; }                // Max length
    }
}
