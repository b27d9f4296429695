/*
 * Turns the 837 claim transactions of one EDI file into a workbook of claim detail. Create picks a
 * professional or institutional builder from the file's HIPAA standard, CreateBook gathers the
 * C837 data of the ST transactions, and Convert837 runs the builder's Export, validates the
 * result, sizes its columns and places it as one table at row 2 of a sheet. Subclasses fill their
 * rows with the fixed-width helpers below. Those helpers return a row of blanks when a requested
 * other subscriber or line adjudication is absent, so every claim row keeps the same column count.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Calvirix.Util;

using Calvirix.Hipaa.Data.H837;
using Calvirix.Hipaa.App.Def;
using Calvirix.Edi.Bin;

namespace Calvirix.Hipaa.App.HipaaExport.R3
{
    abstract class H837
    {
        /// <summary>
        /// Implemented by the subclass chosen in Create; it returns the table of rows and column
        /// definitions that Convert837 then validates and copies into the sheet.
        /// </summary>
        internal abstract OtTable Export(List<C837> h837, bool DuplicateRow);

        public static HipaaBook Create(Calvirix.Edi.Bin.CEdiFile edi, XlateParameter p)
        {
            // create the excel workbook
            H837 builder = null;
            // The 4010 and 5010 versions of a claim type share one builder; any other standard
            // ends in an exception.
            switch (edi.HipaaStd)
            {
                case HIPAA_STD.X4010_837P:
                case HIPAA_STD.X5010_837P:
                    builder = new H837P();
                    break;
                case HIPAA_STD.X4010_837I:
                case HIPAA_STD.X5010_837I:
                    builder = new H837I();
                    break;
                default:
                    throw new Exception("Invalid customer build:" + MyCustomer.Company.ToString());
            }
            return builder.CreateBook(edi, p);
        }
        HipaaBook CreateBook(CEdiFile edi, XlateParameter p)
        {
            List<C837> h837s = new List<C837>();
            // STs whose parsed data is not a C837 are skipped, so the count in the sheet name and
            // title reflects only the 837 transactions found.
            foreach (CST st in edi.GetSTs())
            {
                C837 h837 = st.HipaaData as C837;
                if (h837 != null)
                    h837s.Add(h837);
            }

            // Only the combined mode is accepted: the collected 837s all go onto a single sheet
            // named for how many there are.
            if (!p.CombineSTs)
                throw new Exception("NOT Combined 837 not implemented yet");
            HipaaBook book = new HipaaBook();

            if (p.CombineSTs)
            {
                HipaaSheet sheet = Convert837(h837s, p.DuplicateRow);
                sheet.Name = "Detail of " + h837s.Count.ToString() + " 837s";
                sheet.Title = string.Format("HIPAA 837 Transaction Detail of {0} 837 in file: {1})", h837s.Count, edi.Name);
                book.WorkSheets.Add(sheet);
            }
            else
            {
                List<C837> _h837s = new List<C837>();
                for (int i = 0; i < h837s.Count; i++)
                {
                    _h837s.Clear();
                    _h837s.Add(h837s[i]);
                    HipaaSheet sheet = Convert837(_h837s, p.DuplicateRow);
                    sheet.Name = "Detail " + (i + 1).ToString();
                    sheet.Title = string.Format("HIPAA 837 Transaction Detail ({0} of {1} in file: {2})", i+1, h837s.Count, edi.Name);
                    book.WorkSheets.Add(sheet);
                }
            }
            return book;
        }
        /// <summary>
        /// Given n 837 come from the same GS, this creates one worksheet of all claims
        /// </summary>
        /// <param name="h837s"></param>
        /// <param name="DuplicateRow"></param>
        /// <returns></returns>
        HipaaSheet Convert837(List<C837> h837s, bool DuplicateRow)
        {
            HipaaSheet sheet = new HipaaSheet();

            {
                OtTable ottbl = Export(h837s, DuplicateRow);
                // Validate and SetColumnWidth run before the rows and column definitions are
                // assigned to the sheet table.
                ottbl.Validate();
                ottbl.SetColumnWidth();
                HipaaTable table = new HipaaTable(2, 1, "Claim Data");
                table.Rows = ottbl.Rows;
                table.ColFormats = ottbl.Columns;
                sheet.Tables.Add(table);
            }


            return sheet;      
        }


        /// <summary>
        /// nth is 1-based, so nth 1 reads the first other subscriber. A null list or an nth above
        /// the count yields the 18-cell blank row, matching the 18 cells filled here, so later
        /// columns do not shift; nth must be at least 1.
        /// </summary>
        protected ObjectRow OtherSubscriber2300(Claim claim, int nth)
        {
            if (claim.OtherSubscribers == null)
                return EmptyOtherSubscriber();

            if (claim.OtherSubscribers.Count < nth)
                return EmptyOtherSubscriber();

            ObjectRow newRow = new ObjectRow();
            OtherSubscriber os = claim.OtherSubscribers[nth - 1];
            Calvirix.Hipaa.Data.USPerson osPerson = os.OtherSubscriberPerson;
            newRow.Add(osPerson.Name?.ToString());
            newRow.Add(osPerson.Name?.IdCode?.Code);
            newRow.Add(osPerson.Address?.ToString());
            newRow.Add(os.OtherPayer?.Name?.ToString());
            newRow.Add(os.OtherPayer?.PayerID);
            newRow.Add(os.RelationshipCode);
            newRow.Add(os.PayerSequenceNo);
            newRow.Add(os.GroupPolicyNumber);
            newRow.Add(os.InsuredGroupName);
            newRow.Add(os.InsuranceType);
            newRow.Add(os.ClaimFilingCode);
            newRow.Add(Calvirix.Hipaa.Data.PmtAdjustment.AdjustmentsToString(os.Adjustments));
            newRow.Add(os.PayerPaidAmount);
            newRow.Add(os.NonCoveredAmount);
            newRow.Add(os.RemainingPatientLiability);
            newRow.Add(os.BenefitAssignCertificateIndicator);
            newRow.Add(os.PatientSignatureSourceCode);
            newRow.Add(os.ROICode);
            return newRow;
        }
        /// <summary>
        /// The cell count must stay equal to the number of cells OtherSubscriber2300 adds, or rows
        /// for claims with fewer other subscribers would misalign.
        /// </summary>
        ObjectRow EmptyOtherSubscriber()
        {
            ObjectRow newRow = new ObjectRow();
            for (int i = 0; i < 18; i++)
                newRow.Add(null);
            return newRow;
        }
        /// <summary>
        /// Same pattern as OtherSubscriber2300 with nine cells per adjudication; a null line or a
        /// null list gives the blank row, as does nth 2 on a line with one adjudication.
        /// </summary>
        protected ObjectRow LineAdjudicationInfo2430(ServiceLine line, int nth)
        {
            if (line?.LineAdjudications == null)
                return EmptyLineAdjudication();

            if (line.LineAdjudications.Count < nth)
                return EmptyLineAdjudication();

            LineAdjudication la = line.LineAdjudications[nth - 1];
            ObjectRow newRow = new ObjectRow();
            newRow.Add(la.OtherPayerID);
            newRow.Add(la.PaidAmount);
            newRow.Add(la.ProcedureCode.Code);
            newRow.Add(la.ProcedureCode.Modifiers2String());
            newRow.Add(la.Quantity);
            newRow.Add(la.BundledLineNo);
            newRow.Add(Calvirix.Hipaa.Data.PmtAdjustment.AdjustmentsToString(la.LineAdjustments));
            newRow.Add(la.AdjudicationPaymentDate);
            newRow.Add(la.RemainingPatientAmount);
            return newRow;
        }
        
        /// <summary>
        /// Nine nulls, matching the nine cells LineAdjudicationInfo2430 adds per adjudication.
        /// </summary>
        private ObjectRow EmptyLineAdjudication()
        {
            ObjectRow newRow = new ObjectRow();
            for (int i = 0; i < 9; i++)
                newRow.Add(null);
            return newRow;
        }
    }
}
