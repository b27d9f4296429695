using Calvirix.Edi.Bin;
using Calvirix.Hipaa.App.Def;

namespace Calvirix.Hipaa.App.HipaaExport.R3
{
    /// <summary>
    /// Placeholder for 277 replies; no columns or conversion are defined yet.
    /// </summary>
    class H277CA
    {
    }
    class H277STN
    {
    }
}
