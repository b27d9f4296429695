namespace Calvirix.Hipaa.App.Def
{
    /// <summary>
    /// None means no alignment is specified.
    /// </summary>
    public enum HipaaTextAlign { 
        None, 
        Left, 
        Center, 
        Right
    }
    /// <summary>
    /// None means no background colour is specified.
    /// </summary>
    public enum HipaaColor
    {
        /// <summary>
        /// 不指定
        /// </summary>
        None,
        /// <summary>
        /// 淺藍色
        /// </summary> 
        LightBlue,
        /// <summary>
        /// 淺黃色
        /// </summary>
        LightYellow,
        /// <summary>
        /// 淺綠色
        /// </summary>
        LightGreen
    }
    /// <summary>
    /// 控制格式
    /// </summary>
    public class HippaFormat
    {
        #region 通用部分
        /// <summary>
        /// 要對哪一欄設定格式
        /// </summary>
        public int Column { get; set; }
        /// <summary>
        /// 文字的排列方式
        /// </summary>
        public HipaaTextAlign Align { get; set; }
        /// <summary>
        /// 背景顏色
        /// </summary>
        public HipaaColor BackgroundColor { get; set; }
        #endregion
    }
}
