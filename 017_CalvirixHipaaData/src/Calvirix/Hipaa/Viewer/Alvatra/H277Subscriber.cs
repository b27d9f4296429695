/*
 * Parses one PT-level HL loop into a name, its claim status loops and its child patient loops. The
 * constructor wraps each segment string of the loop in an HSegment. Parse checks the HL and NM1 QC
 * header and cuts the rest into groups that each begin with a TRN, handing each group to
 * H277Claim. The patients are then found in H277.HLPats by ParentID.
 */
namespace Calvirix.Hipaa.Viewer.Alvatra
{
    using Data;
    using Edi.Bin;
    using System;
    using System.Collections.Generic;

    internal class H277Subscriber
    {
        public CHL HL { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Every segment of the loop, including the HL and NM1, kept for Parse.
        /// </summary>
        public List<HSegment> Segments { get; set; }

        /// <summary>
        /// One entry for each TRN in the loop, in file order.
        /// </summary>
        public List<H277Claim> ClaimStatus { get; set; }
        public List<H277Patient> Patients { get; set; }
        

        // ******************************************************************
        public H277Subscriber(CHL HL)
        {
            this.HL = HL;
            Segments = new List<HSegment>();
            // Each segment string becomes an HSegment, so an empty segment throws here before any
            // parsing.
            foreach (var s in HL)
            {
                Segments.Add(new HSegment(s));
            }
            ClaimStatus = new List<H277Claim>();
            Parse(Segments);
            Patients = new List<H277Patient>();
            foreach (var pat in H277.HLPats.Values)
            {
                if (pat.ParentID == HL.MyID)
                {
                    var h277pat = new H277Patient(pat);
                    Patients.Add(h277pat);
                }
            }
        }
        private void Parse(List<HSegment> Segments)
        {
            var lst = new List<HSegment>(); // working list
            // m tracks the expected segment: 0 for the HL, 1 for the NM1, 2 for the first TRN and
            // 3 while collecting a claim's segments.
            int m = 0;
            foreach (var s in Segments)
            {
                switch (m)
                {
                    // -------------------------------------------------------
                    case 0:
                        if (s.ID != "HL")
                        {
                            throw new Exception(
                                    "Expecting HL segment:" + s.Value);
                        }
                        m = 1;
                        // Do not add.
                        break;
                    // -------------------------------------------------------
                    case 1:
                        if (s.ID != "NM1")
                        {
                            throw new Exception(
                                "Expecting NM1 segment:" + s.Value);
                        }
                        // DEs[1] is the entity identifier, and a subscriber must be QC; an NM1
                        // with no second element throws IndexOutOfRangeException.
                        if (s.DEs[1] != "QC")
                        {
                            throw new Exception(
                                "Expecting QC in segment NM1. Got:" + s.Value);
                        }
                        Name = H277.GetName(s.DEs);
                        m = 2;
                        break;
                    // -------------------------------------------------------
                    case 2:
                        // The first segment after the NM1 must be a TRN that starts a claim;
                        // anything else throws.
                        if (s.ID != "TRN")
                        {
                            throw new Exception(
                                "Expecting TRN segment:" + s.Value);
                        }
                        lst = new List<HSegment>();
                        lst.Add(s);
                        m = 3;
                        break;
                    case 3:
                        // Each further TRN closes the current group, so HL, NM1, TRN, STC, TRN,
                        // STC gives the subscriber two claims of two segments each.
                        if (s.ID == "TRN")
                        {
                            ClaimStatus.Add(new H277Claim(lst));
                            lst = new List<HSegment>();
                            lst.Add(s);
                        }
                        else
                        {
                            lst.Add(s);
                        }
                        break;
                    default:
                        throw new Exception("Invalid state " + m);
                }
            }
            // The final group has no TRN after it, so it is added here. A loop with only the HL
            // and NM1 leaves lst empty and adds no claim.
            if (lst != null && lst.Count > 0)
            {
                ClaimStatus.Add(new H277Claim(lst));
            }
        }
    }
}
