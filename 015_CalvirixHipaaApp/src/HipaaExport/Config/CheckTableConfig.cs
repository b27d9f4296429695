/*
 * Reconciles the export columns saved in a standard's config file with the columns the program
 * offers now, once per HIPAA standard per run. CheckIt takes the program's columns from
 * GetExportTable and the saved ones from ReadConfigR2, then merges them through CreateNewConfig
 * and caches the result in Std_List. It rewrites the file when anything changed. CreateNewConfig
 * fills the shared AddedColumns and DeletedColumns lists, which CheckIt then reports in message
 * boxes.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Calvirix.Edi.Bin;
using Calvirix.Hipaa.App.Def;

namespace Calvirix.Hipaa.App.HipaaExport.Config
{

    class CheckTableConfig
    {
        /// <summary>
        /// Merged column list per standard; a standard already present here is never checked again
        /// in this run.
        /// </summary>
        public static Dictionary<HIPAA_STD, List<ObjectColumn>> Std_List { get; private set; } = new Dictionary<HIPAA_STD, List<ObjectColumn>>();
        /// <summary>
        /// Shared by every standard and cleared by each CreateNewConfig, so it only reflects the
        /// standard checked last.
        /// </summary>
        public static List<ObjectColumn> AddedColumns { get; private set; } = new List<ObjectColumn>();
        public static List<ObjectColumn> DeletedColumns { get; private set; } = new List<ObjectColumn>();
        public static void CheckIt(HIPAA_STD std)
        {
            // Repeat calls for the same standard return at once, so the user sees the change
            // messages only once.
            if (Std_List.ContainsKey(std))
                return;

            // ReadConfigR2 writes this default list to disk when the file is missing, so a first
            // run finds no added or deleted columns.
            List<ObjectColumn> progColumns = ConfigFile.GetExportTable(std);
            // An unreadable config file counts as the program's own columns.
            List<ObjectColumn> userColumns = ConfigFile.ReadConfigR2(std) ?? progColumns;
            List<ObjectColumn> objColumns = CreateNewConfig(progColumns, userColumns);

            Std_List.Add(std, objColumns);

            // The file is only rewritten when the merge changed the column set.
            if (AddedColumns.Count > 0 || DeletedColumns.Count > 0)
                ConfigFile.WriteConfigR2(std, objColumns);

            if (AddedColumns.Count > 0)
            {
                string s = System.Environment.NewLine;

                foreach (ObjectColumn objC in AddedColumns)
                {
                    s += System.Environment.NewLine + objC.Name + " - " + objC.Description;
                }
                MessageBox.Show("The following new columns are available for export:" + s);
            }

            if (DeletedColumns.Count > 0)
            {
                string s = System.Environment.NewLine;

                foreach (ObjectColumn objC in DeletedColumns)
                {
                    s += System.Environment.NewLine + objC.Name + " - " + objC.Description;
                }
                s = "The following columns are removed for export:" + s;
                s += System.Environment.NewLine + System.Environment.NewLine;
                s += "There should be an equivalent column in the new columns.";
                MessageBox.Show(s);
            }
        }

        /// <summary>
        /// Keeps the saved order and Export choice for columns that still exist, drops saved
        /// columns the program no longer has, and appends new program columns unticked. Example:
        /// saved [A (Export true), B], program [A, C] gives [A (true), C (false)], with Deleted [B]
        /// and Added [C].
        /// </summary>
        static List<ObjectColumn> CreateNewConfig(List<ObjectColumn> ProgColumns, List<ObjectColumn> UserColumns)
        {
            List<ObjectColumn> objColumns = new List<ObjectColumn>();

            DeletedColumns.Clear();
            AddedColumns.Clear();

            foreach (ObjectColumn uc in UserColumns)
            {
                ObjectColumn pc = FindColumn(uc.Name, ProgColumns);

                if (pc == null)
                    DeletedColumns.Add(uc);
                else
                {
                    // Takes every property but Export from the program column, so type, width and
                    // description updates reach the user's list.
                    ObjectColumn objColumn = Clone(pc);
                    objColumn.Export = uc.Export;
                    objColumns.Add(objColumn);
                }
            }

            foreach (ObjectColumn pc in ProgColumns)
            {
                ObjectColumn uc = FindColumn(pc.Name, UserColumns);
                if (uc == null)
                {
                    ObjectColumn objColumn = Clone(pc);
                    // New columns start out of the export until the user picks them.
                    objColumn.Export = false;
                    objColumns.Add(objColumn);
                    AddedColumns.Add(objColumn);
                }
            }
            return objColumns;
        }

        /// <summary>
        /// Case-insensitive match on Name that returns the first hit, or null when none matches.
        /// </summary>
        static ObjectColumn FindColumn(string name, List<ObjectColumn> Columns)
        {
            name = name.ToLower();

            foreach (ObjectColumn col in Columns)
            {
                if (col.Name.ToLower() == name)
                {
                    return col;
                }
            }
            return null;
        }

        /// <summary>
        /// Title is not copied; WriteConfigR2 fills empty titles from Name before writing.
        /// </summary>
        static ObjectColumn Clone(ObjectColumn src)
        {
            return new ObjectColumn() {
                Name = src.Name,
                Description = src.Description,
                ColumnType = src.ColumnType,
                Export = src.Export,
                SplitColumns = src.SplitColumns,
                WidthInChars = src.WidthInChars
            };
        }
    }
}
