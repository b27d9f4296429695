/*
 * Declares two internal classes, H837IBase and Calvirix837I_R22, with no members.
 */
using Calvirix.Hipaa.Data.H837;

namespace Calvirix.Hipaa.App.HipaaExport.Hipaa837I.Customers
{
    class H837IBase
    {
    }


    class Calvirix837I_R22
    {
    }
}
