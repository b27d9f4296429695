using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Calvirix.Util.License3;

namespace Calvirix
{
    public static class CalvirixApp
    {
        /// <summary>
        /// Folder of the licence files, also used for the programs' own configuration files.
        /// </summary>
        public static string LicenseFolder
        {
            get { return LicenseFile.Folder(); }
        }

        public static void WriteString2File(string file, StringBuilder sb)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, sb.ToString());
        }

        /// <summary>
        /// Window title: the program's title and version, marked as trial without an active licence.
        /// </summary>
        public static string ProductTitle(Assembly assembly, bool active)
        {
            var title = assembly.GetCustomAttribute<AssemblyTitleAttribute>();
            string name = title != null ? title.Title : assembly.GetName().Name;
            return name + " " + assembly.GetName().Version + (active ? "" : " - Trial Version");
        }
    }

    /// <summary>
    /// Message boxes of the programs.
    /// </summary>
    public static class Prog
    {
        public static void Info(string msg)
        {
            MessageBox.Show(msg, "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        public static void Warning(string msg)
        {
            MessageBox.Show(msg, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
    }
}
