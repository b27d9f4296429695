/*
 * Builds a one-sheet, one-table workbook from the 834 enrollment data in a parsed EDI file. Create
 * first gathers every member from each interchange, functional group and transaction set that
 * carries 834 data. It then asks the derived class for the column headers and for each member's
 * rows, and tags each row with a per-member group number. The derived class formats the finished
 * table before the table is attached to the sheet.
 */
namespace Calvirix.Hipaa.App.Hipaa834.Customers
{
    using System.Collections.Generic;
    using Calvirix.Edi.Bin;
    using Calvirix.Hipaa.App.Def;
    using Calvirix.Hipaa.Data.H834;

    /// <remarks>This is an abstract class to provide common processings for exporting 834 Files for all customers.</remarks>
    abstract class Base834
    {
        /// <summary>
        /// Headers are set on the table before any member rows are added.
        /// </summary>
        abstract internal List<string> Columns();
        /// <remarks>Normal practices are customers specified.</remarks>
        abstract internal List<ObjectRow> Enrollment(Member mem, bool DuplicateRow);

        public virtual void FormatTable(HipaaTable table)
        {
            // do nothing was implemented in base class.
        }

        public HipaaBook Create(CEdiFile edi, bool DuplicateRow)
        {
            var Members = GetMembers(edi);
            HipaaBook book = new HipaaBook();
            HipaaSheet sheet = new HipaaSheet() { Name = "HIPAA 834", Title = "HIPAA 834 Data" };
            book.WorkSheets.Add(sheet);
            HipaaTable table = new HipaaTable(2, 1, "834 Members");
            table.Columns = Columns();
            // grpCode rises only for members that produced at least one row. For example, member A
            // with 2 rows, B with null and C with 1 row give A's rows group 0 and C's row group 1.
            int grpCode = 0;
            foreach (Member mem in Members)
            {
                var elrs = Enrollment(mem, DuplicateRow);
                if (elrs != null && elrs.Count > 0)
                {
                    for (int i = 0; i < elrs.Count; i++)
                    {
                        elrs[i].Group = grpCode;
                    }
                    grpCode++;
                }
                // A null result from Enrollment is skipped, so the member adds no rows.
                if (elrs != null)
                    table.Rows.AddRange(elrs);
            }
            // Runs after every row is in place, so an override can inspect or restyle the complete
            // table; the base version leaves it unchanged.
            FormatTable(table);
            sheet.Tables.Add(table);
            return book;
        }

        /// <summary>
        /// Transaction sets whose HipaaData is not a C834 are skipped, and members keep their file
        /// order across all interchanges.
        /// </summary>
        private List<Member> GetMembers(CEdiFile edi)
        {
            List<Member> members = new List<Member>();
            foreach (CISA isa in edi)
            {
                foreach (CGS gs in isa)
                {
                    foreach (CST st in gs)
                    {
                        C834 c834 = st.HipaaData as C834;
                        if (c834 != null)
                        {
                            foreach (Member mem in c834.Members)
                            {
                                members.Add(mem);
                            }
                        }
                    }

                }
            }
            return members;
        }
    }
}
