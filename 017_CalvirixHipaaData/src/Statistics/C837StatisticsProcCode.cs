/*
 * Counts how often each procedure code appears on service lines across C837 objects, and turns the
 * counts into rows for display. Get creates a fresh counter, feeds it every C837 through Add, and
 * copies each key and count into a C837ProcCodeState.
 */
using Calvirix.Hipaa.Data;
using Calvirix.Hipaa.Data.H837;
using System.Collections.Generic;
using System.ComponentModel;

namespace Calvirix.Hipaa.Data.Statistics
{
    public class C837StatisticsProcCode
    {
        public Dictionary<string, int> ProcCodeSummary { get; set; } = new Dictionary<string, int>();

        public static List<C837ProcCodeState> Get(List<C837> c837s)
        {
            C837StatisticsProcCode Stat = new C837StatisticsProcCode();

            // The list must not be null, and an empty list gives an empty result.
            foreach (C837 c837 in c837s)
            {
                Stat.Add(c837);
            }

            List<C837ProcCodeState> ProcCodeStatistics = new List<C837ProcCodeState>();
            // Rows follow the dictionary's enumeration order, with no sorting applied.
            foreach (KeyValuePair<string, int> kvpProcCode in Stat.ProcCodeSummary)
            {
                ProcCodeStatistics.Add(new C837ProcCodeState { ProcCode = kvpProcCode.Key, Count = kvpProcCode.Value });
            }

            return ProcCodeStatistics;
        }

        /// <summary>
        /// Each call adds to the current counts, walking billing providers, subscribers, patients
        /// and claims down to each service line.
        /// </summary>
        public void Add(C837 c837)
        {
            foreach (H837.BillingProvider bp in c837.BillingProviders)
            {
                foreach (Subscriber sbscr in bp.Subscribers)
                {
                    foreach (Patient ptnt in sbscr.Patients)
                    {
                        foreach (Claim clm in ptnt.Claims)
                        {
                            foreach (ServiceLine sl in clm.ServiceLines)
                            {
                                // The key is the procedure code's qualifier and code joined by a
                                // colon. Modifiers are not part of it, so lines that differ only
                                // in modifiers share one count.
                                string sKey = sl.ProcedureCode.Qualifier + ":" + sl.ProcedureCode.Code;

                                if (ProcCodeSummary.ContainsKey(sKey))
                                {
                                    ProcCodeSummary[sKey] = ProcCodeSummary[sKey] + 1;
                                }
                                else
                                {
                                    ProcCodeSummary.Add(sKey, 1);
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    public class C837ProcCodeState
    {
        /// <summary>
        /// DisplayName gives captions to components that read System.ComponentModel attributes.
        /// </summary>
        [DisplayName("Procedure Code")]
        public string ProcCode { get; set; }

        [DisplayName("Count")]
        public int Count { get; set; }
    }
}
