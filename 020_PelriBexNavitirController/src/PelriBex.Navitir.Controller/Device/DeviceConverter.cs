/*
 * Maps device DTOs to DeviceManagerVO rows, and a null input gives an empty list rather than null.
 * ConnectType and ViewType come from casting the GetHashCode value of the DTO's Type and
 * DeviceType. The mapping therefore depends on those hash codes equalling the numeric values of
 * DeviceConnectType and DeviceViewType.
 */
using System;
using System.Collections.Generic;

using NORVAVAN.PdmIR.Application.Device;
using NORVAVAN.PdmIR.Application.Device.DTO;
using NORVAVAN.PdmIR.Application.Device.ValObject;
using PelriBex.Navitir.Controller.VO.Device;

namespace PelriBex.Navitir.Controller.Device
{
    public static class DeviceConverter
    {
        public static List<DeviceManagerVO> TotDeviceList(List<DeviceDTO> deviceList)
        {
            List<DeviceManagerVO> deviceInfoList = new List<DeviceManagerVO>();
            deviceList?.ForEach(device =>
            {
                deviceInfoList.Add(new DeviceManagerVO()
                {
                    SerialNumber = device.SerialNumber,
                    Model = device.Model,
                    DeviceStatus = device.DeviceStatus,
                    ConnectType = (DeviceConnectType) device.Type.GetHashCode(),
                    ViewType = (DeviceViewType) device.DeviceType.GetHashCode()

                });
            });
            return deviceInfoList;
        }
    }
}
