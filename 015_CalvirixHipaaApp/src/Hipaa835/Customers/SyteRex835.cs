/*
 * Flattens each 835 claim payment into a single claim row with no service-line children, putting
 * patient identity, bill type, rate code, service dates and quantity ahead of the amounts. The
 * rate code comes from the claim's REFs, and claim adjustments are sized by the Max835Count claim
 * limit. The constructor sets only f, from ClaimCols.
 */
using Calvirix.Hipaa.App.Def;
using System;
using System.Collections.Generic;
using System.Linq;
using Calvirix.Hipaa.Data;
using Calvirix.Hipaa.Data.H835;

namespace Calvirix.Hipaa.App.Hipaa835.Customers
{
    class SyteRex835 : C835DetailBase
    {
        public SyteRex835()
        {
            f = new List<string>(ClaimCols);
        }
        #region IC835 Members
        internal override List<ObjectRow> ClaimPayment(C835 c835, ClaimPmtGroup group, ClaimPmt pmt, Max835Count mc, bool DuplicateRow)
        {
            ObjectRow row = new ObjectRow();
            // Cells follow ClaimCols exactly, so each missing name block is padded with nulls of
            // the same width.
            if (pmt.PatientName != null)
            {
                row.Add(pmt.PatientName.Last);
                row.Add(pmt.PatientName.First);
                row.Add(pmt.PatientName.IdCode.Code);
            }
            else
            {
                row.Add(null); row.Add(null); row.Add(null);
            }

            // Unlike Calvirix835's typeOfBill, two null parts give an empty string here, not null.
            row.Add(pmt.FacilityTypeCode + pmt.FrequencyCode);
            row.Add(rateCode(pmt));
            row.Add(pmt.ServiceStartDate);
            row.Add(pmt.ServiceEndDate);
            row.Add(QtyString(pmt));
            row.Add(pmt.PayerClaimControlNumber);

            row.Add(pmt.ChargeAmount);
            row.Add(pmt.AllowedAmount);
            row.Add(pmt.PatientResponsibleAmount);         // Patient Responsible
            row.Add(pmt.PaymentAmount);
            row.Add(pmt.PatientControlNo);
            if (pmt.InsuredName != null)
            {
                row.Add(pmt.InsuredName.Last);
                row.Add(pmt.InsuredName.First);
                row.Add(pmt.InsuredName.IdCode.Code);
            }
            else
            {
                row.Add(null); row.Add(null); row.Add(null);
            }

            if (pmt.ProviderName != null)
            {
                row.Add(pmt.ProviderName.ToString());
                row.Add(pmt.ProviderName.IdCode.Code);
            }
            else
            {
                row.Add(null); row.Add(null);
            }

            row.Add(pmt.ClaimStatusCode);
            row.Add(remarkCodes(pmt.RemarkCodes));

            // Claim adjustments are sized by mc.nMaxClaimAdj; the service limits in mc are not
            // read, since no service rows are built.
            row.Cells.AddRange(adjustments(pmt.Adjustments, mc.nMaxClaimAdj).Cells);

            // An empty list goes to AppendChildRows because this layout builds no service rows.
            List<ObjectRow> rows = new List<ObjectRow>();
            // no service

            return row.AppendChildRows(rows, DuplicateRow);
        }

        /// <summary>
        /// Returns the ID of the first REF whose qualifier is "9A", or an empty string when no REF
        /// matches.
        /// </summary>
        private string rateCode(ClaimPmt pmt)
        {
            foreach(var REF in pmt.REFs)
            {
                if (REF.IDQualifier == "9A") {
                    return REF.ID;
                }
            }

            return "";
        }
        #endregion

        /// <summary>
        /// The twenty-one headers before the adjustment ones match, in the same order, the cells
        /// added before the adjustments in ClaimPayment.
        /// </summary>
        static List<string> ClaimCols = new List<string>
        {
            "Patient Last", "First", "Patient ID", "Bill Type", "Rate Code", "Service Begin", "Service End", "QTY", 
            "Payer Claim Control #", "Charged amount", 
            "Claim Allowed", "Patient Amount", "Paid Amount", "Patient Control #", 
            "Insured Last", "First", "Insured ID", "Provider", "Provider ID",
            "Claim Status", "Remark Code", "Claim Adj 1", "Amount 1", "Qty 1"
        };

        static List<string> ServiceCols = new List<string>
        {
            "Line #", "Proc Code", "Modifiers", "Charged", "Paid", "Revenue Code", "Unit Paid", "Svc Start", "Svc End", "Allowed", "Remark Code",
            "Line Adj 1", "Amount 1", "Qty 1"
        };
    }
}
