/*
 * Declares an HCFA1500 class that holds no data and has only an empty parameterless constructor.
 */
using Calvirix.Hipaa.Data.H837;

namespace Calvirix.Hipaa.App.Hipaa837
{
    public class HCFA1500
    {
        public HCFA1500()
        {
        }
       
    }
}
