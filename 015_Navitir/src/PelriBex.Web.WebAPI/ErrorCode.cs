using PelriBex.Navitir.WebApp.Result;

namespace PelriBex.Web.WebAPI
{
    /// <summary>
    /// 巡视数据接口的返回编码，取ApiCode中的同义编码
    /// </summary>
    public class ErrorCode
    {
        /// <summary>
        /// 参数错误
        /// </summary>
        public const int ERROR_PARAM = ApiCode.Request_Parm_Error;

        /// <summary>
        /// 时间格式不正确
        /// </summary>
        public const int ERROR_INVALID_DATE = ApiCode.DateFormat_Error;

        /// <summary>
        /// 查询台账失败
        /// </summary>
        public const int ERROR_QUERY_LEDGER = ApiCode.Ledger_Site_NotExist;

        /// <summary>
        /// 巡视点不存在
        /// </summary>
        public const int ERROR_INSPECTION_NO_POINT = ApiCode.Ledger_InspectPoint_NotExist;

        /// <summary>
        /// 查询巡视数据出错
        /// </summary>
        public const int ERROR_INSPECTION_QUERY = ApiCode.Query_NotFind;

        /// <summary>
        /// 删除成功
        /// </summary>
        public const int SUCCESS_DELETE_INSPECTION = ApiCode.Delete_Success;

        /// <summary>
        /// 修改成功
        /// </summary>
        public const int SUCCESS_UPDATE = ApiCode.Update_Success;
    }
}
