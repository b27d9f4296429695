/*
 * Parses one "[name]" header and the records under it, keyed by record code, using a TxtFile
 * shared with InitFile and InitRecord.
 */
using System;
using System.Collections.Generic;

namespace Calvirix.Apps.HipaaGen.Customer.ConfigReader.TextFileReader
{
    public class InitSection
    {
        public string Name { get; set; }
        public Dictionary<string, InitRecord> Records { get; set; }

        /// <summary>
        /// Expects the reader to sit on a header line; otherwise ReadSectionName throws.
        /// </summary>
        static public InitSection GetNext(TxtFile rd)
        {
            var line = rd.PopLine();
            var name = ReadSectionName(line);
            var result = new InitSection { Name = name, Records = new Dictionary<string, InitRecord>() };
            while (true)
            {
                line = rd.PeekLine();
                if ((line == null) || (IsSectionLine(line)))
                    break;
                var r = InitRecord.GetNext(rd);
                if (r == null)
                    break;
                // Two records with the same code in one section throw here.
                result.Records.Add(r.Code, r);
            }
            if (result.Records.Count == 0)
                throw new Exception("Invalid config file.  No record in Section " + name);
            return result;
        }

        /// <summary>
        /// Only the leading '[' is checked; the last character is dropped whatever it is, e.g.
        /// "[Payer]" gives "payer". Anything shorter than three characters, such as "[]", throws.
        /// </summary>
        static string ReadSectionName(string s)
        {
            string name = null;
            if (s.Substring(0, 1) == "[")
            {
                if (s.Length < 3)
                    throw new Exception("Invalid section name:" + s);
                name = s.Substring(1, s.Length - 2);
            }
            if (name == null)
                throw new Exception("Invalid config file.  Does not start with a section");
            return name.ToLower();
        }

        /// <summary>
        /// A header must both start with '[' and end with ']'.
        /// </summary>
        static public bool IsSectionLine(string s)
        {
            return (s.Substring(0, 1) == "[")
                && (s.Substring(s.Length - 1, 1) == "]");
        }

        public InitSection()
        {
        }
    }
}
