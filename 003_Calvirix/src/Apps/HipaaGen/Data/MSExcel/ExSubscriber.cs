/*
 * Reads every row of the insured sheet, in sheet order, into a C7Subscriber with code, name, SSN
 * and address. Ex837P stores this list as Subscribers, while the 2000B loops come from subscribers
 * it builds from patients.
 */
using Calvirix.Apps.DataDef;
using Calvirix.Hipaa.App.Def;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Calvirix.Apps.HipaaGen.Data.MSExcel
{
    class ExSubscriber
    {
        public static List<C7Subscriber> Read(HipaaBook book)
        {
            HipaaTable table = book["insured"].Tables[0];
            var list = new List<C7Subscriber>();
            foreach (var row in table.Rows)
            {
                var s = new C7Subscriber
                {
                    Code = row["code"],
                    Name = new C0Name() { Last = row["last name"], First = row["first name"], Middle = row["middle name"] },
                    SSN = row["ssn"],
                    Addr = new C0Address() { Address1 = row["address 1"], Address2 = row["address 2"], City = row["city"], State = row["state"], Zip = row["zip"] }
                };
                // Unlike payers, a blank code is not defaulted; the exception names the row's
                // person instead.
                if (string.IsNullOrEmpty(s.Code))
                {
                    throw new Exception("Subscriber has blank code " + s.Name.First + " " + s.Name.Last);
                }
                list.Add(s);
            }
            return list;
        }

    }
}
