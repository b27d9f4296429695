/*
 * Shows a modal dialog that edits a HipaaOuputConfig's CSV delimiter and end-of-file new line,
 * writing both back only when the dialog closes with OK.
 */
using System;
using System.Windows.Forms;

namespace Calvirix.Hipaa.App.HipaaExport.Config
{
    /// <summary>
    /// CSV options: the delimiter and a new line at the end of the file. OK copies them into the
    /// config; they are saved with it.
    /// </summary>
    internal class CsvOptions : Form
    {
        /// <summary>
        /// Must stay in the same order as the combo box items, because the selected index picks the
        /// character from this array.
        /// </summary>
        private static readonly char[] _Delimiters = { ',', '\t', ';', '|' };
        private ComboBox cboDelimiter;
        private CheckBox chkAddNL2EOF;
        private Label lblDelimiter;
        private Button btnOK;
        private Button btnCancel;

        public static void Display(HipaaOuputConfig config)
        {
            using (CsvOptions frm = new CsvOptions())
            {
                // A stored delimiter that is not in the list gives -1, and the combo box then
                // falls back to the comma at index 0.
                int i = Array.IndexOf(_Delimiters, (char)config.CsvDelimiter);
                frm.cboDelimiter.SelectedIndex = i < 0 ? 0 : i;
                frm.chkAddNL2EOF.Checked = config.CsvAddNL2EOF;
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    config.CsvDelimiter = _Delimiters[frm.cboDelimiter.SelectedIndex];
                    config.CsvAddNL2EOF = frm.chkAddNL2EOF.Checked;
                }
            }
        }

        private CsvOptions()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.lblDelimiter = new Label();
            this.cboDelimiter = new ComboBox();
            this.chkAddNL2EOF = new CheckBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            // 
            // lblDelimiter
            // 
            this.lblDelimiter.AutoSize = true;
            this.lblDelimiter.Location = new System.Drawing.Point(20, 23);
            this.lblDelimiter.Name = "lblDelimiter";
            this.lblDelimiter.Text = "Delimiter";
            // 
            // cboDelimiter
            // 
            this.cboDelimiter.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboDelimiter.Items.AddRange(new object[] { "Comma  ,", "Tab", "Semicolon  ;", "Pipe  |" });
            this.cboDelimiter.Location = new System.Drawing.Point(100, 20);
            this.cboDelimiter.Name = "cboDelimiter";
            this.cboDelimiter.Size = new System.Drawing.Size(160, 24);
            this.cboDelimiter.TabIndex = 0;
            // 
            // chkAddNL2EOF
            // 
            this.chkAddNL2EOF.AutoSize = true;
            this.chkAddNL2EOF.Location = new System.Drawing.Point(23, 60);
            this.chkAddNL2EOF.Name = "chkAddNL2EOF";
            this.chkAddNL2EOF.TabIndex = 1;
            this.chkAddNL2EOF.Text = "Add a new line at the end of the file";
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(60, 100);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(90, 29);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "&OK";
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(170, 100);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(90, 29);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "&Cancel";
            // 
            // CsvOptions
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(300, 145);
            this.Controls.Add(this.lblDelimiter);
            this.Controls.Add(this.cboDelimiter);
            this.Controls.Add(this.chkAddNL2EOF);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CsvOptions";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "CSV Options";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
