/*
 * Builds a one-sheet HipaaBook from a parsed EDI file. GetMembers first flattens every 834 member
 * across all interchanges, functional groups and transaction sets, in file order. A
 * customer-specific IExport834R3 then turns that list into the sheet's single table. The customer
 * check runs after the empty sheet is attached but before any table is added.
 */
using System;
using System.Collections.Generic;
using Calvirix.Edi.Bin;
using Calvirix.Hipaa.App.Def;
using Calvirix.Hipaa.Data.H834;

namespace Calvirix.Hipaa.App.Hipaa834R3
{
    public static class Export834
    {
        internal static HipaaBook Create(CEdiFile edi, XlateParameter p)
        {
            List<Member> m835s = GetMembers(edi);

            HipaaBook book = new HipaaBook();

            HipaaSheet sheet = new HipaaSheet();
            sheet.Name = "HIPAA 834";
            sheet.Title = "HIPAA 834 Data";
            book.WorkSheets.Add(sheet);
            IExport834R3 iE834 = null;
            // Only the zenvinia customer has a layout; any other configured client throws before a
            // table is added.
            HipaaCustomer c = MyCustomer.Company;
            // Any value other than this one HipaaCustomer throws, and the exception message
            // carries the configured company.
            if (c != HipaaCustomer.禾大)
            {
                throw new Exception("Unknown customer code:" + MyCustomer.Company);
            }
            else
            {
                iE834 = new Calvirix.Hipaa.App.Hipaa834R3.Customers.C834Calvirix();
            }
            // The exporter receives the whole flattened list at once. An empty file still reaches
            // it with an empty list.
            sheet.Tables.Add(iE834.Enrollments(m835s));

            return book;
        }

        /// <summary>
        /// Nests ISA → GS → ST so members keep their file order. A transaction set whose HipaaData
        /// is null or not a C834 contributes nothing.
        /// </summary>
        private static List<Member> GetMembers(CEdiFile edi)
        {
            List<Member> members = new List<Member>();
            foreach (CISA isa in edi)
            {
                foreach (Calvirix.Edi.Bin.CGS gs in isa)
                {
                    foreach (Calvirix.Edi.Bin.CST st in gs)
                    {
                        // The `as` cast yields null for non-834 payloads, so the check below skips
                        // them instead of throwing.
                        Calvirix.Hipaa.Data.H834.C834 hipaaData = st.HipaaData as Calvirix.Hipaa.Data.H834.C834;
                        if (hipaaData != null)
                        {
                            foreach (Member member in hipaaData.Members)
                            {
                                members.Add(member);
                            }
                        }
                    }
                }
            }
            return members;
        }

    }
}
