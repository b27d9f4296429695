/*
 * Declares an 835 file type with no members except a parameterless constructor.
 */
namespace Calvirix.Hipaa.Data.Hipaa835
{
    public class Ha835File
    {
        public Ha835File() { }








    }
}
