using Calvirix.Edi.Bin;
namespace Calvirix.Hipaa.Data.H837
{
    /// <summary>
    /// A plain holder with no parsing; callers set position, qualifier and code themselves.
    /// </summary>
    public class DiagCode
    {
        // diag code is at HI01-2, HI(02-12)-1 HI01-1 indicates if it's ICD10
        public int N { get; set; }          //HIxx-1/2;
        public string Qualifier { get; set; }
        public string Code { get; set; }
        public DiagCode() { }
    }
}
