/*
 * Reads contact persons from PER segments and formats their phone and email details. USContact
 * builds one USContactPerson per PER segment, storing its function code, its name and up to three
 * qualifier/value pairs. USContactPerson turns qualifiers into readable labels from a fixed table
 * when rendering. GetTelNoFrom1stPerson splits a TE number into an area code and a local number
 * with three private helpers.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Calvirix.Edi.Bin;

namespace Calvirix.Hipaa.Data
{
    public class USContact
    {
        public List<USContactPerson> ContactPersons { get; set; }

        public USContact(clsNodeD ndRoot)
        {
            ContactPersons = new List<USContactPerson>();
            // Element 1 is the function code and element 2 the name. Elements 3/4, 5/6 and 7/8 are
            // qualifier/value pairs, each added only when its qualifier is non-empty.
            List<clsNodeD> nds = CUtil.LocateSegments(ndRoot, "PER");
            if (nds.Count > 0)
            {
                foreach (clsNodeD nd in nds)
                {
                    USContactPerson per = new USContactPerson(CUtil.GetDE(nd, 1), CUtil.GetDE(nd, 2));
                    string sType;
                    if (!string.IsNullOrEmpty(sType = CUtil.GetDE(nd, 3)))
                    {
                        per.ContactMethods.Add(sType, CUtil.GetDE(nd, 4));
                    }
                    if (!string.IsNullOrEmpty(sType = CUtil.GetDE(nd, 5)))
                    {
                        per.ContactMethods.Add(sType, CUtil.GetDE(nd, 6));
                    }
                    if (!string.IsNullOrEmpty(sType = CUtil.GetDE(nd, 7)))
                    {
                        per.ContactMethods.Add(sType, CUtil.GetDE(nd, 8));
                    }
                    ContactPersons.Add(per);
                }
            }
        }


        /// <summary>
        /// Despite the name, it scans every person and every code, and each TE match overwrites the
        /// outputs. The results therefore come from the last TE code found. With no TE code, all
        /// three outputs stay "".
        /// </summary>
        public void GetTelNoFrom1stPerson(out string Name, out string AreaCode, out string TelNo)
        {
            Name = "";
            AreaCode = "";
            TelNo = "";
            foreach(USContactPerson cp in ContactPersons)
            {
                foreach(QuoteCode code in cp.ContactMethods.Codes)
                {
                    if (code.Qualifier == "TE")
                    {
                        Name = cp.Name;

                        string tel = CleanTelNo(code.Code);
                        AreaCode = GetAreaCode(tel);
                        TelNo = GetTelNo(tel);
                    }
                }
            }
        }

        /// <summary>
        /// Keeps letters and digits and drops everything else. Example: "(212) 555-0100" becomes
        /// "2125550100". A null code gives "".
        /// </summary>
        private string CleanTelNo(string code)
        {
            string sar = "";
            if (code != null)
            {
                char[] ca = code.ToCharArray();
                for (int i = 0; i < ca.Length; i++)
                {
                    if (char.IsLetterOrDigit(ca[i])) sar += ca[i].ToString();
                }
            }
            return sar;
        }

        /// <summary>
        /// Only a cleaned number of exactly ten characters is split, so letters kept from an
        /// extension change the length and stop the split.
        /// </summary>
        private string GetAreaCode(string s)
        {
            if (s.Length == 10) return s.Substring(0, 3);
            return "";
        }
        /// <summary>
        /// Example: "2125550100" gives "5550100". A seven-character "5550100" is returned whole,
        /// with an empty area code.
        /// </summary>
        private string GetTelNo(string s)
        {
            if (s.Length == 10) return s.Substring(3, 7);
            return s;
        }


        /// <summary>
        /// Writes "Name methods;" for each person back to back, with an empty string for no
        /// persons.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            foreach (USContactPerson cp in ContactPersons)
            {
                sb.Append(cp.Name);
                sb.Append(" " + cp.ContactMethods.ToString() + ";");
            }
            return sb.ToString(0, sb.Length);
        }
    }


    public class USContactPerson
    {
        /// <summary>
        /// Maps PER qualifiers to the labels used by ContactPhone and Method2String through
        /// CView.CodeLookup.
        /// </summary>
        private static Dictionary<string, string> _Methods = new Dictionary<string, string>
        {
            {"AP", "Alternate Tel"},
            {"BN", "Beeper"},
            {"CP", "Cell"},
            {"EM", "EMail"},
            {"EX", "Tel Ext"},
            {"FX", "Fax"},
            {"HP", "Home"},
            {"TE", "Tel"},
            {"WP", "Work"}
        };
        public string Name { get; set; }
        public string FunctionCode { get; set; }
        public QuoteCodes ContactMethods { get; set; }

        public USContactPerson(string functionCode, string name)
        {
            FunctionCode = functionCode;
            Name = name;
            ContactMethods = new QuoteCodes();
        }


        /// <summary>
        /// Joins only the phone-type qualifiers (AP, CP, EX, HP, TE, WP), leaving out beeper, fax
        /// and email. Example: "Tel: 2125550100, Cell: 2125550111". It returns null when none
        /// match.
        /// </summary>
        public string ContactPhone()
        {
            string ssar = null;
            foreach (QuoteCode q in ContactMethods.Codes)
            {
                string qualifier = q.Qualifier;
                if (qualifier == "AP" ||
                    qualifier == "CP" ||
                    qualifier == "EX" ||
                    qualifier == "HP" ||
                    qualifier == "TE" ||
                    qualifier == "WP")
                {
                    if (ssar != null) ssar += ", ";
                    ssar += CView.CodeLookup(_Methods, q.Qualifier) + ": " + q.Code;
                }
            }
            return ssar;
        }


        /// <summary>
        /// Returns the first EM value in list order, or null when there is none.
        /// </summary>
        public string ContactEamil()
        {
            foreach (QuoteCode q in ContactMethods.Codes)
            {
                if (q.Qualifier == "EM")
                {
                    return q.Code;
                }
            }
            return null;
        }



        /// <summary>
        /// With no contact methods, Method2String gives null, so the result is the name followed by
        /// ", ".
        /// </summary>
        public override string ToString()
        {
            ContactMethods.ToString();
            return Name + ", " + Method2String();
        }

        /// <summary>
        /// Like ContactPhone but covers every qualifier, fax and email included, and returns null
        /// for an empty list.
        /// </summary>
        public string Method2String()
        {
            string ssar = null;
            foreach (QuoteCode q in ContactMethods.Codes)
            {
                if (ssar != null) ssar += ", ";
                ssar += CView.CodeLookup(_Methods, q.Qualifier) + ": " + q.Code;
            }
            return ssar;
        }
    }
}
