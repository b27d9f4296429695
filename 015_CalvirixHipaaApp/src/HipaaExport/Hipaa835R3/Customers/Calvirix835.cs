/*
 * Flattens parsed 835 remittances into one "Claim Payments Data" table with 44 headers: 24 for
 * claim-level values and 20 for service-line values. ClaimPayment walks every transaction, payment
 * group and claim payment. ClaimPmt writes the claim cells in header order, ServiceLinePmt writes
 * one 20-cell row per service line, and the two are joined through AppendChildRows. All rows from
 * one claim payment share a Group number.
 */
using System.Collections.Generic;
using Calvirix.Hipaa.App.Def;
using Calvirix.Hipaa.Data;
using Calvirix.Hipaa.Data.H835;

namespace Calvirix.Hipaa.App.HipaaExport.Hipaa835R3.Customers
{
    class Calvirix835 : H835DetailBase
    {
        /// <summary>
        /// The order must match the cells written by ClaimPmt (the first 24) and ServiceLinePmt
        /// (the last 20). A cell added in either method needs a header at the same position here.
        /// </summary>
        static List<string> _Columns = new List<string> {
            "Payer", "Payer ID", "Payee (Provider)", "NPI", "Patient Control #", "Patient", "Patient ID", "Type of Bill",
            "Claimed", "Allowed", "Patient Amount", "Paid Amount",
            "Deductible", "Co-Ins", "Co-Pay", "Denied", "More Adj",
            "Insured", "Insured ID", "Rendering Prvoider", "Provider NPI",  // 19
            "Claim Status", "Payer Control #", "Remark Code",
            "Service Line #", "Svc Start", "Svc End", "Proc Code", "Modifiers",
            "Claimed", "Allowed", "Paid",
            "Deductible", "Co-Ins", "Co-Pay", "Denied", "More Adj",
            "Revenue Code", "Unit Paid", "Remark Code",
            "REF 1", "REF 2", "REF 3", "REF 4"
        };

        public override HipaaSheet ClaimPayment(List<C835> c835s, bool DuplicateRow)
        {
            // Numbered across all transactions and groups: two 835s with three claim payments each
            // give groups 0 to 5.
            int nGroup = 0;

            HipaaTable table = new HipaaTable(2, 1, "Claim Payments Data");
            table.Columns = _Columns;

            foreach (C835 c835 in c835s)
            {
                foreach (ClaimPmtGroup group in c835.ClaimPmtGroups)
                {
                    foreach (ClaimPmt cpmt in group.ClaimPmts)
                    {
                        List<ObjectRow> pmts = ClaimPmt(c835, group, cpmt, DuplicateRow);
                        foreach (var pmt in pmts)
                            pmt.Group = nGroup;
                        table.Rows.AddRange(pmts);
                        nGroup++;
                    }
                }
            }

            HipaaSheet sheet = new HipaaSheet { Tables = { table } };
            return sheet;


        }


        /// <summary>
        /// Builds the 24 claim cells, then joins them with the service-line rows. A claim without
        /// service lines still gets one placeholder line, so it keeps a row in the table.
        /// </summary>
        List<ObjectRow> ClaimPmt(C835 c835, ClaimPmtGroup group, ClaimPmt pmt, bool DuplicateRow)
        {
            ObjectRow row = new ObjectRow();

            row.Add(c835.Payer.Name?.ToString());
            // Use the code even it is not there -- for easy pivot filter(by $use_blank)
            row.Add(c835.Payer.Name?.IdCode?.Code);

            row.Add(c835.Payee.Provider.Name.ToString());
            row.Add(IdOrNPI(c835.Payee.Provider?.Name?.IdCode));
            row.Add(pmt.PatientControlNo);
            addNM1(row, pmt.PatientName);
            row.Add(typeOfBill(pmt));

            row.Add(pmt.ChargeAmount);
            row.Add(pmt.AllowedAmount);
            row.Add(pmt.PatientResponsibleAmount);
            row.Add(pmt.PaymentAmount);
            // Deductible, Co-Ins, Co-Pay and Denied each take the first adjustment with their key,
            // or null. MoreAdjustments describes every adjustment outside these four.
            row.Add(GetAdjustment(pmt.Adjustments, "PR:1")?.Amount);
            row.Add(GetAdjustment(pmt.Adjustments, "PR:2")?.Amount);
            row.Add(GetAdjustment(pmt.Adjustments, "PR:3")?.Amount);
            row.Add(GetAdjustment(pmt.Adjustments, "CO:45")?.Amount);
            row.Add(MoreAdjustments(pmt.Adjustments));

            addNM1(row, pmt.InsuredName);
            row.Add(pmt.ProviderName?.ToString());
            row.Add(IdOrNPI(pmt.ProviderName?.IdCode));

            row.Add(pmt.ClaimStatusCode);
            row.Add(pmt.PayerClaimControlNumber);
            row.Add(RemarkCodes(pmt.RemarkCodes));

            // Now handle service line
            int iLine = 1;
            // Lines are numbered from 1 in list order, and the placeholder line gets number 0.
            List<ObjectRow> sls = new List<ObjectRow>();
            if (pmt.ServiceLinePmts.Count > 0)
                foreach (ServiceLinePmt sl in pmt.ServiceLinePmts)
                    sls.Add(ServiceLinePmt(pmt, iLine++ , sl));
            else
                sls.Add(ServiceLinePmt(pmt, 0, null));


            return row.AppendChildRows(sls, DuplicateRow);
        }

        /// <summary>
        /// Both paths return 20 cells. The placeholder writes the line number and the claim's
        /// dates, then 17 nulls (3 + 17 = 20), matching the 20 service-line headers.
        /// </summary>
        ObjectRow ServiceLinePmt(ClaimPmt claim, int nLine, ServiceLinePmt sl)
        {
            ObjectRow row = new ObjectRow();

            if (sl == null)
            {
                row.Add(nLine.ToString());
                row.Add(claim.ServiceStartDate);
                row.Add(claim.ServiceEndDate);
                for (int i = 0; i < 17; i++)
                    row.Add(null);
                return row;
            }

            row.Add(nLine.ToString());

            // Missing dates are copied from the claim onto the ServiceLinePmt itself, so the
            // parsed data changes, not only the row.
            if (sl.ServiceStartDate == null)
                sl.ServiceStartDate = claim.ServiceStartDate;
            if (sl.ServiceEndDate == null)
                sl.ServiceEndDate = claim.ServiceEndDate;

            row.Add(sl.ServiceStartDate);
            row.Add(sl.ServiceEndDate);

            row.Add(sl.AdjudicatedPC?.ToString("c"));
            row.Add(sl.AdjudicatedPC?.Modifiers2String());

            row.Add(sl.ChargedAmount);
            row.Add(sl.AllowedAmount);
            row.Add(sl.PaymentAmount);
            row.Add(GetAdjustment(sl.Adjustments, "PR:1")?.Amount);
            row.Add(GetAdjustment(sl.Adjustments, "PR:2")?.Amount);
            row.Add(GetAdjustment(sl.Adjustments, "PR:3")?.Amount);
            row.Add(GetAdjustment(sl.Adjustments, "CO:45")?.Amount);
            row.Add(MoreAdjustments(sl.Adjustments));

            row.Add(sl.NubcRevenueCode);
            string s = sl.PaidUoS.HasValue? sl.PaidUoS.ToString() : "";       // This will avoid null letting excel put 0 instead.
            row.Add(s);
            row.Add(sl.RemarkCodes.ToString());
            // Fills REF 1 to REF 4: a line with two REFs gets two values and two nulls, and any
            // REF after the fourth is not exported.
            for (int i=0; i<4; i++)
            {
                if (i < sl.REFs.Count)
                    row.Add(sl.REFs[i].ToString());
                else
                    row.Add(null);
            }
            return row;
        }

    }
}
