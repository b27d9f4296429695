/*
 * Shows a modal dialog for editing export output settings, kept in one static config object that
 * every handler shares. Display creates that object before building the form, because the
 * constructor's SetControls reads from it; Save copies the controls back, and the object is
 * written only when the dialog returns OK. The per-standard column editors run from this dialog
 * and save their own results right away, whatever the dialog's outcome.
 */
using System;
using System.Windows.Forms;

namespace Calvirix.Hipaa.App.HipaaExport.Config
{
    internal partial class OutputConfig : Form
    {
        /// <summary>
        /// Static and shared by every handler; Display replaces it each time the dialog opens.
        /// </summary>
        private static HipaaOuputConfig _config;

        #region Public Methods

        public static void Display()
        {
            _config = new HipaaOuputConfig();
            OutputConfig frm = new OutputConfig();
            // btnSave has DialogResult OK, so btnSave_Click has already copied the controls into
            // _config before ShowDialog returns here.
            if (frm.ShowDialog() == DialogResult.OK)
            {
                _config.Write();
            }           
        }

        #endregion Public Methods

        #region Private Methods
        private OutputConfig()
        {
            InitializeComponent();
            SetControls();
        }
        private void btnCsvMore_Click(object sender, EventArgs e)
        {
            // Receives the same shared object, so CSV options set there are written only if this
            // dialog is then saved.
            CsvOptions.Display(_config);
        }
        private void chkExport835Header_CheckedChanged(object sender, EventArgs e)
        {
            // Setting the box back to false raises this event again, but the check fails that
            // time, so it does not loop.
            if (chkExport835Header.Checked && !radExcel.Checked)
            {
                chkExport835Header.Checked = false;
                MessageBox.Show("Output file must be Excel to export 835 header data");
            }
        }

        private void chkUseR2Format_CheckedChanged(object sender, EventArgs e)
        {
            // The two sub-options only apply to the R2 format.
            chkCombineST.Enabled = chkUseR2Format.Checked;
            chkDuplicateRow.Enabled = chkUseR2Format.Checked;
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            _config.OutputExcelFile = radExcel.Checked;
            _config.UseR2Format     = chkUseR2Format.Checked;
            _config.CombineSTs      = chkCombineST.Checked;
            _config.DuplicateRow    = chkDuplicateRow.Checked;
            _config.Export835Header = chkExport835Header.Checked;
        }

        /// <summary>
        /// All five column buttons share this handler; btn271Cols matches no branch and keeps the
        /// 271 default.
        /// </summary>
        private void btnConfigOutput_Click(object sender, EventArgs e)
        {
            var std = Calvirix.Edi.Bin.HIPAA_STD.X5010_271; // default is 271
            try
            {
                if (sender == btn834Cols)
                {
                    std = Calvirix.Edi.Bin.HIPAA_STD.X5010_834; // 834
                }
                else if (sender == btn835Cols)
                {
                    std = Calvirix.Edi.Bin.HIPAA_STD.X5010_835; // 835
                }
                else if (sender == btn837PCols)
                {
                    std = Calvirix.Edi.Bin.HIPAA_STD.X5010_837P; // 837 Professional
                }
                else if (sender == btn837ICols)
                {
                    std = Calvirix.Edi.Bin.HIPAA_STD.X5010_837I; // 837 Institutional
                }
                GetUserConfig(std);
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void GetUserConfig(Calvirix.Edi.Bin.HIPAA_STD std)
        {
            // For example, X5010_835 gives "HIPAA 835  to Excel Columns Configuration", with the
            // double space kept.
            var title = "  to Excel Columns Configuration";
            switch(std)
            {
                case Calvirix.Edi.Bin.HIPAA_STD.X5010_834:
                    title = "HIPAA 834" + title;
                    break;
                case Calvirix.Edi.Bin.HIPAA_STD.X5010_835:
                    title = "HIPAA 835" + title;
                    break;
                case Calvirix.Edi.Bin.HIPAA_STD.X5010_837P:
                    title = "HIPAA 837 Professional" + title;
                    break;
                case Calvirix.Edi.Bin.HIPAA_STD.X5010_837I:
                    title = "HIPAA 837 Institutional" + title;
                    break;
                case Calvirix.Edi.Bin.HIPAA_STD.X5010_271:
                    title = "HIPAA 271 Eligibility" + title;
                    break;
            }

            _config.Title           = title;
            _config.DefaultColumns  =  ConfigFile.GetExportTable(std);
            _config.UserColumns     = ConfigFile.ReadConfigR2(std);
            // A true result saves the edited columns at once, so Cancel on the outer dialog does
            // not undo them.
            if (TableConfig.Execute(_config))
            {
                ConfigFile.WriteConfigR2(std, _config.UserColumns);
            }
        }

        private void SetControls()
        {
            radExcel.Checked = _config.OutputExcelFile;
            radCSV.Checked = !_config.OutputExcelFile;

            chkUseR2Format.Checked = _config.UseR2Format;
            chkCombineST.Checked = _config.CombineSTs; 
            chkDuplicateRow.Checked = _config.DuplicateRow;
            
            // Setting Checked raises CheckedChanged only when the value changes, so enabling is
            // done here explicitly.
            chkCombineST.Enabled = chkUseR2Format.Checked;
            chkDuplicateRow.Enabled =  chkUseR2Format.Checked;

            // Set after radExcel, because the CheckedChanged handler reads radExcel and would
            // clear this box if Excel were not selected yet.
            chkExport835Header.Checked = _config.Export835Header;
        }



        #endregion Private Methods
    }
}
