/*
 * Keeps one shared record of which open forms belong to which device. A caller sets
 * CurentOptionSerialNumber, AddForm then tags a form with that serial, RemoveForm drops a form and
 * serial pair, and GetFormList picks the entries whose serial appears in a given device list. All
 * state is static, so every caller shares the same list, and nothing here locks it.
 */
using System;
using System.Collections.Generic;
using NORVAVAN.PdmIR.Application.Device.DTO;

namespace PelriBex.Navitir.Controller.VO.Device
{
    public static class DeviceOpenFormManager
    {
        static DeviceOpenFormManager()
        {
            ListOpenFormVO = new List<DeviceFormVO>();
        }

        /// <summary>
        /// 打开窗体的视图
        /// </summary>
        public static List<DeviceFormVO> ListOpenFormVO
        {
            get;
            set;
        }

        /// <summary>
        /// 当前选中的设备
        /// </summary>
        public static string CurentOptionSerialNumber
        {
            get;
            set;
        }

        /// <summary>
        /// 新增窗体对应的SerialNumber，每当被激活 或 双击
        /// </summary>
        public static void AddForm(string formName)
        {
            // A form is recorded only while a device is selected and only once per name; a name
            // already listed keeps its first serial even after another device is selected.
            if (!string.IsNullOrEmpty(CurentOptionSerialNumber) && ListOpenFormVO.Find(o => o.FormName == formName) == null)
            {
                ListOpenFormVO.Add(new DeviceFormVO() { FormName = formName, SerialNo = CurentOptionSerialNumber });
            }
        }

        /// <summary>
        /// 清除正在显示的窗体
        /// </summary>
        public static void ClearOpenForm()
        {
            ListOpenFormVO.Clear();
        }

        //当form被关闭的时候，需要清除与当前serialNumber
        public static void RemoveForm(string formName, string serialNo)
        {
            if (!string.IsNullOrEmpty(CurentOptionSerialNumber))
            {
                // Matches on both serial and form name, and nothing is removed while no device is
                // selected, even if the pair is listed.
                DeviceFormVO removeObj = ListOpenFormVO.Find(f => f.SerialNo.Equals(serialNo) && f.FormName == formName);
                if (removeObj != null)
                {
                    ListOpenFormVO.Remove(removeObj);
                }
            }
        }

        public static List<DeviceFormVO> GetFormList(List<DeviceDTO> disConnectDevice)
        {
            // Example: with entries (A, "S1") and (B, "S2") and a device list holding only "S2",
            // the result contains just B's entry.
            return ListOpenFormVO?.FindAll(a => disConnectDevice.Find(b => b.SerialNumber == a.SerialNo) != null);
        }
    }
}
