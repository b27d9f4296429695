using System;
using System.Windows.Forms;

namespace Calvirix.Edi.Commerce.PO2Excel
{
    /// <summary>
    /// Starts PO2Excel with the 850 files named on the command line, if any.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// 019 has no licence product for PO 850, so the saved workbook is always masked by 008's
        /// Edi850Scramble.
        /// </summary>
        internal const bool Licensed = false;

        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            Application.Run(new PoForm(args));
        }
    }
}
