/*
 * Appends time-stamped lines to a daily text file in a log folder, which defaults to the Personal
 * folder. Each line is written with File.AppendAllText, and the file name is rebuilt from the
 * current date on every write. A run that passes midnight therefore continues in the next day's
 * file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Calvirix.Hipaa.App.Hipaa2ExcelConsole
{
    static class Log
    {
        private static long _beginTick = DateTime.Now.Ticks;
        private static string _folder = defaultFolder();

        public static string Folder
        {
            get { return _folder; }
            // Takes the full path and uses it if it exists, or else tries to create it. If
            // creation fails, the exception is logged to the current folder and the old folder is
            // kept.
            set
            {
                string f = Path.GetFullPath(value);
                if (Directory.Exists(f))
                {
                    _folder = f;
                    return;
                }

                try
                {
                    DirectoryInfo di = Directory.CreateDirectory(f);
                    if (di != null)
                        _folder = f;
                }
                catch (Exception ex)
                {
                    Log.Write(ex);
                }
            }
        }

        private static string LogFile
        {
            get
            {
                string file = defaultFile();
                return Path.Combine(_folder, file);
            }
        }

        public static void Write(string s)
        {
            writeLine(s);
        }

        /// <summary>
        /// Writes the message and stack trace, then the same for each inner exception in turn, from
        /// outer to inner.
        /// </summary>
        public static void Write(Exception ex)
        {
            writeLine("Program Exception:" + ex.Message);
            writeLine(ex.StackTrace);

            Exception inner = ex.InnerException;
            while (inner != null)
            {
                writeLine("Inner Exception:" + inner.Message);
                writeLine(inner.StackTrace);
                inner = inner.InnerException;
            }
        }

        /// <summary>
        /// Example: desc "Files" with ["a", "b"] writes "Files:  [a] [b]", with two spaces after
        /// the colon because each item adds its own leading space.
        /// </summary>
        public static void Write(string desc, IEnumerable<string> l)
        {
            var sb = new StringBuilder(desc + ": ");
            foreach (string s in l)
            {
                sb.Append(" [" + s + "]");
            }

            writeLine(sb.ToString());
        }

        private static void writeLine(string s)
        {
            var now = DateTime.Now;
            File.AppendAllText(LogFile, now.ToString("HH:mm:ss ") + s + Environment.NewLine);
        }

        private static string defaultFile()
        {
            var now = DateTime.Now; ;
            // Year, month and day are zero-padded to four, two and two digits, so every file of
            // one day shares one name.
            return String.Format("Log-{0:0000}{1:00}{2:00}.txt", now.Year, now.Month, now.Day);
        }

        private static string defaultFolder()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.Personal);
        }
    }
}
