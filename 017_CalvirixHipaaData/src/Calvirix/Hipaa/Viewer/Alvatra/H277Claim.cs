/*
 * Holds one claim status loop of a 277 subscriber, split into the TRN trace number, the
 * claim-level STC, REF and DTP segments, and one H277SvcLine for each SVC group. H277Subscriber
 * passes each segment group that starts with a TRN to the constructor, which runs Parse once to
 * fill these lists.
 */
namespace Calvirix.Hipaa.Viewer.Alvatra
{
    using System;
    using System.Collections.Generic;

    internal class H277Claim
    {
        public string TxnTraceNo { get; set; }
        public string PatientControlNo { get; set; }
        public List<HSegment> STCs { get; set; } = new List<HSegment>();
        public List<HSegment> REFs { get; set; } = new List<HSegment>();
        public List<HSegment> DTPs { get; set; } = new List<HSegment>();

        public List<H277SvcLine> LineStatus { get; set; } = new List<H277SvcLine>();

        // ******************************************************************
        public H277Claim(List<HSegment> Segments)
        {
            TxnTraceNo = null;

            Parse(Segments);
        }

        public List<H277Claim> Parse(List<HSegment> Segments)
        {
            /*
			TRN
			STC
			STC
			REF
			DTP 472
			SVC HC
			STC   0
			REF   0
			DTP   0
			SVC HC
			STC     1
			STC     2
			REF     3
			REF     4
			DTP
			DTP

            */

            List<HSegment> l = null; // working list
            List<H277Claim> list = new List<H277Claim>();
            int n = 0;
            // Parse is a state machine in which n is 0 for the TRN, 1 for claim STCs, 2 for REFs,
            // 3 for DTPs, 4 for the first SVC and 5 inside SVC groups. When a segment does not fit
            // the current state, i-- makes the next pass re-read it in the following state.
            for (int i = 0; i < Segments.Count; i++)
            {
                HSegment s = Segments[i];
                // Example: TRN, STC, REF, DTP, SVC, STC, DTP, SVC, STC gives one STC, one REF and
                // one DTP on the claim, and two service lines of three and two segments.
                switch (n)
                {
                    // -----------------------------------------------------
                    case 0:
                        if (s.ID != "TRN")
                        {
                            throw new Exception("Expecting TRN segment:" + s.Value);
                        }
                        // DEs[0] is the segment ID, so TRN*1*ABC sets ABC, and a TRN with only one
                        // element leaves the value null.
                        TxnTraceNo = s.DEs.Length > 2 ? s.DEs[2] : null;
                        n = 1;
                        break;
                    case 1:
                        if (s.ID == "STC")
                        {
                            STCs.Add(s);
                        }
                        else
                        {
                            // At least one STC must follow the TRN, so a TRN followed directly by
                            // a REF throws. A group holding only the TRN ends in state 1 without
                            // an error.
                            if (STCs.Count == 0)
                            {
                                throw new Exception("Expecting STC segment:" + s.Value);
                            }
                            n = 2;
                            i--;
                        }
                        break;
                    case 2:
                        if (s.ID == "REF")
                        {
                            REFs.Add(s);
                        }
                        else
                        {
                            i--;
                            n = 3;
                        }
                        break;
                    case 3:
                        if (s.ID == "DTP")
                        {
                            DTPs.Add(s);
                        }
                        else
                        {
                            i--;
                            n = 4;
                        }
                        break;
                    // -----------------------------------------------------
                    case 4:
                        // After the claim-level DTPs only an SVC may come; any other segment
                        // throws.
                        if (s.ID == "SVC")
                        {
                            l = new List<HSegment>();
                            l.Add(s);
                            n = 5;
                        }
                        else
                        {
                            throw new Exception("Extra segment at the end of Claim Status loop : " + s.Value);
                        }
                        break;
                    case 5:
                        // Each new SVC closes the previous group into an H277SvcLine, and the
                        // segments in between stay with the open SVC.
                        if (s.ID == "SVC")
                        {
                            LineStatus.Add(new H277SvcLine(l));
                            l = new List<HSegment>();
                            l.Add(s);
                        }
                        else
                        {
                            l.Add(s);
                        }
                        break;
                    default:
                        throw new Exception("Invalid state " + n);
                }
            }
            // The last SVC group has no later SVC to close it, so it is added here; l stays null
            // when the claim had no SVC.
            if (l != null)
            {
                LineStatus.Add(new H277SvcLine(l));
            }
            return list;
        }

    }
}
