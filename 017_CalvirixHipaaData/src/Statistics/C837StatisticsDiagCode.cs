/*
 * Counts how often each diagnosis code appears across C837 objects, keyed by qualifier and code.
 */
using Calvirix.Hipaa.Data;
using System.Collections.Generic;
using Calvirix.Hipaa.Data.H837;

namespace Calvirix.Hipaa.Data.Statistics
{
    public class C837StatisticsDiagCode
    {
        public Dictionary<string, int> DiagCodeSummary { get; set; } = new Dictionary<string, int>();

        /// <summary>
        /// Walks billing providers, subscribers, patients and claims down to each claim's diagnosis
        /// codes. Each call adds to the existing counts, so calling it once per C837 gives one
        /// combined tally.
        /// </summary>
        public void Add(C837 c837)
        {
            foreach (BillingProvider bp in c837.BillingProviders)
            {
                foreach (Subscriber sbscr in bp.Subscribers)
                {
                    foreach (Patient ptnt in sbscr.Patients)
                    {
                        foreach (Claim clm in ptnt.Claims)
                        {
                            foreach (DiagCode diagCode in clm.DiagCodes)
                            {
                                // A code that appears in two claims, or twice in one claim, is
                                // counted twice. Qualifier ABK with code X1 gives the key ABK:X1.
                                string sKey = diagCode.Qualifier + ":" + diagCode.Code;

                                if (DiagCodeSummary.ContainsKey(sKey))
                                {
                                    DiagCodeSummary[sKey] = DiagCodeSummary[sKey] + 1;
                                }
                                else
                                {
                                    DiagCodeSummary.Add(sKey, 1);
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
