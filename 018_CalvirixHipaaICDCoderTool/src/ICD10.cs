/*
 * Loads four medical code tables from the file paths held in user settings and searches them by
 * code prefix or by description text. getDictionary reads each table the first time it is asked
 * for, through readFile, which hands each nonblank line to the parser for that table's format, and
 * caches the resulting code-keyed dictionary in a field. The caches stay until Reset clears them,
 * and then the next search rereads the file from the current settings path. Both search methods
 * catch errors, show them in a message box and return the matches collected so far, which may be
 * none.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Calvirix.Hipaa.ICDCoderTool.Properties;
using System.Windows.Forms;

namespace Calvirix.Hipaa.ICDCoderTool
{
    public class ICD10
    {
        private const String _ICD10CM = "icd10cm_order_2013.txt";

        private const String _ICD10PCS = "icd10pcs_order_2013.txt";

        private const String _ICD9CM = "CMS31_DESC_LONG_DX.txt";

        private const String _ICD9PCS = "CMS31_DESC_LONG_SG.txt";

        /// <summary>
        /// Per-table caches keyed by code without a decimal point; null means the table has not
        /// been loaded yet.
        /// </summary>
        private Dictionary<String, rec> _10CM;
        private Dictionary<String, rec> _10PCS;
        private Dictionary<String, rec> _9CM;
        private Dictionary<String, rec> _9PCS;

        /// <summary>
        /// Clearing the caches makes the next search reload from whatever path the settings hold at
        /// that moment.
        /// </summary>
        public void Reset()
        {
            _10CM = null;
            _10PCS = null;
            _9CM = null;
            _9PCS = null;

        }
        /// <summary>
        /// Search for codes that contain the partial code.
        /// </summary>
        /// <param name="table">Table to search.</param>
        /// <param name="sPartialCode">Partial code to search.</param>
        /// <returns>List of codes with description.</returns>
        public List<String> SearchCodes(ICD table, String sPartialCode)
        {
            List<String> lstCode = new List<string>();

            try
            {
                // Only the first dot is removed, because stored keys carry none: "A00.1" becomes
                // "A001".
                Int32 index = sPartialCode.IndexOf(".");

                if (index >= 0)
                {
                    sPartialCode = sPartialCode.Remove(index, 1);
                }

                sPartialCode = sPartialCode.ToUpper();

                Dictionary<String, rec> dictionary = this.getDictionary(table);
                Int32 iLenPartial = sPartialCode.Length;

                foreach (KeyValuePair<String, rec> kvp in dictionary)
                {
                    // The length check keeps Substring from throwing on keys shorter than the
                    // prefix. An empty prefix matches every key, and "A001" matches "A0010" but
                    // not "A00".
                    if ((kvp.Key.Length >= iLenPartial) &&
                        (sPartialCode == kvp.Key.Substring(0, iLenPartial)))
                    {
                        // Each result is the key, a space, a tab and the long description.
                        lstCode.Add(kvp.Key + " \t" + kvp.Value.longDesc);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error:" + ex.Message);
            }
            return lstCode;
        }

        /// <summary>
        /// Search for codes whose description contains the keyword.
        /// </summary>
        /// <param name="table">Table to search.</param>
        /// <param name="sKeyword">Keyword to search for in the descriptions.</param>
        /// <returns>List of codes with description.</returns>
        public List<String> SearchDescriptions(ICD table, String sKeyword)
        {
            List<String> lstCode = new List<string>();

            // Both sides are upper-cased, so the match ignores case. This runs outside the try, so
            // a null keyword throws to the caller instead of showing a message.
            sKeyword = sKeyword.ToUpper();

            try
            {
                Dictionary<String, rec> dictionary = this.getDictionary(table);
                String sLongDesc;

                foreach (KeyValuePair<String, rec> kvp in dictionary)
                {
                    sLongDesc = kvp.Value.longDesc.ToUpper();
                    if (sLongDesc.IndexOf(sKeyword) >= 0)
                    {
                        lstCode.Add(kvp.Key + " \t" + kvp.Value.longDesc);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error:" + ex.Message);
            }

            return lstCode;
        }

        /// <summary>
        /// Loads a table on first request. If readFile throws, the field stays null, so a later
        /// call tries the file again. A value matching no case returns null.
        /// </summary>
        private Dictionary<String, rec> getDictionary(ICD table)
        {
            Dictionary<String, rec> dictionary = null;

            switch (table)
            {
                case ICD.ICD10CM:

                    if (this._10CM == null)
                    {
                        this._10CM = this.readFile(ICD.ICD10CM, Settings.Default.ICD10CM);
                    }

                    dictionary = this._10CM;
                    break;

                case ICD.ICD10PCS:

                    if (this._10PCS == null)
                    {
                        this._10PCS = this.readFile(ICD.ICD10PCS, Settings.Default.ICD10PCS);
                    }

                    dictionary = this._10PCS;
                    break;

                case ICD.ICD9CM:

                    if (this._9CM == null)
                    {
                        this._9CM = this.readFile(ICD.ICD9CM, Settings.Default.ICD9CM);
                    }

                    dictionary = this._9CM;
                    break;


                case ICD.ICD9PCS:

                    if (this._9PCS == null)
                    {
                        this._9PCS = this.readFile(ICD.ICD9PCS, Settings.Default.ICD9PCS);
                    }

                    dictionary = this._9PCS;
                    break;


            }

            return dictionary;
        }

        private String format9Code(String s)
        {
            if (s.Length > 3)
            {
                s = s.Insert(3, ".");
            }

            if (s.Length < 6)
            {
                s = s + "   ";
            }

            return s.Substring(0, 6);
        }

        /// <summary>
        /// A missing file throws before anything is read. A malformed line or a duplicate code,
        /// which Dictionary.Add rejects, throws out of the loop, and the partly filled dictionary
        /// is dropped because getDictionary never stores it.
        /// </summary>
        private Dictionary<String, rec> readFile(ICD table, String sFile)
        {
            if (!File.Exists(sFile))
            {
                throw new Exception("Could not find code file.  Check your configuration.");
            }

            Dictionary<String, rec> dictionary = new Dictionary<string, rec>();

            using (StreamReader sr = new StreamReader(sFile))
            {
                while (true)
                {
                    String s = sr.ReadLine();
                    if (s == null)
                    {
                        break;
                    }
                    // Trimming removes leading whitespace, so the fixed column offsets in the
                    // parsers count from the first non-blank character.
                    s = s.Trim();
                    if (s.Length <= 0)
                    {
                        continue;
                    }

                    switch (table)
                    {
                        case ICD.ICD10CM:
                        case ICD.ICD10PCS:
                            // ORDER         Order number, 5-character string which is the unique record identifier
                            // <space>
                            // CODE          ICD-10-CM/PCS code, 7-character string with no decimal point (e.g., A0000
                            // or 0016070)
                            // <space>
                            // HDR           Header flag,1-character string, (1=header-does not describe a procedure, 0 =
                            // no header-describes a procedure)
                            // <space>
                            // SHORT DESC    Short description, 60 character
                            // <space>
                            // LONG DESC     Long description, variable length, max of 300 characters
                            // <space>
                            this.add10Code(s, dictionary);
                            break;

                        case ICD.ICD9CM:
                            this.add9CM(s, dictionary);
                            break;

                        case ICD.ICD9PCS:
                            this.add9PCS(s, dictionary);
                            break;
                    }
                }
            }

            return dictionary;
        }

        /// <summary>
        /// Parses the fixed-column layout: order in 0–4, code in 6–12, header flag in 14, short
        /// description in 16–75 and long description from 77, with spaces required at 5, 13, 15 and
        /// 76. A line shorter than 77 characters makes Substring throw ArgumentOutOfRangeException.
        /// </summary>
        private void add10Code(String s, Dictionary<String, rec> dictionary)
        {
            if (s.Substring(5, 1) != " " ||
                s.Substring(13, 1) != " " ||
                s.Substring(15, 1) != " " ||
                s.Substring(76, 1) != " ")
            {
                throw new Exception("Invalid line, expecting blank character:" + Environment.NewLine + s);
            }

            Int32 iOrder;

            // The order number is parsed only to check the line; its value is not kept.
            if (!Int32.TryParse(s.Substring(0, 5), out iOrder))
            {
                throw new Exception("Invalid order number:" + s);
            }

            rec decs = new rec();

            // Trimming lets shorter codes such as a four-character one be stored without padding,
            // matching how SearchCodes compares prefixes.
            String sCode = s.Substring(6, 7).Trim();
            String sHeaderFlag = s.Substring(14, 1);

            // The header flag is only validated. Header and non-header rows are both added.
            switch (sHeaderFlag)
            {
                case "0":
                case "1":
                    break;
                default:
                    throw new Exception("Invalid header flag:" + s);
            }


            decs.longDesc = s.Substring(77, s.Length - 77).Trim();

            dictionary.Add(sCode, decs);
        }

        /// <summary>
        /// Code is taken from the first five columns and the description from column 6 on. A line
        /// of six characters or fewer is skipped silently, which also keeps Substring(0, 5) in
        /// range. For example, "12345 Text" gives key "12345" and description "Text".
        /// </summary>
        private void add9CM(String s, Dictionary<String, rec> dictionary)
        {
            Int32 len = s.Length;

            if (len > 6)
            {
                rec decs = new rec();

                String sCode = s.Substring(0, 5).Trim();
                decs.longDesc = s.Substring(6, len - 6).Trim();

                dictionary.Add(sCode, decs);
            }
        }

        /// <summary>
        /// Same scheme as add9CM, but with a four-column code and the description from column 5, so
        /// a line of five characters or fewer is skipped.
        /// </summary>
        private void add9PCS(String s, Dictionary<String, rec> dictionary)
        {
            Int32 len = s.Length;

            if (len > 5)
            {
                rec decs = new rec();

                String sCode = s.Substring(0, 4).Trim();
                decs.longDesc = s.Substring(5, len - 5).Trim();

                dictionary.Add(sCode, decs);
            }
        }

        /// <summary>
        /// Holds only the long description; the short description and header flag read by add10Code
        /// are not kept.
        /// </summary>
        public class rec
        {
            public String longDesc { get; set; }
        }
    }
}
