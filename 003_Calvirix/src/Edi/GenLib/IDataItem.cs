/*
 * Contract for items that render their content as a string through Build.
 */
namespace Calvirix.Edi.GenLib;

public interface IDataItem
{
    string Build();
}
