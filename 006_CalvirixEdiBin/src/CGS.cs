/*
 * Builds one functional group from the GS segment at index First through the GE segment at index
 * Last in the file's segment list, and holds the transactions found between them. The constructor
 * does all the work at once: it links each transaction back to this group, reads and checks the GS
 * elements, flags repeated transaction control numbers, classifies the group's standard, then
 * checks the GE count and control number against what it parsed. Failed checks do not throw; each
 * one adds a note to Ack, so one group can carry several rejection notes. The GS and GE array
 * views are split again from the shared file on every read.
 */
using System.Collections;
using System.Collections.Generic;

namespace Calvirix.Edi.Bin
{
    /// <summary>
    ///     A Functional Group, from "GS" segment to "GE" segment.
    /// </summary>
    public class CGS : IEnumerable<CST>
    {
        /// <summary>
        /// Collects rejection notes for the group; each failed check in the constructor adds one,
        /// and the CISA constructor can add a repeated-control-number note later.
        /// </summary>
        public FunctioanGroupStatus Ack;
        /// <summary>
        /// Transactions between GS and GE in file order; the caller's list is stored as it is.
        /// </summary>
        private List<CST> _STs;
        /// <summary>
        /// Owning file; the GS/GE properties read Segments and DeDelimiter from it on every access.
        /// </summary>
        private readonly CEdiFile _edi;

        public CGS(CEdiFile edi, int nFirst, int nLast, List<CST> STs)
        {
            // init me.
            _edi = edi;
            First = nFirst;
            Last = nLast;
            _STs = STs;

            // async with transaction
            foreach (var st in STs)
            {
                // The back-link is set before any checks run, so every transaction can reach this
                // group.
                st.GS = this;
            }

            Ack = new FunctioanGroupStatus();

            // interper GS
            string[] items;
            // A well-formed GS splits into nine items: the segment ID plus eight elements.
            items = edi.Segments[nFirst].Split(edi.DeDelimiter);
            // A wrong item count is noted but parsing goes on; missing elements become empty
            // strings below, which then fail their own length checks and add more notes.
            if (items.Length != 9)
            {
                // not supported
                Ack.AddNote(AK901Code.Rejected, AK905Code.FunctionalGroupNotSupported);
            }

            // Items are read by position, so an extra trailing element does not shift the earlier
            // ones.
            FunctionID = items.Length > 1 ? items[1] : "";
            SenderAppCode = items.Length > 2 ? items[2] : "";
            ReceiverAppCode = items.Length > 3 ? items[3] : "";
            Date = items.Length > 4 ? items[4] : "";
            Time = items.Length > 5 ? items[5] : "";
            ControlNumber = items.Length > 6 ? items[6] : "";
            AgencyCode = items.Length > 7 ? items[7] : "";
            Version = items.Length > 8 ? items[8] : "";

            if (FunctionID.Length != 2)
            {
                // not supported
                Ack.AddNote(AK901Code.Rejected, AK905Code.FunctionalGroupNotSupported);
            }

            // Sender and receiver application codes must each be 2 to 15 characters long; e.g. a
            // one-character code adds a note.
            if (SenderAppCode.Length < 2 || SenderAppCode.Length > 15)
            {
                // not supported
                Ack.AddNote(AK901Code.Rejected, AK905Code.FunctionalGroupNotSupported);
            }

            if (ReceiverAppCode.Length < 2 || ReceiverAppCode.Length > 15)
            {
                // not supported
                Ack.AddNote(AK901Code.Rejected, AK905Code.FunctionalGroupNotSupported);
            }

            // The date and time formats are decided by ValidGS; either one failing adds a single
            // note.
            if (!ValidGS.ValidDate8(Date) || !ValidGS.ValidTime(Time))
            {
                // not supported
                Ack.AddNote(AK901Code.Rejected, AK905Code.FunctionalGroupNotSupported);
            }

            // ControlNum keeps the parsed value only when ValidGS accepts the text; otherwise it
            // is -1, which CISA skips when it looks for repeated group numbers, because it ignores
            // values of zero or below.
            if (ValidGS.ValidControlNumber(ControlNumber))
            {
                // get the number
                int n;
                int.TryParse(ControlNumber, out n);
                ControlNum = n;
            }
            else
            {
                ControlNum = -1;
                Ack.AddNote(AK901Code.Rejected, AK905Code.GroupControlNumberViolatesSyntax);
            }

            if (AgencyCode.Length == 0 || AgencyCode.Length > 2)
            {
                // not supported
                Ack.AddNote(AK901Code.Rejected, AK905Code.FunctionalGroupNotSupported);
            }

            // Version must be 1 to 12 characters long, and a failure gets its own version code
            // rather than the general one.
            if (Version.Length == 0 || Version.Length > 12)
            {
                // not supported
                Ack.AddNote(AK901Code.Rejected, AK905Code.FunctionalGroupVersionNotSupported);
            }

            // check that the Transaction control numbers are unique within this group.
            var numbers = new List<string>();
            // Keeps the first use of each transaction control number and flags every later repeat
            // on that transaction's own Ack; e.g. 0001, 0002, 0001 flags only the third. The
            // comparison is on exact text, so 0001 and 1 count as different.
            foreach (var st in _STs)
            {
                if (numbers.Contains(st.ControlNumber))
                {
                    st.Ack.AddNote(AK501Code.Rejected, AK502Code.MissingOrInvalidTransactionSetControlNumber);
                }
                else
                {
                    numbers.Add(st.ControlNumber);
                }
            }

            // check Hipaa_Std
            setGsType();

            // interper GE
            items = edi.Segments[nLast].Split(edi.DeDelimiter);
            // A well-formed GE splits into three items: ID, transaction count and control number.
            // A wrong count is noted, and whatever items are present are still checked.
            if (items.Length != 3)
            {
                // not supported
                Ack.AddNote(AK901Code.Rejected, AK905Code.FunctionalGroupNotSupported);
            }

            // Stays 0 when the count element is absent or is not an integer.
            TsCountInGE = 0;
            if (items.Length > 1)
            {
                int cnt;
                if (!int.TryParse(items[1], out cnt))
                {
                    // not supported
                    Ack.AddNote(AK901Code.Rejected, AK905Code.NumberOfIncludedTransactionSetsDoesNotMatchActualCount);
                }
                else
                {
                    TsCountInGE = cnt;
                    // Compares the declared count with the transactions actually collected; e.g. a
                    // GE count of 3 with two ST..SE pairs adds a note.
                    if (cnt != _STs.Count)
                    {
                        // not supported
                        Ack.AddNote(AK901Code.Rejected, AK905Code.NumberOfIncludedTransactionSetsDoesNotMatchActualCount);
                    }
                }
            }

            if (items.Length > 2)
            {
                if (!ValidGS.ValidControlNumber(items[2]))
                {
                    Ack.AddNote(AK901Code.Rejected, AK905Code.GroupControlNumberViolatesSyntax);
                }
                else
                {
                    int GsCtrl, GeCtrl;
                    int.TryParse(items[2], out GeCtrl);
                    // Both control numbers are compared as integers, so GS 0001 and GE 1 match; if
                    // the GS text does not parse, the comparison is skipped.
                    if (int.TryParse(ControlNumber, out GsCtrl))
                    {
                        if (GeCtrl != GsCtrl)
                        {
                            // not supported
                            Ack.AddNote(AK901Code.Rejected, AK905Code.FunctionalGroupControlNumberInHeaderAndTrailerDoNotMatch);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Parent interchange, assigned by the CISA constructor, so it is null until the enclosing
        /// IEA has been processed.
        /// </summary>
        public CISA ISA { get; set; } // Parent
        /// <summary>
        /// Yields transactions in file order; STtype and checkIAIABC rely on this order when they
        /// stop at the first match.
        /// </summary>
        public IEnumerator<CST> GetEnumerator()
        {
            foreach (var st in _STs)
            {
                yield return st;
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        /// <summary>
        /// Indexes of the GS and GE segments in the file's segment list.
        /// </summary>
        public int First { get; private set; }
        public int Last { get; private set; }

        /// <summary>
        ///     The "GS" segment, in the form if a string-array for easy fileds accessing.
        /// </summary>
        public string[] GS {
            // Splits again on each call, so it shows the current segment text, while the parsed
            // string properties keep the values from construction.
            get {
                return _edi.Segments[First].Split(_edi.DeDelimiter);
            }
        }

        /// <summary>
        ///     The "GE" segment, in the form if a string-array for easy fileds accessing.
        /// </summary>
        public string[] GE
        {
            get
            {
                return _edi.Segments[Last].Split(_edi.DeDelimiter);
            }
        }

        /// <summary>
        ///     The raw string of the "GS" segment.
        /// </summary>
        public string GSSegment
        {
            get
            {
                return _edi.Segments[First];
            }
        }

        /// <summary>
        ///     The raw string of the "GE" segment.
        /// </summary>
        public string GESegment
        {
            get
            {
                return _edi.Segments[Last];
            }
        }

        public HIPAA_STD Hipaa_Std { get; private set; }
        public string FunctionID { get; set; }
        public string SenderAppCode { get; set; }
        public string ReceiverAppCode { get; set; }
        public string Date { get; set; }
        public string Time { get; set; }
        public string ControlNumber { get; set; }

        /// <summary>
        ///     Always numberic form of ControlNumber.
        /// </summary>
        public int ControlNum { get; set; }
        public string AgencyCode { get; set; }
        public string Version { get; set; }
        /// <summary>
        /// The count declared in GE, kept apart from StCount so both can be compared.
        /// </summary>
        public int TsCountInGE { get; set; }
        public int StCount
        {
            get
            {
                return _STs.Count;
            }
        }

        /// <summary>
        ///     For Treeview
        /// </summary>
        public clsNodeD DocNode { get; set; }
        /// <summary>
        /// Classifies the group from element 1 (function ID) and element 8 (version), both trimmed
        /// and uppercased. It must run after _STs is set, because the FA branch and the fallback
        /// scan the transactions. The version is matched by substring and the first matching branch
        /// wins; e.g. HC with 005010X222A1 contains 5010 and X222, so the result is X5010_837P. A
        /// matching version with a non-matching function ID leaves Unknown.
        /// </summary>
        private void setGsType()
        {
            Hipaa_Std = HIPAA_STD.Unknown;
            var items = GS;
            // With fewer than nine items nothing here matches, so only the IAIABC scan can
            // classify the group.
            if (items.Length > 8)
            {
                var s = items[1].Trim().ToUpper();
                var f = items[8].Trim().ToUpper();
                // For FA groups the version is ignored and the transaction IDs decide.
                if (s == "FA")
                {
                    // serach for 997
                    Hipaa_Std = STtype();
                }
                else if (f.IndexOf("5010") >= 0)
                {
                    // Within one version, one implementation code can serve two function IDs, as
                    // X279 does for HS and HB.
                    if (f.IndexOf("X279") >= 0)
                    {
                        if (s == "HS")
                            Hipaa_Std = HIPAA_STD.X5010_270;
                        if (s == "HB")
                            Hipaa_Std = HIPAA_STD.X5010_271;
                    }
                    else if (f.IndexOf("X212") >= 0)
                    {
                        if (s == "HR")
                            Hipaa_Std = HIPAA_STD.X5010_276;
                        if (s == "HN")
                            Hipaa_Std = HIPAA_STD.X5010_277;
                    }
                    else if (f.IndexOf("X217") >= 0)
                    {
                        if (s == "HI")
                            Hipaa_Std = HIPAA_STD.X5010_278;
                    }

                    else if (f.IndexOf("X218") >= 0)
                    {
                        if (s == "RA")
                            Hipaa_Std = HIPAA_STD.X5010_820;
                    }
                    else if (f.IndexOf("X220") >= 0)
                    {
                        if (s == "BE")
                            Hipaa_Std = HIPAA_STD.X5010_834;
                    }
                    else if (f.IndexOf("X221") >= 0)
                    {
                        if (s == "HP")
                            Hipaa_Std = HIPAA_STD.X5010_835;
                    }
                    else if (f.IndexOf("X222") >= 0)
                    {
                        // HC alone does not tell the 837 variants apart; the implementation code
                        // in the version does.
                        if (s == "HC")
                            Hipaa_Std = HIPAA_STD.X5010_837P;
                    }
                    else if (f.IndexOf("X223") >= 0)
                    {
                        if (s == "HC")
                            Hipaa_Std = HIPAA_STD.X5010_837I;
                    }
                    else if (f.IndexOf("X224") >= 0)
                    {
                        if (s == "HC")
                            Hipaa_Std = HIPAA_STD.X5010_837D;
                    }
                    else if (f.IndexOf("X214") >= 0)
                    {
                        if (s == "HN")
                            Hipaa_Std = HIPAA_STD.X5010_277CA;
                    }
                    else if (f.IndexOf("X228") >= 0)
                    {
                        if (s == "HN")
                            Hipaa_Std = HIPAA_STD.X5010_277STN;
                    }
                    else
                    {
                        Hipaa_Std = HIPAA_STD.Unknown;
                    }

                }
                else if (f.IndexOf("4010") >= 0)
                {
                    // Same layout as the 5010 branch, with the 4010 codes.
                    if (f.IndexOf("X092") >= 0)
                    {
                        if (s == "HS")
                            Hipaa_Std = HIPAA_STD.X4010_270;
                        if (s == "HB")
                            Hipaa_Std = HIPAA_STD.X4010_271;
                    }
                    else if (f.IndexOf("X093") >= 0)
                    {
                        if (s == "HR")
                            Hipaa_Std = HIPAA_STD.X4010_276;
                        if (s == "HN")
                            Hipaa_Std = HIPAA_STD.X4010_277;
                    }
                    else if (f.IndexOf("X094") >= 0)
                    {
                        if (s == "HI")
                            Hipaa_Std = HIPAA_STD.X4010_278;
                    }

                    else if (f.IndexOf("X061") >= 0)
                    {
                        if (s == "RA")
                            Hipaa_Std = HIPAA_STD.X4010_820;
                    }
                    else if (f.IndexOf("X095") >= 0)
                    {
                        if (s == "BE")
                            Hipaa_Std = HIPAA_STD.X4010_834;
                    }
                    else if (f.IndexOf("X091") >= 0)
                    {
                        if (s == "HP")
                            Hipaa_Std = HIPAA_STD.X4010_835;
                    }
                    else if (f.IndexOf("X098") >= 0)
                    {
                        if (s == "HC")
                            Hipaa_Std = HIPAA_STD.X4010_837P;
                    }
                    else if (f.IndexOf("X096") >= 0)
                    {
                        if (s == "HC")
                            Hipaa_Std = HIPAA_STD.X4010_837I;
                    }
                    else if (f.IndexOf("X097") >= 0)
                    {
                        if (s == "HC")
                            Hipaa_Std = HIPAA_STD.X4010_837D;
                    }
                    else
                    {
                        Hipaa_Std = HIPAA_STD.Unknown;
                    }
                }
                else
                {
                    Hipaa_Std = HIPAA_STD.Unknown;
                }
            }
            // Any Unknown result, including a GS too short to classify, falls back to scanning for
            // an 837 transaction.
            if (Hipaa_Std == HIPAA_STD.Unknown)
            {
                Hipaa_Std = checkIAIABC();
            }
        }

        public override string ToString()
        {
            // Missing GS elements show as empty text.
            return $"GS type:{FunctionID} Ctrl:{ControlNumber}";
        }

        /// <summary>
        /// Returns the type of the first transaction whose ID is 997 or 999, in file order; a group
        /// with neither stays Unknown.
        /// </summary>
        HIPAA_STD STtype()
        {
            var rc = HIPAA_STD.Unknown;
            foreach (var st in this)
            {
                if (st.TransactionID == "997")
                {
                    rc = HIPAA_STD.FA_997;
                    break;
                }

                if (st.TransactionID == "999")
                {
                    rc = HIPAA_STD.FA_999;
                    break;
                }
            }
            return rc;
        }

        /// <summary>
        /// Looks for the first transaction with ID 837 and convention 005010I20, using exact
        /// case-sensitive text.
        /// </summary>
        HIPAA_STD checkIAIABC()
        {
            var rc = HIPAA_STD.Unknown;
            foreach (var st in this)
            {
                if (st.TransactionID == "837" && st.ImplementationConvention == "005010I20")
                {
                    rc = HIPAA_STD.IAIABC_837;
                    break;
                }
            }
            return rc;
        }
    }
}
