/*
 * Holds an empty class whose private constructor blocks creating instances.
 */
namespace Calvirix.Hipaa.App.Hipaa2ExcelConsole
{
    class CmdUtil
    {
        private CmdUtil()
        {
        }
    }
}
