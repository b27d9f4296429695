/*
 * Flattens each 835 claim payment into one claim row followed by one child row per service line,
 * for a fixed-width layout whose adjustment and REF slots are sized by the Max835Count limits
 * rather than by named adjustment codes. The claim row's cells follow ClaimCols in order, and the
 * ServiceLinePmt override writes service cells in ServiceCols order, with dates turned into text.
 * The constructor copies both static column lists into g and f.
 */
using Calvirix.Hipaa.App.Def;
using Calvirix.Hipaa.Data.Segment;
using System;
using System.Collections.Generic;
using System.Linq;
using Calvirix.Hipaa.Data;
using Calvirix.Hipaa.Data.H835;

namespace Calvirix.Hipaa.App.Hipaa835.Customers
{
    class CalvirixTest835 : C835DetailBase
    {
        public CalvirixTest835()
        {
            g = new List<string>(ServiceCols);
            f = new List<string>(ClaimCols);
        }
        #region IC835 Members

        internal override List<ObjectRow> ClaimPayment(C835 c835, ClaimPmtGroup group, ClaimPmt pmt, Max835Count mc, bool DuplicateRow)
        {
            ObjectRow row = new ObjectRow();
            // Cell order must track ClaimCols: control number and amounts, then three patient,
            // three insured and two provider cells, each block padded with nulls when the name is
            // missing.
            row.Add(pmt.PatientControlNo);
            row.Add(pmt.ChargeAmount);
            row.Add(pmt.PaymentAmount);
            row.Add(pmt.PatientResponsibleAmount);         // Patient Responsible
            if (pmt.PatientName != null) {
                row.Add(pmt.PatientName.Last);
                row.Add(pmt.PatientName.First);
                row.Add(pmt.PatientName.IdCode.Code);
            }
            else
            {
                row.Add(null); row.Add(null); row.Add(null);
            }

            if (pmt.InsuredName != null) {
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
            row.Add(pmt.PayerClaimControlNumber);
            row.Add(pmt.AllowedAmount);
            row.Add(remarkCodes(pmt.RemarkCodes));
            // adjustments
            row.Cells.AddRange(adjustments(pmt.Adjustments, mc.nMaxClaimAdj).Cells);

            int nLine = 1;

            List<ObjectRow> rows = new List<ObjectRow>();
            // A claim with no service lines yields no child rows here, unlike Calvirix835.
            foreach (var sl in pmt.ServiceLinePmts)
            {
                // Lines are numbered from 1, and each gets the same nMaxServiceAdj and nMaxRefs,
                // so service rows share one set of limits.
                rows.Add(ServiceLinePmt(nLine++, sl, mc.nMaxServiceAdj, mc.nMaxRefs));
            }

            return row.AppendChildRows(rows, DuplicateRow);
        }

        /// <summary>
        /// Writes eleven fixed cells matching the first eleven ServiceCols headers, then the
        /// adjustments, then exactly nMaxRefs REF cells.
        /// </summary>
        internal override ObjectRow ServiceLinePmt(int nLine, ServiceLinePmt sl, int nMaxAdjustments, int nMaxRefs)
        {
            ObjectRow row = new ObjectRow();
            string s;

            row.Add(nLine.ToString());

            // AdjudicatedPC is read without a null check, so each service line must carry one.
            ProcedureCode pc = sl.AdjudicatedPC;
            row.Add(pc.Qualifier + ":" + pc.Code);
            row.Add(pc.Modifiers2String());
            row.Add(sl.ChargedAmount);
            row.Add(sl.PaymentAmount);
            row.Add(sl.NubcRevenueCode);                // Revenue code
            // Missing units become an empty string rather than null.
            s = sl.PaidUoS == null ? "" : sl.PaidUoS.ToString();
            row.Add(s);                 // unit paid
            // Dates are written as month/day/four-digit-year text and a missing date as an empty
            // string, unlike Calvirix835, which adds the raw date values.
            s = sl.ServiceStartDate == null ? "" : string.Format("{0:MM/dd/yyyy}", sl.ServiceStartDate);
            row.Add(s);
            s = sl.ServiceEndDate == null ? "" : string.Format("{0:MM/dd/yyyy}", sl.ServiceEndDate);
            row.Add(s);
            row.Add(sl.AllowedAmount);
            row.Add(sl.RemarkCodes.ToString());     // Remark code
            // adjustments
            row.Cells.AddRange(adjustments(sl.Adjustments, nMaxAdjustments).Cells);

            // Pads with null up to nMaxRefs; REFs beyond nMaxRefs are not written.
            for (int i=0; i<nMaxRefs; i++) {
                if (i < sl.REFs.Count) {
                    row.Add(sl.REFs[i].ToString());
                }
                else
                {
                    row.Add(null);
                }
            }

            return row;
        }
        #endregion

        /// <summary>
        /// The sixteen headers before the adjustment ones match, in order, the sixteen cells
        /// ClaimPayment adds before the adjustments.
        /// </summary>
        static List<string> ClaimCols = new List<string>
        {
            "Patient Control #", "Charged amount", "Paid Amount", "Patient Amount", "Patient Last", "First",
            "Patient ID", "Insured Last", "First", "Insured ID", "Provider", "Provider ID",
            "Claim Status", "Payer Claim Control #", "Claim Allowed",
            "Remark Code", "Claim Adj 1", "Amount 1", "Qty 1"
        };

        static List<string> ServiceCols = new List<string>
        {
            "Line #", "Proc Code", "Modifiers", "Charged", "Paid", "Revenue Code", "Unit Paid", "Svc Start", "Svc End", "Allowed", "Remark Code",
            "Line Adj 1", "Amount 1", "Qty 1"
        };
    }
}
