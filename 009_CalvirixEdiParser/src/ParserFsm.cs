/*
 * Checks that the segment list nests as ISA, GS, ST … SE, GE, IEA and records each block as a
 * range of segment indexes. Run walks edi.Segments once with a state naming what may come next:
 * StartISA, then StartGS, StartST and InTransaction, and each closing SE, GE or IEA builds the
 * finished CST, CGS or CISA and steps back out. Inside a transaction each HL starts a CHL range
 * built by newHL. The first error throws CEdiException with the 0-based segment index, and
 * edi.ISAs is cleared first so a rerun starts fresh.
 */
using System;
using System.Collections.Generic;

namespace Calvirix.Edi.Parser
{
    static class ParserFsm
    {
        //************************************************
        // Fsm orverflow checking:
        // 1. Returns the first error, and best effort to return the line number as well.
        //*************************************************
        enum State {InTransaction, StartST, StartGS, StartISA};

        //************************************************************
        // Parse an Edi file.
        //************************************************************
        internal static void Run(EdiFile edi)
        {
            // Parse can pass an empty list; it is rejected before any state is set.
            if (edi.Segments.Count == 0)
            {
                throw new CEdiException(0, "", "Empty EDI message.");
            }

            // Each tag includes the delimiter, so with '*' a segment "SEQ*1" is not taken for SE;
            // the ISA and IEA tags are four characters and the others three.
            String Del = edi.DeDelimiter.ToString(); // *

            String SIsa = "ISA" + Del;               // ISA*.

            String SIea = "IEA" + Del;               // IEA*.
            String SGs = "GS"  + Del;                // GS*.
            String SGe = "GE"  + Del;                // GE*.
            String SSt = "ST"  + Del;                // ST*.
            String SSe = "SE"  + Del;                // SE*.
            String SHL = "HL"  + Del;                // HL*.

            Int32 nIsaStart = 0;
            Int32 nGsStart = 0;
            Int32 nStStart = 0;
            Int32 nHlStart = 0;                       // starting line of HL's
            Boolean bHL    = false;                   // Are we in a HL block?

            List<CGS> cGSs = null;                    // List of function groups in a ISA.
            List<CST> cSTs = null;                    // List of transactions in a GS.
            List<CHL> cHLs = null;                    // List of HLs in a ST, if any.

            edi.ISAs.Clear();
            State state = State.StartISA;

            for ( int n = 0; n < edi.Segments.Count; ++n)
            {
                string line = edi.Segments[n];
                // Rejecting segments under 4 characters keeps the Substring(0, 4) calls below in
                // range.
                if (line.Length < 4)
                {
                    throw new CEdiException(n, line, "Invalid segment, length is too short.");
                }

                switch (state)
                {
                    case State.InTransaction:
                        line = edi.Segments[n];
                        // SE closes the last open HL at n - 1 and stores the transaction from its
                        // ST through SE. Example: ST at 10, HL at 11 and 13, SE at 14 give HL
                        // ranges 11–12 and 13–13 and a transaction 10–14.
                        if (line.Substring(0, 3) == SSe) // SE segment
                        {
                            if (bHL)
                            {
                                cHLs.Add(newHL(edi, nHlStart, n - 1));
                            }

                            cSTs.Add(new CST(edi, nStStart, n, cHLs));
                            cHLs = null;
                            state = State.StartST;
                            continue;
                        }

                        // Each HL closes the previous HL range just before itself; segments other
                        // than SE and HL are passed over here.
                        if (line.Substring(0, 3) == SHL) // HL segment
                        {
                            if (bHL)
                            {
                                cHLs.Add(newHL(edi, nHlStart, n - 1));
                                nHlStart = n;
                            }
                            else
                            {
                                bHL = true;
                                nHlStart = n;
                            }
                            continue;
                        }

                        //Continue in current transaction
                        continue;

                    case State.StartST:
                        if (line.Substring(0, 3) == SSt)
                        {
                            // A new transaction starts with an empty HL list, so one without HL
                            // segments still gets a list.
                            nStStart = n;
                            cHLs = new List<CHL>();
                            bHL = false;
                            nHlStart = 0;
                            state = State.InTransaction;
                            continue;
                        }
                        else if (line.Substring(0, 3) == SGe) // end of GS
                        {
                            // GE directly after GS, with no ST between, throws.
                            if (cSTs.Count == 0)
                            {
                                throw new CEdiException(n, line, "No Transaction found in Functional Group.");
                            }

                            cGSs.Add(new CGS(edi, nGsStart, n, cSTs));

                            cSTs = null;

                            state = State.StartGS;
                            continue;
                        }
                        // Any other segment here, such as a second GS or a stray segment after SE,
                        // is an error; the message gives its 1-based number.
                        throw new CEdiException(n, line, "Expecting ST or GE at segment " + (n + 1));

                    case State.StartGS:
                        if (line.Substring(0, 3) == SGs)
                        {
                            nGsStart = n;
                            cSTs = new List<CST>();
                            state = State.StartST;
                            continue;
                        }
                        else if (line.Substring(0, 4) == SIea) // end of EA
                        {
                            if (cGSs.Count == 0)
                            {
                                throw new CEdiException(n, line, "No Functional Group found in Transmission.");
                            }

                            // IEA closes the interchange from its ISA through IEA.
                            edi.ISAs.Add(new CISA(edi, nIsaStart, n, cGSs));
                            cGSs = null;
                            state = State.StartISA;
                            continue;
                        }
                        throw new CEdiException(n, line, "Expecting GS or IEA at segment " + (n + 1));

                    case State.StartISA:
                        {
                            // Every interchange, including any after an IEA, must start with ISA.
                            if (line.Substring(0, 4) != SIsa)
                            {
                                throw new CEdiException(n, line, "Expecting ISA at segment " + (n + 1));
                            }

                            nIsaStart = n;
                            cGSs = new List<CGS>();
                            state = State.StartGS;
                        }
                        break;
                }
            }

            // File has been parsed, check for illegal end of file status.

            if (state != State.StartISA)
            {
                // Ending in any state but StartISA means a block was left open, e.g. a file cut
                // after GE without IEA; the index given is the last segment's.
                int segId = edi.Segments.Count;
                throw new CEdiException(segId - 1, "", "Unexpected End Of File detected at segment " + segId);
            }
        }

        /// <summary>
        /// Splits the HL segment at first and passes its elements 1, 2 and 3 to CHL as parent,
        /// level and code, leaving any missing element empty.
        /// </summary>
        static CHL newHL(EdiFile edi, Int32 first, Int32 last)
        {
            string parent = "";
            string code = "";
            string level = "";
            string line = edi.Segments[first];
            string[] values = line.Split(edi.DeDelimiter);

            if (values.Length > 1)
            {
                parent = values[1];
                if (values.Length > 2)
                {
                    level = values[2];
                    if (values.Length > 3)
                    {
                        code = values[3];
                    }
                }
            }
            return new CHL(edi, first, last, parent, level, code);
        }
    }
}
