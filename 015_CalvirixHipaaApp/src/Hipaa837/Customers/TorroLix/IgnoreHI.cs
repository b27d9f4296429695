using Calvirix.Hipaa.Data.H837;
using Calvirix.Edi.Bin;

namespace Calvirix.Hipaa.App.Hipaa837.Customers.TorroLix
{
    /// <summary>
    /// Supplemental handling of bad input
    /// </summary>
    public class IgnoreHI
    {
        /// <summary>
        /// Takes the root node and does nothing with it.
        /// </summary>
        public static void RelaxHI(clsNodeS ndRoot)
        {
        }
    }
}
