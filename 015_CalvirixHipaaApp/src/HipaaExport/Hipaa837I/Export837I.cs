/*
 * Declares the internal class Export837I, which has no members.
 */
using Calvirix.Hipaa.App.Def;
using Calvirix.Hipaa.App.HipaaExport.Hipaa837I.Customers;
using Calvirix.Hipaa.Data.H837;

namespace Calvirix.Hipaa.App.HipaaExport.Hipaa837I
{
    class Export837I
    {
    }
}
