using System;

namespace Calvirix.Hipaa.App.HipaaExport
{
    /// <summary>
    /// A fault in the program's own output (not in the input file); the conversion stops.
    /// </summary>
    static class ProgFatal
    {
        public static void Report(string message)
        {
            throw new Exception(message);
        }
    }
}
