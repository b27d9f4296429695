using System.Collections.Generic;

namespace Calvirix.Hipaa.App.Def
{
    /// <summary>
    /// A workbook writer.
    /// </summary>
    public interface IExcel
    {
        void Create(string file, IList<string> Columns);
        List<string> WriteMultipleExcelFiles(HipaaBook book, string OutputExcelFile);
        void Write(HipaaBook book, string OutputExcelFile, ExcelOutputFormat format);
    }

    /// <summary>
    /// A workbook reader: one sheet from a start cell, or every sheet.
    /// </summary>
    public interface IExcelImport
    {
        OtTable Read(string file, int nRow = 0, int nCol = 0);
        List<OtTable> Read(string file);
    }
}
