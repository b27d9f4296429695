/*
 * Translates REF and PRV qualifier codes into readable descriptions. Both tables are filled once
 * in the static constructor and are only read afterwards. Lookups upper-case the code first and
 * return an "Unknown ..." text containing the upper-cased code instead of failing.
 */
using System;
using System.Collections.Generic;

namespace Calvirix.Hipaa.Data
{
    public static class LookupTable
    {
        #region REF*

        /// <summary>
        /// Keys are stored upper-case, which the lookups rely on since they upper-case their input
        /// before searching.
        /// </summary>
        static Dictionary<string, string> _RefQualifier = new Dictionary<string, string>();
        static Dictionary<string, string> _PrvQualifier = new Dictionary<string, string>();
        /// <summary>
        /// Dictionary.Add throws on a duplicate key, so adding an existing code here would make the
        /// type initializer fail and leave every LookupTable call throwing.
        /// </summary>
        static LookupTable()
        {
            _RefQualifier.Add("0B", "State License Number");
            _RefQualifier.Add("1C", "Medicare Provider Number");
            _RefQualifier.Add("1D", "Medicaid Provider Number");
            _RefQualifier.Add("1J", "Facility ID Number");
            _RefQualifier.Add("4A", "Personal Identification Number (PIN)");
            _RefQualifier.Add("CT", "Contract Number");
            _RefQualifier.Add("EL", "Electronic device pin number");
            _RefQualifier.Add("EO", "Submitter Identification Number");
            _RefQualifier.Add("HPI", "CMS National Provider Identifier");
            _RefQualifier.Add("JD", "User Identification");
            _RefQualifier.Add("N5", "Provider Plan Network Identification Number");
            _RefQualifier.Add("N7", "Facility Network Identification Number");
            _RefQualifier.Add("Q4", "Prior Identifier Number");
            _RefQualifier.Add("SY", "Social Security Number");
            _RefQualifier.Add("TJ", "Federal Taxpayer’s Identification Number");

            _PrvQualifier.Add("AD", "Admitting Physician");
            _PrvQualifier.Add("AT", "Attending Physician");
            _PrvQualifier.Add("BI", "Billing Physician");
            _PrvQualifier.Add("CO", "Consulting Physician");
            _PrvQualifier.Add("CV", "Covering Physician");
            _PrvQualifier.Add("H", "Hospital");
            _PrvQualifier.Add("HH", "Home Health Care");
            _PrvQualifier.Add("LA", "Laboratory");
            _PrvQualifier.Add("OT", "Other Physician");
            _PrvQualifier.Add("P1", "Pharmacist");
            _PrvQualifier.Add("P2", "Pharmacy");
            _PrvQualifier.Add("PC", "Primary Care Physician");
            _PrvQualifier.Add("PE", "Performing Physician");
            _PrvQualifier.Add("R", "Rural Health Clinic");
            _PrvQualifier.Add("RF", "Referring Physician");
            _PrvQualifier.Add("SB", "Submitting Physician");
            _PrvQualifier.Add("SK", "Skilled Nursing Facility");
            _PrvQualifier.Add("SU", "Supervising Physician");



        }

        /// <summary>
        /// For example, "hpi" becomes "HPI" and finds "CMS National Provider Identifier", while
        /// "zz" returns "Unknown REF Qualifier:ZZ". A null argument throws at ToUpper.
        /// </summary>
        public static string RefQualifer(string s)
        {
            s=s.ToUpper();
            if (_RefQualifier.ContainsKey(s))
                return _RefQualifier[s];
            
            return "Unknown REF Qualifier:" + s;
            
        }
        /// <summary>
        /// Works like RefQualifer against the PRV table. For example, "rf" returns "Referring
        /// Physician" and "xx" returns "Unknown PRV Qualifier:XX".
        /// </summary>
        public static string PrvQualifer(string s)
        {
            s=s.ToUpper();
            if (_PrvQualifier.ContainsKey(s))
                return _PrvQualifier[s];
            
            return "Unknown PRV Qualifier:" + s;
            
        }
        #endregion
    }
}
