/*
 * Turns each 835 claim payment into one claim row, with the payment's check or EFT number and
 * received date ahead of the claim fields, followed by one child row per service line built by the
 * inherited ServiceLinePmt. The adjustment and REF cells are driven by the Max835Count limits
 * passed in. The constructor copies the static column lists into g and f, and ClaimPayment's cell
 * order must track ClaimCols position by position.
 */
using Calvirix.Hipaa.App.Def;
using Calvirix.Hipaa.Data.Segment;
using System.Collections.Generic;
using System.Linq;
using Calvirix.Hipaa.Data;
using Calvirix.Hipaa.Data.H835;

namespace Calvirix.Hipaa.App.Hipaa835.Customers
{
    /// <summary>
    /// Same claim layout as CalvirixTest835, with the check/EFT number and received date as the
    /// first two columns.
    /// </summary>
    class BellaDex835 : C835DetailBase
    {
        public BellaDex835()
        {
            // Copies into new lists, so anything that edits g or f leaves the static ClaimCols and
            // ServiceCols, shared by all instances, untouched.
            g = new List<string>(ServiceCols);
            f = new List<string>(ClaimCols);
        }
        #region IC835 Members

        /// <summary>
        /// The first two cells fill "Check #" and "ERA Rcved". Every later cell shifts by two
        /// compared with CalvirixTest835, so ClaimCols must keep those headers first.
        /// </summary>
        internal override List<ObjectRow> ClaimPayment(C835 c835, ClaimPmtGroup group, ClaimPmt pmt, Max835Count mc, bool DuplicateRow)
        {
            ObjectRow row = new ObjectRow();
            row.Add(c835.CheckOrEftNo);
            row.Add(claimReceivedDate(pmt));
            row.Add(pmt.PatientControlNo);
            row.Add(pmt.ChargeAmount);
            row.Add(pmt.PaymentAmount);
            row.Add(pmt.PatientResponsibleAmount);         // Patient Responsible
            // A missing patient still adds three null cells (last, first, ID), so every later cell
            // stays under its header; the insured and provider blocks below pad the same way with
            // three and two.
            if (pmt.PatientName != null)
            {
                row.Add(pmt.PatientName.Last);
                row.Add(pmt.PatientName.First);
                // Only PatientName is checked for null, so IdCode must be present whenever a name
                // is.
                row.Add(pmt.PatientName.IdCode.Code);
            }
            else
            {
                row.Add(null); row.Add(null); row.Add(null);
            }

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
            row.Add(pmt.PayerClaimControlNumber);
            row.Add(pmt.AllowedAmount);
            row.Add(remarkCodes(pmt.RemarkCodes));
            // adjustments
            row.Cells.AddRange(adjustments(pmt.Adjustments, mc.nMaxClaimAdj).Cells);

            // Service lines are numbered from 1 in ServiceLinePmts order; a claim with no service
            // lines gets no child rows.
            int nLine = 1;

            List<ObjectRow> rows = new List<ObjectRow>();
            foreach (var sl in pmt.ServiceLinePmts)
            {
                // Every line gets the same nMaxServiceAdj and nMaxRefs limits, so lines with fewer
                // adjustments or REFs are still built against one width.
                rows.Add(ServiceLinePmt(nLine++, sl, mc.nMaxServiceAdj, mc.nMaxRefs));
            }

            return row.AppendChildRows(rows, DuplicateRow);
        }

        #endregion

        /// <summary>
        /// The eighteen headers before the adjustment ones match the eighteen cells added before
        /// the adjustments; the last three name only the first claim adjustment.
        /// </summary>
        static List<string> ClaimCols = new List<string>
        {
            "Check #", "ERA Rcved", "Patient Control #", "Charged amount", "Paid Amount", "Patient Amount", "Patient Last", "First",
            "Patient ID", "Insured Last", "First", "Insured ID", "Provider", "Provider ID",
            "Claim Status", "Payer Claim Control #", "Claim Allowed",
            "Remark Code", "Claim Adj 1", "Amount 1", "Qty 1"
        };

        /// <summary>
        /// Starts with the line number cell and ends with the first line adjustment's three
        /// columns.
        /// </summary>
        static List<string> ServiceCols = new List<string>
        {
            "Line #", "Proc Code", "Modifiers", "Charged", "Paid", "Revenue Code", "Unit Paid", "Svc Start", "Svc End", "Allowed", "Remark Code",
            "Line Adj 1", "Amount 1", "Qty 1"
        };
    }
}
