/*
 * Lets the user edit one HipaaOuputConfig's column list in a modal dialog. Columns are copied into
 * a checked list, reordered with the up and down buttons or replaced by the default set. On OK
 * they are read back in list order, with each tick stored as Export, into UserColumns. Cancel
 * leaves the config untouched.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Calvirix.Hipaa.App.Def;

namespace Calvirix.Hipaa.App.HipaaExport.Config
{
    /// <summary>
    /// Column picker of one standard: the user ticks the columns to export and sets their order;
    /// Default brings back the program's columns. OK hands the list back in UserColumns.
    /// </summary>
    internal class TableConfig : Form
    {
        private readonly HipaaOuputConfig _config;
        private CheckedListBox lstColumns;
        private Button btnUp;
        private Button btnDown;
        private Button btnDefault;
        private Button btnOK;
        private Button btnCancel;

        public static bool Execute(HipaaOuputConfig config)
        {
            using (TableConfig frm = new TableConfig(config))
            {
                if (frm.ShowDialog() != DialogResult.OK)
                    return false;
                // GetColumns runs after ShowDialog returns but before the using block disposes the
                // form, while the list still holds the items.
                config.UserColumns = frm.GetColumns();
                return true;
            }
        }

        private TableConfig(HipaaOuputConfig config)
        {
            _config = config;
            InitializeComponent();
            Text = config.Title;
            // An unreadable config file gives no user columns; the program's columns are shown.
            Fill(config.UserColumns ?? config.DefaultColumns);
        }

        /// <summary>
        /// Copies are listed, so ticking a column never changes the program's own column lists.
        /// </summary>
        private void Fill(List<ObjectColumn> cols)
        {
            lstColumns.Items.Clear();
            foreach (ObjectColumn c in cols)
            {
                ObjectColumn copy = new ObjectColumn()
                {
                    Name = c.Name,
                    Title = c.Title,
                    Description = c.Description,
                    ColumnType = c.ColumnType,
                    Export = c.Export,
                    SplitColumns = c.SplitColumns,
                    WidthInChars = c.WidthInChars
                };
                // The tick starts from the column's Export flag, and GetColumns writes the tick
                // back into this same copy.
                lstColumns.Items.Add(copy, copy.Export);
            }
        }

        private List<ObjectColumn> GetColumns()
        {
            List<ObjectColumn> cols = new List<ObjectColumn>();
            for (int i = 0; i < lstColumns.Items.Count; i++)
            {
                ObjectColumn col = (ObjectColumn)lstColumns.Items[i];
                col.Export = lstColumns.GetItemChecked(i);
                cols.Add(col);
            }
            return cols;
        }

        private void MoveColumn(int step)
        {
            int i = lstColumns.SelectedIndex;
            int j = i + step;
            // Nothing moves when no item is selected or the item is already at that end. For
            // example, Move Up on index 0 gives j = -1.
            if (i < 0 || j < 0 || j >= lstColumns.Items.Count)
                return;
            object item = lstColumns.Items[i];
            // The check state is read before removal because it belongs to the list position
            // rather than the item, and the re-inserted item would come back unchecked.
            bool check = lstColumns.GetItemChecked(i);
            lstColumns.Items.RemoveAt(i);
            lstColumns.Items.Insert(j, item);
            lstColumns.SetItemChecked(j, check);
            // Reselecting the moved item lets repeated clicks keep moving the same column.
            lstColumns.SelectedIndex = j;
        }

        private void btnUp_Click(object sender, EventArgs e) { MoveColumn(-1); }

        private void btnDown_Click(object sender, EventArgs e) { MoveColumn(1); }

        /// <summary>
        /// Discards the user's order and ticks in the list only; the config changes only if OK
        /// follows.
        /// </summary>
        private void btnDefault_Click(object sender, EventArgs e) { Fill(_config.DefaultColumns); }

        private void InitializeComponent()
        {
            this.lstColumns = new CheckedListBox();
            this.btnUp = new Button();
            this.btnDown = new Button();
            this.btnDefault = new Button();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            // 
            // lstColumns
            // 
            this.lstColumns.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.lstColumns.CheckOnClick = true;
            this.lstColumns.DisplayMember = "Title";
            this.lstColumns.Location = new System.Drawing.Point(12, 12);
            this.lstColumns.Name = "lstColumns";
            this.lstColumns.Size = new System.Drawing.Size(360, 400);
            this.lstColumns.TabIndex = 0;
            // 
            // btnUp
            // 
            this.btnUp.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnUp.Location = new System.Drawing.Point(384, 12);
            this.btnUp.Name = "btnUp";
            this.btnUp.Size = new System.Drawing.Size(100, 29);
            this.btnUp.TabIndex = 1;
            this.btnUp.Text = "Move &Up";
            this.btnUp.Click += new EventHandler(this.btnUp_Click);
            // 
            // btnDown
            // 
            this.btnDown.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnDown.Location = new System.Drawing.Point(384, 47);
            this.btnDown.Name = "btnDown";
            this.btnDown.Size = new System.Drawing.Size(100, 29);
            this.btnDown.TabIndex = 2;
            this.btnDown.Text = "Move &Down";
            this.btnDown.Click += new EventHandler(this.btnDown_Click);
            // 
            // btnDefault
            // 
            this.btnDefault.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnDefault.Location = new System.Drawing.Point(384, 100);
            this.btnDefault.Name = "btnDefault";
            this.btnDefault.Size = new System.Drawing.Size(100, 29);
            this.btnDefault.TabIndex = 3;
            this.btnDefault.Text = "D&efault";
            this.btnDefault.Click += new EventHandler(this.btnDefault_Click);
            // 
            // btnOK
            // 
            this.btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(384, 348);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(100, 29);
            this.btnOK.TabIndex = 4;
            this.btnOK.Text = "&OK";
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(384, 383);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(100, 29);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "&Cancel";
            // 
            // TableConfig
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(496, 424);
            this.Controls.Add(this.lstColumns);
            this.Controls.Add(this.btnUp);
            this.Controls.Add(this.btnDown);
            this.Controls.Add(this.btnDefault);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.MinimizeBox = false;
            this.Name = "TableConfig";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }
    }
}
