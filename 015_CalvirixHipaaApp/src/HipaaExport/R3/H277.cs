using Calvirix.Edi.Bin;
using Calvirix.Hipaa.App.Def;
using Calvirix.Hipaa.Data.Xlate;

namespace Calvirix.Hipaa.App.HipaaExport.R3
{
    /// <summary>
    /// 277 replies, one row per patient, claim and service line: a 277CA file is read by the data
    /// layer's 277CA reader, a 277STN file (provider NM1*1P) by its 277STN reader.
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
            return File2Hipaa.Convert277STN(edi.Name);
        }
    }
}
