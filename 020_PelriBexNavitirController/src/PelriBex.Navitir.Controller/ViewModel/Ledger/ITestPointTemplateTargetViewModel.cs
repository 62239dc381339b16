using PelriBex.Navitir.Controller.Device;
using PelriBex.Navitir.Controller.VO.Ledger;

namespace PelriBex.Navitir.Controller.ViewModel.Ledger
{
    /// <summary>
    /// 测温点编辑模板目标接口
    /// </summary>
    public interface ITestPointTemplateTargetViewModel
    {
        /// <summary>
        /// TitleName and EditVisible can only be set; PointTargetVO is the one value read back
        /// after editing.
        /// </summary>
        string TitleName
        {
            set;
        }

        /// <summary>
        /// 可编辑标识
        /// </summary>
        bool EditVisible
        {
            set;
        }

        /// <summary>
        /// 测试目标
        /// </summary>
        PointTargetVO PointTargetVO
        {
            get;
            set;
        }

        /// <summary>
        /// 验证数据
        /// </summary>
        /// <returns> 返回空则通过 </returns>
        string VerifyDataItem();

        /// <summary>
        /// 保存成功后操作，关闭窗体
        /// </summary>
        void SaveSuccessed();

        /// <summary>
        /// 提示消息
        /// </summary>
        /// <param name="message">提示消息</param>
        void ShowInformation(string message);
    }
}
