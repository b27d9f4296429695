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

    }
}
