/*
 * Turns a file's flat segment list into nested interchange, group, transaction and
 * hierarchical-level objects in one forward pass driven by a four-state machine. Inner objects are
 * built first and handed as lists to their parents' constructors, which run their own checks: an
 * HL range closes when the next HL or the SE appears, a transaction at SE, a group at GE and an
 * interchange at IEA. Structural errors throw CEdiException with the segment index, and finished
 * interchanges are appended to edi.ISAs, which is cleared at the start.
 */
using System.Collections.Generic;

namespace Calvirix.Edi.Bin
{
    internal static class ParserFsm
    {
        /// <summary>
        /// Each state names the segment expected next; InTransaction means inside an ST..SE pair.
        /// </summary>
        enum State
        {
            InTransaction,
            StartST,
            StartGS,
            StartISA
        }

        internal static void Run(CEdiFile edi)
        {
            // An empty list throws before edi.ISAs is cleared, so any earlier result stays in
            // place.
            if (edi.Segments.Count == 0)
            {
                // Empty edi
                throw new CEdiException(0, "", "Empty EDI message.");
            }

            // prepare for search.
            var cDeChar = edi.DeDelimiter.ToString();
            // Each tag includes the element delimiter, so a prefix matches exactly; e.g. with '*',
            // "ISA*" is four characters and "GS*" three, which is why the checks below take
            // Substring(0, 4) or Substring(0, 3).
            var segISA = "ISA" + cDeChar; // proper start of an Edi with a ISA segment
            var segIEA = "IEA" + cDeChar; // end of an Edi file

            var segGS = "GS" + cDeChar; // group functional group start
            var segGE = "GE" + cDeChar; // group functional group stop

            var segST = "ST" + cDeChar; // Transaction start
            var segSE = "SE" + cDeChar; // Transaction stop

            var segHL = "HL" + cDeChar; // Leve of info

            // Start indexes of the currently open ISA, GS, ST and HL segments.
            var nISAs = 0;
            var nGS = 0;
            var nST = 0;
            var nHL = 0;

            // Becomes true at the transaction's first HL; segments before it belong to no HL.
            bool isInHl = false;

            // Each list is created when its opening segment is seen and set to null once handed to
            // a parent, so every parent gets its own list.
            List<CGS> GSs = null;
            List<CST> STs = null;
            List<CHL> HLs = null;

            // start state machine
            edi.ISAs.Clear();
            var state = State.StartISA;
            for (var i = 0; i < edi.Segments.Count; i++)
            {
                var seg = edi.Segments[i];
                // Ensures the Substring calls below cannot run out of range; any segment shorter
                // than four characters stops the parse.
                if (seg.Length < 4)
                {
                    // not a valid segment? too short
                    throw new CEdiException(i, seg, "Invalid segment, length is too short.");
                }

                switch (state)
                {
                    //
                    case State.InTransaction:
                        seg = edi.Segments[i];
                        if (seg.Substring(0, 3) == segSE)
                        {
                            // end of transaction
                            // close out the current HL
                            if (isInHl)
                            {
                                // The open HL ends on the segment before SE, so SE belongs to the
                                // transaction and not to the HL.
                                HLs.Add(newHL(edi, nHL, i - 1));
                            }

                            // A transaction with no HL gets an empty list.
                            STs.Add(new CST(edi, nST, i, HLs));

                            HLs = null;
                            state = State.StartST;
                            break;
                        }

                        if (seg.Substring(0, 3) == segHL)
                        {
                            if (isInHl)
                            {
                                // close out the current HL
                                HLs.Add(newHL(edi, nHL, i - 1));
                                // The new HL starts here; the previous one ended at i - 1.
                                nHL = i;
                                break;
                            }

                            // else we are starting a Hierarchal Strctore
                            isInHl = true;
                            nHL = i;
                            break;
                        }

                        // Any other segment inside a transaction is simply part of the current
                        // range.
                        break;

                    // In between functional groups
                    case State.StartST:
                        if (seg.Substring(0, 3) == segST)
                        {
                            nST = i;
                            HLs = new List<CHL>();
                            isInHl = false;
                            nHL = 0;
                            state = State.InTransaction;
                            break;
                        }

                        if (seg.Substring(0, 3) == segGE)
                        {
                            // A GE right after GS, with no ST in between, is rejected.
                            if (STs.Count == 0)
                            {
                                // There are no transactions found.
                                throw new CEdiException(i, seg, "No Transaction found in Functional Group.");
                            }

                            // The GE index becomes the group's Last; CGS checks GE against the
                            // collected transactions.
                            GSs.Add(new CGS(edi, nGS, i, STs));
                            STs = null;
                            state = State.StartGS;
                            break;
                        }

                        // Bad Edi
                        throw new CEdiException(i, seg, "Expecting ST or GE at segment " + (i + 1));

                    // Start of a functional group
                    case State.StartGS:
                        if (seg.Substring(0, 3) == segGS)
                        {
                            nGS = i;
                            STs = new List<CST>();
                            state = State.StartST;
                            break;
                        }

                        if (seg.Substring(0, 4) == segIEA)
                        {
                            // An IEA with no group since its ISA is rejected.
                            if (GSs.Count == 0)
                            {
                                // There are no Function Groups found.
                                throw new CEdiException(i, seg, "No Functional Group found in Transmission.");
                            }

                            // CISA can also throw, on a bad ISA/IEA pair, which ends the whole
                            // parse.
                            edi.ISAs.Add(new CISA(edi, nISAs, i, GSs));
                            GSs = null;
                            state = State.StartISA;
                            break;
                        }

                        // Must found an GS segment
                        throw new CEdiException(i, seg, "Expecting GS or IEA at segment " + (i + 1));

                    case State.StartISA:
                        // find an ISA
                        if (seg.Substring(0, 4) != segISA)
                        {
                            // Bad Edi
                            throw new CEdiException(i, seg, "Expecting ISA at segment " + (i + 1));
                        }

                        nISAs = i;
                        GSs = new List<CGS>();
                        state = State.StartGS;
                        break;
                }
            }

            // Ending anywhere but right after an IEA means a structure was left open; the error
            // points at the last segment.
            if (state != State.StartISA)
            {
                // Bad Edi
                var endPos = edi.Segments.Count;
                throw new CEdiException(endPos - 1, "", "Unexpected End Of File detected at segment " + endPos);
            }
        }

        /// <summary>
        /// Reads HL elements 1 to 4 (ID, parent, type, child code), and any missing one becomes
        /// empty; e.g. "HL*2*1*22*0" gives ID 2, parent 1, type 22, child code 0.
        /// </summary>
        private static CHL newHL(CEdiFile edi, int first, int last)
        {
            var cId = "";
            var cParent = "";
            var cType = "";
            var cChildCode = "";

            // Split the HL
            var items = edi.Segments[first].Split(edi.DeDelimiter);
            if (items.Length > 1)
            {
                cId = items[1];
            }

            if (items.Length > 2)
            {
                cParent = items[2];
            }

            if (items.Length > 3)
            {
                cType = items[3];
            }

            if (items.Length > 4)
            {
                cChildCode = items[4];
            }

            return new CHL(edi, first, last, cId, cParent, cType, cChildCode);
        }
    }
}
