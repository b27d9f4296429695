/*
 * Builds per-product subscription records from the numbered answers of a license subscription
 * request, each record carrying the request's email.
 */
using System;
using System.Collections.Generic;

namespace Calvirix.Util.LicenseSub
{
    public class LicenseSubscriptionInfo
    {
        public string Email { get; set; }
        public int ProductID { get; set; }
        public DateTime FromDate { get; set; }
        public DateTime ToDate { get; set; }

        public static List<LicenseSubscriptionInfo> GetAll(LicenseSubRequest req)
        {
            List<LicenseSubscriptionInfo> rtn = new List<LicenseSubscriptionInfo>();
            var dics = req.Answers;
            for (int i = 0; i < dics.Count; i++)
            {
                // Indices are read upward from 0 and stop at the first missing LicPID key, so with
                // LicPID0 and LicPID1 present but no LicPID2, two records are returned.
                string key = $"LicPID{i}";
                if (!dics.ContainsKey(key))
                {
                    break;
                }
                // An unparsable product ID leaves v at 0.
                int.TryParse(dics[key], out var v);

                key = $"LicB{i}";
                // Unparsable dates come out as DateTime.MinValue.
                DateTime.TryParse(dics[key], out var DateFrom);

                key = $"LicE{i}";
                DateTime.TryParse(dics[key], out var DateTo);

                rtn.Add(new LicenseSubscriptionInfo()
                {
                    Email = req.Email,
                    ProductID = v,
                    FromDate = DateFrom,
                    ToDate = DateTo
                });
            }
            return rtn;
        }
    }
}
