/*
 * Builds a one-table claim payment sheet from 835 data. ClaimPayment walks every claim payment in
 * every group of every C835. For each one, createClaimPayment builds a claim-level row and its
 * service-line rows through ServiceLinePmt, then joins them with AppendChildRows. Headers are
 * ClaimCols followed by ServiceCols, so the Add calls in the row builders must keep that order and
 * count. Fields that can repeat, such as adjustments, REFs and AMTs, are packed into one cell with
 * '*' between entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Calvirix.Hipaa.App.Def;
using Calvirix.Hipaa.App.Hipaa835;
using Calvirix.Hipaa.Data;
using Calvirix.Hipaa.Data.H835;
using Calvirix.Hipaa.Data.Segment;

namespace Calvirix.Hipaa.App.HipaaExport.Hipaa835.Customers
{
    class Ralberen835 : C835DetailBase
    {
        public override bool SupportHipaaSheet => true;

        public override HipaaSheet ClaimPayment(List<C835> c835s, bool DuplicateRow)
        {
            // Counts are taken over all transactions first, so blank service rows are padded the
            // same way across the sheet.
            Max835Count mc = Max835Count.CountAdjustments(c835s);

            HipaaTable table = new HipaaTable(2, 1, "Claim Payments Data");
            foreach (C835 c835 in c835s)
            {
                foreach (ClaimPmtGroup group in c835.ClaimPmtGroups)
                {
                    foreach (ClaimPmt pmt in group.ClaimPmts)
                    {
                        try
                        {
                            List<ObjectRow> rowList = createClaimPayment(c835, group, pmt, mc, DuplicateRow);
                            table.Rows.AddRange(rowList);
                        }
                        catch (Exception ex)
                        {
                            // Any failing claim stops the whole sheet; the new exception keeps
                            // only the message, prefixed with "Ex".
                            throw new Exception("Ex" + ex.Message);
                        }
                    }
                }
            }

            // createColumns ignores mc and always returns the 34 claim headers plus the 15 service
            // headers.
            table.Columns = createColumns(mc);

            HipaaSheet sheet = new HipaaSheet()
            {
                Tables = { table }
            };

            return sheet;
        }

        List<string> createColumns(Max835Count mc)
        {
            List<string> columns = new List<string>();

            columns.AddRange(ClaimCols);
            columns.AddRange(ServiceCols);
            return columns;
        }
        /// <summary>
        /// Each entry lines up with one Add in createClaimPayment, 34 in all; adding a header here
        /// needs a matching cell there.
        /// </summary>
        static List<string> ClaimCols = new List<string>() {
            "Payer", "Payer ID",
            "Payee (Provider)", "ID (NPI)",

            "BPR Info", "TRN Info" ,
            "Group #","Patient Control #",

            "Patient Last", "Patient Initial", "Patient First", "Patient ID",  // Patient MR3#

            "Type of Bill", "Claimed", "Allowed", "Total Adjustment", "Patient Amount", "Paid Amount",


            "Insured Last", "Insured Initial", "Insured First", "Insured ID",  // Subscriber or Insured
            "Ins Corrected ID",

            "Provider Last", "Provider Initial", "Provider First", "Provider NPI",    // Rendering Provider

            "Claim Status", "Payer Claim Control #", 

            "Out Patient Remark Code", "In Patient Remark Code",

            "Adjustments", "REFs", "AMTs",
        };

        /// <summary>
        /// Each entry lines up with one Add in ServiceLinePmt for a real service line, 15 in all.
        /// </summary>
        static List<string> ServiceCols = new List<string>()
        {
            "Service Line #", // 1
            "Proc Code", "Modifiers",
            "Line Claimed",    "Line Allowed",     "Line Total Adjustment",    "Line Paid",
            "Svc Start", "Svc End",
            "Revenue Code", "Unit Paid",

        "Line Remark Code",
        "Line Adjustments",
        "Line REFs",
        "Line AMTs",

        };


        /// <summary>
        /// This class builds rows only through the sheet-level ClaimPayment, so the per-claim
        /// overload refuses.
        /// </summary>
        internal override List<ObjectRow> ClaimPayment(C835 c835, ClaimPmtGroup group, ClaimPmt pmt, Max835Count mc, bool DuplicateRow)
        {
            throw new Exception("This class does not support this overload.");
        }
        List<ObjectRow> createClaimPayment(C835 c835, ClaimPmtGroup group, ClaimPmt pmt, Max835Count mc, bool DuplicateRow)
        {
            ObjectRow cRow = new ObjectRow();

            cRow.Add(v: c835.Payer.Name.ToString()); // Payer Name
            cRow.Add(ID2String(c835.Payer.Name.IdCode)); // Payer Name ID

            cRow.Add(c835.Payee.Provider.Name.ToString()); //prov
            cRow.Add(ID2String(c835.Payee.Provider.Name.IdCode)); //prov id

            string s = BPRStringg(c835);
            cRow.Add(s);

            // Null parts leave empty text between the stars, so each field keeps its position.
            s = c835.TraceTypeCode + "*" + c835.CheckOrEftNo + "*" + c835.PayerEIN + "*" + c835.PayerSupplementalID;
            cRow.Add(s); // TRN information

            // Without an LX number the Group # cell is still added, empty, to keep later columns
            // aligned.
            if (!group.LineNumber.HasValue) cRow.Add();
            else cRow.Add(group.LineNumber.ToString());       // LX

            cRow.Add(pmt.PatientControlNo);       // Patient Control #

            addNM1NameAndID(cRow, pmt.PatientName); // NM1*QC patient information

            cRow.Add(typeOfBill(pmt));    // clp02:typeOfBill

            cRow.Add(pmt.ChargeAmount);
            cRow.Add(pmt.AllowedAmount);
            cRow.Add(AdjustmentAmount(pmt.Adjustments)); // adjustments
            cRow.Add(pmt.PatientResponsibleAmount);
            cRow.Add(pmt.PaymentAmount);

            addNM1NameAndID(cRow, pmt.InsuredName); // NM1*IL insured information   
            // Null-conditional chain: the cell is null when there is no corrected name or ID.
            cRow.Add(pmt?.CorrectedPatientOrInsuredName?.IdCode?.Code);   // NM1*74 corrected id.

            addNM1NameAndID(cRow, pmt.ProviderName); // rendering NM1*82   

            cRow.Add(pmt.ClaimStatusCode);
            cRow.Add(pmt.PayerClaimControlNumber);

            // The remark cell is empty when the segment is absent; otherwise it holds the text
            // from remarkCodes.
            if (pmt.MOA_Segment == null) cRow.Add();
            else cRow.Add(remarkCodes(pmt.RemarkCodes));

            if (pmt.MIA_Segment == null) cRow.Add();
            else cRow.Add(remarkCodes(pmt.RemarkCodes));

            cRow.Add(addAdjustments(pmt.Adjustments));

            // REFs are joined with '*', and the cell stays null when there are none.
            string r = null;
            foreach (REF _REF in pmt.REFs)
            {
                if (r != null) r += "*";
                r += _REF;
            }
            cRow.Add(r);

            r = null;
            // The allowed amount leads as "AU:" followed by its value. Each AMT then adds
            // Qualifier:Amount, or just "Qualifier:" without an amount, so allowed 100 and one AMT
            // Q with 5 give "AU:100*Q:5".
            if (pmt.AllowedAmount.HasValue)
                r ="AU:" + pmt.AllowedAmount.Value.ToString();

            foreach (AMT _AMT in pmt.AMTs)
            {
                if (r != null) r += "*";
                r += _AMT.Qualifier + ":";
                if (_AMT.Amount.HasValue)
                    r += _AMT.Amount.Value.ToString();
            }
            cRow.Add(r);

            // Lines are numbered from 1. A claim with no service lines still gets one row,
            // numbered 0 and built from a null line.
            int nLine = 1;
            List<ObjectRow> slsRows = new List<ObjectRow>();
            if (pmt.ServiceLinePmts.Count > 0)
                foreach (ServiceLinePmt sl in pmt.ServiceLinePmts)
                {
                    slsRows.Add(ServiceLinePmt(pmt, nLine++, sl, mc));
                }
            else
                slsRows.Add(ServiceLinePmt(pmt, 0, null, mc));

            List<ObjectRow> rows = cRow.AppendChildRows(slsRows, DuplicateRow);
            return rows;
        }

        /// <summary>
        /// With a real line, adds the 15 cells that match ServiceCols. With sl null, adds the line
        /// number, six empty cells, the claim's service dates, and then 3 empty cells plus one per
        /// adjustment code and per REF counted in mc.
        /// </summary>
        ObjectRow ServiceLinePmt(ClaimPmt claim, int nLine, ServiceLinePmt sl, Max835Count mc)
        {
            ObjectRow slsRow = new ObjectRow();

            if (sl == null)  // blank the trailing columns.
            {
                slsRow.Add(nLine.ToString()); // LineCounter
                for(int i=0;i<6;i++) slsRow.Add();

                slsRow.Add(claim.ServiceStartDate);
                slsRow.Add(claim.ServiceEndDate);

                for (int i = 0; i < 3 + mc.ServiceAdjustmentCodes.Count + mc.nMaxRefs ; i++) slsRow.Add();
                return slsRow;
            }


            slsRow.Add(nLine.ToString()); // LineCounter

            ProcedureCode AdjudicatedPC = sl.AdjudicatedPC;
            // The procedure cell reads "Qualifier:Code".
            slsRow.Add(AdjudicatedPC.Qualifier + ":" + AdjudicatedPC.Code);
            slsRow.Add(AdjudicatedPC.Modifiers2String());

            slsRow.Add(sl.ChargedAmount);
            slsRow.Add(sl.AllowedAmount);
            slsRow.Add(AdjustmentAmount(sl.Adjustments));
            slsRow.Add(sl.PaymentAmount);

            // Missing line dates are written into the service line object itself from the claim's
            // dates.
            if (!sl.ServiceStartDate.HasValue) sl.ServiceStartDate = claim.ServiceStartDate;
            if (!sl.ServiceEndDate.HasValue) sl.ServiceEndDate = claim.ServiceEndDate;

            slsRow.Add(sl.ServiceStartDate);
            slsRow.Add(sl.ServiceEndDate);

            slsRow.Add(sl.NubcRevenueCode);
            // A missing paid unit count gives an empty string rather than a null cell.
            string s = !sl.PaidUoS.HasValue ? "" : sl.PaidUoS.ToString();
            slsRow.Add(s);

            /////////////////////////////////////

            string r = null;

            if (sl.RemarkCodes.Codes.Count > 0)
            {
                foreach (QuoteCode qc in sl.RemarkCodes.Codes)
                {
                    if (r != null) r += "*";
                    r += qc;
                }
            }
            slsRow.Add(r);

            slsRow.Add(addAdjustments(sl.Adjustments));

            r = null;

            foreach (REF _REF in sl.REFs)
            {
                if (r != null) r += "*";
                r += _REF;
            }
            slsRow.Add(r);

            r = null;
            // Unlike the claim row, line AMTs use each AMT's own ToString.
            foreach (AMT _AMT in sl.AMTs)
            {
                if (r != null) r += "*";
                r += _AMT.ToString();
            }
            slsRow.Add(r);

            return slsRow;
        }


        /// <summary>
        /// Always adds exactly four cells (Last, Middle, First, ID) so the columns stay in place
        /// when a name is absent.
        /// </summary>
        void addNM1NameAndID(ObjectRow row, USName name)
        {
            if (name != null)
            {
                row.Add(name.Last);
                row.Add(name.Middle);
                row.Add(name.First);
                row.Add(name.IdCode.ToString());
                return;
            }
            row.Add();
            row.Add();
            row.Add();
            row.Add();
        }

        /// <summary>
        /// Each adjustment becomes "Group:Reason:Amount", joined with '*'; for example CO, 45, 10
        /// and PR, 1, 5 give "CO:45:10*PR:1:5". An empty list gives null.
        /// </summary>
        string addAdjustments(List<PmtAdjustment> adjustments)
        {
            string r = null;
            foreach (PmtAdjustment adjustment in adjustments)
            {
                if (r != null) r += "*";
                r += adjustment.GroupCode + ":" + adjustment.ReasonCode + ":" + adjustment.Amount.ToString();
            }
            return r;
        }

        /// <summary>
        /// Joins facility type and frequency codes, so "13" and "1" give "131"; the result is null
        /// only when both are null.
        /// </summary>
        string typeOfBill(ClaimPmt claim)
        {
            if (claim.FacilityTypeCode == null && claim.FrequencyCode == null) return null;
            return claim.FacilityTypeCode + claim.FrequencyCode;
        }

        private string ID2String(QuoteCode qc)
        {
            string r = null;
            if (qc != null)
            {
                r = qc.ToString();
            }

            return r;
        }


        /// <summary>
        /// Joins the 16 payment fields with '*' in a fixed order; a missing amount or date leaves
        /// its slot empty, and the date is formatted yyyyMMdd.
        /// </summary>
        string BPRStringg(C835 c835)
        {
            string a = c835.PaymentAmount.HasValue ? c835.PaymentAmount.Value.ToString() : null;
            string b = c835.PaymentDate.HasValue ? c835.PaymentDate.Value.ToString("yyyyMMdd") : null;

            string s = c835.TxnHandlingCode + "*" + a + "*" + c835.CreditDebitCode + "*" + c835.PaymentMethodCode + "*" + c835.PaymentFormatCode + "*" +
                c835.PayerDFINumberQualifier + "*" + c835.PayerDFINumber + "*" + c835.PayerAccountNumberQualifier + "*" + c835.PayerAccountNumber + "*" +
                c835.OriginatingCompanyID + "*" + c835.OriginatingCompanySupplementalCode + "*" + c835.PayeeDFINumberQualifier + "*" + c835.PayeeDFINumber + "*" +
                c835.PayeeAccountNumberQualifier + "*" + c835.PayeeAccountNumber + "*" + b;

            return s;
        }
    }
}
