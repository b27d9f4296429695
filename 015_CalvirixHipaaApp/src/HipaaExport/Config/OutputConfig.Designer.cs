namespace Calvirix.Hipaa.App.HipaaExport.Config
{
    partial class OutputConfig
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.grpOldFormat = new System.Windows.Forms.GroupBox();
            this.chkUseR2Format = new System.Windows.Forms.CheckBox();
            this.chkCombineST = new System.Windows.Forms.CheckBox();
            this.chkDuplicateRow = new System.Windows.Forms.CheckBox();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.btn271Cols = new System.Windows.Forms.Button();
            this.btn837ICols = new System.Windows.Forms.Button();
            this.btn837PCols = new System.Windows.Forms.Button();
            this.btn834Cols = new System.Windows.Forms.Button();
            this.btn835Cols = new System.Windows.Forms.Button();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.btnCsvMore = new System.Windows.Forms.Button();
            this.radCSV = new System.Windows.Forms.RadioButton();
            this.radExcel = new System.Windows.Forms.RadioButton();
            this.tbc = new System.Windows.Forms.TabControl();
            this.tpOutputFormat = new System.Windows.Forms.TabPage();
            this.chkExport835Header = new System.Windows.Forms.CheckBox();
            this.tpColumnConfig = new System.Windows.Forms.TabPage();
            this.tpOldFormat = new System.Windows.Forms.TabPage();
            this.grpOldFormat.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.tbc.SuspendLayout();
            this.tpOutputFormat.SuspendLayout();
            this.tpColumnConfig.SuspendLayout();
            this.tpOldFormat.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpOldFormat
            // 
            this.grpOldFormat.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpOldFormat.Controls.Add(this.chkUseR2Format);
            this.grpOldFormat.Controls.Add(this.chkCombineST);
            this.grpOldFormat.Controls.Add(this.chkDuplicateRow);
            this.grpOldFormat.Location = new System.Drawing.Point(20, 20);
            this.grpOldFormat.Name = "grpOldFormat";
            this.grpOldFormat.Size = new System.Drawing.Size(347, 110);
            this.grpOldFormat.TabIndex = 23;
            this.grpOldFormat.TabStop = false;
            this.grpOldFormat.Text = " Old Output Format";
            // 
            // chkUseR2Format
            // 
            this.chkUseR2Format.AutoSize = true;
            this.chkUseR2Format.Location = new System.Drawing.Point(18, 21);
            this.chkUseR2Format.Name = "chkUseR2Format";
            this.chkUseR2Format.Size = new System.Drawing.Size(255, 17);
            this.chkUseR2Format.TabIndex = 0;
            this.chkUseR2Format.Text = "Use R2 Format  ( for old customers before 2019 )";
            this.chkUseR2Format.UseVisualStyleBackColor = true;
            this.chkUseR2Format.CheckedChanged += new System.EventHandler(this.chkUseR2Format_CheckedChanged);
            // 
            // chkCombineST
            // 
            this.chkCombineST.AutoSize = true;
            this.chkCombineST.Location = new System.Drawing.Point(49, 78);
            this.chkCombineST.Name = "chkCombineST";
            this.chkCombineST.Size = new System.Drawing.Size(101, 17);
            this.chkCombineST.TabIndex = 2;
            this.chkCombineST.Text = "Combine ST-SE";
            this.chkCombineST.UseVisualStyleBackColor = true;
            // 
            // chkDuplicateRow
            // 
            this.chkDuplicateRow.AutoSize = true;
            this.chkDuplicateRow.Location = new System.Drawing.Point(49, 55);
            this.chkDuplicateRow.Name = "chkDuplicateRow";
            this.chkDuplicateRow.Size = new System.Drawing.Size(173, 17);
            this.chkDuplicateRow.TabIndex = 1;
            this.chkDuplicateRow.Text = "Duplicate row  with same value";
            this.chkDuplicateRow.UseVisualStyleBackColor = true;
            // 
            // btnSave
            // 
            this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSave.BackColor = System.Drawing.Color.FromArgb(192, 255, 192);
            this.btnSave.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnSave.Location = new System.Drawing.Point(71, 414);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(144, 35);
            this.btnSave.TabIndex = 1;
            this.btnSave.Text = "&Save";
            this.btnSave.UseVisualStyleBackColor = false;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(268, 414);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(144, 35);
            this.btnCancel.TabIndex = 0;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.btn271Cols);
            this.groupBox2.Controls.Add(this.btn837ICols);
            this.groupBox2.Controls.Add(this.btn837PCols);
            this.groupBox2.Controls.Add(this.btn834Cols);
            this.groupBox2.Controls.Add(this.btn835Cols);
            this.groupBox2.Location = new System.Drawing.Point(20, 20);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(236, 295);
            this.groupBox2.TabIndex = 26;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "  Configure Output Fields  ";
            // 
            // btn271Cols
            // 
            this.btn271Cols.Location = new System.Drawing.Point(42, 227);
            this.btn271Cols.Name = "btn271Cols";
            this.btn271Cols.Size = new System.Drawing.Size(143, 29);
            this.btn271Cols.TabIndex = 4;
            this.btn271Cols.Text = "271 Eligibility";
            this.btn271Cols.UseVisualStyleBackColor = true;
            this.btn271Cols.Click += new System.EventHandler(this.btnConfigOutput_Click);
            // 
            // btn837ICols
            // 
            this.btn837ICols.Location = new System.Drawing.Point(42, 178);
            this.btn837ICols.Name = "btn837ICols";
            this.btn837ICols.Size = new System.Drawing.Size(143, 29);
            this.btn837ICols.TabIndex = 3;
            this.btn837ICols.Text = "837 Institutional";
            this.btn837ICols.UseVisualStyleBackColor = true;
            this.btn837ICols.Click += new System.EventHandler(this.btnConfigOutput_Click);
            // 
            // btn837PCols
            // 
            this.btn837PCols.Location = new System.Drawing.Point(42, 129);
            this.btn837PCols.Name = "btn837PCols";
            this.btn837PCols.Size = new System.Drawing.Size(143, 29);
            this.btn837PCols.TabIndex = 2;
            this.btn837PCols.Text = "837 Professional";
            this.btn837PCols.UseVisualStyleBackColor = true;
            this.btn837PCols.Click += new System.EventHandler(this.btnConfigOutput_Click);
            // 
            // btn834Cols
            // 
            this.btn834Cols.Location = new System.Drawing.Point(42, 31);
            this.btn834Cols.Name = "btn834Cols";
            this.btn834Cols.Size = new System.Drawing.Size(143, 29);
            this.btn834Cols.TabIndex = 0;
            this.btn834Cols.Text = "834 Enrollment";
            this.btn834Cols.UseVisualStyleBackColor = true;
            this.btn834Cols.Click += new System.EventHandler(this.btnConfigOutput_Click);
            // 
            // btn835Cols
            // 
            this.btn835Cols.Location = new System.Drawing.Point(42, 80);
            this.btn835Cols.Name = "btn835Cols";
            this.btn835Cols.Size = new System.Drawing.Size(143, 29);
            this.btn835Cols.TabIndex = 1;
            this.btn835Cols.Text = "835 ERA";
            this.btn835Cols.UseVisualStyleBackColor = true;
            this.btn835Cols.Click += new System.EventHandler(this.btnConfigOutput_Click);
            // 
            // groupBox3
            // 
            this.groupBox3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox3.Controls.Add(this.btnCsvMore);
            this.groupBox3.Controls.Add(this.radCSV);
            this.groupBox3.Controls.Add(this.radExcel);
            this.groupBox3.Location = new System.Drawing.Point(20, 20);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(337, 97);
            this.groupBox3.TabIndex = 27;
            this.groupBox3.TabStop = false;
            // 
            // btnCsvMore
            // 
            this.btnCsvMore.Location = new System.Drawing.Point(86, 46);
            this.btnCsvMore.Margin = new System.Windows.Forms.Padding(2);
            this.btnCsvMore.Name = "btnCsvMore";
            this.btnCsvMore.Size = new System.Drawing.Size(147, 27);
            this.btnCsvMore.TabIndex = 2;
            this.btnCsvMore.Text = "More CSV Options...";
            this.btnCsvMore.UseVisualStyleBackColor = true;
            this.btnCsvMore.Click += new System.EventHandler(this.btnCsvMore_Click);
            // 
            // radCSV
            // 
            this.radCSV.AutoSize = true;
            this.radCSV.Location = new System.Drawing.Point(16, 51);
            this.radCSV.Name = "radCSV";
            this.radCSV.Size = new System.Drawing.Size(65, 17);
            this.radCSV.TabIndex = 1;
            this.radCSV.TabStop = true;
            this.radCSV.Text = "CSV File";
            this.radCSV.UseVisualStyleBackColor = true;
            // 
            // radExcel
            // 
            this.radExcel.AutoSize = true;
            this.radExcel.Location = new System.Drawing.Point(16, 19);
            this.radExcel.Name = "radExcel";
            this.radExcel.Size = new System.Drawing.Size(125, 17);
            this.radExcel.TabIndex = 0;
            this.radExcel.TabStop = true;
            this.radExcel.Text = "Excel File, xlsx format";
            this.radExcel.UseVisualStyleBackColor = true;
            // 
            // tbc
            // 
            this.tbc.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbc.Controls.Add(this.tpOutputFormat);
            this.tbc.Controls.Add(this.tpColumnConfig);
            this.tbc.Controls.Add(this.tpOldFormat);
            this.tbc.Location = new System.Drawing.Point(20, 20);
            this.tbc.Name = "tbc";
            this.tbc.SelectedIndex = 0;
            this.tbc.Size = new System.Drawing.Size(396, 379);
            this.tbc.TabIndex = 29;
            // 
            // tpOutputFormat
            // 
            this.tpOutputFormat.Controls.Add(this.chkExport835Header);
            this.tpOutputFormat.Controls.Add(this.groupBox3);
            this.tpOutputFormat.Location = new System.Drawing.Point(4, 22);
            this.tpOutputFormat.Name = "tpOutputFormat";
            this.tpOutputFormat.Padding = new System.Windows.Forms.Padding(3);
            this.tpOutputFormat.Size = new System.Drawing.Size(388, 353);
            this.tpOutputFormat.TabIndex = 0;
            this.tpOutputFormat.Text = "Output File Type";
            this.tpOutputFormat.UseVisualStyleBackColor = true;
            // 
            // chkExport835Header
            // 
            this.chkExport835Header.AutoSize = true;
            this.chkExport835Header.Location = new System.Drawing.Point(36, 157);
            this.chkExport835Header.Name = "chkExport835Header";
            this.chkExport835Header.Size = new System.Drawing.Size(277, 17);
            this.chkExport835Header.TabIndex = 28;
            this.chkExport835Header.Text = "Output 835 header and summary data (Excel file only)";
            this.chkExport835Header.UseVisualStyleBackColor = true;
            this.chkExport835Header.CheckedChanged += new System.EventHandler(this.chkExport835Header_CheckedChanged);
            // 
            // tpColumnConfig
            // 
            this.tpColumnConfig.Controls.Add(this.groupBox2);
            this.tpColumnConfig.Location = new System.Drawing.Point(4, 22);
            this.tpColumnConfig.Name = "tpColumnConfig";
            this.tpColumnConfig.Padding = new System.Windows.Forms.Padding(3);
            this.tpColumnConfig.Size = new System.Drawing.Size(388, 353);
            this.tpColumnConfig.TabIndex = 1;
            this.tpColumnConfig.Text = "Column Config";
            this.tpColumnConfig.UseVisualStyleBackColor = true;
            // 
            // tpOldFormat
            // 
            this.tpOldFormat.Controls.Add(this.grpOldFormat);
            this.tpOldFormat.Location = new System.Drawing.Point(4, 22);
            this.tpOldFormat.Name = "tpOldFormat";
            this.tpOldFormat.Size = new System.Drawing.Size(388, 353);
            this.tpOldFormat.TabIndex = 2;
            this.tpOldFormat.Text = "Old Format";
            this.tpOldFormat.UseVisualStyleBackColor = true;
            // 
            // OutputConfig
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(434, 461);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.tbc);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(450, 450);
            this.Name = "OutputConfig";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Output File Configuration";
            this.grpOldFormat.ResumeLayout(false);
            this.grpOldFormat.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.tbc.ResumeLayout(false);
            this.tpOutputFormat.ResumeLayout(false);
            this.tpOutputFormat.PerformLayout();
            this.tpColumnConfig.ResumeLayout(false);
            this.tpOldFormat.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox grpOldFormat;
        private System.Windows.Forms.CheckBox chkUseR2Format;
        private System.Windows.Forms.CheckBox chkCombineST;
        private System.Windows.Forms.CheckBox chkDuplicateRow;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Button btn271Cols;
        private System.Windows.Forms.Button btn837ICols;
        private System.Windows.Forms.Button btn837PCols;
        private System.Windows.Forms.Button btn834Cols;
        private System.Windows.Forms.Button btn835Cols;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Button btnCsvMore;
        private System.Windows.Forms.RadioButton radCSV;
        private System.Windows.Forms.RadioButton radExcel;
        private System.Windows.Forms.TabControl tbc;
        private System.Windows.Forms.TabPage tpOutputFormat;
        private System.Windows.Forms.TabPage tpColumnConfig;
        private System.Windows.Forms.TabPage tpOldFormat;
        private System.Windows.Forms.CheckBox chkExport835Header;
    }
}
