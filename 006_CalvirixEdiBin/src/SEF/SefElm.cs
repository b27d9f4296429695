/*
 * Turns one element definition of the form "type,min,max" into a DeStdDef. ReadDataElement splits
 * the text on commas, requires exactly three fields, passes the type field to dataTypeCode and
 * parses the two length bounds as integers. dataTypeCode maps the fixed type codes to EdiDataType
 * values; for a type of N or R followed by digits it also returns the number of decimal places
 * through its out parameter. A malformed definition raises an Exception carrying the whole text.
 */
namespace Calvirix.Edi.Bin.SEF
{
    using System;

    /// <summary>
    /// Summary description for SefElm.
    /// </summary>
    internal class SefElm
    {
        /// <summary>
        /// Reads the data element.
        /// </summary>
        /// <param name="DeNumber">The name.</param>
        /// <param name="s">The text data</param>
        /// <returns>
        /// The parsed data element
        /// </returns>
        internal static DeStdDef ReadDataElement(string DeNumber, string s)
        {
            // Only the outer whitespace is trimmed here; the type field is trimmed again inside
            // dataTypeCode, and int.TryParse accepts surrounding blanks in the two bounds.
            string[] ss = s.Trim().Split(',');

            // The three fields are type, minimum length and maximum length; for example "AN,1,35"
            // gives String with Min 1 and Max 35, and "N2,1,18" gives Numeric with Decimal 2.
            if (ss.Length != 3)
            {
                throw new Exception("Invalid Data Element Def:" + s);
            }

            int nDec;
            // The type field is parsed while the object is created, so a bad type code throws from
            // dataTypeCode before the bounds are looked at.
            DeStdDef def = new DeStdDef()
            {
                Number = DeNumber,
                Type = dataTypeCode(ss[0], out nDec),
                Decimal = nDec
            };

            int nMin;
            if (!int.TryParse(ss[1], out nMin))
            {
                throw new Exception("Invalid Data Element Def:" + s);
            }

            int nMax;
            if (!int.TryParse(ss[2], out nMax))
            {
                throw new Exception("Invalid Data Element Def:" + s);
            }

            def.Min = nMin;
            def.Max = nMax;

            return def;
        }

        /// <summary>
        /// Codes for dataType
        /// </summary>
        /// <param name="sData">The text represents data type.</param>
        /// <param name="nDecimalNo">Decimal if data type is decimal.</param>
        /// <returns>The Edi data type.</returns>
        private static EdiDataType dataTypeCode(string sData, out int nDecimalNo)
        {
            EdiDataType ect = EdiDataType.Unknown;
            nDecimalNo = 0;

            // The fixed codes are matched after trimming and upper-casing, so "an" and " ID " are
            // accepted here.
            switch (sData.Trim().ToUpper())
            {
                case "ID":
                    ect = EdiDataType.ID;
                    break;
                case "AN":
                    ect = EdiDataType.String;
                    break;
                case "DT":
                    ect = EdiDataType.Date;
                    break;
                case "TM":
                    ect = EdiDataType.Time;
                    break;
                case "CP":
                    ect = EdiDataType.CompositeDE;
                    break;
                case "N":
                    ect = EdiDataType.Numeric;
                    break;
                case "R":
                    ect = EdiDataType.Decimal;
                    break;
                case "B":
                    ect = EdiDataType.Binary;
                    break;
                default:
                    // In this branch sData is the untrimmed, original-case text, so the prefix
                    // test is case-sensitive, a leading blank ends in the invalid-type exception,
                    // and an empty type field makes Substring throw before any check.
                    if (sData.Substring(0, 1) == "N")
                    {
                        ect = EdiDataType.Numeric;
                        if (sData.Length > 1)
                        {
                            // "N2" yields Numeric with nDecimalNo 2. A suffix that is not an
                            // integer, as in "NX", makes Convert.ToInt32 throw a FormatException
                            // rather than the invalid-type exception.
                            nDecimalNo = System.Convert.ToInt32(sData.Substring(1, sData.Length - 1));
                        }
                    }
                    else if (sData.Substring(0, 1) == "R")
                    {
                        ect = EdiDataType.Decimal;
                        if (sData.Length > 1)
                        {
                            // "R4" yields Decimal with nDecimalNo 4; a plain "R" already matched
                            // its exact case and keeps 0.
                            nDecimalNo = System.Convert.ToInt32(sData.Substring(1, sData.Length - 1));
                        }
                    }
                    else
                    {
                        throw new Exception("Invalid data type:" + sData);
                    }

                    break;
            }

            return ect;
        }
    }
}
