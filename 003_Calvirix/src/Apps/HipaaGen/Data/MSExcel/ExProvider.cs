/*
 * Reads the provider sheet into a list of provider records, one per row of its first table, in row
 * order. Each record gets identifiers, name and address from named columns. It also gets a name
 * kind derived from the first name, and a code that falls back to "default" when blank.
 */
using System.Collections.Generic;
using Calvirix.Apps.DataDef;
using Calvirix.Hipaa.App.Def;

namespace Calvirix.Apps.HipaaGen.Data.MSExcel
{
    class ExProvider
    {
        public static List<C0Provider> Read(Calvirix.Hipaa.App.Def.HipaaBook book)
        {
            // Only the first table of the "provider" sheet is read. Any further tables on that
            // sheet are ignored.
            HipaaTable table = book["provider"].Tables[0];

            List<C0Provider> providers = new List<C0Provider>();

            foreach (ObjectRow row in table.Rows)
            {
                C0Provider provider = new C0Provider()
                {
                    NPI = row["npi"],
                    EIN = row["ein"],
                    SSN = row["ssn"],
                    Taxonomy = row["taxonomy code"],
                    StateLicense = row["state license"],
                };
                ((AnExcelRow)provider).Code = row["code"];
                provider.Name = new C0Name()
                {
                    Last = row["last name"],
                    First = row["first name"],
                    Middle = row["middle name"],
                    Suffix = row["suffix"],
                };
                provider.Addr = new C0Address()
                {
                    Address1 = row["address 1"],
                    Address2 = row["address 2"],
                    City = row["city"],
                    State = row["state"],
                    Zip = row["zip"],
                };
                // A blank first name marks the name as a non-person, and any first name marks a
                // person. This runs after Name is assigned because it reads Name.First.
                provider.Name.Kind = string.IsNullOrEmpty(provider.Name.First) ? C0NameKind.NonPerson : C0NameKind.Person;
                // Rows without a code all get the code "default", the same text as ExConst.DV, so
                // several providers can share that code.
                if (string.IsNullOrEmpty(((AnExcelRow)provider).Code))
                {
                    ((AnExcelRow)provider).Code = "default";
                }

                providers.Add(provider);
            }
            return providers;
        }
    }
}
