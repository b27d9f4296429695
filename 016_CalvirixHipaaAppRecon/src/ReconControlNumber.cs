/*
 * Pairs 837 claims with 835 claim payments by patient control number. Execute first checks that
 * claim control numbers are unique, then matches regardless of that result, returning the
 * duplicate message or null. Matching groups payments by control number and hands each group to
 * the first claim carrying that number.
 */
using System;
using System.Collections.Generic;

using Calvirix.Hipaa.Data;
using Calvirix.Hipaa.Data.H837;
using Calvirix.Hipaa.Data.H835;

namespace Calvirix.Hipaa.App.Recon
{
    internal static class ReconControlNumber
    {
        /// <summary>
        /// A duplicate claim number does not stop reconciliation; its message is returned to the
        /// caller instead of thrown.
        /// </summary>
        internal static string Execute(List<RcClaim> Claims, List<ClaimPmt> Payments)
        {
            string ret = null;
            try
            {
                CheckDuplicateClaim(Claims);
            }
            catch(Exception ex)
            {
                ret = ex.Message;
            }
            ReconClaim(Claims, Payments);

            return ret;
        }

        /// <summary>
        /// Matching compares control numbers as exact strings. A matched group is removed, so a
        /// second claim with the same number gets no payments, and payments with no matching claim
        /// are simply dropped.
        /// </summary>
        internal static void ReconClaim(List<RcClaim> Claims, List<ClaimPmt> Payments)
        {
            Dictionary<string, List<ClaimPmt>> dic = new Dictionary<string, List<ClaimPmt>>();

            foreach (var p in Payments)
            {
                if(dic.ContainsKey(p.PatientControlNo))
                {
                    dic[p.PatientControlNo].Add(p);
                }
                else
                {
                    List<ClaimPmt> pmts = new List<ClaimPmt> { p };
                    dic.Add(p.PatientControlNo, pmts);
                }
            }
            foreach (var c in Claims)
            {
                if (dic.ContainsKey(c.ControlNumber))
                {
                    List<ClaimPmt> pmts = dic[c.ControlNumber];
                    // One payment goes to Payment835, two or more go to Payments835 as the whole
                    // list.
                    if(pmts.Count == 1)
                    {
                        c.Payment835 = pmts[0];
                    }
                    else
                    {
                        c.Payments835 = pmts;
                    }
                    dic.Remove(c.ControlNumber);
                }
            }

        }

        /// <summary>
        /// Throws at the first repeated control number, reporting whether both claims came from the
        /// same file or from two different files.
        /// </summary>
        private static void CheckDuplicateClaim(List<RcClaim> Claims)
        {
            Dictionary<string, RcClaim> dic = new Dictionary<string, RcClaim>();
            foreach(RcClaim claim in Claims)
            {
                if (dic.ContainsKey(claim.ControlNumber))
                {
                    if(claim.FileName == dic[claim.ControlNumber].FileName)
                    {
                        throw new Exception("file:" + claim.FileName + " has two claims with same Patient Control Number:" + claim.ControlNumber + "");
                    }
                    else
                    {
                        throw new Exception("Claims in file:" + claim.FileName + " and " + dic[claim.ControlNumber].FileName + " have same Patient Control Number:" + claim.ControlNumber + ""); 
                    }
                }
                dic.Add(claim.ControlNumber, claim);
            }
        }
    }
}
