/*
 * Loads an X12 EDI file in a fixed order. CheckEdiFile reads the start of the file, extracts the
 * 106-character ISA header, takes the delimiters from fixed ISA positions and checks every ISA
 * field width. ReadSegments then splits the whole file into trimmed segments using those
 * delimiters, and the object is handed to ParserFsm.Run. HipaaKind then walks the ISAs and
 * requires every functional group to share one standard. The object enumerates its ISAs; GetSTs
 * flattens them down to transaction sets, and Append merges another file's interchanges.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using System.IO;
using System.ComponentModel;

namespace Calvirix.Edi.Bin
{
    public class CEdiFile : IEnumerable<CISA>
    {
        public string Name { get; private set; }
        public int Size { get; private set; }
        /// <summary>
        /// True when a CR or LF appears among header characters 22 to 89, meaning the ISA header is
        /// split across lines.
        /// </summary>
        public Boolean BlockedFile { get; private set; }
        public HIPAA_STD HipaaStd { get; set; }
        internal List<CISA> ISAs { get; private set; }

        public List<string> Segments { get; private set; }
        public Char SegmentDelimiter { get; private set; }
        public Char DeDelimiter { get; private set; }
        public Char ComponentDeDelimiter { get; private set; }
        /// <summary>
        /// Set to '\0' when ISA position 82 holds a letter or digit rather than a separator.
        /// </summary>
        public Char RepeatingDelimiter { get; private set; }

        /// <summary>
        /// The delimiters must be set by CheckEdiFile before ReadSegments runs, and HipaaKind needs
        /// the ISAs that exist after ParserFsm.Run.
        /// </summary>
        public CEdiFile(string sFile)
        {
            Name = sFile;
            ISAs = new List<CISA>();
            Segments = new List<string>();
            CheckEdiFile();
            ReadSegments(sFile);
            ParserFsm.Run(this);
            HipaaStd = HipaaKind();
        }

		/// <summary>
		/// Read all X12 segments of the input/X12 message file.
		/// </summary>
		/// <param name="sFile">path name to read segments</param>
		/// Note: segment delimiter can be chr13+chr10 or other single char.
		private void ReadSegments(String sFile)
		{
			// With a CR or LF terminator, each line is one segment. Otherwise CR and LF are
			// dropped, and a segment ends at the delimiter: "ISA*..~\r\nGS*.." yields "ISA*.." and
			// then "GS*..".
			Boolean CR13_10_used = (SegmentDelimiter == '\r' || SegmentDelimiter == '\n');
			using (StreamReader sr = new StreamReader(sFile))
			{           // Note: caller making sure file exists!
				StringBuilder sb = new StringBuilder(1024);
				while (!sr.EndOfStream)
				{
					sb.Clear();
					char ch;
					int readChar;
					if (CR13_10_used) {
						while (true) {
							readChar = sr.Read();
							if (readChar < 0) break; // reached end of stream
							ch = (char)readChar;
							if ((ch == '\r') || (ch == '\n')) break;
							sb.Append(ch);
						}
					}
					else {   // read a char each in this loop 'as ch' below.
						while (true) {
							readChar = sr.Read();
							if (readChar < 0) break;   // reached end of stream
							ch = (char)readChar;
							if (ch == '\r' || ch == '\n') {
								continue;   // ignore cr/lf
							}
							if (ch == SegmentDelimiter) break;   // when not cr/lf
							sb.Append(ch);
						}
					}
					// Trimming plus the length check drops empty pieces, such as the gap between
					// '\r' and '\n' or a trailing terminator.
					string s = sb.ToString().Trim();
					
					if (s.Length > 0)
						Segments.Add(s);
				}
			} 
		}

        /// <summary>
        /// Defaults are assigned first, then overwritten from the ISA header if it validates.
        /// </summary>
        void CheckEdiFile()
        {
            Size = 0;
            DeDelimiter = '*';
            SegmentDelimiter = '~';
            ComponentDeDelimiter = ':';
            char[] HEAD = new char[128];
            
            using (StreamReader sr = new StreamReader(Name))
            {       // get file size in 'Size'.
                Char[] BUF = new char[256];
                // Size is an int, so longer streams are rejected before Convert.ToInt32.
                if (sr.BaseStream.Length > int.MaxValue)
                    throw new CEdiException(0, "", "File exceed  2TB size.");
                Size = Convert.ToInt32(sr.BaseStream.Length);

                // Only the first 256 characters are read. Leading spaces, CR and LF are skipped,
                // and then up to 128 characters go into HEAD; fewer than 128 throws.
                int n = sr.Read(BUF, 0, 256);
                bool bFirstChar = true;
                int nn = 0;
                for (int i = 0; i < n; i++)
                {
                    char c = BUF[i];
                    if (bFirstChar)
                    {
                        if (c == ' ' || c == '\n' || c == '\r')
                            continue;
                        bFirstChar = false;
                    }
                    HEAD[nn++] = c;
                    if (nn >= HEAD.Length)
                        break;
                }
                if (nn < HEAD.Length)
                    throw new CEdiException(0, new string(HEAD, 0, nn), "Input file is too small.");
            }

			//Checking if file is blocked (line-broken) format
			for (int i = 22; i < 90; i++)
				if (char.IsControl(HEAD[i]))
				{
					// Only CR or LF marks the file as blocked; other control characters are
					// ignored.
					if (HEAD[i] == '\n' || HEAD[i] == '\r')
					{
						BlockedFile = true;
						break;
					}
				}

            // The ISA header is fixed width: 3 holds the element separator, 82 the repetition
            // separator (ISA11), 104 the component separator and 105 the segment terminator.
            char[] ISA = new char[106];
            int nIsa = 0;
            if (BlockedFile)
            {
                // Scans at most 120 header characters, skipping CR and LF, until 106 are
                // collected. More than 14 line breaks leave nIsa short, which throws below.
                for (int i = 0; i < 120; i++)
                {
                    char ch = HEAD[i];

                    switch (ch)
                    {
                        case '\n':
                        case '\r':
                            continue;
                    }
                    ISA[nIsa++] = ch;
                    if (nIsa == ISA.Length)
                        break;
                }
            }
            else
            {
                // Unblocked headers are taken as the first 106 characters as they stand.
                for (int i = 0; i < ISA.Length; i++)
                    ISA[nIsa++] = HEAD[i];
            }

            if (nIsa != ISA.Length)
                throw new CEdiException(0, new string(ISA), "Invalid ISA segment detected.");


            if (new string(ISA, 0, 3).ToUpper() != "ISA")
                throw new CEdiException(0, new string(ISA), "ISA Segemnt not found in the input file");

            DeDelimiter = ISA[3];
            ComponentDeDelimiter = ISA[104];
            SegmentDelimiter = ISA[105];
            if (Char.IsLetterOrDigit(ISA[82]))
                RepeatingDelimiter = '\0';
            else
                RepeatingDelimiter = ISA[82];

            string sIsa = new string(ISA);
            // A well-formed header splits into 17 pieces. The last piece is ISA16 plus the segment
            // terminator, which is why field 16 must be 2 characters long.
            var fields = sIsa.Split(DeDelimiter);
            if (fields.Length != 17)
                throw new CEdiException(0, sIsa, "Invalid ISA segment, incorrect number of fields.");

            // checking all fields are valid
            string errorField = null;
            // Each piece is checked against its fixed width, and the first mismatch throws with
            // the field name and the length found, e.g. a 14-character sender ID gives "Sender
            // Interchange ID has incorrect length:14".
            for (int i = 0; i < fields.Length; i++)
            {
                int n = fields[i].Length;
                switch (i)
                {
                    case 0:
                        if (n != 3)
                            errorField = "ISA segment ID";
                        break;
                    case 1:
                        if (n != 2)
                            errorField = "Authorization Qualifier";
                        break;
                    case 2:
                        if (n != 10)
                            errorField = "Authorization Information";
                        break;
                    case 3:
                        if (n != 2)
                            errorField = "Security Information Qualifier";
                        break;
                    case 4:
                        if (n != 10)
                            errorField = "Security Information";
                        break;
                    case 5:
                        if (n != 2)
                            errorField = "Sender Interchange ID Qualifier";
                        break;
                    case 6:
                        if (n != 15)
                            errorField = "Sender Interchange ID";
                        break;
                    case 7:
                        if (n != 2)
                            errorField = "Receiver Interchange ID Qualifier";
                        break;
                    case 8:
                        if (n != 15)
                            errorField = "Receiver Interchange ID";
                        break;
                    case 9:
                        if (n != 6)
                            errorField = "Interchange Date";
                        break;
                    case 10:
                        if (n != 4)
                            errorField = "Interchange Time";
                        break;
                    case 11:
                        if (n != 1)
                            errorField = "Repetition Separator";
                        break;
                    case 12:
                        if (n != 5)
                            errorField = "Interchange Control Version Number";
                        break;
                    case 13:
                        if (n != 9)
                            errorField = "Interchange Control Number";
                        break;
                    case 14:
                        if (n != 1)
                            errorField = "Ack Requested flag";
                        break;
                    case 15:
                        if (n != 1)
                            errorField = "Usage Indicator";
                        break;
                    case 16:
                        if (n != 2)
                            errorField = "Component Element Separator";
                        break;
                }
                if (errorField != null)
                    throw new CEdiException(0, sIsa, string.Format(
                        "Invalid ISA segment, {0} has incorrect length:{1}", errorField, n));
            }
        }

        /// <summary>
        /// Walks ISA, then GS, then ST, skipping null entries at each level, and returns sets in
        /// file order; it returns an empty list when there are none.
        /// </summary>
        public List<CST> GetSTs()
        {
            List<CST> sts = new List<CST>();
            if (ISAs != null)
            {
                foreach (CISA isa in ISAs)
                {
                    if (isa == null)
                        continue;
                    foreach (CGS gs in isa)
                    {
                        if (gs == null)
                            continue;
                        foreach (CST st in gs)
                        {
                            if (st == null)
                                continue;
                            sts.Add(st);
                        }
                    }
                }
            }
            return sts;
        }

        /// <summary>
        /// Replaces Segments and reruns the parser without reading the file or recomputing
        /// HipaaStd. The current delimiters from CheckEdiFile or ChangeDelimiters still apply.
        /// </summary>
        public void Parse(List<string> segments)
        {
            Segments = segments;
            ParserFsm.Run(this);
        }

        /// <summary>
        /// The first group's standard is adopted, and any later group with a different value
        /// throws. A file with no groups yields Unknown.
        /// </summary>
        HIPAA_STD HipaaKind()
        {
            HIPAA_STD std = HIPAA_STD.Unknown;
            foreach (CISA isa in this)
            {
                foreach (CGS gs in isa)
                {
                    if (std == HIPAA_STD.Unknown)
                        std = gs.Hipaa_Std;
                    else if (std != gs.Hipaa_Std)
                        throw new CEdiException(0, "", "All functional groups in the file must have the same type.");
                }
            }
            return std;
        }

        public IEnumerator<CISA> GetEnumerator()
        {
            foreach (CISA isa in ISAs)
                yield return isa;
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }


        public int IsaCount
        {
            get
            {
                return ISAs.Count;
            }
        }

        /// <summary>
        /// Only these three properties change; RepeatingDelimiter and already-read Segments are
        /// untouched.
        /// </summary>
        public void ChangeDelimiters(char cSegment,
            char cDE,
            char CCDE)
        {
            SegmentDelimiter = cSegment;
            DeDelimiter = cDE;
            ComponentDeDelimiter = CCDE;
        }

        /// <summary>
        /// An 835 can take only another 835, while 837I and 837P can be mixed with each other. Any
        /// other current standard throws, and HipaaStd of this object is left unchanged after
        /// appending.
        /// </summary>
        public void Append(CEdiFile edifile)
        {
            switch (HipaaStd)
            {
                case HIPAA_STD.X5010_835:
                    {
                        if (HipaaStd != edifile.HipaaStd)
                            throw new Exception(string.Format("Can't combine different HIPAA file. this {0} appended {1}", HipaaStd, edifile.HipaaStd));
                    }
                    break;
                case HIPAA_STD.X5010_837I:
                case HIPAA_STD.X5010_837P:
                    {
                        if (edifile.HipaaStd != HIPAA_STD.X5010_837P &&
                            edifile.HipaaStd != HIPAA_STD.X5010_837I)
                            throw new Exception(string.Format("Can't combine different HIPAA file. this {0} appended {1}", HipaaStd, edifile.HipaaStd));
                    }
                    break;
                default:
                    throw new Exception(string.Format("Only HIPAA 5010 835, 835P, and 837I supported. this {0}", HipaaStd));
            }

            foreach (CISA isa in edifile)
                ISAs.Add(isa);
        }
        /// <summary>
        /// CheckOnly stops after header validation, leaving Size, the delimiters and BlockedFile
        /// set but Segments empty. ReadSegment stops after splitting, and any other kind does the
        /// full load of the one-argument constructor.
        /// </summary>
        public CEdiFile(string FileName, EdiFileParser Kind)
        {
            Name = FileName;
            ISAs = new List<CISA>();
            Segments = new List<string>();
            CheckEdiFile();
            if (Kind == EdiFileParser.CheckOnly)
                return;

            ReadSegments(FileName);

            if (Kind == EdiFileParser.ReadSegment)
                return;

            ParserFsm.Run(this);
            HipaaStd = HipaaKind();
        }
    }
}
