/*
 * Holds maximum counts and one flag, as plain settable values with no logic.
 */
namespace Calvirix.Hipaa.App.Hipaa837
{
    class MaxCount
    {
        internal int MaxICD { get; set; }
        internal int MaxHI { get; set; }
        internal bool HasAdjudicationByOtherPayer { get; set; }
        internal int MaxAdjudicationAdjustment { get; set; }
        public MaxCount()
        {
        }
    }
}
