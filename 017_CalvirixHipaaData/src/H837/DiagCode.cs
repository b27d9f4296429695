using Calvirix.Edi.Bin;
using System;
namespace Calvirix.Hipaa.Data.H837
{
    /// <summary>
    /// Built from an HI composite, or a plain holder whose position, qualifier and code callers set.
    /// </summary>
    public class DiagCode : IFormattable
    {
        // diag code is at HI01-2, HI(02-12)-1 HI01-1 indicates if it's ICD10
        public int N { get; set; }          //HIxx-1/2;
        public string Qualifier { get; set; }
        public string Code { get; set; }
        public string DateTimeFormatQualifier { get; set; }
        public string DateTimeValue { get; set; }
        public EdiDate EdiDate { get; set; }
        public decimal? Amount { get; set; }
        public string POA { get; set; }     //HIxx-9 present on admission
        public DiagCode() { }

        /// <summary>
        /// The components of one HI composite (C022): qualifier, code, date format, date or range,
        /// amount, present-on-admission indicator (component 9).
        /// </summary>
        public DiagCode(string[] components)
        {
            Qualifier = Component(components, 0);
            Code = Component(components, 1);
            DateTimeFormatQualifier = Component(components, 2);
            DateTimeValue = Component(components, 3);
            EdiDate = new EdiDate(DateTimeFormatQualifier, DateTimeValue);
            decimal amount;
            if (decimal.TryParse(Component(components, 4), out amount)) Amount = amount;
            POA = Component(components, 8);
        }

        private static string Component(string[] components, int n)
        {
            return n < components.Length ? components[n].Trim() : null;
        }

        /// <summary>
        /// "Qualifier:Code"; the format "C" gives the code alone.
        /// </summary>
        public string ToString(string format, IFormatProvider formatProvider)
        {
            return format == "C" || format == "c" ? Code : ToString();
        }

        public override string ToString()
        {
            return Qualifier + ":" + Code;
        }
    }
}
