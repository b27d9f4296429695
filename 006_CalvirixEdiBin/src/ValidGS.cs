namespace Calvirix.Edi.Bin
{
    /// <summary>
    /// Validation is based on Functional Group GS segment data
    /// </summary>
    static class ValidGS
    {
        /// <summary>
        /// Standard: CCYYMMDD  DATE
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        internal static bool ValidDate8(string s)
        {
            // Only the length is checked; the digits are not validated as a date.
            return s.Length == 8;
        }

        /// <summary>
        /// HHMM or HHMMSS      TIME
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        internal static bool ValidTime(string s)
        {
            // Accepts 4 to 8 characters, so seconds with fractions pass; the content is not
            // checked.
            return (s.Length >= 4 && s.Length <= 8);
        }

        #region ValidControlNumber
        /// <summary>
        /// Standard: 1/9 
        /// Must be unique within transmission
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        internal static bool ValidControlNumber(string s)
        {
            //適用範圍為 1~9，若使用數字來當控制編號，根據
            //2004 的 5010 官方文件，所使用的數字不可超過
            //九位數。
            //若使用英文數字的組合，則有可能是十進位，也
            //有可能是 36 進位，例如 0S0S000024，如果當成
            //36 進位，則會導致超過九位數，這裡的判斷，
            //有可能造成將 36 進位當成超過九位數，在
            //5010 的標準規範中，會是造成衝突的。
            //必須避免這個情形。
            if (s.Length == 0 || s.Length > 9)
            {
                return false;
            }
            int no;
            return int.TryParse(s, out no);
        }
        #endregion
    }
}
