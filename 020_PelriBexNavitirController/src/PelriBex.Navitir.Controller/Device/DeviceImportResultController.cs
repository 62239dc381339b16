/*
 * Holds a fixed set of import result rows, a title and a column header given at construction, and
 * writes them onto a result view. BindView must be called before LoadData, because LoadData writes
 * to the bound view.
 */
using PelriBex.Navitir.Controller.VO.Device;
using PelriBex.Navitir.Controller.ViewModel.Device;
using System.Collections.Generic;

namespace PelriBex.Navitir.Controller.Device
{
    /// <summary>
    /// 设备导入结果管理器
    /// </summary>
    public class DeviceImportResultController
    {
        //页面控制类
        private IDeviceImportResultViewModel view;

        /// <summary>
        /// 设备导入结果
        /// </summary>
        private List<DeviceImportResultVO> deviceImportResults;

        private string title;

        /// <summary>
        /// Header text for the name column. The ledger controller passes the "ResSite" text and the
        /// task controller passes "ResTaskName".
        /// </summary>
        private string colName;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="deviceImportResults"></param>
        /// <param name="title"></param>
        /// <param name="colName"></param>
        public DeviceImportResultController(List<DeviceImportResultVO> deviceImportResults,string title,string colName)
        {
            this.deviceImportResults = deviceImportResults;
            this.title = title;
            this.colName = colName;
        }

        /// <summary>
        /// 绑定页面
        /// </summary>
        /// <param name="view"></param>
        public void BindView(IDeviceImportResultViewModel view)
        {
            this.view = view;
        }

        /// <summary>
        /// 加载设备数据
        /// </summary>
        public void LoadData()
        {
            // Passes the same list instance it was constructed with; no copy is made.
            view.DeviceImportResults = this.deviceImportResults;
            view.Title = this.title;
            view.ColName = this.colName;
        }
    }
}
