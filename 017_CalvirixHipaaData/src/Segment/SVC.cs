/*
 * Holds a procedure code with its charged and paid amounts from elements 1 to 3, and prints them
 * as one line.
 */
using Calvirix.Edi.Bin;

namespace Calvirix.Hipaa.Data.Segment
{
    /// <summary>
    /// Procedure Identification.
    /// </summary>
    class SVC
    {
        public string ProcedureCode { get; private set; }
        public decimal? ChargedAmount { get; private set; }
        public decimal? PaymentAmount { get; private set; }

        public SVC(clsNodeD nd)
        {
            ProcedureCode = "";
            ChargedAmount = null;
            PaymentAmount = null;
            if (nd != null)
            {
                ProcedureCode = CUtil.GetDE(nd, 1);
                ChargedAmount = CUtil.GetDeAsDecimal(nd, 2);
                PaymentAmount = CUtil.GetDeAsDecimal(nd, 3);
            }
        }

		public override string ToString()
		{
            // The :c format uses the current culture's currency; a null amount prints empty, e.g.
            // "Paid:".
            return string.Format("code:{0} Charged:{1:c} Paid:{2:c}", ProcedureCode, ChargedAmount, PaymentAmount);
		}
    }
}
