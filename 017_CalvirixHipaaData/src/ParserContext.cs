using System;
using System.Collections.Generic;

namespace Calvirix.Hipaa.Data
{
    /// <summary>
    /// One state of a flat segment state machine: the segment it expects, whether it must be
    /// there, how often it may repeat, and an optional qualifier Key expected in element nDE.
    /// A structural state (a loop) has no SegmentID and builds its part itself.
    /// </summary>
    public class StateRule
    {
        public Action<ParserContext> StateAction { get; set; }
        public string SegmentID { get; set; }
        public bool Required { get; set; }
        public int Max { get; set; }
        public string Key { get; set; }
        public int nDE { get; set; }
    }

    /// <summary>
    /// Cursor of a state machine run over a list of segments: Nth is the current segment, nState
    /// the current state of the caller's rule list, Rule that state.
    /// </summary>
    public class ParserContext
    {
        public List<HSegment> Segments { get; set; }
        public int Nth { get; set; }
        public int nState { get; set; }
        public StateRule Rule { get; set; }

        public bool EOF { get { return Nth >= Segments.Count; } }

        public HSegment CurrentSeg { get { return Segments[Nth]; } }

        /// <summary>
        /// Takes the current segment when it fits the rule and moves on to the next segment and
        /// state. A missing optional segment returns null and only moves the state; a missing
        /// required one throws.
        /// </summary>
        public HSegment Check()
        {
            HSegment seg = null;
            if (Fits())
            {
                seg = CurrentSeg;
                Nth++;
            }
            else if (Rule.Required)
            {
                throw Missing();
            }
            nState++;
            return seg;
        }

        /// <summary>
        /// Takes consecutive fitting segments, up to the rule's Max, into list, then moves to the
        /// next state; throws when a required rule finds none.
        /// </summary>
        public void Check(List<HSegment> list)
        {
            int n = 0;
            while (Fits() && (Rule.Max <= 0 || n < Rule.Max))
            {
                list.Add(CurrentSeg);
                Nth++;
                n++;
            }
            if (n == 0 && Rule.Required) throw Missing();
            nState++;
        }

        public void AdvanceState()
        {
            nState++;
        }

        public void RollbackState()
        {
            nState--;
        }

        public void AdvanceSegment()
        {
            Nth++;
        }

        /// <summary>
        /// Splits all remaining segments into loops, each starting at a segment with this ID, and
        /// consumes them; throws when the first remaining segment does not start a loop.
        /// </summary>
        public List<HLoop> CheckLoop(string loopStartId)
        {
            List<HLoop> loops = new List<HLoop>();
            List<HSegment> current = null;
            for (; !EOF; Nth++)
            {
                if (CurrentSeg.ID == loopStartId)
                {
                    if (current != null) loops.Add(new HLoop(current));
                    current = new List<HSegment>();
                }
                else if (current == null)
                {
                    throw new Exception("Expecting " + loopStartId + " loop, found segment: " + CurrentSeg.Value);
                }
                current.Add(CurrentSeg);
            }
            if (current != null) loops.Add(new HLoop(current));
            return loops;
        }

        private bool Fits()
        {
            if (EOF || CurrentSeg.ID != Rule.SegmentID) return false;
            return Rule.Key == null || CurrentSeg[Rule.nDE] == Rule.Key;
        }

        private Exception Missing()
        {
            return new Exception("Required segment " + Rule.SegmentID + (Rule.Key == null ? "" : "*" + Rule.Key) + " not found"
                + (EOF ? " before end of data" : ", found: " + CurrentSeg.Value));
        }
    }
}
