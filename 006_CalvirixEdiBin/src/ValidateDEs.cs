/*
 * Checks the element values of one parsed segment against their definitions and records every
 * problem as a DataElementError on segment.DataElementErrors. ValidateDataElements runs once per
 * segment: it reports missing required values, sends each filled element to a normal, composite or
 * repeating check, and applies extra rules for DTP and HI segments only when nothing was recorded.
 * validateDataItem is the shared check for one value: it applies the usage rule, then length
 * bounds, then a character, date or time check through validN, validR, validDT and validTM. An
 * exception thrown during the checks is caught and turned into one ParserInternalError entry, and
 * errors recorded before it are kept.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Calvirix.Edi.Bin
{
    /// <summary>
    /// Summary description for ValidateDEs.
    /// </summary>
    public class ValidateDEs
    {
        /// <summary>
        /// Validates the data elements.
        /// </summary>
        /// <param name="segment">The segment.</param>
        public static void ValidateDataElements(CSegment segment)
        {
            // For performance, validate once is enough
            if (segment.DataElementErrors != null)
            {
                // A non-null list marks the segment as already checked, so setting it back to null
                // is what makes the next call check again.
                return;
            }

            // The list is created before the try so that the catch can always add to it.
            segment.DataElementErrors = new List<DataElementError>();

            try
            {
                foreach (CDE de in segment.DEs)
                {
                    // check mandatory data element
                    if (de.Value.Length == 0)
                    {
                        // An empty element is an error only when Required; an empty optional
                        // element skips every other check, including the composite count check.
                        if (de.DeData.DataUsage == Usage.Required)
                        {
                            segment.DataElementErrors.Add(
                                new DataElementError(AK403Code.MandatoryDataElementMissing, de.NthDE, 0, string.Empty));
                        }
                    }
                    else
                    {
                        switch (de.Kind)
                        {
                            case DEkind.Normal:
                                validateNormalDE(segment, de);
                                break;
                            case DEkind.Component:
                                validateComonentDE(segment, de);
                                break;
                            case DEkind.Repeating:
                                validateRepeatingDE(de);
                                break;
                        }
                    }
                }

                // Segment rules run only when no element error was found, so a DTP whose date
                // already failed its own check is not reported twice.
                if (segment.DataElementErrors.Count == 0)
                {
                    validSegment(segment);
                }
            }
            catch (Exception)
            {
                // Element and component positions are 0 because the failing element is not known
                // here.
                segment.DataElementErrors.Add(
                    new DataElementError(AK403Code.ParserInternalError, 0, 0, string.Empty));
            }
        }

        /// <summary>
        /// Validates the normal DE.
        /// </summary>
        /// <param name="segment">The segment.</param>
        /// <param name="de">The de.</param>
        private static void validateNormalDE(CSegment segment, CDE de)
        {
            // Component position 0 marks a simple, non-composite element.
            validateDataItem(segment, de.Value, de.NthDE, 0, de.DeData);
        }

        /// <summary>
        /// Validates the comonent DE.
        /// </summary>
        /// <param name="segment">The segment.</param>
        /// <param name="de">The de.</param>
        private static void validateComonentDE(CSegment segment, CDE de)
        {
            // Schema[0] describes the element itself, so a composite with as many values as Schema
            // has entries, or more, has more values than components and is reported as too many.
            if (de.Values.Count >= de.Schema.Count)
            {
                segment.DataElementErrors.Add(
                            new DataElementError(AK403Code.TooManyDataElement, de.NthDE, 0, string.Empty));
            }

            foreach (SubDataElement cde in de.SubDEs)
            {
                // Each component is checked against its own SubData and reported with the
                // element's position and the component's NthSubDE.
                validateDataItem(segment, cde.Value, de.NthDE, cde.NthSubDE, cde.SubData);
            }
        }

        /// <summary>
        /// Validates the repeating DE.
        /// </summary>
        /// <param name="de">The de.</param>
        private static void validateRepeatingDE(CDE de)
        {
        }

        /// <summary>
        /// Validates the data item.
        /// </summary>
        /// <param name="segment">The segment.</param>
        /// <param name="sValue">The s value.</param>
        /// <param name="nDE">The n de.</param>
        /// <param name="nCDE">The n CDE.</param>
        /// <param name="dataDef">Data definition.</param>
        private static void validateDataItem(CSegment segment, string sValue, int nDE, int nCDE, DataItem dataDef)
        {
            int n = sValue.Length;

            switch (dataDef.DataUsage)
            {
                // An empty optional value passes; a filled one goes on to the length and type
                // checks.
                case Usage.IsOptional:
                    if (n == 0)
                    {
                        return;
                    }

                    break;
                case Usage.Required:
                    if (n == 0)
                    {
                        segment.DataElementErrors.Add(
                                new DataElementError(AK403Code.MandatoryDataElementMissing, nDE, nCDE, string.Empty));
                        return;
                    }

                    break;
                // Relational, not-used and unknown usages get no checks at all, even when a value
                // is present.
                case Usage.Relational:
                case Usage.Unknown:
                case Usage.NotUsed:
                default:
                    // no requirement
                    return;
            }

            int nMax = dataDef.Max;
            int nMin = dataDef.Min;

            // There is no exceptional signal for numeric
            if (dataDef.DataType == EdiDataType.Numeric || dataDef.DataType == EdiDataType.Decimal)
            {
                // sValue is non-empty here, since empty values returned above. A leading minus
                // gets one extra character, so with Max 5 the value "-12345" (length 6) passes;
                // Min is unchanged.
                if (sValue.Substring(0, 1) == "-")
                {
                    nMax = nMax + 1;
                }
            }

            // Each type checks min, then max, then content and stops at the first failure, so one
            // value gives at most one error; Binary, CompositeDE and Unknown values pass
            // unchecked.
            switch (dataDef.DataType)
            {
                case EdiDataType.Numeric:
                    if (n < nMin)
                    {
                        segment.DataElementErrors.Add(
                            new DataElementError(AK403Code.DataElementIsTooShort, nDE, nCDE, sValue));

                        return;
                    }

                    if (n > nMax)
                    {
                        segment.DataElementErrors.Add(
                            new DataElementError(AK403Code.DataElementIsTooLong, nDE, nCDE, sValue));

                        return;
                    }

                    if (!validN(sValue))
                    {
                        segment.DataElementErrors.Add(
                        new DataElementError(AK403Code.InvalidCharacterInDataElement, nDE, nCDE, sValue));

                        return;
                    }

                    break;
                case EdiDataType.Decimal:
                    if (n < nMin)
                    {
                        segment.DataElementErrors.Add(
                            new DataElementError(AK403Code.DataElementIsTooShort, nDE, nCDE, sValue));

                        return;
                    }

                    if (n > nMax)
                    {
                        segment.DataElementErrors.Add(
                            new DataElementError(AK403Code.DataElementIsTooLong, nDE, nCDE, sValue));

                        return;
                    }

                    if (!validR(sValue))
                    {
                        segment.DataElementErrors.Add(
                        new DataElementError(AK403Code.InvalidCharacterInDataElement, nDE, nCDE, sValue));

                        return;
                    }

                    break;
                case EdiDataType.Date:
                    if (n < nMin)
                    {
                        segment.DataElementErrors.Add(
                            new DataElementError(AK403Code.DataElementIsTooShort, nDE, nCDE, sValue));

                        return;
                    }

                    if (n > nMax)
                    {
                        segment.DataElementErrors.Add(
                            new DataElementError(AK403Code.DataElementIsTooLong, nDE, nCDE, sValue));

                        return;
                    }

                    if (!validDT(sValue))
                    {
                        segment.DataElementErrors.Add(
                                new DataElementError(AK403Code.InvalidDate, nDE, nCDE, sValue));
                    }

                    break;
                case EdiDataType.Time:
                    if (n < nMin)
                    {
                        segment.DataElementErrors.Add(
                            new DataElementError(AK403Code.DataElementIsTooShort, nDE, nCDE, sValue));

                        return;
                    }

                    if (n > nMax)
                    {
                        segment.DataElementErrors.Add(
                            new DataElementError(AK403Code.DataElementIsTooLong, nDE, nCDE, sValue));

                        return;
                    }

                    if (!validTM(sValue))
                    {
                        segment.DataElementErrors.Add(
                                new DataElementError(AK403Code.InvalidTime, nDE, nCDE, sValue));
                    }

                    break;
                // ID and String values get only the length checks.
                case EdiDataType.ID:
                case EdiDataType.String:
                    if (n < nMin)
                    {
                        segment.DataElementErrors.Add(
                            new DataElementError(AK403Code.DataElementIsTooShort, nDE, nCDE, sValue));

                        return;
                    }

                    if (n > nMax)
                    {
                        segment.DataElementErrors.Add(
                            new DataElementError(AK403Code.DataElementIsTooLong, nDE, nCDE, sValue));
                    }

                    break;
            }
        }

        /// <summary>
        /// Valids the specified s.
        /// </summary>
        /// <param name="s">The source string.</param>
        /// <returns>true or false</returns>
        private static bool validR(string s)
        {
            // Digits, ".", "-" and blank are allowed anywhere and in any number, so "1-.-2"
            // passes; only the character set is checked, and Char.IsDigit also accepts non-ASCII
            // decimal digits.
            bool bValid = true;
            char[] cs = s.ToCharArray();
            foreach (char c in cs)
            {
                // for example: -0.055
                if (!Char.IsDigit(c) && c != '.' && c != '-' && c != ' ')
                {
                    bValid = false;
                    break;
                }
            }

            return bValid;
        }

        /// <summary>
        /// Valids the specified source string.
        /// </summary>
        /// <param name="s">The source string.</param>
        /// <returns>True or false</returns>
        private static bool validN(string s)
        {
            // Same as validR without ".", so "1.5" fails while "-10" passes.
            bool bValid = true;
            char[] cs = s.ToCharArray();
            foreach (char c in cs)
            {
                // for example: -10 
                if (!Char.IsDigit(c) && c != '-' && c != ' ')
                {
                    bValid = false;
                    break;
                }
            }

            return bValid;
        }

        /// <summary>
        /// Date format CCYYMMDD
        /// </summary>
        /// <param name="s">The Text.</param>
        /// <returns>Return.</returns>
        private static bool validDT(string s)
        {
            // A six-digit date (YYMMDD) gets its century added
            if (s.Length == 6)
            {
                int nYY;
                if (!int.TryParse(s.Substring(0, 2), out nYY))
                {
                    return false;
                }

                // Two-digit years of 50 to 99 get the prefix "19" and years of 00 to 49 get "20".
                if (nYY > 49)
                {
                    s = "19" + s;
                }
                else
                {
                    s = "20" + s;
                }
            }

            // After the expansion only eight characters are accepted; lengths such as 7 fail here.
            if (s.Length != 8)
            {
                return false;
            }

            System.DateTime date;
            // A fixed culture keeps the exact yyyyMMdd parse independent of the machine's
            // settings, so a day past the end of its month is rejected.
            System.Globalization.CultureInfo calinfo = new CultureInfo("en-US");

            return System.DateTime.TryParseExact(
                s, "yyyyMMdd", calinfo, System.Globalization.DateTimeStyles.None, out date);
        }

        /// <summary>
        /// Time format HHMMSS
        /// </summary>
        /// <param name="s">The Text.</param>
        /// <returns>Return.</returns>
        private static bool validTM(string s)
        {
            // Accepted forms are HHMM, HHMMSS and HHMMSS followed by one or two more digits:
            // "1230" and "123045" pass, a five-character value fails.
            if (s.Length < 4)
            {
                return false;
            }

            if (!validNumber(s.Substring(0, 2), 0, 23))
            {
                return false;
            }

            if (!validNumber(s.Substring(2, 2), 0, 59))
            {
                return false;
            }

            if (s.Length == 4)
            {
                return true;
            }

            if (s.Length == 6 || s.Length == 7 || s.Length == 8)
            {
                // Seconds may be 60, so a leap second is accepted.
                if (!validNumber(s.Substring(4, 2), 0, 60))
                {
                    return false;
                }

                if (s.Length == 6)
                {
                    return true;
                }

                int n;
                // The extra characters after the seconds only need to parse as an integer.
                return int.TryParse(s.Substring(6, s.Length - 6), out n);
            }

            return false;
        }

        /// <summary>
        /// Valids the number.
        /// </summary>
        /// <param name="s">The text to valid.</param>
        /// <param name="nMin">Minimum value.</param>
        /// <param name="nMax">Maximum value.</param>
        /// <returns>True if inside the range</returns>
        private static bool validNumber(string s, int nMin, int nMax)
        {
            int n;
            if (int.TryParse(s, out n))
            {
                // Both bounds are inclusive, so 0 to 23 accepts "00" and "23".
                if ((n >= nMin) && (n <= nMax))
                {
                    return true;
                }

                return false;
            }

            return false;
        }

        /// <summary>
        /// Validates the segment specific rules of DTP and HI segments.
        /// </summary>
        /// <param name="segment">The segment.</param>
        private static void validSegment(CSegment segment)
        {
            switch (segment.SegmentID)
            {
                case "DTP":
                    // The qualifier is in DEs[1] and the date in DEs[2]; errors are reported at
                    // positions 2 and 3, that is, the list index plus one.
                    if (segment.DEs.Count > 2)
                    {
                        string code = segment.DEs[1].Value;
                        string date = segment.DEs[2].Value;
                        switch (validateDTP(code, date))
                        {
                            case 1:
                                segment.DataElementErrors.Add(
                                    new DataElementError(AK403Code.InvalidCodeValue, 2, 0, code));
                                break;
                            case 2:
                                segment.DataElementErrors.Add(
                                    new DataElementError(AK403Code.InvalidDate, 3, 0, date));
                                break;
                        }
                    }

                    break;
                case "HI":
                    // Empty HI elements are skipped inside validateHI.
                    foreach (CDE de in segment.DEs)
                    {
                        validateHI(segment, de);
                    }

                    break;
            }
        }

        /// <summary>
        /// Validates the DTP.
        /// </summary>
        /// <param name="qualifier">The qualifier.</param>
        /// <param name="date">The date.</param>
        /// <returns>
        /// result as follows,
        /// 0: valid,
        /// 1: unknown format qualifier,
        /// 2: wrong related DT
        /// </returns>
        private static int validateDTP(string qualifier, string date)
        {
            // Only the date is trimmed; the qualifier must match exactly.
            date = date.Trim();

            // DTP*291*D8*20051031~ 

            int nErrNo = 0;

            // D8 expects one date, RD8 two dates joined by "-", and DT a date followed by HHMM;
            // validDT also lets each date be six digits.
            switch (qualifier)
            {
                case "D8":
                    {
                        if (!validDT(date))
                        {
                            nErrNo = 2;
                        }
                    }

                    break;
                case "RD8":
                    {
                        string[] sDT = date.Split('-');

                        if (sDT.Length != 2)
                        {
                            nErrNo = 2;
                            break;
                        }

                        if (!validDT(sDT[0]))
                        {
                            nErrNo = 2;
                            break;
                        }

                        if (!validDT(sDT[1]))
                        {
                            nErrNo = 2;
                            break;
                        }
                    }

                    break;
                case "DT":
                    {
                        // DT needs exactly twelve characters, an eight-digit date then a
                        // four-digit time, so six-digit dates are not allowed here.
                        if (date.Length != 12)
                        {
                            nErrNo = 2;
                            break;
                        }

                        if (!validDT(date.Substring(0, 8)))
                        {
                            nErrNo = 2;
                            break;
                        }

                        if (!validTM(date.Substring(8, 4)))
                        {
                            nErrNo = 2;
                            break;
                        }
                    }

                    break;
                default:
                    // Any other qualifier returns 1, which the caller reports as an invalid code
                    // value.
                    nErrNo = 1;
                    break;
            }

            return nErrNo;
        }

        /// <summary>
        /// Validates the HI segement.
        /// </summary>
        /// <param name="segment">HI Segment</param>
        /// <param name="de">Data element 1</param>
        private static void validateHI(CSegment segment, CDE de)
        {
            // HI*BO>BR>99>SI>02>>>AS>1?ABK>BKT>ASC::DR?BF>S31.912A~

            if (!string.IsNullOrEmpty(de.Value))
            {
                // The first nine components are read and each is reported at component position i
                // + 1.
                for (int i = 0; i < 9; i++)
                {
                    // Each component is checked against a DataItem built from its own Schema
                    // rather than from its SubData.
                    DataItem di = new DataItem(de.SubDEs[i].Schema, "S");
                    validateDataItem(segment, de.SubDEs[i].Value, de.NthDE, i + 1, di);
                }
            }
        }
    }
}
