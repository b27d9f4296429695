/*
 * Turns a parsed 835 remittance into spreadsheet-style rows for one customer layout. Columns
 * builds the header list, and ClaimPayment fills one claim row in the same order, then hands its
 * service-line rows to AppendChildRows. The claim row holds up to six adjustment code/amount
 * pairs. Each service-line row holds one adjustment plus REF cells, padded to
 * Max835Count.nMaxRefs. Columns and ClaimPayment must stay in step, cell for cell.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

using Calvirix.Hipaa.Data;
using Calvirix.Hipaa.Data.H835;
using Calvirix.Hipaa.App.Def;

namespace Calvirix.Hipaa.App.Hipaa835.Customers
{
    class TorroLix835 : C835DetailBase
    {
        /// <summary>
        /// Instance copies of the static ClaimCols and ServiceCols lists, taken in the constructor.
        /// </summary>
        List<string> claimCols, serviceCols;

        public TorroLix835()
        {
            claimCols = new List<string>(ClaimCols);
            serviceCols = new List<string>(ServiceCols);
        }

        internal override List<string> Columns(Max835Count mc)
        {
            List<string> cols = new List<string>();

            cols.AddRange(claimCols);

            // Starts at 2 because ClaimCols already ends with "Adj 1"/"Amt 1". Five passes add
            // pairs 2 to 6, giving six pairs. This matches the 6 passed to getClaimAdjustments in
            // ClaimPayment.
            for ( int n = 5, adj = 2; n > 0; n--, adj++ )
            {
                cols.Add("Adj " + adj);
                cols.Add("Amt " + adj);
            }
            // When there are no service columns, the REF headers are left out as well.
            if ( null != serviceCols && serviceCols.Count > 0 )
            {
                cols.AddRange(serviceCols);
                // Adds one REF header per slot, so nMaxRefs of 3 gives "REF 1" to "REF 3".
                // getServiceLinePmt fills the same number of REF cells on each row.
                for ( int n = mc.nMaxRefs, i = 1; n > 0; n--, i++ )
                    cols.Add("REF " + i);
            }
            return cols;
        }

        /// <summary>
        /// Cells are added in ClaimCols order, then the six adjustment pairs. Service lines are
        /// numbered from 1 in the order they appear in ServiceLinePmts.
        /// </summary>
        internal override List<ObjectRow> ClaimPayment(C835 c835, ClaimPmtGroup group, ClaimPmt pmt, Max835Count mc, bool DuplicateRow)
        {
            ObjectRow r = new ObjectRow();
            r.Add(c835.Payer.Name.ToString());
            r.Add(c835.Payer.Name.IdCode.Code);
            r.Add(c835.Payee.Provider.Name.ToString());
            r.Add(c835.Payee.Provider.Name.IdCode.Code);

            r.Add(pmt.PatientControlNo);
            addNM1(r, pmt.PatientName);
            r.Add(pmt.ChargeAmount);
            r.Add(pmt.AllowedAmount);
            r.Add(AdjustmentAmount(pmt.Adjustments));
            r.Add(pmt.PatientResponsibleAmount);
            r.Add(pmt.PaymentAmount);

            addNM1(r, pmt.InsuredName);
            addNM1(r, pmt.ProviderName); 

            r.Add(pmt.ClaimStatusCode);
            r.Add(pmt.PayerClaimControlNumber);
            r.Add(remarkCodes(pmt.RemarkCodes));
            {
                // Always adds exactly 12 cells, padded with nulls, so the service columns that
                // follow stay aligned.
                ObjectRow adjustments = getClaimAdjustments(pmt.Adjustments, 6);
                r.Cells.AddRange(adjustments.Cells);
            }

            List<ObjectRow> rows = new List<ObjectRow>();
            int nLine = 1;
            foreach (ServiceLinePmt sl in pmt.ServiceLinePmts)
                rows.AddRange(getServiceLinePmt(nLine++, sl, mc.nMaxRefs));
            return r.AppendChildRows(rows, DuplicateRow);
        }

        static List<string> ClaimCols = new List<string>()
          {"Payer","Payer ID", "Payee (Provider)", "ID (NPI)",
              "Patient Acc (Control) #", 
              "Patient", "Patient ID", "Claimed", "Allowed", "Total Adjustment", "Patient Amount", "Paid Amount",
            "Insured", "Insured ID", "Rendering Provider", "Provider NPI", "Claim Status", "Payer Claim Control #", "Remark Code",
                  "Adj 1", "Amt 1"
          };

        static List<string> ServiceCols = new List<string>()
          {
              "Service Line #", "Proc Code", "Modifiers", "Claimed", "Allowed", "Total Adjustment", "Paid",
              "Svc Begin", "Svc End", "Revenue Code", "Unit Paid", "Remark Code",
                "Adj code", "Adj Amt"
          };

        internal List<ObjectRow> getServiceLinePmt(int nLine, ServiceLinePmt sl, int nMaxRefs)
        {
            List<ObjectRow> rows = new List<ObjectRow>();
            // Each adjustment gets its own row, and the line totals repeat on every row. A service
            // line with no adjustments gets one row with empty adjustment cells.
            foreach ( PmtAdjustment adj in sl.Adjustments.DefaultIfEmpty() )
            {
                ObjectRow r = new ObjectRow();
                r.Add(nLine.ToString());

                ProcedureCode pc = sl.AdjudicatedPC;
                // A code with the "HC" qualifier is written bare. Any other qualifier is written
                // in front of the code with a colon, as in "Q:123".
                if ( "HC" == pc.Qualifier )
                    r.Add(pc.Code);
                else
                    r.Add(pc.Qualifier + ":" + pc.Code); 

                r.Add(pc.Modifiers2String());

                r.Add(sl.ChargedAmount);
                r.Add(sl.AllowedAmount);
                r.Add(AdjustmentAmount(sl.Adjustments));
                r.Add(sl.PaymentAmount);
                r.Add(sl.ServiceStartDate);
                r.Add(sl.ServiceEndDate);
                r.Add(sl.NubcRevenueCode);
                // A null PaidUoS becomes an empty string.
                string sunit = ( null == sl.PaidUoS) ? "" : sl.PaidUoS.ToString();
                r.Add(sunit);
                r.Add(sl.RemarkCodes.ToString());
                r.Add(null == adj ? null : adj.GroupCode + ":" + adj.ReasonCode);
                // The cast to object lets the conditional pick between null and the amount.
                r.Add(null == adj ? null : (object)adj.Amount);
                // Writes exactly nMaxRefs cells. Missing REFs become null, and REFs past nMaxRefs
                // are dropped.
                for (int n = 0; n < nMaxRefs; n++)
                {
                    object cell = ( n < sl.REFs.Count ) ? sl.REFs[n].ToString() : null;
                    r.Add(cell);
                }

                rows.Add(r);
            }
            return rows;
        }

        /// <summary>
        /// Returns the code of the first provider other-ID with the "TJ" qualifier. Returns "" when
        /// the payee, the provider or a match is missing.
        /// </summary>
        object taxID(USPayee payee)
        {
            string taxId = "";
            if ( null != payee && null != payee.Provider )
            {
                foreach ( QuoteCode qc in payee.Provider.OtherIDs.Codes )
                {
                    if ( "TJ" == qc.Qualifier )
                    {
                        taxId = qc.Code;
                        break;
                    }
                }
            }
            return taxId;
        }

        /// <summary>
        /// Returns only the file-name part of the EDI file path behind the ST segment, or "" for a
        /// null c835.
        /// </summary>
        string getFilename(C835 c835)
        {
            if ( null != c835 )
            {
                string pathname = c835.ST.EdiFile.Name;
                string filename = Path.GetFileName(pathname);
                return filename;
            }
            return "";
        }
        /// <summary>
        /// Always returns 2 × nMaxAdjustments cells as "group:reason" and amount pairs. With two
        /// adjustments and a limit of 6, four cells are filled and eight are null. Adjustments past
        /// the limit are dropped.
        /// </summary>
        ObjectRow getClaimAdjustments(List<PmtAdjustment> adjustments, int nMaxAdjustments)
        {
            ObjectRow row = new ObjectRow();
            for (int i = 0; i < nMaxAdjustments; i++ )
            {
                if ( i < adjustments.Count )
                {
                    row.Add(adjustments[i].GroupCode + ":" + adjustments[i].ReasonCode);
                    row.Add(adjustments[i].Amount);
                }
                else
                {
                    row.Add(null);
                    row.Add(null);
                }
            }
            return row;
        }
    }
}
