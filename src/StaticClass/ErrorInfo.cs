namespace Selnotec.SalePromotion.StaticClass
{
    /// <summary>
    /// 错误信息
    /// </summary>
    public class ErrorInfo
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public ErrorInfo()
        {
            // The default is success: IsError true with code 0. Callers treat IsError false as the
            // failure signal.
            IsError = true;
            ErrorCode = 0;
            StrErrorInfo = "正确！";
        }
        /// <summary>
        /// 错误代码
        /// </summary>
        public int ErrorCode;
        /// <summary>
        /// 是否错误
        /// </summary>
        public bool IsError= true;

        /// <summary>
        /// 错误信息
        /// </summary>
        public string StrErrorInfo;
     }
}
