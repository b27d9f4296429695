using System.Collections.Generic;
using System.IO;
using Microsoft.Data.Sqlite;

namespace Calvirix.Apps.Sqlite
{
    /// <summary>
    /// One EDI control value: data element NthDE ("01", "02", ...) of segment Segment ("ISA", "GS", "ST").
    /// </summary>
    public class EdiControl
    {
        public string Segment { get; set; }
        public string NthDE { get; set; }
        public string DValue { get; set; }
    }

    /// <summary>
    /// Reads HipaaGen's EDI control values from the SQLite database ./input/Sqlite/HipaaGen.db,
    /// which is created from HipaaGen.sql beside it when it does not exist.
    /// </summary>
    public class Class1
    {
        const string _Folder = "./input/Sqlite";

        public static IEnumerable<EdiControl> ReadEdiControl()
        {
            var list = new List<EdiControl>();
            string db = Path.Combine(_Folder, "HipaaGen.db");
            bool create = !File.Exists(db);
            using (var con = new SqliteConnection("Data Source=" + db))
            {
                con.Open();
                var cmd = con.CreateCommand();
                if (create)
                {
                    cmd.CommandText = File.ReadAllText(Path.Combine(_Folder, "HipaaGen.sql"));
                    cmd.ExecuteNonQuery();
                }
                cmd.CommandText = "SELECT Segment, NthDE, DValue FROM EdiControl ORDER BY Segment, NthDE";
                using (var rd = cmd.ExecuteReader())
                {
                    while (rd.Read())
                    {
                        list.Add(new EdiControl { Segment = rd.GetString(0), NthDE = rd.GetString(1), DValue = rd.IsDBNull(2) ? null : rd.GetString(2) });
                    }
                }
            }
            return list;
        }
    }
}
