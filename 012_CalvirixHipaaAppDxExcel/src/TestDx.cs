/*
 * Converts null and non-null nullable DateTime, int and decimal values to XlVariantValue, storing
 * each result in a shared static field that the next call overwrites.
 */
using System;
using DevExpress.Spreadsheet;
using DevExpress.Export;
using DevExpress.Export.Xl;

namespace Calvirix.Hipaa.App.DxExcel
{
    public class TestDx
    {
        /// <summary>
        /// After test runs, this holds only the last conversion, the decimal 1.2.
        /// </summary>
        public static XlVariantValue vTest;
        public static void test()
        {
            DateTime? valueDT = null;
            int? value = null;
            decimal? vDecimal = null;
            vTest = XlVariantValue.FromObject(valueDT);
            vTest = XlVariantValue.FromObject(value);
            vTest = XlVariantValue.FromObject(vDecimal);
            DateTime? valueDT2 = DateTime.Now;
            int? value2 = 1;
            decimal? vDecimal2 = (decimal)1.2;
            vTest = XlVariantValue.FromObject(valueDT2);
            vTest = XlVariantValue.FromObject(value2);
            vTest = XlVariantValue.FromObject(vDecimal2);
        }
    }
}
