/*
 * Stores per-product license data as a text file of key:value lines under the user's local
 * application data folder. FileName and Folder combine in FQN to give each product kind's path.
 * Read parses a file into a dictionary, and Write turns a dictionary back into text, replacing any
 * earlier file. Delete removes a product's file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

namespace Calvirix.Util.License3
{
    internal static class LicenseFile
    {
        internal static String FileName(CalvirixProductKind ProductKind)
        {
            // The enum's numeric value names the file, so a kind with value 3 gives
            // "License-3.lic".
            return  "License-" + ((int)ProductKind).ToString() + ".lic";
        }
        internal static String FQN(CalvirixProductKind ProductKind)
        {
            String LicFile = Path.Combine(Folder(), FileName(ProductKind));
            return LicFile;
        }
        internal static String Folder()
        {
            String Folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "CALVIRIX Computing", "License");
            return Folder;
        }
        internal static Dictionary<String, String> Read(String LicFile)
        {
            Dictionary<String, String> Dict = new Dictionary<string, string>();
            if (!File.Exists(LicFile))
            {
                throw new Exception("License file does not exist");
            }

            foreach (String line in File.ReadLines(LicFile))
            {
                if (line == null) continue;

                String ThisLine = line.Trim();
                if (ThisLine.Length == 0) continue;
                // Lines starting with ';' are comments, such as the header line that Write emits.
                if (ThisLine.Substring(0,1) == ";") continue;
                int Pos = ThisLine.IndexOf(':');

                // Pos -1 (no colon) or 0 (empty key) rejects the line and aborts the whole read.
                if (Pos <= 0 )
                {
                    throw new Exception("Invalid line:" + line);
                }
                
                String Key = ThisLine.Substring(0, Pos);
                String Value = null;

                // A trailing colon leaves Value null, so "a:" gives key "a" with no value; only
                // the first colon splits, so "a:b:c" gives value "b:c".
                if (Pos < ThisLine.Length - 1)
                {
                    Value = ThisLine.Substring(Pos + 1, ThisLine.Length - Pos - 1);
                }
                // A repeated key makes Add throw, failing the read.
                Dict.Add(Key, Value);
            }

            return Dict;
        }
        internal static void Write(String LicFile, Dictionary<String, String> Dict)
        {
            String Comment =  "; Created by CALVIRIX Computing on " + DateTime.Now.ToShortDateString() + Environment.NewLine;

            StringBuilder sb = new StringBuilder();
            sb.Append(Comment);

            foreach (String key in Dict.Keys)
            {
                // A null value is written as "key:", which Read turns back into null.
                sb.Append(key + ":" + Dict[key] + Environment.NewLine);
            }

            if (File.Exists(LicFile))
            {
                File.Delete(LicFile);
            }

            String Folder = Path.GetDirectoryName(LicFile);
            if (!Directory.Exists(Folder))
            {
                Directory.CreateDirectory(Folder);
            }

            File.WriteAllText(LicFile, sb.ToString());
        }
        internal static void Delete(CalvirixProductKind kind)
        {
            String LicFile = LicenseFile.FQN(kind);
            try
            {
                // Errors from the existence check or the delete are swallowed.
                if (File.Exists(LicFile))
                {
                    File.Delete(LicFile);
                }
            }
            catch (Exception) { }
        }
    }
}
