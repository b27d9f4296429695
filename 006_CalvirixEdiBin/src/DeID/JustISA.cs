/*
 * Writes a diagnostic text file for a failed parse: the start of the input shown as text and as
 * hex, then the chain of exception messages. Save256Char reads up to 256 characters and prints the
 * first 240 of them as six rows of 40, once through PrintString and once through PrintBinary. It
 * then writes each message from the exception down through its inner exceptions and closes with an
 * end marker.
 */
using System;
using System.Text;
using System.IO;

namespace Calvirix.Edi.Bin.DeID
{
    class JustISA
    {
        public static void Save256Char(Exception ex, string inFile, string outFile)
        {
            if (File.Exists(outFile))
                File.Delete(outFile);

            using (StreamWriter rr = new StreamWriter(outFile))
            {
                rr.WriteLine(System.Environment.NewLine + "HIPAA EDI headers:");
                using (StreamReader xx = File.OpenText(inFile))
                {
                    char[] aa = new char[256];
                    // When the file holds fewer than 256 characters, the rest of the buffer stays
                    // '\0' and prints as '.' in the text rows and "00" in the hex rows.
                    xx.Read(aa, 0, 256);

                    StringBuilder rSB = new StringBuilder();

                    for (int j = 0; j < 6; j++)
                    {
                        char[] bb = new char[40];
                        int pos = j * 40;
                        for (int k = 0; k < 40; k++)
                            bb[k] = aa[pos + k];

                        rSB.Append(PrintString(bb) + System.Environment.NewLine);
                    }
                    rSB.Append(System.Environment.NewLine);
                    for (int j = 0; j < 6; j++)
                    {
                        char[] bb = new char[40];
                        int pos = j * 40;
                        for (int k = 0; k < 40; k++)
                            bb[k] = aa[pos + k];

                        rSB.Append(PrintBinary(bb) + System.Environment.NewLine);
                    }
                    rSB.Append(System.Environment.NewLine);


                    rr.Write(rSB.ToString());
                }

                rr.WriteLine(System.Environment.NewLine + System.Environment.NewLine + "Parser error:");

                // Walks from the outer exception inward, one message per line.
                for (; ex != null; ex = ex.InnerException)
                    rr.WriteLine(ex.Message);

                rr.WriteLine("End of File");
            }
        }

        static string PrintString(char[] chars)
        {
            // control 1C = file seperator
            // control 1D = Group seperator
            // control 0A = LF
            StringBuilder rSB = new StringBuilder();
            foreach (char c in chars)
            {
                // Control characters such as CR, LF and separators print as '.', so each text row
                // stays a single line of 40 characters.
                if (!Char.IsControl(c))
                    rSB.Append(c.ToString());
                else
                {
                    rSB.Append(".");
                }
            }

            return rSB.ToString();
        }



        static string PrintBinary(char[] chars)
        {
            // ASCII encoding turns any char above 127 into '?' (3F); each char is printed as two
            // hex digits and a space.
            byte[] bb = System.Text.Encoding.ASCII.GetBytes(chars);

            // control 1C = file seperator
            // control 1D = Group seperator
            // control 0A = LF
            StringBuilder rSB = new StringBuilder();
            foreach (byte c in bb)
            {
                rSB.Append(c.ToString("X2") + " ");
            }

            return rSB.ToString();
        }




    }
}
