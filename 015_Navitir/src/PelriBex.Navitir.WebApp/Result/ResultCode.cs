namespace PelriBex.Navitir.WebApp.Result
{
    /// <summary>
    /// 设备台账接口的返回编码，取ApiCode中的同义编码
    /// </summary>
    public class ResultCode
    {
        /// <summary>
        /// 请求参数错误
        /// </summary>
        public const int InvalidParam = ApiCode.Request_Parm_Error;

        /// <summary>
        /// 台账不存在
        /// </summary>
        public const int NavitirAppLedgerNotFound = ApiCode.Ledger_Site_NotExist;

        /// <summary>
        /// 检测点不存在
        /// </summary>
        public const int NavitirAppInspectPointNotFound = ApiCode.Ledger_InspectPoint_NotExist;

        /// <summary>
        /// 日期格式错误
        /// </summary>
        public const int NavitirAppLedgerInvalidStartDate = ApiCode.DateFormat_Error;
    }
}
