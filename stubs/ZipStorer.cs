// Stand-in for the ZipStorer class (a small ZIP reader that no registry here serves), with only the
// members 006's SEFStore calls. The work is handed on to the framework's System.IO.Compression.ZipArchive.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace Calvirix.Edi.Bin
{
    public class ZipStorer : IDisposable
    {
        public class ZipFileEntry
        {
            public string FilenameInZip;
        }

        private ZipArchive _archive;

        public static ZipStorer Open(Stream stream, FileAccess access)
        {
            return new ZipStorer { _archive = new ZipArchive(stream, access == FileAccess.Read ? ZipArchiveMode.Read : ZipArchiveMode.Update, true) };
        }

        public List<ZipFileEntry> ReadCentralDir()
        {
            var entries = new List<ZipFileEntry>();
            foreach (ZipArchiveEntry e in _archive.Entries)
                entries.Add(new ZipFileEntry { FilenameInZip = e.FullName });
            return entries;
        }

        public bool ExtractFile(ZipFileEntry entry, Stream destination)
        {
            ZipArchiveEntry e = _archive.GetEntry(entry.FilenameInZip);
            if (e == null)
                return false;
            using (Stream s = e.Open())
                s.CopyTo(destination);
            return true;
        }

        public void Dispose()
        {
            _archive.Dispose();
        }
    }
}
