/*
 * Write-only contract for the import result view. The controller supplies the rows, the title and
 * one column caption, and reads nothing back.
 */
using System.Collections.Generic;
using PelriBex.Navitir.Controller.VO.Device;

namespace PelriBex.Navitir.Controller.ViewModel.Device
{
    public interface IDeviceImportResultViewModel
    {
        /// <summary>
        /// 结果列表
        /// </summary>
        List<DeviceImportResultVO> DeviceImportResults { set; }
        /// <summary>
        /// 结果显示标题
        /// </summary>
        string Title { set; }
        /// <summary>
        /// 显示列名
        /// </summary>
        string ColName { set; }

    }
}
