using Calvirix.Apps.HipaaGen.Customer.CalvirixDefault.IniTextImpl;

namespace Calvirix.Apps.HipaaGen.Customer.CalvirixDefault.SqliteImpl
{
    /// <summary>
    /// The SQLite database holds only the EDI control values (Calvirix.Apps.Sqlite.Class1), read by
    /// ReadEdiEnvelop; submitter, receiver, payers, providers and patients come from the ini text
    /// and its workbook, as in Text837Reader.
    /// </summary>
    public partial class Sqlite837 : Text837Reader
    {
    }
}
