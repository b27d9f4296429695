/*
 * An empty class whose private constructor blocks creating any instance.
 */
using System.Windows.Forms;

namespace Calvirix.Util
{
    public class Batch
    {
        private Batch()
        {
        }
    }
}
