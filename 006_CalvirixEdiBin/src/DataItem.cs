/*
 * Parses one dash-free schema entry split on '*', reading the data type from field 3, the minimum
 * length from field 4 and the maximum from field 5. The usage code's first letter sets DataUsage.
 */
using System;

namespace Calvirix.Edi.Bin
{
    public class DataItem
    {
        public Usage DataUsage { get; set; }
        public EdiDataType DataType { get; set; }
        public int DecimalNumber { get; set; }
        public int Max { get; set; }
        public int Min { get; set; }

        #region Constructors
        /// <summary>
        /// 純組 3060EB~R*1*1*0101
        /// </summary>
        /// <param name="schema"></param>
        public DataItem(string schema, string sUsage)
        {
            string[] crEts = schema.Split('*');

            int no;
            // For example, a field of "N2" gives Numeric with 2 decimal places, and "ID" gives ID
            // with 0.
            DataType = DataTypeCode(crEts[3], out no);
            DecimalNumber = no;

            // When the text does not parse, TryParse leaves 0, so Min or Max is 0.
            int.TryParse(crEts[4], out no);
            Min = no;
            int.TryParse(crEts[5], out no);
            Max = no;

            if (sUsage.Length == 0)
            {
                DataUsage = Usage.Unknown;
            }
            else
            {
                // Only the first character counts, so "RX" is read as Required.
                switch (sUsage.Substring(0, 1))
                {
                    case "R":
                        DataUsage = Usage.Required;
                        break;
                    case "S":
                        DataUsage = Usage.IsOptional;
                        break;
                    case "N":
                        DataUsage = Usage.NotUsed;
                        break;
                    default:
                        DataUsage = Usage.Unknown;
                        break;
                }
            }
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Maps a type code to EdiDataType. Exact codes are checked first; then an N- or R-prefixed
        /// code takes its digits as the decimal count, for example "R4" gives Decimal with 4. Any
        /// other code throws.
        /// </summary>
        private EdiDataType DataTypeCode(string sData, out int nDecimalNo)
        {
            EdiDataType dt = EdiDataType.Unknown;
            nDecimalNo = 0;
            switch (sData.Trim().ToUpper())
            {
                case "ID":
                    dt = EdiDataType.ID;
                    break;
                case "AN":
                    dt = EdiDataType.String;
                    break;
                case "DT":
                    dt = EdiDataType.Date;
                    break;
                case "TM":
                    dt = EdiDataType.Time;
                    break;
                case "CP":
                    dt = EdiDataType.CompositeDE;
                    break;
                case "N":
                    dt = EdiDataType.Numeric;
                    break;
                case "R":
                    dt = EdiDataType.Decimal;
                    break;
                case "B":
                    dt = EdiDataType.Binary;
                    break;
                default:
                    if (sData.Substring(0, 1) == "N")
                    {
                        dt = EdiDataType.Numeric;
                        if (sData.Length > 1)
                        {
                            // Convert.ToInt32 throws when the text after the prefix is not a whole
                            // number.
                            nDecimalNo = Convert.ToInt32(sData.Substring(1, sData.Length - 1));
                        }
                    }
                    else if (sData.Substring(0, 1) == "R")
                    {
                        dt = EdiDataType.Decimal;
                        if (sData.Length > 1)
                        {
                            nDecimalNo = Convert.ToInt32(sData.Substring(1, sData.Length - 1));
                        }
                    }
                    else
                        throw new Exception("Invalid data type:" + sData);
                    break;
            }
            return dt;
        }
        #endregion
    }
}
