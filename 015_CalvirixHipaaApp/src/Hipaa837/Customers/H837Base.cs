/*
 * Turns a parsed EDI file of 837 claim transactions into a workbook of claim-detail sheets. Create
 * walks every interchange, functional group and transaction set, and throws on any group or set
 * that is not an 837. It then scans all collected claims once for column-sizing maxima. Those
 * maxima go to the abstract Columns and Export members, so the 837s can share one sheet or each
 * get their own, with the same counts either way.
 */
using Calvirix.Edi.Bin;
using Calvirix.Hipaa.App.Def;
using Calvirix.Hipaa.Data.H837;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Calvirix.Hipaa.App.Hipaa837.Customers
{
    public abstract class H837Base
    {
        internal int _Group;

        /// <summary>
        /// Receives the same MaxCount that Export gets, so a subclass can size repeating column
        /// groups from file-wide maxima.
        /// </summary>
        abstract internal List<string> Columns(MaxCount maxCounts);
        abstract internal List<ObjectRow> Export(C837 h837, MaxCount maxCounts, bool DuplicateRow);

        internal HipaaBook Create(CEdiFile edi, bool combine837, bool DuplicateRow)
        {
            List<C837> c837s = new List<C837>();
            foreach (CISA isa in edi)
            {
                foreach (CGS gs in isa)
                {
                    // A group outside the six 4010/5010 institutional, professional and dental 837
                    // standards aborts the whole conversion, and no partial book is returned.
                    if (gs.Hipaa_Std != HIPAA_STD.X4010_837I
                    && gs.Hipaa_Std != HIPAA_STD.X4010_837P
                    && gs.Hipaa_Std != HIPAA_STD.X4010_837D
                    && gs.Hipaa_Std != HIPAA_STD.X5010_837I
                    && gs.Hipaa_Std != HIPAA_STD.X5010_837P
                    && gs.Hipaa_Std != HIPAA_STD.X5010_837D
                    )
                    {
                        throw new Exception("Functional group is not an 837." + gs.Hipaa_Std.ToString());
                    }
                    foreach (CST st in gs)
                    {
                        // A set inside an accepted group can still fail the cast to C837, which
                        // throws as well.
                        C837 h837 = st.HipaaData as C837;
                        if (h837 == null)
                            throw new Exception("Transaction set is not an 837.");

                        c837s.Add(h837);
                    }
                }
            }
            // Maxima cover every transaction before any sheet is built, so split sheets still use
            // file-wide counts. For example, claims with 3 and 7 diagnosis codes give every sheet
            // 7 ICD slots.
            MaxCount maxCounts = countAdjustments(c837s);

            HipaaBook book = new HipaaBook();

            if (combine837)
            {
                HipaaSheet ss = Convert837(c837s, maxCounts, DuplicateRow);
                ss.Name = "Detail of " + c837s.Count.ToString() + " 837s";
                ss.Title = string.Format("HIPAA 837 Transaction Detail of {0} 837 in file: {1})", c837s.Count, edi.Name);
                book.WorkSheets.Add(ss);
            }
            else
            {
                // One list is reused for each index. Convert837 only reads it during the call, so
                // clearing it afterwards leaves the finished sheet intact.
                List<C837> tmp = new List<C837>();
                for (int i = 0; i < c837s.Count; ++i)
                {
                    tmp.Clear();
                    tmp.Add(c837s[i]);
                    HipaaSheet ss = Convert837(tmp, maxCounts, DuplicateRow);
                    // Sheet numbering is 1-based to match the "i of n" title.
                    ss.Name = "Detail " + (i + 1).ToString();
                    ss.Title = string.Format("HIPAA 837 Transaction Detail ({0} of {1} in file: {2})", i + 1, c837s.Count, edi.Name);
                    book.WorkSheets.Add(ss);
                }
            }
            return book;
        }

        private HipaaSheet Convert837(List<C837> h837s, MaxCount maxCounts, bool DuplicateRow)
        {
            HipaaSheet sheet = new HipaaSheet();

            HipaaTable table = new HipaaTable(2, 1, "Claim Data");
            table.Columns = Columns(maxCounts);
            foreach (C837 h837 in h837s)
            {
                // Export may yield several rows per 837, and rows are appended in input order.
                table.Rows.AddRange(Export(h837, maxCounts, DuplicateRow));
            }

            sheet.Tables.Add(table);
            return sheet;
        }

        private MaxCount countAdjustments(List<C837> c837s)
        {
            // The maxima start at 1 rather than 0, so one ICD slot and one adjustment slot are
            // counted even when no claim has any.
            MaxCount maxCounts = new MaxCount();
            maxCounts.MaxICD = 1;
            maxCounts.HasAdjudicationByOtherPayer = false;
            maxCounts.MaxAdjudicationAdjustment = 1;

            foreach (C837 c837 in c837s)
            {
                foreach (BillingProvider bp in c837.BillingProviders)
                {
                    foreach (Subscriber sb in bp.Subscribers)
                    {
                        foreach (Patient pt in sb.Patients)
                        {
                            foreach (Claim claim in pt.Claims)
                            {
                                if (claim.DiagCodes.Count > maxCounts.MaxICD)
                                    maxCounts.MaxICD = claim.DiagCodes.Count;

                                foreach (ServiceLine ln in claim.ServiceLines)
                                {
                                    // The other-payer flag turns true only when some service line
                                    // carries at least one adjudication.
                                    if (ln.LineAdjudications.Count > 0)
                                    {
                                        maxCounts.HasAdjudicationByOtherPayer = true;
                                        foreach (LineAdjudication la in ln.LineAdjudications)
                                        {
                                            // This keeps the largest adjustment count of any
                                            // single adjudication, not a sum over a line's
                                            // adjudications.
                                            if (la.LineAdjustments.Count > maxCounts.MaxAdjudicationAdjustment)
                                                maxCounts.MaxAdjudicationAdjustment = la.LineAdjustments.Count;

                                        }
                                    }
                                }
                            }

                        }
                    }
                }
            }
            return maxCounts;
        }
    }
}
