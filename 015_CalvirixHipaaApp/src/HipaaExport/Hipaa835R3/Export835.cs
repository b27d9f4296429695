/*
 * Collects every 835 transaction set from a parsed EDI file and turns them into a workbook. Create
 * checks each functional group and transaction, then builds either one combined detail sheet or,
 * for each transaction, a detail sheet followed by a header sheet. Detail sheets come from the
 * customer-specific H835DetailBase subclass chosen in convert835Detail.
 */
using System;
using System.Collections.Generic;
using Calvirix.Hipaa.App.Def;
using Calvirix.Edi.Bin;
using Calvirix.Hipaa.Data;
using Calvirix.Hipaa.Data.Segment;
using Calvirix.Hipaa.Data.H835;


namespace Calvirix.Hipaa.App.HipaaExport.Hipaa835R3
{
    public static class Export835
    {
        public static HipaaBook Create(CEdiFile edi835, bool combine835, bool DuplicateRow)
        {
            // Get list of C835 first
            List<C835> c835s = new List<C835>();
            // Any non-835 group or transaction throws before a sheet is built, so one bad group
            // fails the whole file.
            foreach (var isa in edi835)
            {
                foreach (CGS gs in isa)
                {
                    if (gs.Hipaa_Std != HIPAA_STD.X4010_835 &&
                       gs.Hipaa_Std != HIPAA_STD.X5010_835)
                        throw new Exception("Functional group is not an 835." + gs.Hipaa_Std.ToString());

                    foreach (CST st in gs)
                    {
                        C835 c835 = st.HipaaData as C835;
                        if (c835 == null)
                            throw new Exception("Transaction set is not an 835.");
                        c835s.Add(c835);
                    }
                }
            }

            // Then return them
            HipaaBook book = new HipaaBook();

            // Combined mode produces only a detail sheet, with no header sheet. With 3
            // transactions it is named "Detail of combined 3 835s", and with one it is just
            // "Detail".
            if (combine835)
            {
                HipaaSheet sheet = convert835Detail(c835s, DuplicateRow);
                sheet.Name = "Detail";
                if (c835s.Count > 1)
                    sheet.Name += " of combined " + c835s.Count.ToString() + " 835s";
                sheet.Title = String.Format("HIPAA 835 Transaction Detail of {0} 835 in file: {1})", c835s.Count, edi835.Name);
                book.WorkSheets.Add(sheet);
            }
            else
                for (int i = 0; i < c835s.Count; i++)
                {
                    // Separate mode adds sheets in pairs: two transactions give Detail 1, Header
                    // 1, Detail 2, Header 2. A file with no transactions adds no sheets.
                    HipaaSheet sheet = convert835Detail(new List<C835>(2) { c835s[i]}, DuplicateRow);
                    sheet.Name = "Detail " + (i + 1).ToString();
                    sheet.Title = String.Format("HIPAA 835 Transaction Detail ({0} of {1} in file: {2})", i + 1, c835s.Count, edi835.Name);
                    book.WorkSheets.Add(sheet);

                    sheet = convert835Header(c835s[i]);
                    sheet.Name = "Header " + (i + 1).ToString();
                    sheet.Title = String.Format("HIPAA 835 Transaction Header ({0} of {1} in file: {2})", i + 1, c835s.Count, edi835.Name);
                    book.WorkSheets.Add(sheet);

                }

            return book;
        }

        // C835 Export for Claim Payment Detail
        static HipaaSheet convert835Detail(List<C835> c835s, bool DuplicateRow)
        {
            H835DetailBase converter;
            // Only the CALVIRIX customer has a detail layout; any other customer value throws.
            HipaaCustomer customer = MyCustomer.Company;
            if (customer == HipaaCustomer.Calvirix)
                converter = new Customers.Calvirix835();
            else
                throw new Exception("Invalid customer");
            return converter.ClaimPayment(c835s, DuplicateRow);
        }

        static HipaaSheet convert835Header(C835 c835)
        {
            HipaaSheet sheet = new HipaaSheet();
            return sheet;
        }




    }
}
