/*
 * Appends five drug cells for a service line: NDC, unit price, unit count, unit of measure and
 * prescription number, each null when absent.
 */
using Calvirix.Hipaa.Data.H837;
using Calvirix.Hipaa.App.Def;

namespace Calvirix.Hipaa.App.HipaaExport.R3.H837Sub
{
    class Drug2410
    {
        public static void GetData(ObjectRow Rows, ServiceLine sl)
        {
            Rows.Add(sl?.Drug?.NDC);
            Rows.Add(sl?.Drug?.UnitPrice);
            Rows.Add(sl?.Drug?.UnitCount);
            Rows.Add(sl?.Drug?.UoM);
            Rows.Add(sl?.Drug?.PrescriptionNoString);
        }
    }
}
