/*
 * Holds a text file in memory as trimmed lines, dropping blank lines and lines starting with ';'.
 * A cursor lets the parsers peek, consume and put back one line at a time.
 */
using System;
using System.Collections.Generic;

namespace Calvirix.Apps.HipaaGen.Customer.ConfigReader.TextFileReader
{
    public class TxtFile
    {
        /// <summary>
        /// Index of the next line to return; it stays between 0 and _count.
        /// </summary>
        int _current = 0;
        int _count = 0;
        List<string> _lines = new List<string>();

        public TxtFile(string file)
        {
            using (System.IO.StreamReader rd = new System.IO.StreamReader(file))
            {
                string line;
                while (!rd.EndOfStream)
                {
                    line = rd.ReadLine();
                    if (line == null)
                        break;
                    line = line.Trim();
                    if (line.Length == 0)
                        continue;
                    if (line.Substring(0, 1) == ";")
                        continue;
                    this._lines.Add(line);
                    this._count++;
                }
            }
        }

        public string PeekLine()
        {
            if (_current >= _count)
                return null;
            return _lines[_current];
        }

        /// <summary>
        /// Returns null once every line has been consumed, the same as PeekLine.
        /// </summary>
        public string PopLine()
        {
            if (_current >= _count)
            {
                return null;
            }
            return _lines[_current++];
        }

        /// <summary>
        /// Moves the cursor back one line, undoing the last PopLine.
        /// </summary>
        public void PushLine()
        {
            if (this._current == 0)
                throw new Exception("Can not pushline at beginning of the file");
            this._current--;
        }
    }
}
