/*
 * Reads each row of the payer sheet into a C7Payer with name, payer ID and address; Ex837P builds
 * PayerTable from this list.
 */
using Calvirix.Apps.DataDef;
using Calvirix.Hipaa.App.Def;
using System.Collections.Generic;

namespace Calvirix.Apps.HipaaGen.Data.MSExcel
{
    class ExPayer
    {
        public static List<C7Payer> Read(HipaaBook book)
        {
            HipaaTable table = book["payer"].Tables[0];
            var list = new List<C7Payer>();
            foreach (var r in table.Rows)
            {
                var p = new C7Payer();
                ((AnExcelRow)p).Code = r["code"];
                p.Name = r["name"];
                p.PayerID = r["payer id"];
                p.Addr = new C0Address() { Address1 = r["address 1"], Address2 = r["address 2"], City = r["city"], State = r["state"], Zip = r["zip"] };
                // A blank code becomes default, the same code ExPatient gives patients who have no
                // payer code.
                if (string.IsNullOrEmpty(((AnExcelRow)p).Code)) { ((AnExcelRow)p).Code = "default"; };
                list.Add(p);
            }
            return list;
        }

    }
}
