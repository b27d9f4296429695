/*
 * Declares an internal contract that turns a member list into one HipaaTable.
 */
using System.Collections.Generic;
using Calvirix.Hipaa.Data.H834;
using Calvirix.Hipaa.App.Def;

namespace Calvirix.Hipaa.App.Hipaa834R3
{
    internal interface IExport834R3
    {
        HipaaTable Enrollments(List<Member> members);
    }
}
