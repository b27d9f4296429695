/*
 * Builds an EDI envelope from the rows returned by Class1.ReadEdiControl. Each row is matched by
 * its segment name and then by its element position.
 */
using Calvirix.Apps.DataDef;
using Calvirix.Apps.HipaaGen.Customer.CalvirixDefault;
using Calvirix.Apps.Sqlite;

namespace Calvirix.Apps.HipaaGen.Customer.CalvirixDefault.SqliteImpl
{
    public partial class Sqlite837 : I837Reader
    {
        public CxEnvelop ReadEdiEnvelop()
        {
            // The envelope starts from CxEnvelop's parameterless constructor, and matching rows
            // overwrite fields one at a time.
            var ev = new CxEnvelop();
            // Only ISA elements 01 and 02 (authorization qualifier and information) are copied. GS,
            // ST and other segments are ignored, so other envelope values keep their defaults.
            var list = Class1.ReadEdiControl();

            foreach (var cell in list)
            {
                var seg = cell.Segment;

                switch (seg)
                {
                    case "ISA":
                        // NthDE is compared as a two-character string, so a position stored as '1'
                        // would not match '01'.
                        switch (cell.NthDE)
                        {
                            case "01":
                                ev.AuthorizationInfoQualifier = cell.DValue;
                                break;
                            case "02":
                                ev.AuthorizationInfo = cell.DValue;
                                break;
                        }
                        break;

                    case "GS":
                        break;

                    case "ST":
                        break;

                }
            }

            return ev;
        }
    }
}
