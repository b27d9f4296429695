/*
 * Parses one SVC group of a claim status loop into its SVC segment, its STC segments, and at most
 * one REF and one DTP. H277Claim builds one instance for each SVC group it collects.
 */
namespace Calvirix.Hipaa.Viewer.Alvatra
{
    using System;
    using System.Collections.Generic;

    internal class H277SvcLine
    {
        public string Code { get; set; }
        public decimal Charge { get; set; }
        public HSegment SVC { get; set; }
        public List<HSegment> STCs { get; set; } = new List<HSegment>();
        public HSegment REF { get; set; }
        public HSegment DTP { get; set; }

        // ******************************************************************
        public H277SvcLine(List<HSegment> Segments)
        {
            Parse(Segments);
        }

        private void Parse(List<HSegment> Segments)
        {
            int n = 0;
            // States: 0 needs an SVC, 1 takes any number of STCs, 2 takes one optional REF, 3
            // needs a DTP and 4 accepts nothing. i-- makes a segment that ends a state be read
            // again in the next state.
            for (int i = 0; i < Segments.Count; i++)
            {
                HSegment s = Segments[i];
                switch (n)
                {
                    // loop start
                    case 0:
                        if (s.ID != "SVC")
                        {
                            throw new Exception("In Loop 2220D, Expecting SVC segment:" + s.Value);
                        }
                        SVC = s;
                        n = 1;
                        break;
                    case 1:
                        if (s.ID == "STC")
                        {
                            STCs.Add(s);
                        }
                        else
                        {
                            n = 2;
                            i--;
                        }
                        break;
                    case 2:
                        if (s.ID == "REF")
                        {
                            REF = s;
                        }
                        else
                        {
                            // When there is no REF, the code steps back so the same segment is
                            // checked as the DTP; n moves to 3 either way.
                            i--;
                        }
                        n = 3;
                        break;
                    case 3:
                        // Any segment left at this point must be a DTP, but a group that ends
                        // after its STCs or REF is accepted without one.
                        if (s.ID != "DTP")
                        {
                            throw new Exception(
                                    "Expecting DTP segment:" + s.Value);
                        }
                        DTP = s;
                        n = 4;
                        break;
                    // loop end
                    default:
                        // State 4 is reached after the DTP, so any later segment throws; for SVC,
                        // REF, REF the second REF fails earlier with Expecting DTP.
                        throw new Exception("Invalid state " + n);
                }
            }
        }
    }
}
