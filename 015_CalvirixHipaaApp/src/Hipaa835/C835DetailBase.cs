/*
 * Turns 835 claim payments into spreadsheet cells and builds the matching header list. Derived
 * classes supply the claim headers in f and, optionally, service-line headers in g. Columns
 * extends those lists with numbered adjustment and REF headers sized by a Max835Count, and
 * ClaimPayment and ServiceLinePmt fill rows of exactly those widths from the same counts. Both
 * sides must get the same Max835Count, or cells drift away from their headers. The protected
 * helpers format remark codes, quantities, adjustments, dates and identifiers for derived classes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Calvirix.Hipaa.App.Hipaa835
{
    abstract class C835DetailBase
    {
        /// <summary>
        /// Defaults to false, matching the list overload of ClaimPayment below, which throws unless
        /// a derived class overrides it.
        /// </summary>
        public virtual bool SupportHipaaSheet { get { return false; } }
        public virtual Def.HipaaSheet ClaimPayment(List<Calvirix.Hipaa.Data.H835.C835> c835s, bool DuplicateRow)
        {
            throw new Exception("This class does not support creating HipaaSheet");
        }
        internal virtual List<string> Columns(Max835Count mc)
        {
            List<string> cols = new List<string>();
            // f must be assigned before this runs, since List.AddRange throws on null.
            cols.AddRange(f);

            // Only adjustment triples from 2 upward are named here, because adjustments() always
            // writes at least one triple, so the first triple's headers have to be in f. For
            // example, nMaxClaimAdj 3 adds Adj 2, Amount 2, Qty 2, Adj 3, Amount 3, Qty 3, while 0
            // or 1 adds none.
            int i = mc.nMaxClaimAdj - 1;
            int j = 2;
            while (i-- > 0)
            {
                cols.Add("Adj " + j);
                cols.Add("Amount " + j);
                cols.Add("Qty " + j);
                j++;
            }

            // A null or empty g drops every service-line header, and ClaimPayment then builds no
            // service-line rows, keeping both sides in step.
            if (g != null && g.Count > 0)
            {
                cols.AddRange(g);
                i = mc.nMaxServiceAdj - 1;
                j = 2;
                while (i-- > 0)
                {
                    cols.Add("Adj " + j);
                    cols.Add("Amount " + j);
                    cols.Add("Qty " + j);
                    j++;
                }

                j = 1;
                // REF headers start at REF 1, because ServiceLinePmt writes exactly nMaxRefs REF
                // cells with no minimum.
                i = mc.nMaxRefs;
                while (i-- > 0)
                {
                    cols.Add("REF " + j);
                    j++;
                }
            }

            return cols;
        }

        /// <summary>
        /// Header lists for claim-level and service-line cells, which stay null until a derived
        /// class assigns them.
        /// </summary>
        protected List<string> f = null;
        protected List<string> g = null;

        internal virtual List<Def.ObjectRow> ClaimPayment(Data.H835.C835 c835, Data.H835.ClaimPmtGroup group, Data.H835.ClaimPmt pmt, Max835Count mc, bool DuplicateRow)
        {
            // Generic Claim info: common to all Service Lines
            Def.ObjectRow row1 = new Def.ObjectRow();
            row1.Add(pmt.PatientControlNo);
            row1.Add(pmt.ChargeAmount);
            row1.Add(pmt.PaymentAmount);
            row1.Add(pmt.PatientResponsibleAmount);
            // A missing name still adds its fixed count of nulls, so later cells keep their
            // columns.
            if (pmt.PatientName != null)
            {
                row1.Add(pmt.PatientName.Last);
                row1.Add(pmt.PatientName.First);
                row1.Add(pmt.PatientName.IdCode.Code);
            }
            else
            {
                row1.Add(null);
                row1.Add(null);
                row1.Add(null);
            }
            if (pmt.InsuredName != null)
            {
                row1.Add(pmt.InsuredName.Last);
                row1.Add(pmt.InsuredName.First);
                row1.Add(pmt.InsuredName.IdCode.Code);
            }
            else
            {
                row1.Add(null);
                row1.Add(null);
                row1.Add(null);
            }
            if (pmt.ProviderName != null)
            {
                row1.Add(pmt.ProviderName.ToString());
                row1.Add(pmt.ProviderName.IdCode.Code);
            }
            else
            {
                row1.Add(null);
                row1.Add(null);
            }
            row1.Add(pmt.ClaimStatusCode);
            row1.Add(pmt.PayerClaimControlNumber);
            row1.Add(pmt.AllowedAmount);
            row1.Add(remarkCodes(pmt.RemarkCodes));
            // Claim adjustments are padded to nMaxClaimAdj triples, and at least one, matching the
            // headers from Columns.
            row1.Cells.AddRange(adjustments(pmt.Adjustments, mc.nMaxClaimAdj).Cells);

            List<Def.ObjectRow> subRows = new List<Def.ObjectRow>();
            if (g != null && g.Count > 0)
            {
                int nLine = 1;
                // Service lines are numbered from 1 in list order.
                foreach (Data.H835.ServiceLinePmt slp in pmt.ServiceLinePmts)
                {
                    subRows.Add(ServiceLinePmt(nLine++, slp, mc.nMaxServiceAdj, mc.nMaxRefs));
                }
            }

            // The claim row and its service-line rows are merged by AppendChildRows, which
            // receives DuplicateRow unchanged.
            return row1.AppendChildRows(subRows, DuplicateRow);
        }

        /// <summary>
        /// Create a ServideLine Row
        /// </summary>
        /// <param name="nLine"></param>
        /// <param name="sl"></param>
        /// <param name="nMaxAdjustments"></param>
        /// <returns></returns>
        internal virtual Def.ObjectRow ServiceLinePmt(int nLine, Data.H835.ServiceLinePmt sl, int nMaxAdjustments, int nMaxRefs)
        {
            Def.ObjectRow row = new Def.ObjectRow();
            row.Add(nLine.ToString());

            Data.ProcedureCode pc = sl.AdjudicatedPC;
            row.Add(pc.Qualifier + ":" + pc.Code);
            row.Add(pc.Modifiers2String());

            row.Add(sl.ChargedAmount);

            row.Add(sl.PaymentAmount);

            row.Add(sl.NubcRevenueCode);

            // A missing paid unit count becomes an empty string rather than null.
            string strUoS = !sl.PaidUoS.HasValue ? "" : sl.PaidUoS.ToString();
            row.Add(strUoS);

            row.Add(sl.ServiceStartDate);
            row.Add(sl.ServiceEndDate);

            row.Add(sl.AllowedAmount);

            row.Add(sl.RemarkCodes.ToString());

            row.Cells.AddRange(adjustments(sl.Adjustments, nMaxAdjustments).Cells);

            // Exactly nMaxRefs cells are written: extra REFs are dropped and missing ones become
            // nulls. For example, nMaxRefs 3 with one REF gives that REF followed by two nulls.
            for (int j = 0; j < nMaxRefs; j++)
            {
                if (j < sl.REFs.Count)
                {
                    row.Add(sl.REFs[j].ToString());
                }
                else
                {
                    row.Add(null);
                }
            }

            return row;
        }
        protected Def.ObjectRow adjustments(List<Data.PmtAdjustment> adjustments, int nMaxAdjustments)
        {
            // At least one triple is always written, even when nMaxAdjustments is 0 or negative,
            // and adjustments past the limit are left out. For example, a limit of 2 with one
            // adjustment gives group:reason, amount and quantity, then three nulls.
            int maxAdj = nMaxAdjustments < 1 ? 1 : nMaxAdjustments;

            Def.ObjectRow cells = new Def.ObjectRow();

            for (int j = 0; j < maxAdj; j++)
            {
                if (j < adjustments.Count)
                {
                    cells.Add(adjustments[j].GroupCode + ":" + adjustments[j].ReasonCode);
                    cells.Add(adjustments[j].Amount);
                    cells.Add(adjustments[j].Quantity);
                }
                else
                {
                    // add 3 blanks
                    cells.Add(null);
                    cells.Add(null);
                    cells.Add(null);
                }
            }
            return cells;
        }

        /// <summary>
        /// Convert QTYs to "qualifier:quantity,qualifier1:quantity1"
        /// </summary>
        protected string QtyString(Data.H835.ClaimPmt pmt)
        {
            StringBuilder qty = new StringBuilder();
            foreach (Data.Segment.QTY thisQty in pmt.QTYs)
            {
                // Entries with no qualifier are skipped, while a missing quantity still writes the
                // qualifier and a colon. For example, AB with 2 and CD with no value give
                // AB:2,CD:.
                if( string.IsNullOrEmpty(thisQty.Qualifier)) continue;
                string strQty = thisQty.Quantity.HasValue ? thisQty.Quantity.Value.ToString() : "";
                qty.Append(thisQty.Qualifier + ':' + strQty + ",");
            }
            if (qty.Length > 0)
            {
                // Drops the trailing comma left by the loop.
                return qty.ToString().Substring(0, qty.Length - 1);
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Convert remarkCodes "AG1001,CC8500"
        /// </summary>
        /// <param name="remarkCodes"></param>
        /// <returns></returns>
        protected string remarkCodes(List<string> remarkCodes)
        {
            string retStr = "";
            // Codes are joined with commas and no spaces, and an empty list returns an empty
            // string.
            foreach (string code in remarkCodes)
            {
                if (retStr.Length > 0)
                {
                    retStr += ",";
                }
                retStr += code;
            }
            return retStr;
        }
        /// <summary>
        /// Get the Claim Received Date
        /// </summary>
        /// <param name="pmt"></param>
        /// <returns></returns>
        protected DateTime? claimReceivedDate(Data.H835.ClaimPmt pmt)
        {
            // Returns the parsed date of the first DTM with qualifier 050 and ignores any later
            // ones. The result is null when none matches.
            foreach (Data.Segment.DTM dtm in pmt.DTMs)
            {
                if (dtm.Qualifier == "050")
                {
                    return Data.EdiDate.ParseDateTime(dtm.Date);
                }
            }
            return null;
        }
        protected Data.PmtAdjustment GetAdjustment(string key, List<Data.PmtAdjustment> adjustments)
        {
            Data.PmtAdjustment ret = null;
            if (adjustments != null)
            {
                foreach (Data.PmtAdjustment adj in adjustments)
                {
                    // The key is the group code and reason code joined by a colon, the same form
                    // that adjustments() writes. The first match wins, and null is returned when
                    // none match or the list is null.
                    if (adj.GroupCode + ":" + adj.ReasonCode == key)
                    {
                        return adj;
                    }
                }
            }
            return ret;
        }
        protected decimal? AdjustmentAmount(List<Data.PmtAdjustment> adjustments)
        {
            // Starts at zero, so a null or empty list gives 0 rather than null, and adjustments
            // with no amount are skipped.
            decimal? retVal = 0M;
            if (adjustments != null)
            {
                foreach (Data.PmtAdjustment adj in adjustments)
                {
                    if (adj.Amount != null)
                    {
                        retVal += adj.Amount;
                    }
                }
            }
            return retVal;
        }
        protected string GetMedicalRecordNumber(List<Data.Segment.REF> Refs)
        {
            foreach (Data.Segment.REF aRef in Refs)
            {
                // The first REF with qualifier EA supplies the number, and null is returned when
                // none matches.
                if (aRef.IDQualifier == "EA")
                {
                    return aRef.ID;
                }
            }
            return null;
        }
        protected string IdOrNPI(Data.QuoteCode qc)
        {
            string idCode = null;
            if (qc != null)
            {
                // XX yields the bare code and any other qualifier yields the whole code's string
                // form. A null input gives null.
                if (qc.Qualifier == "XX")
                {
                    idCode = qc.Code;
                }
                else
                {
                    idCode = qc.ToString();
                }
            }

            return idCode;
        }
        protected void addNM1(Def.ObjectRow row, Data.USName name)
        {
            // Provider Information NM1 missing in some cases, so just insert
            // a bunch of blanks and continue
            row.Add(name != null ? name.ToString() : null);
            // Always adds two cells, name then ID, so a missing name leaves later columns aligned.
            // The null-conditionals turn a missing name or IdCode into a null cell.
            row.Add(name?.IdCode?.ToString());
        }
    }
}
