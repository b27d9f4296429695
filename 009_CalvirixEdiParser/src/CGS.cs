/*
 * Models one functional group (GS through GE) over the shared segment list of an EdiFile. The
 * constructor takes the group's first and last segment indices and its already built transaction
 * sets, and links each set back to the group. It then splits GS and GE on the file's element
 * delimiter and records every problem as a note on Ack instead of throwing. The checks cover
 * element counts, field lengths, date and time, control number syntax, duplicate ST control
 * numbers, the GE set count and the header/trailer control number match. Finally it classifies the
 * group into a HIPAA_STD value. GS, GE and enumeration read the shared segments on each call, so
 * those segments must stay unchanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Calvirix.Edi.Parser
{
    public class CGS : IEnumerable<CST>
    {
        private EdiFile _edi = null;
        /// <summary>
        /// Inclusive indices of the GS and GE segments in EdiFile.Segments.
        /// </summary>
        private int _nFirst = 0;
        private int _nLast = 0;
        private List<CST> _STs = null;

        public HIPAA_STD Hipaa_Std { get; private set; }
        public CISA ISA { get; set; }
        public string FunctionID { get; set; }
        public string SenderAppCode { get; set; }
        public string ReceiverAppCode { get; set; }
        public string Date { get; set; }
        public string Time { get; set; }
        public string ControlNumber { get; set; }
        /// <summary>
        /// Numeric GS06, or -1 when GS06 fails the syntax check; CISA uses it to detect duplicate
        /// groups.
        /// </summary>
        public int ControlNum { get; set; }
        public string AgencyCode { get; set; }
        public string Version { get; set; }
        public int TsCountInGE { get; set; }
        /// <summary>
        /// Group-level acknowledgement notes; it is created before any validation writes to it.
        /// </summary>
        public FunctioanGroupStatus Ack;

        public CGS(EdiFile edi, int nFirst, int nLast, List<CST> STs)
        {
            _edi = edi;
            _nFirst = nFirst;
            _nLast = nLast;
            _STs = STs;
            // Back-links are set first so that each CST can reach this group.
            foreach (CST st in STs)
            {
                st.GS = this;
            }
            Ack = new FunctioanGroupStatus();
            string s = edi.Segments[nFirst];
            string[] ss = s.Split(edi.DeDelimiter);
            // A valid GS has 9 parts, the segment ID plus GS01–GS08. Any other count is noted as a
            // rejection but parsing continues, and missing elements read as empty text.
            if (ss.Length != 9) Ack.AddNote(AK901Code.Rejected, AK905Code.FunctionalGroupNotSupported);
            FunctionID = ss.Length > 1 ? ss[1] : "";
            SenderAppCode = ss.Length > 2 ? ss[2] : "";
            ReceiverAppCode = ss.Length > 3 ? ss[3] : "";
            Date = ss.Length > 4 ? ss[4] : "";
            Time = ss.Length > 5 ? ss[5] : "";
            ControlNumber = ss.Length > 6 ? ss[6] : "";
            AgencyCode = ss.Length > 7 ? ss[7] : "";
            Version = ss.Length > 8 ? ss[8] : "";

            //Validate fields
            if (FunctionID.Length != 2) Ack.AddNote(AK901Code.Rejected, AK905Code.FunctionalGroupNotSupported);
            // Application codes must be 2 to 15 characters long.
            if (SenderAppCode.Length < 2 || SenderAppCode.Length > 15) Ack.AddNote(AK901Code.Rejected, AK905Code.FunctionalGroupNotSupported);
            if (ReceiverAppCode.Length < 2 || ReceiverAppCode.Length > 15) Ack.AddNote(AK901Code.Rejected, AK905Code.FunctionalGroupNotSupported);
            if (!ValidGS.ValidDate8(Date) || !ValidGS.ValidTime(Time)) Ack.AddNote(AK901Code.Rejected, AK905Code.FunctionalGroupNotSupported);

            // The TryParse result is not checked; if it fails, ControlNum is left at 0.
            if (ValidGS.ValidControlNumber(ControlNumber))
            {
                int n;
                int.TryParse(ControlNumber, out n);
                ControlNum = n;
            }
            else
            {
                ControlNum = -1;
                Ack.AddNote(AK901Code.Rejected, AK905Code.GroupControlNumberViolatesSyntax);
            }

            // The agency code must be 1 or 2 characters, and the version (below) 1 to 12.
            if (AgencyCode.Length == 0 || AgencyCode.Length > 2) Ack.AddNote(AK901Code.Rejected, AK905Code.FunctionalGroupNotSupported);

            if (Version.Length == 0 || Version.Length > 12) Ack.AddNote(AK901Code.Rejected, AK905Code.FunctionalGroupVersionNotSupported);

            //Validate TS Ctrl numbers. ST(FG) Ctrl Number is 9 chars long maximum
            List<string> ctrls = new List<string>();
            // Duplicate ST control numbers: the first occurrence is accepted and each later set
            // with the same value gets a rejection note on its own Ack. For example, sets 0001,
            // 0002, 0001 flag only the third. Comparison is exact string equality, so 0001 and 1
            // are different.
            foreach (CST st in _STs)
            {
                if (ctrls.Contains(st.ControlNumber))
                {
                    st.Ack.AddNote(AK501Code.Rejected, AK502Code.MissingOrInvalidTransactionSetControlNumber);    //ST-AK501
                }
                else ctrls.Add(st.ControlNumber);

            }

            // Runs after the sets are linked, because its fallbacks inspect each set's
            // TransactionID and ImplementationConvention.
            setGsType();

            string e = edi.Segments[nLast];
            ss = e.Split(edi.DeDelimiter);
            // GE must split into 3 parts: segment ID, included set count and group control number.
            if (ss.Length != 3) Ack.AddNote(AK901Code.Rejected, AK905Code.FunctionalGroupNotSupported);
            //1. Rels Control Number of ST groups
            TsCountInGE = 0;
            int nTs;
            if (ss.Length > 1)
            {
                // TsCountInGE stays 0 when GE01 is not an integer.
                if (!int.TryParse(ss[1], out nTs)) Ack.AddNote(AK901Code.Rejected, AK905Code.NumberOfIncludedTransactionSetsDoesNotMatchActualCount);
                else
                {
                    TsCountInGE = nTs;
                    if (nTs != _STs.Count) Ack.AddNote(AK901Code.Rejected, AK905Code.NumberOfIncludedTransactionSetsDoesNotMatchActualCount);
                }
            }
            if (ss.Length > 2)
            {
                // A malformed GE02 returns here and skips only the header/trailer comparison,
                // which is the final step.
                if (!ValidGS.ValidControlNumber(ss[2]))
                {
                    Ack.AddNote(AK901Code.Rejected, AK905Code.GroupControlNumberViolatesSyntax);
                    return;
                }
                int nControl;
                int.TryParse(ss[2], out nControl);
                // Compared numerically, so 0001 in GS and 1 in GE match. The comparison is skipped
                // when GS06 does not parse as an integer.
                if (int.TryParse(ControlNumber, out nTs) && nControl != nTs) Ack.AddNote(AK901Code.Rejected, AK905Code.FunctionalGroupControlNumberInHeaderAndTrailerDoNotMatch);
            }
        }

        public string[] GS
        {
            // Splits the segment again on every call and returns a new array.
            get { return _edi.Segments[_nFirst].Split(_edi.DeDelimiter); }
        }

        public string[] GE
        {
            get { return _edi.Segments[_nLast].Split(_edi.DeDelimiter); }
        }

        public int StCount
        {
            get { return _STs.Count; }
        }

        public IEnumerator<CST> GetEnumerator()
        {
            foreach (CST st in _STs)
            {
                yield return st;
            }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Classifies the group. GS01 of FA means an acknowledgement group, and its type comes from
        /// the sets. Otherwise GS08 is searched for a 5010 or 4010 marker, then for a guide
        /// identifier, and GS01 must match the functional ID paired with that identifier; for
        /// example, HC with X222 gives X5010_837P. Matching uses trimmed, upper-cased text and
        /// substring search, so the first matching branch wins. Any unmatched case leaves Unknown,
        /// which triggers the IAIABC fallback.
        /// </summary>
        private void setGsType()
        {
            Hipaa_Std = HIPAA_STD.Unknown;
            string[] ss = GS;
            // With fewer than 9 parts neither key is read, and only the IAIABC fallback can set a
            // type.
            if (ss.Length > 8)
            {
                string subkey1 = ss[1].Trim().ToUpper();
                string subkey2 = ss[8].Trim().ToUpper();

                if (subkey1 == "FA") Hipaa_Std = STtype();
                else if (subkey2.IndexOf("5010") >= 0)
                {
                    if (subkey2.IndexOf("X279") >= 0)
                    {
                        if (subkey1 == "HS") Hipaa_Std = HIPAA_STD.X5010_270;
                        if (subkey1 == "HB") Hipaa_Std = HIPAA_STD.X5010_271;
                    }
                    else if (subkey2.IndexOf("X212") >= 0)
                    {
                        if (subkey1 == "HR") Hipaa_Std = HIPAA_STD.X5010_276;
                        if (subkey1 == "HN") Hipaa_Std = HIPAA_STD.X5010_277;
                    }
                    else if (subkey2.IndexOf("X217") >= 0)
                    {
                        if (subkey1 == "HI") Hipaa_Std = HIPAA_STD.X5010_278;
                    }
                    else if (subkey2.IndexOf("X218") >= 0)
                    {
                        if (subkey1 == "RA") Hipaa_Std = HIPAA_STD.X5010_820;
                    }
                    else if (subkey2.IndexOf("X220") >= 0)
                    {
                        if (subkey1 == "BE") Hipaa_Std = HIPAA_STD.X5010_834;
                    }
                    else if (subkey2.IndexOf("X221") >= 0)
                    {
                        if (subkey1 == "HP") Hipaa_Std = HIPAA_STD.X5010_835;
                    }
                    else if (subkey2.IndexOf("X222") >= 0)
                    {
                        if (subkey1 == "HC") Hipaa_Std = HIPAA_STD.X5010_837P;
                    }
                    else if (subkey2.IndexOf("X223") >= 0)
                    {
                        if (subkey1 == "HC") Hipaa_Std = HIPAA_STD.X5010_837I;
                    }
                    else if (subkey2.IndexOf("X224") >= 0)
                    {
                        if (subkey1 == "HC") Hipaa_Std = HIPAA_STD.X5010_837D;
                    }
                    else if (subkey2.IndexOf("X214") >= 0)
                    {
                        if (subkey1 == "HN") Hipaa_Std = HIPAA_STD.X5010_277CA;
                    }
                    else
                    {
                        Hipaa_Std = HIPAA_STD.Unknown;
                    }
                }
                else if (subkey2.IndexOf("4010") >= 0)
                {
                    if (subkey2.IndexOf("X092") >= 0)
                    {
                        if (subkey1 == "HS") Hipaa_Std = HIPAA_STD.X4010_270;
                        if (subkey1 == "HB") Hipaa_Std = HIPAA_STD.X4010_271;
                    }
                    else if (subkey2.IndexOf("X093") >= 0)
                    {
                        if (subkey1 == "HR") Hipaa_Std = HIPAA_STD.X4010_276;
                        if (subkey1 == "HN") Hipaa_Std = HIPAA_STD.X4010_277;
                    }
                    else if (subkey2.IndexOf("X094") >= 0)
                    {
                        if (subkey1 == "HI") Hipaa_Std = HIPAA_STD.X4010_278;
                    }
                    else if (subkey2.IndexOf("X061") >= 0)
                    {
                        if (subkey1 == "RA") Hipaa_Std = HIPAA_STD.X4010_820;
                    }
                    else if (subkey2.IndexOf("X095") >= 0)
                    {
                        if (subkey1 == "BE") Hipaa_Std = HIPAA_STD.X4010_834;
                    }
                    else if (subkey2.IndexOf("X091") >= 0)
                    {
                        if (subkey1 == "HP") Hipaa_Std = HIPAA_STD.X4010_835;
                    }
                    else if (subkey2.IndexOf("X098") >= 0)
                    {
                        if (subkey1 == "HC") Hipaa_Std = HIPAA_STD.X4010_837P;
                    }
                    else if (subkey2.IndexOf("X096") >= 0)
                    {
                        if (subkey1 == "HC") Hipaa_Std = HIPAA_STD.X4010_837I;
                    }
                    else if (subkey2.IndexOf("X097") >= 0)
                    {
                        if (subkey1 == "HC") Hipaa_Std = HIPAA_STD.X4010_837D;
                    }
                    else
                    {
                        Hipaa_Std = HIPAA_STD.Unknown;
                    }
                }
                else Hipaa_Std = HIPAA_STD.Unknown;
            }

            // Applies both to groups GS could not classify and to FA groups without a 997 or 999
            // set.
            if (Hipaa_Std == HIPAA_STD.Unknown) Hipaa_Std = checkIAIABC();
        }

        public override string ToString()
        {
            // Missing GS elements show as empty text.
            return string.Format("GS type:{0} Ctrl:{1}", FunctionID, ControlNumber);
        }

        /// <summary>
        /// Returns FA_997 or FA_999 from the first set whose TransactionID is 997 or 999, and
        /// Unknown if there is none.
        /// </summary>
        private HIPAA_STD STtype()
        {
            HIPAA_STD ret = HIPAA_STD.Unknown;
            foreach (CST st in this)
            {
                if (st.TransactionID == "997")
                {
                    ret = HIPAA_STD.FA_997;
                    break;
                }
                else if (st.TransactionID == "999")
                {
                    ret = HIPAA_STD.FA_999;
                    break;
                }
            }
            return ret;
        }

        /// <summary>
        /// The first set with TransactionID 837 and ST03 exactly 005010I20 marks the group as
        /// IAIABC_837; otherwise the result is Unknown.
        /// </summary>
        private HIPAA_STD checkIAIABC()
        {
            HIPAA_STD ret = HIPAA_STD.Unknown;
            foreach (CST st in this)
            {
                if (st.TransactionID == "837" && st.ImplementationConvention == "005010I20")
                {
                    ret = HIPAA_STD.IAIABC_837;
                    break;
                }
            }
            return ret;
        }
    }
}
