using System.Drawing;
using PelriBex.Utils;
using NORVAVAN.PdmIR.Domain;

namespace PelriBex.XCloud.Report
{
    public static class IRGenerateConfig
    {

        /// <summary>
        /// 红外测温点 图片
        /// </summary>
        /// <param name="imageWidth"></param>
        /// <param name="imageHeight"></param>
        /// <param name="testPointInfoStr"></param>
        /// <returns></returns>
        public static Image GetTestPointImage(int imageWidth, int imageHeight, string testPointInfoStr)
        {
            int width = imageWidth * 3 / 4;
            int height = imageHeight / 10;

            Bitmap image = new Bitmap(width, height);
            string change = string.Empty;
            int istr = 25;
            int i = 0;
            for (; testPointInfoStr.Length > (i + 1) * istr; i++)
            {
                change += testPointInfoStr.Substring(i * istr, istr) + "\r\n";
            }
            change += testPointInfoStr.Substring(i * istr, testPointInfoStr.Length - i * istr);
            using (Graphics g = Graphics.FromImage(image))
            {
                StringFormat format = new StringFormat();
                format.Alignment = StringAlignment.Near;
                format.LineAlignment = StringAlignment.Near;
            }

            return image;
        }

        /// <summary>
        /// 红外窗口 文本设置
        /// </summary>
        public static Font Font = new Font("宋体", 9f, FontStyle.Bold);
        /// <summary>
        /// 红外窗口 显示测温区域轮廓线
        /// </summary>
        public static bool ShowFrameMax = false;
        /// <summary>
        /// 红外窗口 属性设置
        /// </summary>
        public static bool ShowFrameMin = false;
        /// <summary>
        /// 红外窗口 显示最高温标记点
        /// </summary>
        public static bool ShowMaxPoint = true;
        /// <summary>
        /// 红外窗口 显示最低温标记点
        /// </summary>
        public static bool ShowMinPoint = false;
        /// <summary>
        /// 红外窗口 显示最高温度
        /// </summary>
        public static bool ShowMax = true;
        /// <summary>
        /// 红外窗口 显示最低温度
        /// </summary>
        public static bool ShowMin = false;
        /// <summary>
        /// 红外窗口 显示平均温度
        /// </summary>
        public static bool ShowAvg = false;
        /// <summary>
        /// 红外窗口 显示温差
        /// </summary>
        public static bool ShowDiff = false;
        /// <summary>
        /// 红外窗口 数据跟随最大/小温度点
        /// </summary>
        public static bool FollowMaxMinPoint = true;
        /// <summary>
        /// 红外窗口 自动设置窗口显示
        /// </summary>
        public static bool AutoPosition = true;
        /// <summary>
        /// 红外窗口 ADs 区域显示
        /// </summary>
        public static bool ShowAD = false;
        /// <summary>
        /// 红外窗口 图片平台Logo
        /// </summary>
        public static Image PictureLogo = null;

    }
}
