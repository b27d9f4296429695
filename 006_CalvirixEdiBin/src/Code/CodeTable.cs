/*
 * Loads code tables from text files in one folder and answers code and keyword lookups against
 * them. CodeTables scans the folder once at construction and sorts the files into an ICD-10-CM
 * file, an ICD-9-CM file and generic code files; nothing is read until Get asks for a table by
 * name. Get loads lazily into _tables and returns null for a table that no file defines or whose
 * load failed. Each CodeTable maps a code to its description and supports exact lookup,
 * code-prefix search and description keyword search. Both searches return lines made of the
 * formatted code, a space and a tab, and the description.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace Calvirix.Edi.Bin.Code
{
    internal class CodeTable
    {
        public CodeTable(string sName, string sDesc)
        {
            Name = sName;
            Description = sDesc;
        }
        public String Name;
        public String Description;

        private Dictionary<String, String> _dictionary = new Dictionary<String, String>();
        public void Add(String sKey, String sValue)
        {
            // Dictionary.Add throws ArgumentException on a duplicate code, and that aborts the
            // whole load of the file being read.
            _dictionary.Add(sKey, sValue);
        }
        public String Value(String sKey)
        {
            // A missing code gives an empty string, not null, and Lookup passes it through
            // unchanged.
            if (_dictionary.ContainsKey(sKey))
            {
                return _dictionary[sKey];
            }
            return "";
        }

        /// <summary>
        /// Set only once a table has been read to its end; CodeTables.Get returns null for any
        /// table left false.
        /// </summary>
        public bool ReadOk
        { get; set; }

        public List<String> SearchDescriptions(String sCode)
        {
            List<String> result = new List<string>();
            // Only the query is uppercased and keys are compared as stored, so a key with
            // lower-case letters in the matched prefix is not found.
            sCode = sCode.ToUpper();
            int sCodeLen = sCode.Length;

            foreach (KeyValuePair<String, String> kvp in _dictionary)
            {
                // Prefix match: query "250" matches keys "250", "25000" and "25001". The length
                // check keeps Substring from running past a shorter key, and an empty query
                // matches every key.
                if (kvp.Key.Length >= sCodeLen && sCode == kvp.Key.Substring(0, sCodeLen))
                {
                    result.Add(format9Code(kvp.Key) + " \t" + kvp.Value);
                }
            } // foreach kvp
            return result;
        }
        public List<String> SearchKeywords(String sKeyword)
        {
            List<String> result = new List<string>();
            sKeyword = sKeyword.ToUpper();
            foreach (KeyValuePair<String, String> kvp in _dictionary)
            {
                // Case-insensitive substring test on the description; an empty keyword matches
                // every entry.
                if (kvp.Value.ToUpper().IndexOf(sKeyword) >= 0)
                {
                    result.Add(format9Code(kvp.Key) + " \t" + kvp.Value);
                }
            }
            return result;
        }

        /// <summary>
        /// Builds a display code of at least 6 characters. "25000" becomes "250.00". "V22" is padded
        /// to "V22   ". Longer ICD-10 codes keep all their characters, so "S31912A" becomes
        /// "S31.912A".
        /// </summary>
        private string format9Code(string s)
        {
            if (s.Length > 3)
            {
                s = s.Insert(3, ".");
            }
            // Four-character code: "4019" becomes "401.9", is padded to "401.9   ", and is then
            // cut to the six characters "401.9 ".
            if (s.Length < 6)
            {
                s += "   ";
            }
            // Codes longer than six characters after trimming keep their full length; all others
            // come out exactly six wide, so short entries line up before the tab.
            return s.TrimEnd().Length > 6 ? s.TrimEnd() : s.Substring(0, 6);
        } // format_9_code
    }

    class CodeTables
    {
        /// <summary>
        /// These names are searched case-insensitively inside file names and also serve as keys in
        /// _tables.
        /// </summary>
        public const String ICD9Table = "ICD9CM";
        public const String ICD10Table = "ICD10CM";

        /// <summary>
        /// Generic code files, each of which can hold several tables; the list is emptied after the
        /// first read, so these files are read only once.
        /// </summary>
        List<String> _CodeFiles = new List<String>();
        String _Folder;
        String _ICD9File;
        String _ICD10File;

        Dictionary<String, CodeTable> _tables = new Dictionary<String, CodeTable>();

        public CodeTables(string sFolder)
        {
            _Folder = sFolder;
            // With no folder every field stays empty, and every Get returns null.
            if (!Directory.Exists(_Folder))
            {
                return;
            }
            DirectoryInfo di = new DirectoryInfo(_Folder);
            foreach (FileInfo fi in di.GetFiles("Code*.*"))
            {
                // File names matching "Code*.*" cannot hold a table name at index 0, so any
                // occurrence counts. If several files match one ICD name, the last one enumerated
                // is kept.
                if (fi.Name.ToUpper().IndexOf(ICD10Table) > 0)
                {
                    _ICD10File = fi.FullName;
                    continue;
                }
                else if (fi.Name.ToUpper().IndexOf(ICD9Table) > 0)
                {
                    _ICD9File = fi.FullName;
                    continue;
                }
                _CodeFiles.Add(fi.FullName);
            }
        }

        public CodeTable Get(string sTable)
        {
            // The first request for a name triggers a load; a generic name reads every generic
            // file, which can fill other tables in the same pass.
            if (!_tables.ContainsKey(sTable))
            {
                loadTableFromFile(sTable);
                // Still absent after loading means that no file defined the table or that the load
                // threw.
                if (!_tables.ContainsKey(sTable))
                {
                    return null;
                }
            }
            CodeTable result = _tables[sTable];
            // ICD tables are stored even when their read fails, so a failed table keeps returning
            // null and is never read again.
            if (!result.ReadOk)
            {
                return null;
            }
            return result;
        }
        private void loadTableFromFile(string sTable)
        {
            try
            {
                // ICD names go to their own readers and never fall through to the generic files.
                if (sTable == ICD10Table)
                {
                    if (!String.IsNullOrEmpty(_ICD10File))
                    {
                        readICD10File(_ICD10File);
                    }
                    return;
                }
                else if (sTable == ICD9Table)
                {
                    if (!string.IsNullOrEmpty(_ICD9File))
                    {
                        readICD9File(_ICD9File);
                    }
                    return;
                }
                readCodeFiles();
            }
            catch (Exception ex)
            {
                // Load errors are reported through Trace.Fail and then swallowed, so Get falls
                // back to returning null.
                Trace.Fail("Code table lookup failed:" + sTable, ex.Message);
            }
        }
        private void readCodeFiles()
        {
            // Parsing state lives outside the file loop, so a table opened in one file without its
            // end line keeps taking lines from the next file.
            Boolean bReading = false;
            CodeTable newTable = null;
            String tableName = null;
            try
            {
                foreach (String codeFile in _CodeFiles)
                {
                    using (StreamReader sr = new StreamReader(codeFile))
                    {
                        while (true)
                        {
                            String inputLine = sr.ReadLine();
                            if (inputLine == null)
                            {
                                break;
                            }
                            inputLine = inputLine.Trim();
                            if (inputLine.Length == 0)
                            {
                                continue;
                            }

                            // Lines starting with an apostrophe are skipped as comments.
                            if (inputLine.Substring(0, 1) == "'")
                            {
                                continue;
                            }

                            // While a table is open, a new header line is treated as an ordinary
                            // code line.
                            if (bReading)
                            {
                                // The end line stores the table under its upper-cased name. A name
                                // already in _tables makes Add throw, which ends the read of all
                                // remaining files.
                                if (inputLine.Length >= 9 && inputLine.Substring(0, 9) == "A??*CODEE")
                                {
                                    newTable.ReadOk = true;
                                    _tables.Add(tableName, newTable);
                                    newTable = null;
                                    bReading = false;
                                    continue;
                                }
                                int spaceIdx = inputLine.IndexOf(' ');
                                // A trimmed line with no space in it, such as a bare code, is
                                // skipped.
                                if (spaceIdx > 0)
                                {
                                    String sCode = inputLine.Substring(0, spaceIdx);
                                    String sDescription = inputLine.Substring(spaceIdx, inputLine.Length - spaceIdx).Trim();
                                    newTable.Add(sCode, sDescription);
                                }
                                continue;
                            }
                            else if (inputLine.Length > 9)
                            {
                                // Header "A??*CODE*EB01" splits on '*' into three parts, so
                                // headers[2] is "EB01". A header must be longer than nine
                                // characters, so one with an empty name is ignored.
                                if (inputLine.Substring(0, 9) == "A??*CODE*")
                                {
                                    String[] headers = inputLine.Split('*');
                                    if (headers.Length >= 3)
                                    {
                                        tableName = headers[2].ToUpper();
                                        newTable = new CodeTable(tableName, "No Description");
                                        bReading = true;
                                        continue;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                // This runs even after an exception, so generic files are never read twice, and a
                // table missed by a failed read stays missing.
                _CodeFiles.Clear();
            }
        }

        private void readICD9File(string sFile)
        {
            CodeTable newTable = new CodeTable(ICD9Table, "ICD-9-CM");
            // The flag starts true and is cleared in the catch if any line fails.
            newTable.ReadOk = true;

            try
            {
                using (StreamReader sr = new StreamReader(sFile))
                {
                    while (true)
                    {
                        String inputLine = sr.ReadLine();
                        if (inputLine == null)
                        {
                            break;
                        }
                        inputLine = inputLine.Trim();
                        if (inputLine.Length == 0)
                        {
                            continue;
                        }

                        int spaceIdx = inputLine.IndexOf(' ');
                        // Each line must hold a code, a space and a description; a single line
                        // without a space fails the whole table.
                        if (spaceIdx <= 0)
                        {
                            throw new Exception("Invalid input line:" + inputLine);
                        }
                        String sCode = inputLine.Substring(0, spaceIdx).Trim();
                        String sDescription = inputLine.Substring(spaceIdx + 1, inputLine.Length - spaceIdx - 1).Trim();
                        newTable.Add(sCode, sDescription);
                    }
                }
            }
            catch (Exception)
            {
                newTable.ReadOk = false;
                throw;
            }
            finally
            {
                // The table is stored whether or not reading succeeded; Get tells the two cases
                // apart by ReadOk.
                _tables.Add(ICD9Table, newTable);
            }
        }
        private void readICD10File(string sFile)
        {
            CodeTable newTable = new CodeTable(ICD10Table, "ICD-10-CM");
            newTable.ReadOk = true;
            try
            {
                using (StreamReader sr = new StreamReader(sFile))
                {
                    while (true)
                    {
                        String inputLine = sr.ReadLine();
                        if (inputLine == null)
                        {
                            break;
                        }
                        inputLine = inputLine.Trim();
                        // Fixed-column format: every line, blank ones included, must be at least
                        // 78 characters after trimming, or the table is marked failed. Leading
                        // spaces are trimmed before the columns are cut, so any leading space
                        // shifts every field.
                        if (inputLine.Length < 78)
                        {
                            throw new Exception("Invalid ICD line:" + inputLine);
                        }
                        String is_header = inputLine.Substring(14, 1);
                        // Rows with "0" in column 14 are skipped; all other rows are stored.
                        if (is_header == "0")
                        {
                            continue;
                        }

                        // The code is the seven characters starting at column 6, trimmed, and the
                        // description is everything from column 77 on.
                        String sCode = inputLine.Substring(6, 7).Trim();
                        String sDescription = inputLine.Substring(77, inputLine.Length - 77).Trim();
                        newTable.Add(sCode, sDescription);
                    }
                }
            }
            catch (Exception)
            {
                newTable.ReadOk = false;
                throw;
            }
            finally
            {
                _tables.Add(ICD10Table, newTable);
            }
        }
    }
}
