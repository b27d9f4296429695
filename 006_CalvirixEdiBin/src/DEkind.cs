/*
 * Three ways a data element can appear: plain, as a component, or repeating.
 */
namespace Calvirix.Edi.Bin
{
    public enum DEkind
    {
        Normal = 0,
        Component = 1,
        Repeating = 2
    }
}
