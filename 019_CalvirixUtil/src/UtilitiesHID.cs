/*
 * HashFile stores a dictionary as a text file of key:value lines, followed by a Check line holding
 * a short SHA-1 digest of the values. Write computes that digest, Read parses the lines back into
 * a dictionary, and Valid recomputes the digest over every value except Check in enumeration order
 * and compares it. HIDFile uses these to write and read a single HardwareID entry in a file under
 * LicenseFile.Folder().
 */
using System;
using System.Collections.Generic;
using System.IO;
using Calvirix.Util.License3;

namespace Calvirix.Util
{
    public class HashFile
    {
        public static void Write(string LicFile, Dictionary<string, string> Dict)
        {
            // Header lines start with ';', which Read skips, so the date never affects the check.
            System.Text.StringBuilder sb = new System.Text.StringBuilder(";" + Environment.NewLine +
                                                                                 "; Created by CALVIRIX Computing on " + DateTime.Now.ToShortDateString() + Environment.NewLine +
                                                                                 ";" + Environment.NewLine);
            List<string> toCrypt = new List<string>();
            foreach (string s in Dict.Keys)
            {                
                sb.Append(s + ":" + Dict[s] + Environment.NewLine);
                toCrypt.Add(Dict[s]);
            }
            string sha1 = Encript(toCrypt);
            sb.Append("Check:" + sha1 + Environment.NewLine);

            if (File.Exists(LicFile))
            {
                File.Delete(LicFile);
            }
            string Folder = Path.GetDirectoryName(LicFile);
            if (!Directory.Exists(Folder))
            {
                Directory.CreateDirectory(Folder);
            }
            
            File.WriteAllText(LicFile, sb.ToString());
        }
        public static Dictionary<string,string> Read(string LicFile)
        {
            Dictionary<string, string> Dict = new Dictionary<string, string>();

            if (!File.Exists(LicFile))
            {
                throw new Exception("License file does not exist");
            }
            foreach (string couple in File.ReadLines(LicFile))
            {
                if (couple != null)
                {
                    string cl=couple.Trim();
                    // Blank lines and lines starting with ';' are ignored.
                    if (cl.Length > 0 && cl.Substring(0,1) != ";") 
                    {
                        int idx = cl.IndexOf(':');
                        // Each line is split at the first ':', so values may contain ':' but keys
                        // cannot. A line with no ':', or one that starts with ':', throws.
                        if (idx <= 0)
                        {
                            throw new Exception("Invalid line:" + couple);
                        }
                        string key = cl.Substring(0, idx);
                        string val = null;
                        // A line ending in ':', such as "Key:", stores a null value, and Encript
                        // skips null values.
                        if (idx < cl.Length-1)
                        {
                            val = cl.Substring(idx + 1, cl.Length - idx-1);
                        }                        
                        // Add throws on a repeated key.
                        Dict.Add(key,val);
                    }                
                }                
            }
            return Dict;
        }
        public static bool Valid(Dictionary<string,string> Dict)
        {
            string chk = "Check";
            bool valid = false;
            if (Dict.ContainsKey(chk))
            {
                string strCheck = Dict[chk];
                List<string> toCrypt = new List<string>();
                foreach ( string s in Dict.Keys)
                {
                    if (s==chk) continue;
                    toCrypt.Add(Dict[s]);
                }
                // This is an ordinal comparison, and Encript always returns uppercase hex, so a
                // hand-edited lowercase Check fails.
                valid = (strCheck == Encript(toCrypt));
            }
            return valid;
        }
        private static string Encript(IEnumerable<string> fields)
        {            
            string toCrypt=null;
            foreach (string s in fields)
            {
                if (s!=null)
                {
                    toCrypt += s.Trim();
                }
            }
            // Because each value is trimmed and lower-cased, the digest ignores surrounding spaces
            // and letter case in values.
            toCrypt = toCrypt.ToLower();
            char[] ch = toCrypt.ToCharArray();
            byte[] bt = new byte[ch.Length];
            for (int i=0;i<ch.Length;i++)
            {
                // Convert.ToByte throws OverflowException for any character above U+00FF.
                bt[i] = Convert.ToByte(ch[i]);
            }
            System.Security.Cryptography.SHA1CryptoServiceProvider cSP = new System.Security.Cryptography.SHA1CryptoServiceProvider();

            byte[] hash = cSP.ComputeHash(bt);
            byte[] hash10 = new byte[10];
            // Keeps the bytes at the even positions 0, 2, …, 18 of the 20-byte SHA-1 hash.
            for (int i = 0; i < 10; i++)
            {
                hash10[i] = hash[i*2];
            }
            
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            for (int i = 0; i < 5; i++)
            {
                // Formats the 10 bytes as five space-separated groups of four hex digits. For
                // example, bytes 0A 1B 2C 3D 4E 5F 60 71 82 93 give "0A1B 2C3D 4E5F 6071 8293".
                sb.AppendFormat("{0:X2}{1:X2} ", hash10[i * 2], hash10[i * 2 +1]);
            }
            return sb.ToString().Trim().ToUpper();
        }
    }
    // Uses HashFile
    public class HIDFile : HashFile
    {
        // Hardware ID file is placed in ProgramData\Calvirix
        private const string _HardwareIdFileName = "HardwareID.txt";

        private static string _file;
        private const string _key = "HardwareID";
        private const string _fixed = "EC02 2205 1C11 6153 78DE 3AB6 0000 ";
        static HIDFile()
        {           
            // The path is resolved once, the first time HIDFile is used.
            _file = Path.Combine(LicenseFile.Folder(), _HardwareIdFileName);           
        }
        public static void Create(int Id)
        {
            Dictionary<string, string> dict = new Dictionary<string, string>();
            // The value is the fixed prefix plus Id padded to four digits. Id 42 ends in "0042",
            // and Ids above 9999 give more digits.
            dict.Add(_key, _fixed + Id.ToString("0000"));                 
            Write(_file, dict);    
        }        
        public static string HardwareID()
        {            
            string hwid = null;
            // Read throws if the file is missing, while a failed check returns null rather than
            // throwing.
            Dictionary<string, string> dict = Read(_file);
            if (HashFile.Valid(dict))
            {
                if (dict.ContainsKey(_key))
                {
                    hwid = dict[_key];
                }                            
            }           
            return hwid;
        }
        public static string FileName()
        {            
            return _file;
        }
    }
}
