/*
 * Serves SEF schema text from a zip archive embedded as the Hipaa resource. The single instance
 * indexes the archive entries by uppercased file name when it is first created. It extracts an
 * entry only the first time it is requested and keeps the macro-expanded text for later calls.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Collections.Generic;
using System.Text;
using Calvirix.Edi.Bin.SEF;
using Calvirix.Edi.Bin.SEF.HIPAA;

namespace Calvirix.Edi.Bin
{
    class SEFStore
    {
        class SchemaEntry
        {
            public ZipStorer.ZipFileEntry FileEntry { get; set; }
            public string Schema { get; set; }
        }

        /// <summary>
        /// Created lazily by TheOne; every SefSchema.GetSchemaFromName call shares this instance
        /// and its cache.
        /// </summary>
        private static SEFStore _theOne = null;

        private Dictionary<string, SchemaEntry> _schemas = null;

        public static SEFStore TheOne()
        {
            if (_theOne == null)
                _theOne = new SEFStore();

            return _theOne;
        }

        private SEFStore()
        {
            _schemas = new Dictionary<string, SchemaEntry>();

            using (MemoryStream fs = new MemoryStream(Calvirix.Edi.Bin.Properties.Resources.Hipaa))
            {
                using (ZipStorer zip = ZipStorer.Open(fs, FileAccess.Read))
                {
                    List<ZipStorer.ZipFileEntry> dirs = zip.ReadCentralDir();

                    foreach (ZipStorer.ZipFileEntry entry in dirs)
                    {
                        var item = new SchemaEntry();
                        item.FileEntry = entry;
                        item.Schema = null;

                        // Keys are uppercased here but GetSefSchema does not change case, so
                        // callers must pass names in upper case, as "X12_5010.SEF" is.
                        _schemas.Add(entry.FilenameInZip.ToUpper(), item);
                    }
                }
            }
        }

        /// <summary>
        /// Returns null for a name not in the archive. A cached entry is returned without opening
        /// the archive. Otherwise the resource is reopened, the entry is decoded as ASCII, passed
        /// through PrivateUtil.ExpandMacro and stored in the entry.
        /// </summary>
        public string GetSefSchema(string name)
        {
            string strDetails = null;

            if (_schemas.ContainsKey(name))
            {
                strDetails = _schemas[name].Schema;
                if (strDetails == null)
                {
                    using (MemoryStream fs = new MemoryStream(Calvirix.Edi.Bin.Properties.Resources.Hipaa))
                    {
                        using (ZipStorer zip = ZipStorer.Open(fs, FileAccess.Read))
                        {
                            MemoryStream mem = new MemoryStream();
                            zip.ExtractFile(_schemas[name].FileEntry, mem);

                            byte[] details = mem.ToArray();

                            strDetails = Encoding.ASCII.GetString(details);
                        }
                    }
                    strDetails = PrivateUtil.ExpandMacro(strDetails);
                    _schemas[name].Schema = strDetails;
                }
            }
            return strDetails;
        }
    }
}
