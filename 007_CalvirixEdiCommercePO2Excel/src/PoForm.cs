using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Forms;
using Calvirix.Edi.Export.Edi850;
using Calvirix.Edi.Parser;
using Calvirix.Edi.Parser.PO850;
using Calvirix.Hipaa.App.Def;
using Calvirix.Hipaa.App.DxExcel;

namespace Calvirix.Edi.Commerce.PO2Excel
{
    /// <summary>
    /// The orders of the opened 850 files, the items of the selected order, and File › Save to a
    /// workbook.
    /// </summary>
    partial class PoForm : Form
    {
        string[] files = new string[0];
        List<Edi850Data> pos = new List<Edi850Data>();

        public PoForm(string[] files)
        {
            InitializeComponent();
            if (files.Length > 0)
                Open(files);
        }

        /// <summary>
        /// On a parse error the message is shown and the orders already shown stay.
        /// </summary>
        internal void Open(string[] files)
        {
            try
            {
                pos = Parse(files);
                this.files = files;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            dgvPo.DataSource = BindData.getBindPo(pos);
            ShowItems();
        }

        /// <summary>
        /// Every transaction set of every file is read as an 850.
        /// </summary>
        static List<Edi850Data> Parse(string[] files)
        {
            List<Edi850Data> result = new List<Edi850Data>();
            foreach (string file in files)
                foreach (CISA isa in new EdiFile(file))
                    foreach (CGS gs in isa)
                        foreach (CST st in gs)
                            result.Add(new Edi850(st).Parse());
            return result;
        }

        /// <summary>
        /// Order rows are in the order of pos, so the current row's index picks the order.
        /// </summary>
        void ShowItems()
        {
            int i = dgvPo.CurrentRow == null ? -1 : dgvPo.CurrentRow.Index;
            dgvItem.DataSource = i < 0 || i >= pos.Count ? null : BindData.getBindPoItem(pos[i]);
            BindData.SetDgvPoTiemColumns(dgvItem);
        }

        /// <summary>
        /// The files are parsed again for the export, because the scramble changes the orders in
        /// place and the grids keep showing what was read.
        /// </summary>
        internal void Save(string file)
        {
            List<Edi850Data> export = Parse(files);
            Edi850Scramble.Execute(Program.Licensed, export);
            HipaaBook book = Edi850Export.Convert(export);

            var excel = new DxExcelFileAsync(null, default);
            Task.Run(() => excel.WriteAsync(book, file, ExcelOutputFormat.Xlsx)).Wait();
        }

        void dgvPo_SelectionChanged(object sender, EventArgs e)
        {
            ShowItems();
        }

        void mnuOpen_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dlg = new OpenFileDialog() { Multiselect = true, Title = "Open 850 files" })
            {
                if (dlg.ShowDialog(this) == DialogResult.OK)
                    Open(dlg.FileNames);
            }
        }

        void mnuSave_Click(object sender, EventArgs e)
        {
            using (SaveFileDialog dlg = new SaveFileDialog() { Filter = "Excel Workbook (*.xlsx)|*.xlsx", DefaultExt = "xlsx" })
            {
                if (dlg.ShowDialog(this) == DialogResult.OK)
                    Save(dlg.FileName);
            }
        }
    }
}
