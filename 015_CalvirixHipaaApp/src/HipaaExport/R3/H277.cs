using Calvirix.Edi.Bin;
using Calvirix.Hipaa.App.Def;
using Calvirix.Hipaa.Data.Xlate;

namespace Calvirix.Hipaa.App.HipaaExport.R3
{
    /// <summary>
    /// 277 replies: the file is read by the data layer's 277CA reader, one row per patient, claim
    /// and service line. The 277STN file has the same HL structure.
    /// </summary>
    class H277CA
    {
        public static HipaaBook Create(CEdiFile edi, XlateParameter p)
        {
            return File2Hipaa.Convert(edi.Name);
        }
    }
    class H277STN
    {
        public static HipaaBook Create(CEdiFile edi, XlateParameter p)
        {
            return File2Hipaa.Convert(edi.Name);
        }
    }
}
