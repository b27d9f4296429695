namespace Calvirix.Apps.DataDef
{
    /// <summary>
    /// C0Provider represents single provider definition in billing, referring and rendering
    /// provider tables.
    /// </summary>
    public class C0Provider : AnExcelRow
    {
        /// <summary>
        /// Used as a table row through AnExcelRow, so Code is the lookup key and must be unique
        /// after trimming and lower-casing.
        /// </summary>
        public C0Name Name { get; set; }
        public C0Address Addr { get; set; }
        public string NPI { get; set; }
        public string EIN { get; set; }
        public string SSN { get; set; }
        public string Taxonomy { get; set; }
        public string StateLicense { get; set; }
    }

}
