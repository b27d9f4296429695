/*
 * Parses the segments of one transaction (a CST) into an Edi850Data purchase order. The
 * constructor loads every segment onto a stack so that pops come in file order; Parse then runs
 * parseTable1, parseTable2 and parseTable3 once each, in that order, all sharing the stack. Each
 * step pops what it reads and pushes back, or only peeks at, the segment that starts the next
 * step, so that segment reaches the next step. Structural errors throw plain Exception, many
 * naming the segment number, and segments left after table 3 are rejected.
 */
using System;
using System.Collections.Generic;

namespace Calvirix.Edi.Parser.PO850
{
    public class Edi850
    {
        /// <summary>
        /// Shared by every parse step; pushing a segment back returns it to the top for the next
        /// reader.
        /// </summary>
        Stack<EdiSegment> stack;
        public Edi850(CST st)
        {
            stack = new Stack<EdiSegment>();
            List<string> s = st.GetSegments();
            // Segments are pushed in reverse so that ST ends on top and Pop returns them in file
            // order. For example, ST, BEG, SE is pushed as SE, BEG, ST. NthSegment counts from 1
            // in the file, so errors name the segment's line.
            for(int i = s.Count, j = 0; j < i; j++)            
                stack.Push(new EdiSegment(s[i-j-1], st.EdiFile) { NthSegment = st.First + i - j });            
        }
        
        /// <summary>
        /// Trace for ST, BEG, PO1, SE: table 1 takes ST and BEG and pushes PO1 back, table 2 builds
        /// one item and stops at SE, table 3 pops SE and sets Final, and the empty stack ends the
        /// loop.
        /// </summary>
        public Edi850Data Parse()
        {
            State state = State.Table1;
            Edi850Data r = new Edi850Data();
            while (stack.Count >0 )
            {
                switch (state)
                {
                    case State.Table1:
                        parseTable1(r);
                        state = State.Table2;
                        break;
                    case State.Table2:
                        parseTable2(r);
                        state = State.Table3;
                        break;
                    case State.Table3:
                        parseTable3(r);
                        state = State.Final;
                        break;
                    case State.Final:
                        throw new Exception("Extra segment after SE segment.");                        
                }
            }
            // If the stack empties before table 3 has run, the state is not Final and this throws.
            if (state != State.Final)
                throw new Exception("End of File reached at state:" + state.ToString());
            return r;
        }

        private enum State
        {            
            None = 0,
            Table1,
            Table2,
            Table3,
            Final
        }

        /// <summary>
        /// Requires ST then BEG, then collects SAC segments until N1 or PO1. Each N1 starts a party
        /// through parseParty; PO1 is pushed back and ends table 1 with 9999, the done marker.
        /// Running out of segments first throws.
        /// </summary>
        internal void parseTable1(Edi850Data po)
        {
            int state = 0;
            while (stack.Count > 0 )
            {
                EdiSegment seg = stack.Pop();
                switch (state)
                {
                    case 0: // ST segment 
                        if (seg.ID== "ST")
                            state = 1;
                        else
                            throw new Exception("Expecting ST segment at line:" + seg.NthSegment);
                        break;
                    case 1: // BEG segmement
                        if (seg.ID == "BEG")
                        {
                            processBEG(seg,po);
                            state = 2;
                        }
                        else
                            throw new Exception("Expecting BEG segment at line:"+seg.NthSegment);
                        break;
                    case 2:
                        // State 2 pops and drops segments other than SAC, N1 and PO1 without
                        // error.
                        if (seg.ID == "SAC")
                            po.SACs.Add(seg);
                        else if (Util.match(seg.ID, "N1", "PO1"))
                        {
                            stack.Push(seg);
                            if (seg.ID == "N1")
                                state = 3;
                            else
                                state = 9999;
                        }
                        break;
                    // Between parties, segments other than N1 and PO1 are dropped.
                    case 3:
                        if (seg.ID == "N1")
                        {
                            stack.Push(seg);
                            Party p = parseParty(stack);
                            po.Parties.Add(p);
                        }
                        else if (seg.ID == "PO1")
                        {
                            stack.Push(seg);
                            state = 9999;
                        }
                        break;
                    default:
                        throw new Exception("Invaid satet:" + state);
                }
                if (state == 9999)
                    break;

            }
            if (state != 9999)
                throw new Exception("EOF reach while parsing table 1");
        }

        /// <summary>
        /// Reads BEG elements 1, 2, 3 and 5; a missing element gives an empty string, so the date
        /// then has no value.
        /// </summary>
        private void processBEG(EdiSegment seg, Edi850Data po)
        {
            po.TSPurposeCode = seg[1];
            po.TypeCode = seg[2];
            po.Number = seg[3];
            po.PoDate = new MyDate(seg[5]);
        }
        /// <summary>
        /// Pops the N1 the caller pushed back, then accepts an optional N2, N3 and N4 in that
        /// order. Example: N1, N3, N4 fills address then city; N1, N4, N3 stops after N4 and leaves
        /// N3 for the caller to drop. Any other segment is pushed back and ends the party, and in
        /// state 4 each further N4 overwrites City, State and Zip.
        /// </summary>
        private Party parseParty(Stack<EdiSegment> stack)
        {            
            EdiSegment seg = stack.Pop();
            Party party = new Party(seg);
            int state=2;                   
            while (stack.Count > 0 )
            {
                seg = stack.Pop();
                switch (state)
                {    
                    case 2:
                        if (seg.ID == "N2")
                        {
                            party.PartyN2(seg);
                            state = 3;
                        }
                        else if (seg.ID == "N3")
                        {
                            party.PartyN3(seg);
                            state = 4;
                        }
                        else if (seg.ID == "N4")
                        {
                            party.PartyN4(seg);
                            state = 9999;
                        }
                        else
                        {
                            stack.Push(seg);
                            state = 9999;
                        }
                        break;
                    case 3:
                        if (seg.ID == "N3")
                        {
                            party.PartyN3(seg);
                            state = 4;
                        }
                        else if (seg.ID == "N4")
                        {
                            party.PartyN4(seg);
                            state = 9999;
                        }
                        else
                        {
                            stack.Push(seg);
                            state = 9999;
                        }
                        break;
                    case 4:
                        if (seg.ID == "N4")
                        {
                            party.PartyN4(seg);
                            state = 4;
                        }
                        else
                        {
                            stack.Push(seg);
                            state = 9999;
                        }
                        break;
                    default:
                        throw new Exception("parseParty invalid state:" + state);
                }
                if (state == 9999)
                    break;

            }                        
            return party;
        }
        /// <summary>
        /// Uses Peek, not Pop, so the PO1 that parserPoItem needs and the CTT or SE that table 3
        /// needs stay on the stack. The first segment must be PO1; items are added until CTT or SE.
        /// </summary>
        internal void parseTable2(Edi850Data po)
        {
            int state = 1;            
            while (stack.Count > 0 )
            {
                EdiSegment seg = stack.Peek();
                switch (state)
                {
                    case 1:
                        if (seg.ID == "PO1")
                        {
                            po.PoItems.Add(parserPoItem(stack));
                            state = 2;
                        }
                        else
                            throw new Exception("Expecting PO1 segment");
                        break;
                    case 2:
                        if (seg.ID == "PO1")
                        {
                            po.PoItems.Add(parserPoItem(stack));                            
                        }
                        else if (seg.ID == "CTT" || seg.ID == "SE")
                        {
                            state = 9999;
                        }
                        else
                        {
                            stack.Pop();
                        }
                        break;
                    default:
                        throw new Exception("Invaid satet:" + state);
                }
                if (state == 9999)
                    break;
            }
            if (state != 9999)
                throw new Exception("End of File reached at state:" + state);
        }        

        /// <summary>
        /// Builds one line item from the PO1 on top, then consumes following segments until the
        /// next PO1, CTT or SE, which stays on the stack. PID adds a QuoteCode from elements 1 and
        /// 5, CTP and SAC are stored whole, SDQ goes to AddSDQ, and anything else is dropped.
        /// </summary>
        private PoItem parserPoItem(Stack<EdiSegment> stack)
        {
            EdiSegment seg = stack.Pop();
            PoItem poItem = new PoItem(seg);
            while (stack.Count > 0)
            {
                 seg = stack.Peek();
                switch (seg.ID)
                { 
                    case "PID":
                        seg = stack.Pop();
                        QuoteCode code = new QuoteCode();
                        code.Qualifier = seg[1];
                        code.Code = seg[5];
                        poItem.Descriptions.Add(code);                        
                        break;
                    case "CTP":
                        poItem.CTPs.Add(stack.Pop());
                        break;
                    case "SAC":
                        poItem.SACs.Add(stack.Pop());
                        break;
                    case "SDQ":
                        poItem.AddSDQ(stack.Pop());
                        break;
                    case "PO1":
                    case "CTT":
                    case "SE":
                        break;
                    default:
                        stack.Pop();
                        break;
                }
                // For the stop cases seg is still the peeked segment, since those cases do not
                // pop.
                if (Util.match(seg.ID, "PO1", "CTT", "SE"))
                    break;
            }
            return poItem;
        }
        /// <summary>
        /// Accepts an optional CTT, then an optional AMT, then requires SE, which it pops; other
        /// segments in between are dropped, including an AMT with no CTT before it.
        /// </summary>
        internal void parseTable3(Edi850Data po)
        {
            int state = 1;            
            while (stack.Count > 0)
            {
                EdiSegment seg = stack.Pop();
                switch (state)
                {
                    case 1:
                        if (seg.ID == "CTT")
                        {
                            ParserCTT(seg);
                            state = 2;
                        }
                        else if (seg.ID == "SE")
                        {
                            state = 9999;
                        }
                        break;
                    case 2:
                        if (seg.ID == "AMT")
                        {
                            ParserAMT(seg);
                            state = 3;
                        }
                        else if (seg.ID == "SE")
                        {
                            state = 9999;
                        }
                        break;
                    case 3:
                        if (seg.ID == "SE")
                        {
                            state = 9999;
                        }
                        break;
                    default:
                        throw new Exception("Invaid satet:" + state);
                }
                if (state == 9999)
                    break;
            }
            if (state != 9999)
                throw new Exception("End of File reached at state:" + state);
        }
        private void ParserCTT(EdiSegment seg)
        {
        }
        private void ParserAMT(EdiSegment seg)
        {
        }
    }
}
