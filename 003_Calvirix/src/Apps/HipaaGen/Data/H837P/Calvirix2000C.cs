/*
 * Declares an empty class with no fields or methods.
 */
using Calvirix.Apps.DataDef;
using Calvirix.Edi.GenLib;
using Calvirix.Edi.GenLib.H837P;

namespace Calvirix.Apps.HipaaGen.Data.H837P
{
    class Calvirix2000C
    {
    }
}
