/*
 * Masks the content of X12 segments while keeping their shape, so each element keeps its length
 * and each delimiter stays where it was. Scramble splits one segment on the file's element
 * delimiter and picks a handler by the segment ID in entry 0. The handler rewrites the array in
 * place and Scramble joins it again; segment IDs missing from the table fall back to ScrambleAll.
 * Handlers leave chosen qualifier and control positions untouched, put the fixed date into date
 * positions and send the rest to scrambleDataElement or scrambleData, which turn numbers into '1'
 * and other text into 'x'. The static _edi must be set before Scramble is called, since it
 * supplies both delimiters.
 */
using System;
using System.Collections.Generic;

namespace Calvirix.Edi.Bin.DeID
{
    class DeIdentity
    {
        #region Scrambles

        /// <summary>
        /// Handler signature: receives the split segment, entry 0 being the segment ID, and edits
        /// entries in place; nothing is returned, so Scramble joins the same array afterwards.
        /// </summary>
        private delegate void ScrambleFunc(string[] a, CEdiFile edi);

        /// <summary>
        /// Fixed eight-digit date written into every date position in place of the real value, and
        /// written twice, joined by '-', where a range is expected.
        /// </summary>
        private static string _cannedDate = "20111111";

        /// <summary>
        /// Lookup is by exact string, so IDs are case-sensitive, and any ID not listed here is
        /// fully masked by Scramble's fallback rather than passed through. ScrambleNone keeps the
        /// whole segment, ScrambleN1 keeps only element 1 and ScrambleAll masks every element.
        /// </summary>
        private static Dictionary<string, ScrambleFunc> SrambleFunctions = new Dictionary<string, ScrambleFunc>() { 
            {"ISA",ScrambleISA},
            {"IEA",ScrambleNone},
            {"GS",ScrambleGS},
            {"GE",ScrambleNone},
            {"ST",ScrambleNone},
            {"SE",ScrambleNone},
            {"BHT",ScrambleBHT},
            {"NM1",ScrambleNM1},
            {"N1",ScrambleN1},
            {"N2",ScrambleAll},
            {"N3",ScrambleAll},
            {"N4",ScrambleAll},
            {"REF",ScrambleN1},  
            {"AMT",ScrambleN1},
            {"QTY",ScrambleN1},
            {"LQ",ScrambleN1},
            {"PER",ScramblePER},  
            {"CUR",ScrambleN1}, 
            {"PRV",ScrambleN1}, 
            {"PWK",ScrambleN1}, 
            {"CN1",ScrambleN1}, 
            {"K3",ScrambleN1},  
            {"NTE",ScrambleN1},          
            {"CRC",ScrambleN1}, 
            {"HCP",ScrambleN1},      
            {"SBR",ScrambleSBR},
            {"DTM",ScrambleDTM},  
            {"BPR",ScrambleBPR},         
            {"PAT",ScramblePAT},
            {"DMG",ScrambleDMG},     
            {"DTP",ScrambleDTP},         
            {"HI",ScrambleHI},     
            {"HL",ScrambleNone}, 
            {"LX",ScrambleNone},     
            {"TRN",ScrambleN1},     
            {"SVC",ScrambleSVC}, 
            {"STC",ScrambleSTC},
            {"BGN",ScrambleBGN},
            {"DSB",ScrambleN1},
            {"HD",ScrambleN1},
            {"PLA",ScramblePLA},
            {"COB",ScrambleN1},
            {"LS",ScrambleN1},
            {"LE",ScrambleN1},
            {"CR1",ScrambleAll}, 
            {"CR2",ScrambleAll}, 
            {"CR3",ScrambleAll}, 
            {"CR5",ScrambleAll}, 
            {"CR6",ScrambleAll},
            {"EQ",ScrambleN1}, 
            {"III",ScrambleAll},
            {"AAA",ScrambleAll}, 
            {"MPI",ScrambleN1},
            {"EB",ScrambleN1},
            {"HSD",ScrambleAll}, 
            {"MSG",ScrambleAll},
            {"UM",ScrambleN1},
            {"CL1",ScrambleN1},
            {"SV1",ScrambleAll}, 
            {"SV2",ScrambleAll}, 
            {"SV3",ScrambleAll}, 
            {"SV5",ScrambleAll}, 
            {"SVD",ScrambleAll}, 
            {"RDM",ScrambleN1},
            {"ENT",ScrambleAll}, 
            {"ADX",ScrambleAll}, 
            {"RMR",ScrambleN1},

            //ASC X12
            {"IT1",ScrambleAll }, 
            {"SAC",ScrambleAll }, 
            {"SLN",ScrambleAll }, 
            {"INS",ScrambleAll },
            {"ACT",ScrambleAll }, 
            {"EC",ScrambleAll },
            {"ICM",ScrambleAll },
            {"HLH",ScrambleAll },
            {"LUI",ScrambleAll },
            {"IDC",ScrambleAll },

            {"CLP", ScrambleAll},
            {"CAS", ScrambleAll},
            {"TS2", ScrambleAll},
            {"TS3", ScrambleAll},
            {"MIA", ScrambleAll},
            {"MOA", ScrambleAll},
            {"PLB", ScrambleAll},
            {"CLM", ScrambleAll},
            
            {"TOO", ScrambleN1},
            {"DN1",ScrambleAll },
            {"DN2",ScrambleAll },
            {"OI",ScrambleAll },
            {"LIN",ScrambleAll },
            {"CTP",ScrambleAll },
            {"MEA",ScrambleN1 },
            {"PS1",ScrambleAll},
            {"FRM",ScrambleAll}
                

        
        };

        /// <summary>
        /// Supplies DeDelimiter and ComponentDeDelimiter for all splitting and joining; being
        /// static, it is shared by every caller of Scramble.
        /// </summary>
        public static CEdiFile _edi { get; set; }

        /// <summary>
        /// Returns the masked segment text. With '*' as delimiter, "NM1*IL*1*DOE*JOHN" keeps NM101
        /// and NM102 and gives "NM1*IL*1*xxx*xxxx".
        /// </summary>
        internal static string Scramble(string segment)
        {
            string[] a = segment.Split(_edi.DeDelimiter);
            if (SrambleFunctions.ContainsKey(a[0]))
            {
                SrambleFunctions[a[0]](a, _edi);
            }
            else
            {
                // Segment IDs without an entry are masked in full, so an unlisted segment type
                // keeps none of its element values.
                ScrambleAll(a, _edi);
            }

            // Rejoining with the same delimiter keeps the element count, and empty elements stay
            // empty because scrambleData returns "" for them.
            return string.Join(_edi.DeDelimiter.ToString(), a);
        }

        private static void ScrambleNone(string[] a, CEdiFile edi)
        {
            return;
        }

        /// <summary>
        /// Masks every element after the segment ID; an element holding component separators is
        /// masked component by component.
        /// </summary>
        private static void ScrambleAll(string[] a, CEdiFile edi)
        {
            for (int i = 1; i < a.Length; i++)
            {
                a[i] = scrambleDataElement(a[i], edi.ComponentDeDelimiter);
            }
            return;
        }

        private static void ScrambleISA(string[] a, CEdiFile edi)
        {
            for (int i = 1; i < a.Length; i++)
            {
                // Positions 11, 12, 13 and 16 are copied unchanged; every other ISA element is
                // masked.
                if (i == 11 || i == 12 || i == 13 || i == 16)
                    continue;

                a[i] = scrambleDataElement(a[i], edi.ComponentDeDelimiter);
            }
            return;
        }

        /// <summary>
        /// Writes GS02, GS03 and GS05 masked and GS04 as the fixed date; GS01 and GS06 onward are
        /// kept. Indexes 2 to 5 are used without a length check, so the segment must have at least
        /// six entries.
        /// </summary>
        private static void ScrambleGS(string[] a, CEdiFile edi)
        {
            a[2] = scrambleDataElement(a[2], edi.ComponentDeDelimiter); // GS02
            a[3] = scrambleDataElement(a[3], edi.ComponentDeDelimiter); // GS03
            a[4] = _cannedDate;                                         // GS04
            a[5] = scrambleDataElement(a[5], edi.ComponentDeDelimiter);  // GS05
        }

        /// <summary>
        /// Used for many segment IDs: keeps element 1 and masks every later element.
        /// </summary>
        private static void ScrambleN1(string[] a, CEdiFile edi)
        {
            Scramble1(a, edi, 1);
        }

        /// <summary>
        /// Only DTM02 changes, and only when present and non-empty; DTM01 and any later elements
        /// are kept. A segment with one element or fewer is returned unchanged.
        /// </summary>
        private static void ScrambleDTM(string[] a, CEdiFile edi)
        {
            if (a.Length <= 2) return;

            if (!string.IsNullOrEmpty(a[2])) a[2] = _cannedDate; // DTM02
        }

        /// <summary>
        /// Masks every element except BPR16, which gets the fixed date; a BPR with fewer than 17
        /// entries simply has no date written.
        /// </summary>
        private static void ScrambleBPR(string[] a, CEdiFile edi)
        {
            for (int i = 1; i < a.Length; i++)
            {
                if (i == 16)
                {
                    //date, fill with yyymmdd
                    a[i] = _cannedDate;                  // BPR16
                }
                else
                {
                    a[i] = scrambleDataElement(a[i], edi.ComponentDeDelimiter);
                }
            }
        }


        /// <summary>
        /// Keeps BHT01, writes the fixed date to BHT04 and masks all others, BHT03 included.
        /// </summary>
        private static void ScrambleBHT(string[] a, CEdiFile edi)
        {
            for (int i = 1; i < a.Length; i++)
            {
                if (i == 1)
                {
                    continue; //dont change
                }
                else if (i == 4)
                {
                    //date, fill with yyymmdd
                    a[i] = _cannedDate;                  // BHT04
                }
                else
                {
                    a[i] = scrambleDataElement(a[i], edi.ComponentDeDelimiter);
                }
            }
        }

        /// <summary>
        /// Keeps PAT01 and PAT05, writes the fixed date to PAT06 and masks the rest.
        /// </summary>
        private static void ScramblePAT(string[] a, CEdiFile edi)//we found this is ok since it's based on user requirement
        {
            for (int i = 1; i < a.Length; i++)
            {
                if (i == 1 || i == 5) continue;
                else if (i == 6)
                {
                    //date, fill with yyymmdd
                    a[i] = _cannedDate;                  //PAT06
                }
                else
                {
                    a[i] = scrambleDataElement(a[i], edi.ComponentDeDelimiter);
                }
            }
        }

        /// <summary>
        /// Keeps DMG01, replaces DMG02 with the fixed date and masks DMG03 onward.
        /// </summary>
        private static void ScrambleDMG(string[] a, CEdiFile edi)
        {
            for (int i = 1; i < a.Length; i++)
            {
                if (i == 1) continue;
                else if (i == 2)
                {
                    //date fill with yyymmdd
                    a[i] = _cannedDate;                          //DMG02
                }
                else
                {
                    a[i] = scrambleDataElement(a[i], edi.ComponentDeDelimiter);
                }
            }
        }

        /// <summary>
        /// DTP03 always becomes a date and DTP02 selects its form; with fewer than four entries the
        /// segment is left as is.
        /// </summary>
        private static void ScrambleDTP(string[] a, CEdiFile edi)
        {
            if (a.Length < 4)
                return;
            switch (a[2])
            {
                case "D8":
                    a[3] = _cannedDate;                     //DTP03
                    break;
                // "RD8" marks a range, so the fixed date is written twice with '-' between; every
                // other qualifier, "D8" included, gets a single date.
                case "RD8":
                    //"yyyymmdd-yyyymmdd"
                    a[3] = _cannedDate + "-" + _cannedDate; // DTP03
                    break;
                default:
                    a[3] = _cannedDate;                     //DTP03
                    break;
            }
        }

        /// <summary>
        /// Each HI element is a composite and goes through ScrambleC022 instead of the generic
        /// masker, so its date entry gets the fixed date rather than '1's.
        /// </summary>
        private static void ScrambleHI(string[] a, CEdiFile edi)
        {
            for (int i = 1; i < a.Length; i++)
            {
                a[i] = ScrambleC022(a[i], edi);
            }
        }

        /// <summary>
        /// Keeps entry 0 (qualifier) and entry 2 (date format) as received, writes the date into
        /// entry 3 and masks the rest. With ':' as separator, "BH:01:D8:" followed by a date
        /// becomes "BH:11:D8:" followed by the fixed date; empty input gives "".
        /// </summary>
        private static string ScrambleC022(string c, CEdiFile edi)
        {
            if (string.IsNullOrEmpty(c))
                return "";

            string[] aa = c.Split(edi.ComponentDeDelimiter);
            string sComponent02 = null;
            for (int i = 0; i < aa.Length; i++)
            {
                if (i == 0) //qualifier
                    continue;

                if (i == 2)
                {
                    sComponent02 = aa[2];                  //C022-02
                }
                else if (i == 3)
                {
                    // sComponent02 was filled at entry 2 on the previous iteration, so this choice
                    // follows the same composite's own format code.
                    if (sComponent02 == "RD8")
                    {
                        //"yyyymmdd-yyyymmdd"
                        aa[i] = _cannedDate + "-" + _cannedDate; // C022-03
                    }
                    else
                    {
                        aa[i] = _cannedDate;                     //C022-03
                    }
                }
                else
                {
                    // Entry 1 and any entries past 3 are masked as plain data.
                    aa[i] = scrambleData(aa[i]);
                }
            }
            return string.Join(edi.ComponentDeDelimiter.ToString(), aa);
        }

        /// <summary>
        /// SVC01 is a composite handled by ScrambleC003, which keeps its first component; SVC02
        /// onward are masked.
        /// </summary>
        private static void ScrambleSVC(string[] a, CEdiFile edi)
        {
            for (int i = 1; i < a.Length; i++)
            {
                if (i == 1)
                {
                    a[i] = ScrambleC003(a[i], edi);
                }
                else
                {
                    a[i] = scrambleDataElement(a[i], edi.ComponentDeDelimiter);
                }
            }
        }

        /// <summary>
        /// Keeps the first component and masks every later one; "HC:99213" with ':' becomes
        /// "HC:11111". Empty input yields "".
        /// </summary>
        private static string ScrambleC003(string c, CEdiFile edi)
        {
            if (string.IsNullOrEmpty(c))
                return "";

            string[] aa = c.Split(edi.ComponentDeDelimiter);
            for (int i = 0; i < aa.Length; i++)
            {
                if (i == 0) //qualifier
                    continue;

                aa[i] = scrambleData(aa[i]);
            }
            return string.Join(edi.ComponentDeDelimiter.ToString(), aa);
        }

        /// <summary>
        /// STC01 goes through ScrambleC043, which keeps its first component; STC02 gets the fixed
        /// date and the rest are masked.
        /// </summary>
        private static void ScrambleSTC(string[] a, CEdiFile edi)
        {
            for (int i = 1; i < a.Length; i++)
            {
                if (i == 1)
                {
                    a[i] = ScrambleC043(a[i], edi);
                }
                else if (i == 2)
                {
                    a[i] = _cannedDate;
                }
                else
                {
                    a[i] = scrambleDataElement(a[i], edi.ComponentDeDelimiter);
                }
            }
        }

        private static string ScrambleC043(string c, CEdiFile edi)
        {
            if (string.IsNullOrEmpty(c))
                return "";

            string[] aa = c.Split(edi.ComponentDeDelimiter);
            for (int i = 0; i < aa.Length; i++)
            {
                if (i == 0) //qualifier
                    continue;

                aa[i] = scrambleData(aa[i]);
            }
            return string.Join(edi.ComponentDeDelimiter.ToString(), aa);
        }


        private static string ScrambleC004(string c, CEdiFile edi)
        {
            return c;
        }

        /// <summary>
        /// Keeps BGN01 and dates BGN03. Other elements go straight to scrambleData, so a component
        /// separator inside them is masked like any other character: "AB:12" becomes "xxxxx".
        /// </summary>
        private static void ScrambleBGN(string[] a, CEdiFile edi)
        {
            for (int i = 1; i < a.Length; i++)
            {
                if (i == 1)
                {
                    continue;
                }
                else if (i == 3)
                {
                    a[i] = _cannedDate;   //BGN03
                }
                else
                {
                    a[i] = scrambleData(a[i]);
                }
            }
        }

        /// <summary>
        /// Same layout as BGN: PLA01 kept, PLA03 dated, other elements masked whole by
        /// scrambleData.
        /// </summary>
        private static void ScramblePLA(string[] a, CEdiFile edi)
        {
            for (int i = 1; i < a.Length; i++)
            {
                if (i == 1)
                {
                    continue;
                }
                else if (i == 3)
                {
                    a[i] = _cannedDate; //PLA03
                }
                else
                {
                    a[i] = scrambleData(a[i]);
                }
            }
        }

        /// <summary>
        /// Keeps SBR01 and SBR02 and masks the rest.
        /// </summary>
        private static void ScrambleSBR(string[] a, CEdiFile edi)
        {
            Scramble1(a, edi, 1, 2);
        }

        /// <summary>
        /// Keeps NM101, NM102 and NM108 and masks everything else, names and NM109 included.
        /// </summary>
        private static void ScrambleNM1(string[] a, CEdiFile edi)
        {
            Scramble1(a, edi, 1, 2, 8);
        }


        /// <summary>
        /// Keeps positions 1, 3, 5 and 7 and masks all other positions.
        /// </summary>
        private static void ScramblePER(string[] a, CEdiFile edi)
        {
            for (int i = 1; i < a.Length; i++)
            {
                if (i == 1 || i == 3 || i == 5 || i == 7)
                    continue;
                a[i] = scrambleDataElement(a[i], edi.ComponentDeDelimiter);
            }
        }

        /// <summary>
        /// Overloads shared by handlers that keep one, two or three element positions; they differ
        /// only in how many positions are skipped, and entry 0 is never touched.
        /// </summary>
        private static void Scramble1(string[] a, CEdiFile edi, int nDE)
        {
            for (int i = 1; i < a.Length; i++)
            {
                if (i != nDE)
                    a[i] = scrambleDataElement(a[i], edi.ComponentDeDelimiter);
            }
        }

        private static void Scramble1(string[] a, CEdiFile edi, int nDE1, int nDE2)
        {
            for (int i = 1; i < a.Length; i++)
            {
                if (i != nDE1 && i != nDE2)
                    a[i] = scrambleDataElement(a[i], edi.ComponentDeDelimiter);
            }
        }

        private static void Scramble1(string[] a, CEdiFile edi, int nDE1, int nDE2, int nDE3)
        {
            for (int i = 1; i < a.Length; i++)
            {
                if (i != nDE1 && i != nDE2 && i != nDE3)
                    a[i] = scrambleDataElement(a[i], edi.ComponentDeDelimiter);
            }
        }
        #endregion


        /// <summary>
        /// Without the component separator the whole value is masked as one piece; otherwise each
        /// component is masked separately and rejoined, so "12:AB" with ':' becomes "11:xx".
        /// </summary>
        private static string scrambleDataElement(string s, char ComponentDeDelimiter)
        {
            string r;

            if (s.IndexOf(ComponentDeDelimiter) < 0)
            {
                r = scrambleData(s);
            }
            else
            {
                string[] aa = s.Split(ComponentDeDelimiter);
                for (int i = 0; i < aa.Length; i++)
                {
                    aa[i] = scrambleData(aa[i]);
                }
                r = string.Join(ComponentDeDelimiter.ToString(), aa);
            }

            return r;
        }

        /// <summary>
        /// Chooses a masking rule by what the text parses as, checking integer before decimal; null
        /// or empty gives "". "123" gives "111", "-5" parses as an integer and gives "11", "12.50"
        /// gives "11.11" and "AB1" gives "xxx".
        /// </summary>
        public static string scrambleData(string s)
        {
            if (string.IsNullOrEmpty(s))
                return "";

            int i;
            decimal d;
            if (Int32.TryParse(s, out i))
            {
                return scrambleInt(s);
            }
            else if (decimal.TryParse(s, out d))
            {
                return scrambleDecimal(s);
            }
            else
            {
                return scrambleString(s);
            }
        }

        private static string scrambleString(string s)
        {
            return new string('x', s.Length);
        }

        private static string scrambleInt(string s)
        {
            return new string('1', s.Length);
        }

        /// <summary>
        /// Splits on '.' and fills each side with '1', keeping the point, so the length never
        /// changes; text with no '.' becomes all '1', and more than one '.' throws.
        /// </summary>
        private static string scrambleDecimal(string s)
        {
            string[] aa = s.Split('.');

            if (aa.Length == 1)
                return new string('1', s.Length);
            else if (aa.Length == 2)
            {
                string s0 = new string('1', aa[0].Length);
                string s1 = new string('1', aa[1].Length);
                return s0 + "." + s1;
            }
            else
                throw new Exception("Unknown Data Element:" + s);
        }

    }
}
