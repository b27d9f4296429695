/*
 * Turns one parsed 835 EDI file into a HipaaBook workbook. Create collects the C835 payloads from
 * the file's ST transactions and requires CombineSTs to be set. It then builds one detail sheet
 * that covers all of the transactions and, if asked, one header sheet per transaction. The detail
 * sheet comes from an H835 instance: ClaimPayment walks every claim of every payment group of
 * every 835 and emits a claim row joined with its service-line rows. Values are added to rows by
 * position, so the order of the Add calls must match the static _Columns list, which also sets
 * _SvcLineColCount in the static constructor. MoreAdjustments and _CommonAdjs gather the
 * adjustment codes that have no column of their own.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Calvirix.Edi.Bin;
using Calvirix.Hipaa.Data;
using Calvirix.Hipaa.Data.H835;
using Calvirix.Hipaa.Data.Segment;
using Calvirix.Hipaa.App.Def;

namespace Calvirix.Hipaa.App.HipaaExport.R3
{
    /// <summary>
    /// Static members are the entry points. The row-building methods are instance members and are
    /// reached only through the H835 object that convert835Detail creates.
    /// </summary>
    internal class H835
    {
        /// <summary>
        /// Builds the workbook for one 835 file. STs whose HipaaData is not a C835 are skipped. The
        /// workbook holds one detail sheet, then, when Export835Header is set, sheets "Header 1" to
        /// "Header n" in ST order. A file with no 835 transactions still gets a detail sheet with
        /// no rows, titled with a count of 0.
        /// </summary>
        public static HipaaBook Create(CEdiFile edi835, XlateParameter xp)
        {
            List<C835> c835s = new List<C835>();
            foreach (var st in edi835.GetSTs())
            {
                if (st.HipaaData is C835 c835)
                    c835s.Add(c835);
            }
            // A false CombineSTs ends the call here with an exception, before any book or sheet is
            // created.
            if (!xp.CombineSTs)
                throw new Exception("HIPAA 835, Combine ST must be true.");

            var book = new HipaaBook();
            if (xp.CombineSTs)
            {
                var hs = convert835Detail(c835s, xp);
                hs.Name = "Detail";
                // Example: with 3 transactions the name becomes "Detail of combined 3 835s"; with
                // one or none it stays "Detail".
                if (c835s.Count > 1)
                    hs.Name += " of combined " + c835s.Count.ToString() + " 835s";
                hs.Title = $"HIPAA 835 Transaction Detail of {c835s.Count} 835 in file: {edi835.Name})";
                book.WorkSheets.Add(hs);
            }
            else
            {
                for (int i = 0; i < c835s.Count; i++)
                {
                    var hs = convert835Detail(new List<C835>() { c835s[i] }, xp);
                    hs.Name = "Detail " + (i + 1).ToString();
                    hs.Title = $"HIPAA 835 Transaction Detail ({i + 1} of {c835s.Count} in file: {edi835.Name})";
                    book.WorkSheets.Add(hs);

                    hs = convert835Header(c835s[i]);
                    hs.Name = "Header " + (i + 1).ToString();
                    hs.Title = $"HIPAA 835 Transaction Header ({i + 1} of {c835s.Count} in file: {edi835.Name})";
                    book.WorkSheets.Add(hs);
                }
            }
            // Header sheets are numbered from 1 in the same order as c835s, so "Header 2"
            // describes the second 835 counted in the detail title.
            if (xp.Export835Header)
            {
                for (int i = 0; i < c835s.Count; i++)
                {
                    var hs = convert835Header(c835s[i]);
                    hs.Name = "Header " + (i + 1).ToString();
                    hs.Title = $"HIPAA 835 Transaction Header ({i + 1} of {c835s.Count} in file: {edi835.Name})";
                    book.WorkSheets.Add(hs);
                }
            }
            return book;
        }
        /// <summary>
        /// The row-building instance is created only when MyCustomer.Company is
        /// HipaaCustomer.General; any other value throws "Invalid customer" before a row is built.
        /// </summary>
        private static HipaaSheet convert835Detail(List<C835> c835s, XlateParameter xp)
        {
            H835 h835;
            if (MyCustomer.Company == HipaaCustomer.General)
                h835 = new H835();
            else
                throw new Exception("Invalid customer");
            return h835.ClaimPayment(c835s, xp);
        }
        /// <summary>
        /// The table order on a header sheet is fixed: the tables from Output835Header in the order
        /// returned, then the provider adjustments table last.
        /// </summary>
        private static HipaaSheet convert835Header(C835 c835)
        {
            var hs = new HipaaSheet();
            hs.Tables.AddRange(H835Header.Output835Header(c835));
            hs.Tables.Add(H835Header.Output835ProviderAdjustments(c835));
            return hs;
        }
        #region instance functions
        /// <summary>
        /// Holds the number of columns from "Svc Line #" through the end of _Columns, which is the
        /// width of every service-line row. The static constructor sets it, and placeholder rows in
        /// ServiceLinePmt pad to it.
        /// </summary>
        private static int _SvcLineColCount = 0;
        /// <summary>
        /// The order of this list is the contract for every row. ClaimPmt adds one value per claim
        /// column in this exact order (79 values, "Check/EFT No" through "Claim QTYs").
        /// ServiceLinePmt adds one per service-line column (27 values, "Svc Line #" onward).
        /// Entries with Export = false are still filled with values. Inserting, removing or
        /// reordering an entry needs the same change in those Add sequences, or values land under
        /// the wrong headers.
        /// </summary>
        private static readonly List<ObjectColumn> _Columns = new List<ObjectColumn>()
        {
                new ObjectColumn() {Name="Check/EFT No",ColumnType=ObjectType.Text, Description = "TRN; Check No or EFT No"},
                new ObjectColumn() {Name="Chk Date",ColumnType=ObjectType.Date, Description = "BPR; Check or EFT date"},
                new ObjectColumn() {Name="Chk Amount",ColumnType=ObjectType.Money, Description = "BPR; Check Amount"},
                new ObjectColumn() {Name="Payer",ColumnType=ObjectType.Text, Description = "1000A, N1; Payer"},
                new ObjectColumn() {Name="Payer ID",ColumnType=ObjectType.Text, Description = "1000A, REF; Payer Number"},
                new ObjectColumn() {Name="Payee",ColumnType=ObjectType.Text, Description = "1000B, N1; Payee Name"},
                new ObjectColumn() {Name="Payee NPI",ColumnType=ObjectType.Text, Description = "1000B, N1 Q-XX; Payee NPI"},
                new ObjectColumn() {Name="Patient Control #",ColumnType=ObjectType.Text, Description = "2100, CLP-01; Patient Control Number or Account Number"},
                new ObjectColumn() {Name="Patient Name",ColumnType=ObjectType.Text, Description = "2100, NM1; Patient Name"},
                new ObjectColumn() {Name="Patient ID",ColumnType=ObjectType.Text, Description = "2100, NM1; Patient ID"},
                new ObjectColumn() {Name="P Last",ColumnType=ObjectType.Text, Description = "2100, NM1-03; Patient Last Name",Export = false},
                new ObjectColumn() {Name="P First",ColumnType=ObjectType.Text, Description = "2100, NM1-04; Patient First Name",Export = false},
                new ObjectColumn() {Name="P Middle",ColumnType=ObjectType.Text, Description = "2100, NM1-05; Patient Middle Name",Export = false},
                new ObjectColumn() {Name="P Suffix",ColumnType=ObjectType.Text, Description = "2100, NM1-07; Patient Name Suffix",Export = false},
                new ObjectColumn() {Name="Type of Bill",ColumnType=ObjectType.Text, Description = "2100, CLP; Facility code and frequency code"},
                new ObjectColumn() {Name="Claim Status",ColumnType=ObjectType.Text, Description = "2100, CLP-02; Claim status, Primary, Secondary ..."},
                new ObjectColumn() {Name="Claimed",ColumnType=ObjectType.Money, Description = "2100, CLP-03; Claimed Amcount"},
                new ObjectColumn() {Name="Allowed",ColumnType=ObjectType.Money, Description = "2100, AMT Q-AU; Allowed Amount"},
                new ObjectColumn() {Name="Patient Amt",ColumnType=ObjectType.Money, Description = "2100, CLP-05; Patient Responsible Amount"},
                new ObjectColumn() {Name="Paid",ColumnType=ObjectType.Money, Description = "2100, CLP-04; Paid amount"},
                new ObjectColumn() {Name="Payer Ctrl #",ColumnType=ObjectType.Text, Description = "2100, CLP-07; Payer Control No"},
                new ObjectColumn() {Name="Facility Code",ColumnType=ObjectType.Text, Description = "2100, CLP-08; Facility Code",Export = false},
                new ObjectColumn() {Name="Frequency",ColumnType=ObjectType.Text, Description = "2100, CLP-09; Frequency Code",Export = false},
                new ObjectColumn() {Name="Filing Code",ColumnType=ObjectType.Text, Description = "2100, CLP-06; Claim Filing Indicator Code",Export = false},
                new ObjectColumn() {Name="DRG",ColumnType=ObjectType.Text, Description = "2100, CLP-11; Diagnosis Related Group Code"},
                new ObjectColumn() {Name="DRG Weight",ColumnType=ObjectType.Decimal, Description = "2100, CLP-12; DRG Weight, Institutional 837 ony",Export=false},
                new ObjectColumn() {Name="Discharge Fraction",ColumnType=ObjectType.Decimal, Description = "2100, CLP-13; Discharge Fraction",Export = false},
                new ObjectColumn() {Name="Deductible",ColumnType=ObjectType.Money, Description = "2100, CAS; Adjustment code PR:1"},
                new ObjectColumn() {Name="Co-Ins",ColumnType=ObjectType.Money, Description = "2100, CAS; Adjustment code PR:2"},
                new ObjectColumn() {Name="Co-Pay",ColumnType=ObjectType.Money, Description = "2100, CAS; Adjustment code PR:3"},
                new ObjectColumn() {Name="Denied",ColumnType=ObjectType.Money, Description = "2100, CAS; Adjustment code CO:45"},
                new ObjectColumn() {Name="More Adjustments",ColumnType=ObjectType.Text, Description = "2100, CAS; Other Adjustment Codes"},
                new ObjectColumn() {Name="Insured",ColumnType=ObjectType.Text, Description = "2100, NM1 Q-IL; Insured Name"},
                new ObjectColumn() {Name="Insured ID",ColumnType=ObjectType.Text, Description = "2100, NM1; Insured Person ID"},
                new ObjectColumn() {Name="Corrected Insured",ColumnType=ObjectType.Text, Description = "2100, NM1 Q-74; Correct Patient or Insured Name",Export = false},
                new ObjectColumn() {Name="Corrected Insured ID",ColumnType=ObjectType.Text, Description = "2100, NM1; Corrected Insured ID",Export = false},
                new ObjectColumn() {Name="Rendering Provider",ColumnType=ObjectType.Text, Description = "2100, NM1 Q-82; Provider Name"},
                new ObjectColumn() {Name="Rendering Provider NPI",ColumnType=ObjectType.Text, Description = "2100, NM1 Q-XX; Provider NPI"},
                new ObjectColumn() {Name="Crossover Payer",ColumnType=ObjectType.Text, Description = "2100, NM1-03 Q-TT; Crossover Payer Name",Export = false},
                new ObjectColumn() {Name="Crossover Payer ID",ColumnType=ObjectType.Text, Description = "2100, NM1-09 ; Crossover Payer ID",Export = false},
                new ObjectColumn() {Name="Corrected Priority Payer",ColumnType=ObjectType.Text, Description = "2100, NM1-03 Q-PR; Corrected Priority Payer Name",Export = false},
                new ObjectColumn() {Name="Corrected Priority Payer ID",ColumnType=ObjectType.Text, Description = "2100, NM1-09 ; Corrected Priority Payer ID",Export = false},
                new ObjectColumn() {Name="Other Insured",ColumnType=ObjectType.Text, Description = "2100, NM1 Q-GB; Other Insured Person Name",Export = false},
                new ObjectColumn() {Name="Other Insured ID",ColumnType=ObjectType.Text, Description = "2100, NM1; Other Insured Person ID",Export = false},
                new ObjectColumn() {Name="Claim Remark Codes",ColumnType=ObjectType.Text, Description = "2100, MOA MIA; Inpatient or Outpatient Adjustment Info"},
                new ObjectColumn() {Name="OutPatient Reimburse Rate",ColumnType=ObjectType.Number, Description = "2100, MOA-01; Reimburse Rate", Export = false},
                new ObjectColumn() {Name="OP HCPCS Payable",ColumnType=ObjectType.Number, Description = "2100, MOA-02; PCPCS Payable Amount", Export = false},
                new ObjectColumn() {Name="OP ESRD Pmt",ColumnType=ObjectType.Number, Description = "2100, MOA-08; ESRD Payment Amount", Export = false},
                new ObjectColumn() {Name="OP NonPayable Professional",ColumnType=ObjectType.Number, Description = "2100, MOA-09; Non Payable Professional Component Amount", Export = false},
                new ObjectColumn() {Name="InPatient Covered Day or Visit",ColumnType=ObjectType.Number, Description = "2100, MIA-01; Covered Day or Visit Count", Export = false},
                new ObjectColumn() {Name="IP PPS Outlier",ColumnType=ObjectType.Number, Description = "2100, MIA-02; PPS Operating Outlier Amount", Export = false},
                new ObjectColumn() {Name="IP Lifetime Psychiatric",ColumnType=ObjectType.Number, Description = "2100, MIA-03; Lifetime Psychiatric Days Count", Export = false},
                new ObjectColumn() {Name="IP DRG",ColumnType=ObjectType.Number, Description = "2100, MIA-04; Claim DRG Amount", Export = false},
                new ObjectColumn() {Name="IP Disp share",ColumnType=ObjectType.Number, Description = "2100, MIA-06; Claim Dispoportionate Share Amount", Export = false},
                new ObjectColumn() {Name="IP MSP Pass Thru",ColumnType=ObjectType.Number, Description = "2100, MIA-07; Claim Medicare Secondary Payer Pass Thru Amount", Export = false},
                new ObjectColumn() {Name="IP PPS Capital",ColumnType=ObjectType.Number, Description = "2100, MIA-08; Claim PPS Capital Amount", Export = false},
                new ObjectColumn() {Name="IP PPS Capital FSP DRG",ColumnType=ObjectType.Number, Description = "2100, MIA-09; PPS Captial Federal Specific Portion DRG Amount", Export = false},
                new ObjectColumn() {Name="IP PPS Capital HSP DRG",ColumnType=ObjectType.Number, Description = "2100, MIA-10; PPS Captial Hospital Specific Portion DRG Amount", Export = false},
                new ObjectColumn() {Name="IP PPS Capital PRILAVEL DRG",ColumnType=ObjectType.Number, Description = "2100, MIA-11; PPS Capital Disproportionate Share, Hospital DRG Amount", Export = false},
                new ObjectColumn() {Name="IP Old Capital",ColumnType=ObjectType.Number, Description = "2100, MIA-12; Old Capital Amount", Export = false},
                new ObjectColumn() {Name="IP PPS Capital IME",ColumnType=ObjectType.Number, Description = "2100, MIA-13; PPS Capital Indirect Medical Education Claim Amount", Export = false},
                new ObjectColumn() {Name="IP PPS HSP DRG",ColumnType=ObjectType.Number, Description = "2100, MIA-14; PPS Operating Hospital Specific DRG Amount", Export = false},
                new ObjectColumn() {Name="IP Cost Report Day",ColumnType=ObjectType.Number, Description = "2100, MIA-15; Cost Report Day Count", Export = false},
                new ObjectColumn() {Name="IP PPS FSP DRG",ColumnType=ObjectType.Number, Description = "2100, MIA-16; PPS Operating Federal Specific DRG Amount", Export = false},
                new ObjectColumn() {Name="IP PPS Capital Outlier",ColumnType=ObjectType.Number, Description = "2100, MIA-17; PPS Capital Outlier Amount", Export = false},
                new ObjectColumn() {Name="IP Indirect Teaching",ColumnType=ObjectType.Number, Description = "2100, MIA-18; Claim Indirect Teaching Amount", Export = false},
                new ObjectColumn() {Name="IP NonPayable Professional",ColumnType=ObjectType.Number, Description = "2100, MIA-19; Nonpayable Professional Component Amount", Export = false},
                new ObjectColumn() {Name="IP Capital Exception",ColumnType=ObjectType.Number, Description = "2100, MIA-24; PPS Captital Exception Amount", Export = false},
                new ObjectColumn() {Name="Claim REFs",ColumnType=ObjectType.Number, Description = "2100, REF; Claim Related Identifiers", Export = false},
                new ObjectColumn() {Name="Statement From",ColumnType=ObjectType.Date, Description = "2100, DTM Q-232; Statement From Date", Export = false},
                new ObjectColumn() {Name="Statement To",ColumnType=ObjectType.Date, Description = "2100, DTM Q-233; Statement To Date", Export = false},
                new ObjectColumn() {Name="Cover Expires",ColumnType=ObjectType.Date, Description = "2100, DTM Q-036; Coverage Expiration Date", Export = false},
                new ObjectColumn() {Name="Claim Rcved",ColumnType=ObjectType.Date, Description = "2100, DTM Q-050; Claim Received Date", Export = false},
                new ObjectColumn() {Name="Contact Person",ColumnType=ObjectType.Text, Description = "2100, PER; Payer Claim Contact Person", Export = false},
                new ObjectColumn() {Name="Contact Method",ColumnType=ObjectType.Text, Description = "2100, PER; Payer Claim Contact Method", Export = false},
                new ObjectColumn() {Name="Contact Person 2",ColumnType=ObjectType.Text, Description = "2100, PER; Payer 2nd Contact Person", Export = false},
                new ObjectColumn() {Name="Contact Method 2",ColumnType=ObjectType.Text, Description = "2100, PER; Payer 2nd Contact Method", Export = false},
                new ObjectColumn() {Name="Claim AMTs",ColumnType=ObjectType.Text, Description = "2100, AMT; Claim Related Money Amount Information", Export = false},
                new ObjectColumn() {Name="Claim QTYs",ColumnType=ObjectType.Text, Description = "2100, QTY; Claim Related Quantity Information", Export = false},
                new ObjectColumn() {Name="Svc Line #",ColumnType=ObjectType.Integer, Description = "sequence number, auto generated by program"},
                new ObjectColumn() {Name="Ln Control #",ColumnType=ObjectType.Text, Description = "2110, REF 6R, Line control number, matches 837's"},
                new ObjectColumn() {Name="Svc Start",ColumnType=ObjectType.Date, Description = "2110, DTM; Service Start Date"},
                new ObjectColumn() {Name="Svc End",ColumnType=ObjectType.Date, Description = "2110, DTM; Service End Date"},
                new ObjectColumn() {Name="HCPCS",ColumnType=ObjectType.Text, Description = "2110, SVC-01; Procedure code, HCPCS"},
                new ObjectColumn() {Name="Modifiers",ColumnType=ObjectType.Text, Description = "2110, SVC-01; Procedure code modifiers"},
                new ObjectColumn() {Name="Ln Claimed",ColumnType=ObjectType.Money, Description = "2110, SVC-02; Line item claimed amount"},
                new ObjectColumn() {Name="Ln Allowed",ColumnType=ObjectType.Money, Description = "2110, AMT Q-B6; Allowed amount"},
                new ObjectColumn() {Name="Ln Paid",ColumnType=ObjectType.Money, Description = "2110, SVC-03; Line item paid amount"},
                new ObjectColumn() {Name="Ln Deductible",ColumnType=ObjectType.Money, Description = "2110, CAS; Line Adjustment code PR:1"},
                new ObjectColumn() {Name="Ln Co-Ins",ColumnType=ObjectType.Money, Description = "2110, CAS; Line Adjustment code PR:2"},
                new ObjectColumn() {Name="Ln Co-Pay",ColumnType=ObjectType.Money, Description = "2110, CAS; Line Adjustment code PR:3"},
                new ObjectColumn() {Name="Ln Denied",ColumnType=ObjectType.Money, Description = "2110, CAS; Line Adjustment code CO:45"},
                new ObjectColumn() {Name="Ln More Adjustments",ColumnType=ObjectType.Text, Description = "2110, CAS; Line Other Adjustment Codes"},
                new ObjectColumn() {Name="Revenue Code",ColumnType=ObjectType.Text, Description = "2110, SVC-04; NUBC code"},
                new ObjectColumn() {Name="Unit Paid",ColumnType=ObjectType.Text, Description = "2110, SVC-05; Line Item Unit Paid"},
                new ObjectColumn() {Name="Submitted HCPCS",ColumnType=ObjectType.Text, Description = "2110, SVC-06; Submitted Procedure code in orginal claim",Export=false},
                new ObjectColumn() {Name="Submitted Modifiers",ColumnType=ObjectType.Text, Description = "2110, SVC-06; Submitted Procedure code modifiers",Export=false},
                new ObjectColumn() {Name="Submitted Unit",ColumnType=ObjectType.Text, Description = "2110, SVC-07; Submitted Unit in Original claim",Export = false},
                new ObjectColumn() {Name="Ln Remark Codes",ColumnType=ObjectType.Text, Description = "2110, LQ; Line Item Healthcare Remark codes"},
                new ObjectColumn() {Name="REF 1",ColumnType=ObjectType.Text, Description = "2110, REF; Line Item Other codes",Export = false},
                new ObjectColumn() {Name="REF 2",ColumnType=ObjectType.Text, Description = "2110, REF; Line Item Other codes",Export = false},
                new ObjectColumn() {Name="REF 3",ColumnType=ObjectType.Text, Description = "2110, REF; Line Item Other codes", Export = false},
                new ObjectColumn() {Name="REF 4",ColumnType=ObjectType.Text, Description = "2110, REF; Line Item Other codes", Export = false},
                new ObjectColumn() {Name="Line REFs",ColumnType=ObjectType.Text, Description = "2110, REF; All REF segments in this service line"},
                new ObjectColumn() {Name="Line AMTs",ColumnType=ObjectType.Text, Description = "2110, AMT; All AMT segments in this service line"},
                new ObjectColumn() {Name="Line QTYs",ColumnType=ObjectType.Text, Description = "2110, QTY; All QTY segments in this service line"},
        };
        /// <summary>
        /// These are the four group:reason keys that have their own Deductible, Co-Ins, Co-Pay and
        /// Denied columns at both claim and line level. MoreAdjustments skips exactly these keys,
        /// so no amount is listed twice in a row.
        /// </summary>
        private static List<string> _CommonAdjs = new List<string>() { "PR:1", "PR:2", "PR:3", "CO:45" };
        /// <summary>
        /// Finds "Svc Line #" and stores k - i. With the current list i is 79 and k is 106, which
        /// gives 27, the number of values ServiceLinePmt adds. If no column has that name, the loop
        /// finds nothing and the preset 18 remains, so the name must stay in step with the list.
        /// </summary>
        static H835()
        {
            _SvcLineColCount = 18;
            int k = _Columns.Count;
            for (int i = 0; i < k; i++)
            {
                if (_Columns[i].Name == "Svc Line #")
                {
                    _SvcLineColCount = k - i;
                    break;
                }
            }
        }
        /// <summary>
        /// Returns the shared static list itself rather than a copy. Changes a caller makes to it
        /// show up in every table built afterwards, because ClaimPayment copies whatever the list
        /// holds at build time.
        /// </summary>
        public static List<ObjectColumn> AllColumns()
        {
            return _Columns;
        }
        /// <summary>
        /// Puts all claims from all given 835s into one table. nGroup counts claims across the
        /// whole list, not per 835. For example, two 835s with 2 and 1 claims give groups 0, 1 and
        /// 2, and all rows that come from one claim share that claim's number.
        /// </summary>
        private HipaaSheet ClaimPayment(List<C835> c835s, XlateParameter xp)
        {
            int nGroup = 0;
            HipaaTable ht = new HipaaTable(2, 1, "Claim Payments Data");
            // A new list is made, so changes to this table's column formats do not reach the
            // static _Columns.
            ht.ColFormats = new List<ObjectColumn>(_Columns);
            foreach (var c835 in c835s)
            {
                foreach (ClaimPmtGroup group in c835.ClaimPmtGroups)
                {
                    foreach (ClaimPmt claim in group.ClaimPmts)
                    {
                        // The DuplicateRow setting is handed on to AppendChildRows, together with
                        // the claim row and its service-line rows.
                        var ors = ClaimPmt(c835, group, claim, xp.DuplicateRow);
                        // All rows returned for this claim are tagged before they join the table,
                        // so the group marks claim boundaries in the flat row list.
                        foreach (var or in ors) or.Group = nGroup;
                        ht.Rows.AddRange(ors);
                        nGroup++;
                    }
                }
            }
            var hs = new HipaaSheet() { Tables = { ht } };
            return hs;
        }
        /// <summary>
        /// Builds the claim-level row, one value per _Columns entry up to "Claim QTYs", then one
        /// child row per service line, and returns what AppendChildRows makes of them. The check
        /// number, date, amount, payer and payee come from the transaction, so they repeat on every
        /// claim of the same 835.
        /// </summary>
        private List<ObjectRow> ClaimPmt(C835 c835, ClaimPmtGroup group, ClaimPmt pmt, bool DuplicateRow)
        {
            ObjectRow or = new ObjectRow();
            or.Add(c835.CheckOrEftNo);
            or.Add(c835.PaymentDate);
            or.Add(c835.PaymentAmount);
            // The null-conditional chains still call Add, with null, when the payer or its name is
            // missing, which keeps every later value under its own column.
            or.Add(c835.Payer?.Name?.ToString());
            or.Add(c835.Payer?.PayerID);
            or.Add(c835.Payee?.Provider?.Name?.ToString("N"));
            or.Add(c835.Payee?.Provider?.Name?.ToString("NPI"));
            or.Add(pmt.PatientControlNo);
            // The PatientName object fills the Patient Name and Patient ID pair, then its parts
            // fill the four hidden name columns that follow.
            or.Add(pmt.PatientName?.ToString("N"));
            or.Add(pmt.PatientName?.ToString("I"));
            or.Add(pmt.PatientName?.Last);
            or.Add(pmt.PatientName?.First);
            or.Add(pmt.PatientName?.Middle);
            or.Add(pmt.PatientName?.Suffix);
            or.Add(pmt.TypeOfBill("V"));
            or.Add(pmt.ClaimStatusCode);
            or.Add(pmt.ChargeAmount);
            or.Add(pmt.AllowedAmount);
            or.Add(pmt.PatientResponsibleAmount);
            or.Add(pmt.PaymentAmount);
            or.Add(pmt.PayerClaimControlNumber);
            or.Add(pmt.FacilityTypeCode);
            or.Add(pmt.FrequencyCode);
            or.Add(pmt.FilingCode);
            or.Add(pmt.DRGCode);
            or.Add(pmt.DRGWeight);
            or.Add(pmt.DischargeFraction);
            // Each call reads one of the _CommonAdjs keys. MoreAdjustments then lists every other
            // adjustment on the claim.
            or.Add(pmt.GetAdjustmentAmount("PR:1"));
            or.Add(pmt.GetAdjustmentAmount("PR:2"));
            or.Add(pmt.GetAdjustmentAmount("PR:3"));
            or.Add(pmt.GetAdjustmentAmount("CO:45"));
            or.Add(MoreAdjustments(pmt.Adjustments));
            or.Add(pmt.InsuredName?.ToString("N"));
            or.Add(pmt.InsuredName?.ToString("I"));
            or.Add(pmt.CorrectedPatientOrInsuredName?.ToString("N"));
            or.Add(pmt.CorrectedPatientOrInsuredName?.ToString("I"));
            or.Add(pmt.ProviderName?.ToString("N"));
            or.Add(pmt.ProviderName?.ToString("NPI"));
            or.Add(pmt.CrossoverCarrierName?.ToString("N"));
            or.Add(pmt.CrossoverCarrierName?.ToString("NPI"));
            or.Add(pmt.CorrectedPriorityPayerName?.ToString("N"));
            or.Add(pmt.CorrectedPriorityPayerName?.ToString("I"));
            or.Add(pmt.OtherSubscriberName?.ToString("N"));
            or.Add(pmt.OtherSubscriberName?.ToString("I"));
            or.Add(pmt.RemarkCodes2String());
            or.Add(pmt.ReimburseRate);
            or.Add(pmt.HcpcsPayableAmt);
            or.Add(pmt.EsrdPaymentAmt);
            or.Add(pmt.OutNonPayableProfessionalAmt);
            or.Add(pmt.CoveredDayOrVisitCount);
            or.Add(pmt.PPSOutlierAmt);
            or.Add(pmt.LifetimePsychiatricDayCount);
            or.Add(pmt.DRGAmt);
            or.Add(pmt.ClaimDisproportionalShareAmt);
            or.Add(pmt.MSPPassThruAmt);
            or.Add(pmt.PPSCapitalAmt);
            or.Add(pmt.PPSDRG_FederalCapitalAmt);
            or.Add(pmt.PPSDRG_HospitalCapitalAmt);
            or.Add(pmt.PPSDRG_DisproportioanlCapitalAmt);
            or.Add(pmt.OldCapitalAmt);
            or.Add(pmt.PPSCapitalIMEAmt);
            or.Add(pmt.PPSHospitalDRGAmt);
            or.Add(pmt.CostReportDayCount);
            or.Add(pmt.PPSFederalDRGAmt);
            or.Add(pmt.PPSCapitalOutlierAmt);
            or.Add(pmt.PPSIndirectTeachingAmt);
            or.Add(pmt.InNonPayableProfessionalAmt);
            or.Add(pmt.PPSCapitalExceptionAmt);
            or.Add(pmt.OtherClaimIDs());
            // The claim's ServiceStartDate and ServiceEndDate fill the Statement From and
            // Statement To columns. ServiceLinePmt reuses the same values as fallback dates for
            // service lines.
            or.Add(pmt.ServiceStartDate);
            or.Add(pmt.ServiceEndDate);
            or.Add(pmt.CoverageExpirationDate);
            or.Add(pmt.ClaimReceivedDate);
            // Every path adds exactly four contact values to keep the row width. Two or more
            // persons give the first two; one person gives that person plus two nulls; no persons,
            // or null Contacts, give four nulls. Persons after the second are not exported.
            if (pmt.Contacts != null && pmt.Contacts.ContactPersons.Count > 0)
            {
                var person = pmt.Contacts.ContactPersons[0];
                or.Add(person.Name);
                or.Add(person.Method2String());
                if (pmt.Contacts.ContactPersons.Count > 1)
                {
                    person = pmt.Contacts.ContactPersons[1];
                    or.Add(person.Name);
                    or.Add(person.Method2String());
                }
                else
                {
                    or.Add(null);
                    or.Add(null);
                }
            }
            else
            {
                or.Add(null);
                or.Add(null);
                or.Add(null);
                or.Add(null);
            }
            or.Add(Segments.ListToString(pmt.AMTs));
            or.Add(Segments.ListToString(pmt.QTYs));
            // Service lines are numbered from 1. A claim with no service lines still gets one
            // child row numbered 0 that carries the claim's dates, so the claim still appears in
            // the output.
            int nLine = 1;
            List<ObjectRow> ovs = new List<ObjectRow>();
            if (pmt.ServiceLinePmts.Count > 0)
            {
                foreach (var sl in pmt.ServiceLinePmts)
                {
                    ovs.Add(ServiceLinePmt(pmt, nLine++, sl));
                }
            }
            else
            {
                ovs.Add(ServiceLinePmt(pmt, 0, null));
            }
            return or.AppendChildRows(ovs, DuplicateRow);
        }
        /// <summary>
        /// Builds one row of exactly _SvcLineColCount values (27 with the current list), in column
        /// order from "Svc Line #". When sl is null it builds a placeholder that holds only the
        /// line number and the claim's dates.
        /// </summary>
        private ObjectRow ServiceLinePmt(ClaimPmt claim, int nLine, ServiceLinePmt sl)
        {
            ObjectRow ov = new ObjectRow();
            if (sl == null)
            {
                //ServiceLinePmt is null, convert claim level service date to service line date
                ov.Add(nLine.ToString());
                ov.Add(null);
                ov.Add(claim.ServiceStartDate);
                ov.Add(claim.ServiceEndDate);
                // Pads after the four values already added: 27 - 4 = 23 nulls, which brings the
                // placeholder to full width.
                for (int j = 0; j < _SvcLineColCount - 4; j++) ov.Add(null);
                return ov;
            }
            ov.Add(nLine.ToString());
            ov.Add(sl.LineControlNo);
            // A missing line date is written into the ServiceLinePmt object itself, not just into
            // the row, so the claim's date stays on the parsed data after this export.
            if (!sl.ServiceStartDate.HasValue) sl.ServiceStartDate = claim.ServiceStartDate;
            if (!sl.ServiceEndDate.HasValue) sl.ServiceEndDate = claim.ServiceEndDate;

            ov.Add(sl.ServiceStartDate);
            ov.Add(sl.ServiceEndDate);
            ov.Add(sl.AdjudicatedPC?.ToString("c"));
            ov.Add(sl.AdjudicatedPC?.Modifiers2String());
            ov.Add(sl.ChargedAmount);
            ov.Add(sl.AllowedAmount);
            ov.Add(sl.PaymentAmount);
            ov.Add(sl.GetAdjustmentAmount("PR:1"));
            ov.Add(sl.GetAdjustmentAmount("PR:2"));
            ov.Add(sl.GetAdjustmentAmount("PR:3"));
            ov.Add(sl.GetAdjustmentAmount("CO:45"));
            ov.Add(MoreAdjustments(sl.Adjustments));
            ov.Add(sl.NubcRevenueCode);
            ov.Add(sl.PaidUoS);
            ov.Add(sl.OriginalPC?.ToString("c"));
            ov.Add(sl.OriginalPC?.Modifiers2String());
            ov.Add(sl.OriginalUoS);
            ov.Add(sl.RemarkCodes.ToString());
            //REF content depends on HCPCS, so need multiple REF
            for (int i = 0; i < 4; i++)
            {
                // The first four REFs each get their own REF 1 to REF 4 column. With 2 REFs, REF 3
                // and REF 4 get null. A fifth or later REF appears only in the combined Line REFs
                // column.
                if (i < sl.REFs.Count)
                    ov.Add(sl.REFs[i].ToString());
                else
                    ov.Add(null);
            }
            // The combined column includes all REFs, whatever their number, including the four
            // already split out above.
            ov.Add(Segments.ListToString(sl.REFs));
            ov.Add(Segments.ListToString(sl.AMTs));
            ov.Add(Segments.ListToString(sl.QTYs));
            return ov;
        }
        /// <summary>
        /// Joins the non-common adjustments into one string, or returns null when there are none,
        /// so such rows get null rather than an empty string. Example under en-US culture: CO:45
        /// $50, CO:97 $12.50 and OA:23 with no amount give "(CO:97 $12.50) (OA:23 )", and CO:45 is
        /// left out because it has its own column.
        /// </summary>
        protected string MoreAdjustments(List<PmtAdjustment> adjustments)
        {
            string sRt = null;
            foreach (var adj in adjustments)
            {
                string s = adj.GroupCode + ":" + adj.ReasonCode;
                if (!_CommonAdjs.Contains(s))
                {
                    // A space is added only before the second and later entries, so the string
                    // never starts or ends with a separator.
                    if (sRt != null)
                        sRt += " ";

                    // The "C" format follows the current culture's currency style. A missing
                    // amount leaves a blank after the code inside the parentheses.
                    string s1 = adj.Amount.HasValue ? adj.Amount.Value.ToString("C") : "";
                    sRt += "(" + adj.GroupCode + ":" + adj.ReasonCode + " " + s1 + ")";
                }
            }
            return sRt;
        }
        #endregion
    }
}
