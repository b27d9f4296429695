/*
 * Holds helpers shared by 835 detail layouts: subclasses implement ClaimPayment and use these
 * methods to turn claim and service-line data into cell values. Adjustments are matched by a
 * "Group:Reason" key. Four common keys get their own columns, and the rest are written out as
 * text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Calvirix.Edi.Bin;
using Calvirix.Hipaa.App.Def;
using Calvirix.Hipaa.Data;
using Calvirix.Hipaa.Data.Segment;
using Calvirix.Hipaa.Data.H835;

namespace Calvirix.Hipaa.App.HipaaExport.Hipaa835R3
{
    abstract class H835DetailBase
    {
        public abstract HipaaSheet ClaimPayment(List<C835> c835s, bool DuplicateRow);

        protected string typeOfBill(ClaimPmt claim)
        {
            // A missing part adds nothing, so facility "11" with no frequency gives "11". Only
            // when both are missing is the result null instead of an empty string.
            if (claim.FacilityTypeCode == null && claim.FrequencyCode == null)
                return null;
            return claim.FacilityTypeCode + claim.FrequencyCode;
        }

        protected string RemarkCodes(List<String> remarkCodes)
        {
            string s = "";
            foreach (string code in remarkCodes)
            {
                if (s.Length > 0)
                    s += ",";
                s += code;
            }
            return s;
        }

        protected DateTime? claimReceivedDate(ClaimPmt pmt)
        {
            foreach (var d in pmt.DTMs)
            {
                if (d.Qualifier == "050")
                    return EdiDate.ParseDateTime(d.Date);
            }
            return null;
        }


        // loop for the code, then summary of all other codes
        static List<string> _CommonAdjs = new List<string> { "PR:1", "PR:2", "PR:3", "CO:45" } ;

        /// <summary>
        /// Returns the first adjustment whose GroupCode + ":" + ReasonCode equals key, so a later
        /// duplicate is never shown. A null list or no match gives null.
        /// </summary>
        protected PmtAdjustment GetAdjustment(List<PmtAdjustment> adjustments, string key)
        {
            PmtAdjustment adj = null;
            if (adjustments != null)
                foreach (PmtAdjustment a in adjustments)
                {
                    if ((a.GroupCode + ":" + a.ReasonCode) == key)
                        return a;
                }
            return adj;
        }

        /// <summary>
        /// Lists only keys not in _CommonAdjs, which must stay in step with the keys given their
        /// own columns. Amounts use "#.00": 12.5 gives "(OA:23 12.50)" and 0.5 gives ".50". Returns
        /// null when nothing is left.
        /// </summary>
        protected string MoreAdjustments(List<PmtAdjustment> adjustments)
        {
            string more = null;
            foreach (var a in adjustments)
            {
                // Not one of commonly used adjustments all other goes to this one
                string key = a.GroupCode + ":" + a.ReasonCode;
                if (!_CommonAdjs.Contains(key))
                {
                    if (more != null)
                        more += " ";
                    string amt = a.Amount.HasValue ? a.Amount.Value.ToString("#.00") : "";
                    more += String.Format("({0}:{1} {2})", a.GroupCode, a.ReasonCode, amt);
                }
            }
            return more;
        }

        protected decimal? TotalAdjustmentAmount(List<PmtAdjustment> adjustments)
        {
            // Starting at 0 makes the result 0, never null, for a null or empty list. Missing
            // amounts are skipped.
            decimal? total = 0;
            if (adjustments != null)
                foreach (PmtAdjustment a in adjustments)
                {
                    if (a.Amount != null)
                        total += a.Amount.Value;
                }
            return total;
        }


        protected string GetMedicalRecordNumber(List<REF> Refs)
        {
            foreach (REF r in Refs)
            {
                if (r.IDQualifier == "EA")
                    return r.ID;
            }
            return null;
        }


        // We are using NPI for X12 check and we will remove "XX" if it is there
        protected string IdOrNPI(QuoteCode qc)
        {
            string idOrNPI = null;
            if (qc != null)
            {
                if (qc.Qualifier == "XX")
                    idOrNPI = qc.Code;
                else
                    idOrNPI = qc.ToString();
            }
            return idOrNPI;
        }

        /// <summary>
        /// Always adds exactly two cells, the name and ID or two nulls, so the columns after it
        /// keep their positions.
        /// </summary>
        protected void addNM1(ObjectRow row, USName name)
        {
            if (name != null)
            {
                row.Add(name.ToString());
                row.Add(name.IdCode.ToString());
            }
            else
            {
                row.Add(null);
                row.Add(null);
            }
        }
    }

}
