/*
 * Parses one record of a section: a "code = X" line followed by "name = value" lines, up to the
 * next code line, section header or end of input.
 */
using System;
using System.Collections.Generic;

namespace Calvirix.Apps.HipaaGen.Customer.ConfigReader.TextFileReader
{
    public class InitRecord
    {
        public string Code { get; set; }
        public Dictionary<string, string> Values { get; set; }

        /// <summary>
        /// The first line must be the code line; a section header here returns null without
        /// consuming anything beyond that line.
        /// </summary>
        static public InitRecord GetNext(TxtFile rd)
        {
            var line = rd.PopLine();
            if ((line == null) || (InitSection.IsSectionLine(line)))
                return null;
            // Split on every '=', so a value that itself contains '=' gives more than two parts
            // and throws.
            var nv = line.Split('=');
            if (nv.Length != 2)
                throw new Exception("Invalid name value line: " + line);
            var name = nv[0].Trim().ToLower();
            if (!IsRecordLine(name))
                throw new Exception("Expecting record first line with code = ...: " + line);
            // Codes are trimmed and lower-cased like the names, as the readers look them up.
            var val = nv[1].Trim().ToLower();
            // An empty code value becomes "default".
            if (string.IsNullOrEmpty(val))
                val = "default";
            var result = new InitRecord { Code = val, Values = new Dictionary<string, string>() };
            while (true)
            {
                line = rd.PopLine();
                if (line == null)
                    break;
                if (InitSection.IsSectionLine(line))
                {
                    // Steps the reader back so InitSection sees the header line again.
                    rd.PushLine();
                    break;
                }
                nv = line.Split('=');
                if (nv.Length != 2)
                    throw new Exception("Invalid name value line: " + line);
                name = nv[0].Trim().ToLower();
                if (IsRecordLine(name))
                {
                    // The next record's code line is put back for the following GetNext call.
                    rd.PushLine();
                    break;
                }
                // Names are trimmed and lower-cased, but the value is kept exactly as written
                // after '='. A repeated name within one record throws in Add.
                result.Values.Add(name, nv[1]);
            }
            // A code line with no value lines after it is rejected.
            if (result.Values.Count == 0)
            {
                throw new Exception("No value defined for record: " + result.Code);
            }
            return result;
        }

        static bool IsRecordLine(string s)
        {
            return s.ToLower() == "code";
        }
    }
}
