/*
 * Parses command-line arguments into input file, output file, overwrite flag and log folder
 * settings. The constructor first has cleanParameters rejoin arguments into one string per
 * slash-prefixed switch, then splits each on '=' and matches the switch name case-insensitively.
 */
using System;
using System.Collections.Generic;

namespace Calvirix.Util
{
    public class ExeParameters
    {
        public string InputFile { get; private set; }
        public string OutputFile { get; private set; }
        public bool OverWrite { get; private set; }
        public string LogFolder { get; private set; }

        public ExeParameters(string[] args)
        {
            // Rejoined pieces have no spaces, e.g. "/input=my" "file.txt" becomes
            // "/input=myfile.txt".
            var parms = cleanParameters(args);
            OverWrite = false;
            foreach (var cmd in parms)
            {
                var tokens = cmd.Split('=');
                // Pieces without exactly one '=' are dropped, so a bare "/overwrite" or a value
                // containing '=' is ignored.
                if (tokens.Length != 2)
                    continue;

                switch (tokens[0].ToUpper())
                {
                    case "/INPUT":
                        this.InputFile = tokens[1];
                        break;

                    case "/OUTPUT":
                        this.OutputFile = tokens[1];
                        break;

                    case "/OVERWRITE":
                        // Only YES or TRUE in any case sets the flag, and a later "/overwrite=no"
                        // does not clear it.
                        if (tokens[1].ToUpper() == "YES" || tokens[1].ToUpper() == "TRUE")
                            this.OverWrite = true;
                        break;

                    case "/LOG":
                        this.LogFolder = tokens[1];
                        break;
                }
            }
        }

        private List<string> cleanParameters(string[] args)
        {
            List<string> list = new List<string>();

            string s = null;
            for (int i = 0; i < args.Length; ++i)
            {
                string tok = args[i].Trim();

                if (tok.Length > 0 && tok.Substring(0, 1) == "/")
                {
                    if (s != null)
                        list.Add(s);
                    s = tok;
                }
                else
                {
                    // If the first argument lacks a leading '/', null plus tok gives tok, so loose
                    // leading text forms its own entry, which matches no switch.
                    s += tok;
                }
            }
            if (s != null)
                list.Add(s);

            return list;
        }
    }
}
