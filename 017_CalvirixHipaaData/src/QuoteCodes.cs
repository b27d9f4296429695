/*
 * Keeps an ordered list of qualifier/code pairs, such as NTE notes, and joins them into one
 * semicolon-separated string.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Calvirix.Hipaa.Data
{
    public class QuoteCode
    {
        public string Qualifier { get; set; }
        public string Code { get; set; }
        public QuoteCode(string q, string c)
        {
            Qualifier = q;
            Code = c;
        }

        public override string ToString()
        {
            // Returns null only when both parts are empty. One empty part still prints, e.g.
            // "ADD:".
            if (string.IsNullOrEmpty(Qualifier) && string.IsNullOrEmpty(Code)) return null;
            return Qualifier + ":" + Code;
        }
    }

    public class QuoteCodes
    {
        public List<QuoteCode> Codes { get; set; }

        public QuoteCodes()
        {
            Codes = new List<QuoteCode>();
        }

        public void Add(string q, string c)
        {
            Codes.Add(new QuoteCode(q, c));
        }

        public override string ToString()
        {
            if (Codes == null || Codes.Count == 0) return null;
            StringBuilder sb=new StringBuilder();
            foreach (var qc in Codes)
            {
                // A pair whose ToString is null still appends ";", so it leaves an empty slot
                // between semicolons.
                sb.Append(qc.ToString() + ";");
            }
            // Cuts the trailing ";", so pairs ADD/Remark1 and X/Y give "ADD:Remark1;X:Y". An empty
            // list has already returned null.
            return sb.ToString(0,sb.Length-1);
        }
    }
}
