/*
 * Declares a plain data class whose only member is a readable and writable integer ID property.
 */
namespace Calvirix.Hipaa.Data
{
    public class CodeDefs
    {
        public int ID { get; set; }
    }
}
