/*
 * Defines one enumeration that selects between two format identifiers.
 */
namespace Calvirix.Hipaa.App.Def
{
    public enum H837Format
    {
        /// <summary>
        /// Value zero, so an uninitialized H837Format defaults here.
        /// </summary>
        R2_0,
        R3_0,
    }
}
