/*
 * Loads an EDI file from a path, checks its fixed-length ISA header and splits the rest of the
 * file into segment strings. The constructor calls CheckEdiFile first, which reads the start of
 * the file, sets BlockedFile and Size and the element, component, segment and repeating
 * delimiters, and throws CEdiException on a malformed header. The constructor then rereads the
 * whole file, cuts it into trimmed segments at the segment delimiter, and hands the object to
 * ParserFsm.Run, which fills ISAs. Parse reruns that last step on a new segment list, and
 * enumerating the object yields the resulting ISA blocks in order.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Collections;
using System.IO;
using Calvirix.Edi.Parser;

namespace Calvirix.Edi.Parser
{
   //*************************************************************
   //Hold an EDI file, inlcudes all the ISA blocks in the file.
   //This class will parse the file into ISA, GS, ST blocks and
   //ignor everything below ST level.
   //*************************************************************
    public class EdiFile : IEnumerable<CISA>
    {
        #region CTOR
        /// <summary>
        /// The path given to the constructor; CheckEdiFile and the constructor both open the file
        /// by this value.
        /// </summary>
        public string Name { get; private set; }
        /// <summary>
        /// Length of the underlying stream in bytes, set by CheckEdiFile.
        /// </summary>
        public int Size { get; private set; }
        /// <summary>
        /// True when a CR or LF appears inside the ISA header, meaning the header itself is wrapped
        /// across lines.
        /// </summary>
        public bool  BlockedFile{ get; private set; }
        internal List<CISA> ISAs { get; private set; }
        public List<string> Segments { get; private set; }
        public char SegmentDelimiter { get; private set; }
        public char DeDelimiter { get; private set; }
        public char ComponentDeDelimiter { get; private set; }
        /// <summary>
        /// Holds '\0' when position 82 of the header (ISA11) is a letter or digit, and that
        /// character otherwise.
        /// </summary>
        public char RepeatingDelimiter { get; set; }

        public EdiFile(string  sFile)
        {
            Name  = sFile;
            ISAs = new List<CISA>();
            Segments = new List<string>();
            // Must run before the split below, because the split reads SegmentDelimiter, which is
            // set from the header only by this check.
            CheckEdiFile();

            // When segments end at a line break, any CR or LF ends a segment, so a CRLF pair
            // leaves an empty piece that the length check below drops.
            Boolean bLineBreaks = ((SegmentDelimiter == '\r') || (SegmentDelimiter == '\n'));
            using (StreamReader stream = new StreamReader(sFile))
            {
                StringBuilder buffer = new StringBuilder(1024);

                while( !stream.EndOfStream)
                {
                    buffer.Clear();

                    Char ch;
                    Int32 Ret;

                    if ( bLineBreaks )
                    {
                        do 
                        {
                            Ret = stream.Read();
                            if (Ret < 0){ break;}

                            ch = (Char) Ret;
                            if (ch == '\r' || ch == '\n') break;

                            buffer.Append(ch);
                        } while (true);
                    }
                    else
                    {
                        // With any other terminator, CR and LF are dropped wherever they occur, so
                        // a file wrapped at a fixed width joins back up; only the delimiter ends a
                        // segment.
                        do
                        {
                            Ret = stream.Read(); 
                            if (Ret < 0) {break;}

                            ch = (Char)Ret;
                            if (ch == '\r' || ch == '\n') continue;
                            if (ch == SegmentDelimiter) break;

                            buffer.Append(ch);
                        }while(true);
                    }

                    // Trim removes padding around each segment; text after the last terminator
                    // still becomes a segment if it is not blank.
                    string str = buffer.ToString().Trim();
                    if (str.Length > 0)
                    {
                        Segments.Add(str);
                    }
                }
            }

            ParserFsm.Run(this);
        }
        #endregion

        #region Check EDI file validity

        /// <summary>
        /// Reads the start of the file with its own reader, builds the 106-character ISA header
        /// from it and takes the delimiters from fixed positions; every failure throws
        /// CEdiException with segment index 0.
        /// </summary>
        private void CheckEdiFile()
        {
            const Int32 CHAR_COUNT = 128;
            const Int32 ISA_LENGTH = 106;

            char[] buffer = new char[CHAR_COUNT];
            this.Size = 0;
            DeDelimiter = '*';
            SegmentDelimiter = '~';
            ComponentDeDelimiter = ':';

            using (StreamReader stream = new StreamReader(Name))
            {
                char[] data = new char[256];

                if (stream.BaseStream.Length > Int32.MaxValue)
                    throw new CEdiException(0, "", "File exceed  2TB size.");

                this.Size = Convert.ToInt32(stream.BaseStream.Length);

                Int32 ret = stream.Read(data, 0, 256);

                Boolean bSkipped = true; // are we skip leading spaces or new lines upto the ISA segment?
                Int32 offset = 0;
                for (int i = 0; i < ret; i++)
                {
                    Char ch = data[i];

                    if (bSkipped)
                    {
                        if (ch == ' ' || ch == '\n' || ch == '\r') continue;
                        bSkipped = false;
                    }

                    buffer[offset++] = ch;
                    if (offset >= CHAR_COUNT) break;
                }

                // At least 128 characters must remain after leading spaces and line breaks, more
                // than the 106 the header itself needs.
                if (offset < CHAR_COUNT)
                {
                    throw new CEdiException(0, new String(buffer, 0, offset), "Input file is too small.");
                }
            }

            //  look for "non white space control characters, bailout if found
            // especially "new lines" because the data is blocked.
            for (int i = 22; i < 90; i++)
            {
                // Spaces are not control characters, so padded fields pass; a tab or other control
                // character in this range throws with its 1-based position.
                if (Char.IsControl(buffer[i]))
                {
                    if (buffer[i] == '\n' || buffer[i] == '\r')
                    {
                        BlockedFile = true;
                        break;
                    }

                    throw new CEdiException(0, new String(buffer, 0, i), "Invalid control character detected at " + (i + 1) + " th character in ISA segment.");
                }
            }

            //
            // Validate the ISA block.
            //
            {

                char[] isa = new char[ISA_LENGTH];

                Int32 offset = 0;

                // In a wrapped header, CR and LF are skipped within the first 120 characters until
                // 106 are collected; for example a header broken by one CRLF uses 108 of them.
                if (BlockedFile)
                {
                    for (int i = 0; i < 120; i++)
                    {
                        Char ch = buffer[i];
                        if (ch == '\n' || ch == '\r')continue;

                        isa[offset++] = ch;
                        if (offset == ISA_LENGTH) break;
                    }
                }
                else
                {
                    for (int i = 0; i < ISA_LENGTH; i++)
                    {
                        isa[offset++] = buffer[i];
                    }
                }

                // Only a wrapped header can fall short here, when more than 14 line-break
                // characters sit in the first 120.
                if (offset != ISA_LENGTH)
                {
                    throw new CEdiException(0, new String(isa), "Invalid ISA segment detected.");
                }

                //
                // ISA segment must be the first segment 
                if (new string(isa, 0, 3).ToUpper() != "ISA")
                {
                    throw new CEdiException(0, new String(isa), "ISA Segemnt not found in the input file");
                }

                // The header layout is fixed: position 3 is the element separator, 104 the
                // component separator and 105 the segment terminator.
                DeDelimiter = isa[3];
                ComponentDeDelimiter = isa[104];
                SegmentDelimiter = isa[105];

                if (Char.IsLetterOrDigit(isa[82]))
                    RepeatingDelimiter = '\0'; // since the old rule doesn't recognize "repeting DE
                else
                    RepeatingDelimiter = isa[82];

                {
                    string isaLine = new String(isa);

                    // A valid header splits into 17 fields; the last one holds both positions 104
                    // and 105, which is why its expected length below is 2.
                    string[] values = isaLine.Split(this.DeDelimiter);
                    if (values.Length != 17)
                        throw new CEdiException(0, isaLine, "Invalid ISA segment, incorrect number of fields.");

                    string ErrorString = null; 

                    // Lengths are checked field by field, and the first mismatch throws with the
                    // field's name and actual length, e.g. a 14-character sender ID reports length
                    // 14.
                    for (int i = 0; i < 17; i++)
                    {
                        Int32 length = values[i].Length;
                        switch (i)
                        {
                            case 0: if (length != 3) ErrorString = "ISA segment ID"; break;
                            case 1: if (length != 2) ErrorString = "Authorization Qualifier";  break;
                            case 2: if (length != 10) ErrorString = "Authorization Information";break;
                            case 3: if (length != 2) ErrorString = "Security Information Qualifier"; break;

                            case 4: if (length != 10) ErrorString = "Security Information"; break;
                            case 5: if (length != 2) ErrorString = "Sender Interchange ID Qualifier"; break;
                            case 6: if (length != 15) ErrorString = "Sender Interchange ID"; break;
                            case 7: if (length != 2) ErrorString = "Receiver Interchange ID Qualifier"; break;

                            case 8: if (length != 15) ErrorString = "Receiver Interchange ID"; break;
                            case 9: if (length != 6) ErrorString ="Interchange Date"; break;
                            case 10: if (length != 4) ErrorString = "Interchange Time"; break;
                            case 11: if (length != 1) ErrorString = "Repetition Separator"; break;

                            case 12: if (length != 5) ErrorString = "Interchange Control Version Number"; break;
                            case 13: if (length != 9) ErrorString ="Interchange Control Number"; break;
                            case 14: if (length != 1) ErrorString = "Ack Requested flag"; break;
                            case 15: if (length != 1) ErrorString = "Usage Indicator"; break;

                            case 16: if (length != 2) ErrorString = "Component Element Separator"; break;
                        }

                        if (ErrorString != null)
                        {
                            throw new CEdiException(0, isaLine, string.Format("Invalid ISA segment, {0} has incorrect length:{1}", ErrorString, length));
                        }
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Keeps the caller's list itself as Segments and rebuilds ISAs from it, reusing the
        /// delimiters found by the constructor.
        /// </summary>
        public void Parse(List<String> segments)
        {
            this.Segments = segments;
            ParserFsm.Run(this);
        }

        /// <summary>
        /// Groups are read across all ISA blocks in order; while the kind so far is Unknown, each
        /// group's kind is taken, and after that any group whose kind differs, Unknown included,
        /// throws CEdiException. A file with no groups returns Unknown.
        /// </summary>
        private HIPAA_STD HipaaKind()
        {
            HIPAA_STD type = HIPAA_STD.Unknown;

            foreach (CISA isa in this)
             foreach (CGS gs in isa)
             {
                 if (type == HIPAA_STD.Unknown)
                 {
                     type = gs.Hipaa_Std;
                     continue;
                 }

                 if (type != gs.Hipaa_Std)
                 {
                     throw new CEdiException(0, "", "All functional groups in the file must have the same type.");
                 }
             }

            return type;
        }

        #region IEnumerable<CISA> Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public IEnumerator<CISA> GetEnumerator()
        {
            foreach (CISA isa in ISAs)
                yield return isa;
        }

        #endregion

        public Int32 IsaCount
        {
            get { return this.ISAs.Count; }
        }

        /// <summary>
        /// Only replaces the three delimiters; existing Segments are not re-split and
        /// RepeatingDelimiter is unchanged, but later splits by EdiSegment and ParserFsm read the
        /// new element delimiter.
        /// </summary>
        public void  ChangeDelimiters(char cSegment, char cDE, char CCDE)
        {
            SegmentDelimiter = cSegment;
            DeDelimiter = cDE;
            ComponentDeDelimiter = CCDE;
        }
    }

}
