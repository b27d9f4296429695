using Calvirix.Hipaa.App.Def;
using Calvirix.Hipaa.Data.NJ277CA;
using Calvirix.Hipaa.Xlate.H277CA;
using System;

namespace Calvirix.Hipaa.Data.Xlate
{
    public class File2Hipaa
    {
        /// <summary>
        /// Reads a 277CA file and exports its transactions into a HipaaBook.
        /// </summary>
        public static HipaaBook Convert(string file)
        {
            H277CAFile f277 = new H277CAFile(file, true);
            return Calvirix.Hipaa.Xlate.H277CA.Export.Execute(f277.H277s);
        }

        /// <summary>
        /// Reads a 277STN file (provider NM1*1P) with the 277STN reader into the same rows.
        /// </summary>
        public static HipaaBook Convert277STN(string file)
        {
            var f277 = new H277STN.H277CAFile(file, true);
            return Calvirix.Hipaa.Xlate.H277CA.Export.Execute(f277.H277s);
        }

    }
}
