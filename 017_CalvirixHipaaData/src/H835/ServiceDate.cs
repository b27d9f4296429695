using Calvirix.Edi.Bin;

namespace Calvirix.Hipaa.Data.H835
{
    internal static class ServiceDate
    {
        /// <summary>
        /// Parses a Service Line to get service date(s).
        /// § A2.8 D DTM - Service Line Date
        /// § A2.8.1 L3100 DTM - Service Line Adjudication Date
        /// </summary>
        public static void ParseServiceLine(clsNodeD ndRoot, out System.DateTime? StartDate, out System.DateTime? EndDate)
        {
            // Outputs are cleared first so every early return leaves both dates null.
            StartDate = null; EndDate = null;
            if (null == ndRoot) return;

            var dtms = CUtil.LocateSegments(ndRoot, "DTM");
            foreach (var dtm in dtms)
            {
                string qual = CUtil.GetDE(dtm, 1);
                if ("472" == qual)
                {
                    // A 472 single date sets both ends and stops the scan, so it overrides any
                    // 150/151 seen earlier and ignores any later ones.
                    StartDate = EndDate = CUtil.GetDeAsDateTime(dtm, 2);
                    break;
                }
                else if ("150" == qual)
                { // Service Period Start
                    // Without a 472, 150 and 151 are set independently; either may stay null, and
                    // a repeated qualifier keeps the last value.
                    StartDate = CUtil.GetDeAsDateTime(dtm, 2);
                }
                else if ("151" == qual)
                { // Service Period End
                    EndDate = CUtil.GetDeAsDateTime(dtm, 2);
                }
            } // END foreach
        } // END [Method: ParseServiceLine]

        /// <summary>
        /// Parses the "Dates" branch of a Provider Claim Payment Loop to get claim service date(s).
        /// § 2100 Claim Payment Information
        /// </summary>
        public static void ParseClaim(clsNodeD ndRoot, out System.DateTime? StartDate, out System.DateTime? EndDate)
        {
            StartDate = null; EndDate = null;
            if (null == ndRoot) return;

            // Claims without a "Dates" branch return both dates as null.
            var ndDates = CUtil.LocateESegment(ndRoot, "Dates");
            if (null != ndDates)
            {
                var dtms = CUtil.LocateSegments(ndDates, "DTM");
                foreach (var dtm in dtms)
                {
                    string qual = CUtil.GetDE(dtm, 1);
                    if ("232" == qual)
                    { // Claim statement period start
                        StartDate = CUtil.GetDeAsDateTime(dtm, 2);
                    }
                    else if ("233" == qual)
                    { // Claim statement period end
                        EndDate = CUtil.GetDeAsDateTime(dtm, 2);
                    }
                } // END foreach

                // A statement period with only a start date is treated as a one-day period; an end
                // date without a start is left as is.
                if (StartDate.HasValue && !EndDate.HasValue) EndDate = StartDate;
            } // END if
        } // END [Method: ParseClaim]
    } // END [Class.]
} // END [N.]
