namespace Calvirix.Apps.DataDef
{
    /// <summary>
    /// C7Payer represents single definition of payer company, which provides service plans. 
    /// A payer company may have many plans, in each of which the payer ID must be unique.
    /// </summary>
    public class C7Payer  : AnExcelRow
    {
        public string Name { get; set; }
        public C0Address Addr { get; set; }
        public string PayerPlan { get; set; }
        /// <summary>
        /// PayerID is a plain field; the table key is the inherited Code, not this value.
        /// </summary>
        public string PayerID { get; set; }
    }
}
