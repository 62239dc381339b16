/*
 * Validates request parameters and turns the first problem found into an ApiCode value, returning
 * ApiCode.Success when nothing fails. Callers compare the returned int instead of catching
 * exceptions, so each check stops at the first failing condition.
 */
using PelriBex.Navitir.WebApi.Result;

namespace PelriBex.Navitir.WebApi.Common
{
    public class CheckHelper
    {
        /// <summary>
        /// 校验台账站点ID
        /// </summary>
        /// <param name="siteId"></param>
        /// <returns></returns>
        public static int CheckSite(string siteId)
        {
            // Null and empty IDs both count as missing; whitespace-only IDs pass.
            if (string.IsNullOrEmpty(siteId))
            {
                return ApiCode.Ledger_Site_Lost;
            }
            return ApiCode.Success;
        }

        /// <summary>
        /// 校验任务ID
        /// </summary>
        /// <param name="taskId"></param>
        /// <returns></returns>
        public static int CheckTask(string taskId)
        {
            if (string.IsNullOrEmpty(taskId))
            {
                return ApiCode.Task_ID_Lost;
            }
            return ApiCode.Success;
        }

        /// <summary>
        /// 校验巡检点ID
        /// </summary>
        /// <param name="pointId"></param>
        /// <returns></returns>
        public static int CheckPoint(string pointId)
        {
            if (string.IsNullOrEmpty(pointId))
            {
                return ApiCode.Ledger_Point_Lost;
            }
            return ApiCode.Success;
        }

        /// <summary>
        /// 校验时间
        /// </summary>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <returns></returns>
        public static int CheckTime(string startTime, string endTime)
        {
            // Unlike the ID checks, only the empty string is treated as missing here; a null value
            // falls through to TryParse, which fails and gives the matching format code.
            if (startTime == "")
            {
                return ApiCode.Time_Start_Lost;
            }
            if (endTime == "")
            {
                return ApiCode.Time_End_Lost;
            }
            // TryParse without a culture argument parses with the current culture, so accepted
            // formats depend on the server settings.
            if (!System.DateTime.TryParse(startTime, out System.DateTime sTime))
            {
                return ApiCode.Time_Start_Format;
            }
            if (!System.DateTime.TryParse(endTime, out System.DateTime eTime))
            {
                return ApiCode.Time_End_Format;
            }
            // Equal start and end times pass; only a start strictly later than the end is
            // rejected.
            if (sTime > eTime)
            {
                return ApiCode.Time_Start_End;
            }
            return ApiCode.Success;
        }
    }
}
