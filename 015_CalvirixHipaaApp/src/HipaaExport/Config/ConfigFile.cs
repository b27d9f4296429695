/*
 * Stores each standard's export column settings in a text file in the license folder and reads
 * them back. Each data line holds Name, width, export flag, type, description and title, joined by
 * _Delimiter. Lines starting with ';' are comments. GetExportTable supplies the program's default
 * columns, and ReadConfigR2 writes them to a new file when none exists. ReshapeBook uses the saved
 * settings to cut single-table sheets down to the exported columns and their titles.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;

using Calvirix.Edi.Bin;
using Calvirix.Hipaa.App.Def;

namespace Calvirix.Hipaa.App.HipaaExport.Config
{
    internal static class ConfigFile
    {
        /// <summary>
        /// Field separator on each data line; a value that contains this text is split at it when
        /// read.
        /// </summary>
        const string _Delimiter = "--x--";

        /// <summary>
        /// Example: X5010_835 maps to "X5010-835-R2.txt" in the license folder.
        /// </summary>
        static string ConfigFileName(HIPAA_STD std)
        {
            string a = std.ToString().Replace("_", "-");
            return Path.Combine(CalvirixApp.LicenseFolder, a + "-R2.txt");
        }

        /// <summary>
        /// Replaces the whole file: three ';' header lines, then one six-field line per column.
        /// </summary>
        public static void WriteConfigR2(HIPAA_STD std, List<ObjectColumn> Cols)
        {
            string cfgFileName = ConfigFileName(std);
            if (File.Exists(cfgFileName))
                File.Delete(cfgFileName);

            StringBuilder sb = new StringBuilder();
            sb.Append("; Please do not modify this configuration file. It is for HIPAA to Excel conversion." + Environment.NewLine);
            sb.Append("; Config file: " + cfgFileName +Environment.NewLine);
            sb.Append(string.Format("; Created on {0:g}, Example Software, Inc", DateTime.Now) + Environment.NewLine);

            // Fills empty titles in the caller's list in place, so every written line has a Title
            // field.
            ObjectColumnTitlePopulation(Cols);

            foreach (ObjectColumn col in Cols)
            {
                // Export is written as "True" or "False", which ReadConfigR2 compares
                // case-insensitively.
                sb.Append(string.Format("{0}{1}{2}{3}{4}{5}{6}{7}{8}{9}{10}", col.Name, _Delimiter, col.WidthInChars, _Delimiter, col.Export, _Delimiter, col.ColumnType, _Delimiter, col.Description, _Delimiter, col.Title) + Environment.NewLine);
            }

            CalvirixApp.WriteString2File(cfgFileName, sb);
        }

        /// <summary>
        /// Returns null when reading or parsing throws, including a non-numeric width; callers
        /// treat null as an unreadable file. Lines with fewer than five fields are skipped
        /// silently.
        /// </summary>
        public static List<ObjectColumn> ReadConfigR2(HIPAA_STD std)
        {
            string cfgFileName = ConfigFileName(std);
            if (!File.Exists(cfgFileName))
            {
                WriteDefaultConfig(std);
            }

            List<ObjectColumn> objColumns = new List<ObjectColumn>();
            try
            {
                string[] cfgFileLines = File.ReadAllLines(cfgFileName);
                foreach (string line in cfgFileLines)
                {
                    if (string.IsNullOrEmpty(line)) continue;

                    string cleanLine = line.Trim();

                    if (cleanLine.Length == 0) continue;
                    // Lines starting with ';' are the header or user comments.
                    if (cleanLine.Substring(0, 1) == ";") continue;

                    // The split keeps empty entries, so an empty Description stays in its place.
                    string[] items = cleanLine.Split(new string[] { _Delimiter }, System.StringSplitOptions.None);

                    if (items.Length >= 5)
                    {
                        // An unknown type name falls back to String instead of failing.
                        if (!System.Enum.TryParse(items[3], out ObjectType colType))
                            colType = ObjectType.String;

                        // A width that is not a whole number throws here and makes the whole read
                        // return null.
                        int width = int.Parse(items[1]);
                        // Anything other than "true" in any case means the column is not exported.
                        bool export = items[2].ToLower() == "true";

                        ObjectColumn objColumn = new ObjectColumn()
                        {
                            Name = items[0],
                            WidthInChars = width,
                            Export = export,
                            ColumnType = colType,
                            Description = items[4]
                        };

                        // A five-field line has no title, so the Name is used. Any count other
                        // than six also falls back to Name.
                        objColumn.Title = items.Length == 6 ? items[5] : objColumn.Name;
                        objColumns.Add(objColumn);
                    }
                }
            }
            catch (Exception)
            {
                objColumns = null;
            }
            return objColumns;
        }

        static void WriteDefaultConfig(HIPAA_STD std)
        {
            List<ObjectColumn> Cols = GetExportTable(std);
            WriteConfigR2(std, Cols);
        }

        /// <summary>
        /// The 4010 and 5010 versions of 834, 835, 837P and 837I share one column set each, while
        /// 271 is only mapped for 5010. Any other standard throws.
        /// </summary>
        public static List<ObjectColumn> GetExportTable(HIPAA_STD std)
        {
            List<ObjectColumn> Cols;
            
            switch (std)
            {
                case HIPAA_STD.X4010_834:
                case HIPAA_STD.X5010_834:
                    Cols = R3.H834.AllColumns();
                    break;

                case HIPAA_STD.X4010_835:
                case HIPAA_STD.X5010_835:
                    Cols = R3.H835.AllColumns();
                    break;

                case HIPAA_STD.X4010_837P:
                case HIPAA_STD.X5010_837P:
                    Cols = R3.H837P.AllColumns();
                    break;

                case HIPAA_STD.X4010_837I:
                case HIPAA_STD.X5010_837I:
                    Cols = R3.H837I.AllColumns();
                    break;

                case HIPAA_STD.X5010_271:
                    Cols = R3.H271.AllColumns();
                    break;

                default:
                    throw new Exception($"File format {std} is not supported.  Please contact support@vendor.example for more info.  Thanks.");
            }

            ObjectColumnTitlePopulation(Cols);
            return Cols;
        }

        /// <summary>
        /// Only sheets with exactly one table are reshaped. That table loses its title and keeps
        /// only the exported columns, in config file order, with their saved titles.
        /// </summary>
        public static void ReshapeBook(HipaaBook book, HIPAA_STD std)
        {
            foreach (HipaaSheet sheet in book.WorkSheets)
            {
                // Sheets with more than one table, or none, are left as built.
                if (sheet.Tables.Count == 1)
                {
                    sheet.Tables[0].Title = null;
                    foreach (HipaaTable table in sheet.Tables)
                    {
                        List<string> cols = new List<string>();
                        List<string> titles = new List<string>();

                        // An unreadable config file leaves the table as built.
                        List<ObjectColumn> config = ReadConfigR2(std);
                        if (config == null)
                            continue;
                        foreach (ObjectColumn col in config)
                        {
                            if (col.Export)
                            {
                                cols.Add(col.Name);
                                titles.Add(col.Title);
                            }
                        }
                        table.Reshape(cols, titles);
                    }
                }
            }
        }


        /// <summary>
        /// Changes the list in place: any column with a null or empty Title takes its Name.
        /// </summary>
        static void ObjectColumnTitlePopulation(List<ObjectColumn> Cols)
        {
            foreach (ObjectColumn col in Cols)
            {
                if (string.IsNullOrEmpty(col.Title))
                    col.Title = col.Name;
            }
        }
    }
}
