/*
 * Maps one EB benefit node onto properties. Elements 1 to 12 fill codes, qualifiers and nullable
 * amounts, and element 3 is split into several service codes. Element 13 becomes a C003 procedure
 * code and element 14 a C004 set of diagnosis pointers. ServiceCodes2String joins the service
 * codes for display.
 */
using Calvirix.Edi.Bin;
using System;
using System.Collections.Generic;

namespace Calvirix.Hipaa.Data.Segment
{
    /// <summary>
    /// Eligibility Benefit Information - There is no need to have this type of EB since EB here is used for
    /// the purpose of 271
    /// </summary>
    public class EB
    {
        public string BenefitCode { get; set; }
        public string CoverageCode { get; set; }
        public List<string> ServiceCodes { get; set; } = new List<string>();
        public string InsuranceCode { get; set; }
        public string CoverDescription { get; set; }
        public string PeriodQualifier { get; set; }
        public decimal? BenefitAmount { get; set; }
        public decimal? BenefitPercent { get; set; }
        public string QuantityQualifier { get; set; }
        public decimal? BenefitQuantity { get; set; }
        public string AuthorizationRequired { get; set; }
        public string InNetwork { get; set; }
        public C003 ProcedureCode { get; set; }
        public C004 DiagCodePointers { get; set; }

        public EB(clsNodeD Node)
        {
            // A null node leaves every property at its default: nulls, an empty ServiceCodes list,
            // and no ProcedureCode or DiagCodePointers objects.
            if (Node == null) return;

            BenefitCode = CUtil.GetDE(Node, 1);
            CoverageCode = CUtil.GetDE(Node, 2);

            string sCodes = CUtil.GetDE(Node, 3);
            // Element 3 may repeat, so it is split on the file's repeating delimiter, and two
            // codes separated by that delimiter become two list entries. A blank or
            // whitespace-only value adds nothing.
            if (!string.IsNullOrWhiteSpace(sCodes))
            {
                char delimiter = Node.EdiFile.RepeatingDelimiter;
                string[] codes = sCodes.Split(delimiter);
                ServiceCodes.AddRange(codes);
            }

            InsuranceCode = CUtil.GetDE(Node, 4);
            CoverDescription = CUtil.GetDE(Node, 5);
            PeriodQualifier = CUtil.GetDE(Node, 6);
            BenefitAmount = CUtil.GetDeAsDecimal(Node, 7);
            BenefitPercent = CUtil.GetDeAsDecimal(Node, 8);
            QuantityQualifier = CUtil.GetDE(Node, 9);
            BenefitQuantity = CUtil.GetDeAsDecimal(Node, 10);
            AuthorizationRequired = CUtil.GetDE(Node, 11);
            InNetwork = CUtil.GetDE(Node, 12);

            // The composite classes read their own components from elements 13 and 14, so both
            // objects exist even when those elements are empty.
            ProcedureCode = new C003(Node, 13);
            DiagCodePointers = new C004(Node, 14);
        }

        public string ServiceCodes2String()
        {
            // Joins codes with ", " and returns null, not an empty string, when there are none.
            string buf = null;
            foreach (string sc in ServiceCodes)
            {
                if (buf != null) buf += ", ";
                buf += sc;
            }

            return buf;
        }
    }
}
