/*
 * Turns the command-line switches into flags and a list of input/output file pairs. Parse runs the
 * constructor, which first regroups the raw arguments with cleanParameters so that values split at
 * spaces are joined again. It then matches each entry as a bare switch or as name=value, rejects
 * conflicting formats and applies defaults. Unless a license, help, activation or configuration
 * action was asked for, CheckParameters expands the input into file pairs and clears existing
 * outputs. Any bad input ends parsing with a plain Exception carrying the message.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Calvirix.Hipaa.App.Hipaa2ExcelConsole
{
    /// <summary>
    /// One conversion job: the HIPAA file to read and the file to write.
    /// </summary>
    struct IoFiles
    {
        public string Infile { get; set; }  // HIPAA file name, may contain * and ?
        public string Outfile { get; set; } // Output file name (not containing * and ?)
        public IoFiles(string infile, string outfile)
        {
            this.Infile = infile;
            this.Outfile = outfile;
        }
    }

    class ExeParameters
    {
        /// <summary>
        /// Starts as the Personal folder and is replaced by /LOG only when the given directory
        /// exists.
        /// </summary>
        public string LogFolder { get; private set; }

        /// <summary>
        /// Raw /INPUT and /OUTPUT values, read only by CheckParameters.
        /// </summary>
        private string InputParam;
        private string OutputParam;

        /// <summary>
        /// Filled by CheckParameters, so it stays empty when the constructor returns early for a
        /// license, help, activation or configuration action.
        /// </summary>
        public List<IoFiles> InOutFiles { get; set; } = new List<IoFiles>();


        /// <summary>
        /// Forced to true when the input contains wildcards.
        /// </summary>
        public bool OverWrite { get; set; }

        #region Activate License
        public bool ShowLicense { get; private set; }
        public bool ShowHelp { get; private set; }
        public bool ConfigOutput { get; private set; }
        public bool OutputCSV { get; private set; }
        public bool OutputExcel { get; private set; }
        public bool UseR2Format { get; private set; }
        public bool Activate834 { get; private set; }
        public bool Activate835 { get; private set; }
        public bool Activate837P { get; private set; }
        public bool Activate837I { get; private set; }
        public bool Output835Header { get; set; }
        public bool ActivateLicense
        {
            get { return Activate834 || Activate835 || Activate837P || Activate837I; }
        }


        #endregion Activate License

        public static ExeParameters Parse(string[] args)
        {
            var p = new ExeParameters(args);
            return p;
        }

        /// <summary>
        /// Bare switches are matched case-insensitively. Note that a bare "/L" shows the license,
        /// while "/L=folder" sets the log folder.
        /// </summary>
        ExeParameters(string[] args)
        {
            LogFolder = Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            if (args == null)
                return;

            var a = cleanParameters(args);
            foreach (string s in a)
            {
                // A value that itself contains '=' gives three or more parts and is rejected. For
                // example, "/Input=a=b.txt" throws "invalid parameter".
                string[] words = s.Split(new char[] { '=' });

                if (words.Length == 1)
                {
                    switch (s.ToUpper())
                    {
                    case "/LICENSE":
                    case "/L":
                        ShowLicense = true;
                        break;
                    case "/HELP":
                    case "/H":
                        ShowHelp = true;
                        break;
                    case "/CONFIG":
                        ConfigOutput = true;
                        break;
                    case "/OUTPUTHEADER":
                        Output835Header = true;
                        break;
                    case "/CSV":
                        OutputCSV = true;
                        break;
                    case "/EXCEL":
                    case "/XLSX":
                    case "/XLS":
                        OutputExcel = true;
                        break;
                    case "/R2":
                        UseR2Format = true;
                        break;
                    case "/ACTIVATE834":
                        Activate834 = true;
                        break;
                    case "/ACTIVATE835":
                        Activate835 = true;
                        break;
                    case "/ACTIVATE837P":
                        Activate837P = true;
                        break;
                    case "/ACTIVATE837I":
                        Activate837I = true;
                        break;
                    default:
                        throw new Exception("invalid parameter: " + s);
                    }
                }
                else if (words.Length == 2)
                {
                    switch (words[0].ToUpper())
                    {
                    case "/INPUT":
                    case "/I":
                        InputParam = words[1];
                        break;
                    case "/OUTPUT":
                    case "/O":
                        OutputParam = words[1];
                        break;
                    case "/OVERWRITE":
                    case "/OW":
                        // Only YES or TRUE, in any case, turn overwrite on. Any other value leaves
                        // it off without an error.
                        if (words[1].ToUpper() == "YES" || words[1].ToUpper() == "TRUE")
                            OverWrite = true;
                        break;
                    case "/LOG":
                    case "/L":
                        // A log folder that does not exist is ignored silently and the earlier
                        // folder is kept.
                        if (Directory.Exists(words[1]))
                        {
                            LogFolder = words[1];
                        }
                        break;
                    default:
                        throw new Exception("invalid parameter, undefined switch:" + s);
                    }
                }
                else
                {
                    throw new Exception("invalid parameter: " + s);
                }
            }

            // /CSV and /EXCEL together are an error. With neither given, the format falls back to
            // CSV below.
            if (OutputCSV && OutputExcel)
            {
                throw new Exception("Both CSV and Excel output formats are specified");
            }


            // Default output format is CSV
            if (!OutputExcel)
                OutputCSV = true;


            // Falls back to the Personal folder if the chosen log folder does not exist.
            if (!Directory.Exists(LogFolder))
            {
                LogFolder = Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            }

            // These actions need no input file, so the input checks are skipped and InOutFiles
            // stays empty.
            if (this.ShowLicense || this.ShowHelp ||
                ActivateLicense || ConfigOutput)
            {
                return;
            }

            CheckParameters();
        }

        /// <summary>
        /// First pass:
        ///    Strip out blank strings, combine split files into an array, convert array into a single string
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        List<string> cleanParameters(string[] args)
        {
            // Example: ["/Input=C:\My", "Files\a.txt", "/CSV"] becomes ["/Input=C:\My
            // Files\a.txt", "/CSV"]. A token before any switch gives an entry starting with a
            // space, which the constructor then rejects as invalid.
            var c = new List<string>();

            string s = null;
            for (int i = 0; i < args.Length; i++)
            {
                if (!string.IsNullOrWhiteSpace(args[i]))
                {
                    string p = args[i].Trim();
                    // The token is trimmed and not blank, so it has at least one character to
                    // test.
                    if (p.Substring(0, 1) == "/")
                    {
                        if (s != null)
                            c.Add(s);
                        s = p;
                    }
                    else
                    {
                        s = s + " " + p;
                    }
                }
            }
            if (s != null)
            {
                c.Add(s);
            }

            return c;
        }

        /// <summary>
        /// Fills InOutFiles and handles existing outputs at parse time, before any conversion
        /// starts. A missing /INPUT throws at once.
        /// </summary>
        void CheckParameters()
        {
            if (String.IsNullOrEmpty(InputParam))
                throw new Exception("Missing input file name.");

            // Any '*' or '?' makes the input a folder pattern instead of a single file.
            bool singlePattern = InputParam.IndexOf("*") >= 0 ||
                InputParam.IndexOf("?") >= 0;

            string ext = OutputExcel ? ".xlsx" : ".csv";
            if (singlePattern)
            {
                // Wildcard mode always overwrites, so matching outputs that already exist are
                // deleted in the loop below.
                OverWrite = true;
                string inputFolder, inputPattern;
                SplitFolderFile(InputParam, out inputFolder, out inputPattern);
                String outputFolder = null;
                if (String.IsNullOrWhiteSpace(OutputParam))
                {
                    outputFolder = inputFolder;
                }
                else
                {
                    // In wildcard mode the /OUTPUT value names a folder, which is created if
                    // missing.
                    outputFolder = Path.GetFullPath(OutputParam);
                    if (!Directory.Exists(outputFolder))
                        Directory.CreateDirectory(outputFolder);
                }
                // Example: "C:\in\*.txt" matching "C:\in\a.txt" with /Output=C:\out gives the pair
                // ("C:\in\a.txt", "C:\out\a.csv"). No matches leaves the list empty and nothing is
                // converted.
                string[] inputs = Directory.GetFiles(inputFolder, inputPattern);
                foreach (string f in inputs)
                {
                    string of = Path.Combine(outputFolder,
                       Path.GetFileNameWithoutExtension(f) + ext);

                    this.InOutFiles.Add(new IoFiles(f, of));
                }
            }
            else
            {
                if (!File.Exists(InputParam))
                    throw new Exception("Input file does not exist: " + InputParam);

                string outFile = OutputParam;
                // Without /OUTPUT, the output goes beside the input under the same base name. For
                // example, "C:\data\File-7.txt" becomes "C:\data\File-7.csv", or ".xlsx" with
                // /EXCEL.
                if (String.IsNullOrEmpty(OutputParam))
                {
                    outFile = Path.Combine(
                                Path.GetDirectoryName(InputParam),
                                Path.GetFileNameWithoutExtension(InputParam) + ext);
                }

                this.InOutFiles.Add(new IoFiles(InputParam, outFile));
            }

            // Old outputs are deleted here, before any conversion runs. Without overwrite, the
            // first existing output throws and aborts the whole parse.
            foreach (var io in InOutFiles)
            {
                if (File.Exists(io.Outfile))
                {
                    if (this.OverWrite)  // remove old output
                    {
                        File.Delete(io.Outfile);
                    }
                    else
                    {
                        throw new Exception("Output file exists.  You must specify /OverWrite explicitly.  Output file:" + io.Outfile);
                    }
                }
            }
        }

        /// <summary>
        /// Splits at the last '/' or '\', with the separator kept on the folder part. For example,
        /// "C:\in\*.txt" gives "C:\in\" and "*.txt".
        /// </summary>
        void SplitFolderFile(string inputFile, out string folder, out string file)
        {
            folder = file = null;
            int i = InputParam.LastIndexOfAny(new char[] { '/', '\\' });

            // A pattern with no slash is taken from the current folder.
            if (i >= 0)
            {
                folder = inputFile.Substring(0, i + 1);
                file = inputFile.Substring(i + 1, inputFile.Length - i - 1);
            }
            else
            {
                folder = Directory.GetCurrentDirectory();
                file = inputFile;
            }
        }
    }

}
