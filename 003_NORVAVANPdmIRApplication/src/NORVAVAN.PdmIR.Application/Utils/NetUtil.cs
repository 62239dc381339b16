/*
 * Reports whether Windows considers the machine connected, through InternetGetConnectedState in
 * wininet.dll. CheckConnection passes 0 as the reserved argument and discards the returned
 * connection flags, keeping only the overall result.
 */
using System.Runtime.InteropServices;

namespace NORVAVAN.PdmIR.Application.Utils
{
    public class NetUtil
    {
        /// <summary>
        /// 判断本地的连接状态
        /// </summary>
        /// <param name="conState"></param>
        /// <param name="reder"></param>
        /// <returns></returns>
        [DllImport("wininet.dll")]
        public static extern bool InternetGetConnectedState(out int conState, int reder);

        /// <summary>
        /// 检查网络连接
        /// </summary>
        /// <returns></returns>
        public static bool CheckConnection()
        {
            int conState = 0;
            return InternetGetConnectedState(out conState, 0);
        }
    }
}
