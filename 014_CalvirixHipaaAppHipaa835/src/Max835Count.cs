/*
 * Largest claim-adjustment, service-adjustment and REF counts, sizing export columns.
 */
namespace Calvirix.Hipaa.App.Hipaa835
{
    class Max835Count
    {
        public int nMaxClaimAdj { get; set; }
        public int nMaxServiceAdj { get; set; }
        public int nMaxRefs { get; set; }
    }
}
