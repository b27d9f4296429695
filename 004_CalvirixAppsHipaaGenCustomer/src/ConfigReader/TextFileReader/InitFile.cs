/*
 * Loads an INI-style config text file into a dictionary of sections keyed by lower-cased section
 * name. With no argument it reads ./input/ConfigText/H837Config.txt. The whole file is first read
 * into a TxtFile, and that one reader is handed to InitSection.GetNext until no line is left. The
 * static fields are overwritten on every call.
 */
using System.Collections.Generic;

namespace Calvirix.Apps.HipaaGen.Customer.ConfigReader.TextFileReader
{
    public class InitFile
    {
        const string _Folder = "./input/ConfigText";
        const string _Config = "H837Config.txt";

        static string _filename;
        static TxtFile _infile;
        static Dictionary<string, InitSection> _Sections;

        static public Dictionary<string, InitSection> ReadFile(string file = null)
        {
            if (file == null)
                _filename = System.IO.Path.Combine(_Folder, _Config);
            else
                _filename = file;
            _infile = new TxtFile(_filename);
            _Sections = new Dictionary<string, InitSection>();
            InitSection section;
            while (_infile.PeekLine() != null)
            {
                section = InitSection.GetNext(_infile);
                // Add throws if two sections in the file share a name once lower-cased.
                _Sections.Add(section.Name, section);
            }
            return _Sections;
        }

        public InitFile()
        {
        }
    }
}
