/*
 * Splits a range of EDI segment lines into begin/end pairs, recording each pair's line indexes as
 * an EDIloop. The constructor requires the range's first line to start with the begin tag and its
 * last line with the end tag, then scans every line in between. Tags are matched with the data
 * element delimiter appended, against the line with leading spaces removed. A nested begin or an
 * unmatched end throws CEdiException.
 */
using System;
using System.Collections.Generic;

namespace Calvirix.Edi.Bin
{
    internal class EDIloop
    {
        public int First { get; set; }
        public int Last { get; set; }
    }

    internal class CLoop
    {
        public List<EDIloop> Loops { get; private set; }
        public EDIloop this[int n]
        {
            get
            {
                if (n < 0 || n >= Loops.Count)
                {
                    throw new IndexOutOfRangeException();
                }
                return Loops[n];
            }
        }

        public CLoop(List<String> aLines, Int32 nFirst, Int32 nLast, String sBegin,
                                                String sEnd, Char cDataElementDelimiter)
        {
            // With '*' as delimiter, tag "ST" matches "ST*..." but not "STX*...", because the key
            // becomes "ST*".
            sBegin += cDataElementDelimiter;
            sEnd += cDataElementDelimiter;
            int nBeginLength = sBegin.Length;
            int nEndLength = sEnd.Length;

            if (!this.matchSegment(aLines[nFirst], sBegin))
            {
                this.throwException(nFirst, sBegin, aLines[nFirst]);
            }

            if (!this.matchSegment(aLines[nLast], sEnd))
            {
                this.throwException(nLast, sEnd, aLines[nLast]);
            }

            this.Loops = new List<EDIloop>();
            EDIloop loop = null;
            // Lines matching neither tag are skipped. Since nLast must match the end tag, an open
            // loop is closed there.
            for (int index = nFirst; index <= nLast; index++)
            {
                String sCurr = aLines[index];
                if (this.matchSegment(sCurr, sBegin))
                {
                    // A begin seen while a loop is still open means nesting or a missing end,
                    // which is rejected.
                    if (loop != null)
                    {
                        this.throwException(index, sBegin, sCurr);
                    }
                    loop = new EDIloop();
                    loop.First = index;
                    continue;
                }
                if (this.matchSegment(sCurr, sEnd))
                {
                    // An end with no open loop is rejected.
                    if (loop == null)
                    {
                        this.throwException(index, sEnd, sCurr);
                    }
                    loop.Last = index;
                    this.Loops.Add(loop);
                    loop = null;
                    continue;
                }
            }
        }

        private bool matchSegment(String Segment, String Key)
        {
            bool rc = true;

            int KeyLength = Key.Length;

            if (String.IsNullOrEmpty(Segment))
            {
                rc = false;
            }
            else
            {
                // Only leading spaces are ignored. The prefix comparison is exact and
                // case-sensitive.
                Segment = Segment.TrimStart(' ');
                if (Segment.Length < KeyLength)
                {
                    rc = false;
                }
                else
                {
                    if (Segment.Substring(0, KeyLength) != String.Copy(Key))
                    {
                        rc = false;
                    }
                }
            }
            return rc;
        }

        private void throwException(Int32 nLine, String sExpectSegment, String sSegment)
        {
            // nLine is a zero-based index, so the message shows nLine + 1, e.g. index 0 is
            // reported as segment 1.
            throw new CEdiException(nLine, sSegment, String.Format(
                                "Expect segment {0} around segment {1}.", sExpectSegment, (nLine + 1)));
        }
    }

    public enum SDNodeLs { Regular, ISA, GS, ST }
}
