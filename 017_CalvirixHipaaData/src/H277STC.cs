using System;
using System.Collections.Generic;
using Calvirix.Edi.Bin;

namespace Calvirix.Hipaa.Data
{
    /// <summary>
    /// One health care claim status (composite C043): category, status and entity codes.
    /// </summary>
    public class HCClaimStatus
    {
        public string StatusCategory { get; set; }
        public string StatusCode { get; set; }
        public string EntityCode { get; set; }
    }

    /// <summary>
    /// A 277 STC segment: statuses from STC01, STC10 and STC11, the effective date STC02, the
    /// action code STC03 and the total claim charge STC04.
    /// </summary>
    public class H277STC
    {
        public string Action { get; set; }
        public DateTime EffectiveDate { get; set; }
        public decimal? ClaimAmount { get; set; }
        public List<HCClaimStatus> ClaimStatus { get; set; } = new List<HCClaimStatus>();

        public H277STC(HSegment stc)
        {
            foreach (int nDE in new[] { 1, 10, 11 })
            {
                if (!string.IsNullOrEmpty(stc.GetDE(nDE)))
                {
                    ClaimStatus.Add(new HCClaimStatus
                    {
                        StatusCategory = stc.GetComponentDE(nDE, 1),
                        StatusCode = stc.GetComponentDE(nDE, 2),
                        EntityCode = stc.GetComponentDE(nDE, 3),
                    });
                }
            }
            EffectiveDate = H277CAUtil.ParseDT(stc.GetDE(2)) ?? default(DateTime);
            Action = stc.GetDE(3);
            ClaimAmount = stc.GetDecimal(4);
        }
    }

    public static class H277CAUtil
    {
        /// <summary>
        /// A D8 date (CCYYMMDD); null when missing or invalid.
        /// </summary>
        public static DateTime? ParseDT(string value)
        {
            return EdiDate.ParseDateTime(value);
        }

        /// <summary>
        /// A D8 date or an RD8 range (CCYYMMDD-CCYYMMDD); both null when missing or invalid.
        /// </summary>
        public static void ParseDT(string format, string value, out DateTime? beginDate, out DateTime? endDate)
        {
            beginDate = endDate = null;
            if (format == "RD8" && value == null) return;
            EdiDate d = new EdiDate(format, value);
            beginDate = d.Date;
            endDate = d.EndDate;
        }

        /// <summary>
        /// The transaction's segments up to its first HL (at most ST, BHT, HL).
        /// </summary>
        public static HLoop SetupSegments(CST st)
        {
            List<HSegment> segs = new List<HSegment>();
            List<string> raw = st.GetSegments();
            for (int i = 0; i < 3 && i < raw.Count; i++)
            {
                segs.Add(new HSegment(raw[i], st.EdiFile.DeDelimiter, st.EdiFile.ComponentDeDelimiter));
                if (segs[i].ID == "HL") break;
            }
            return new HLoop(segs);
        }
    }
}
