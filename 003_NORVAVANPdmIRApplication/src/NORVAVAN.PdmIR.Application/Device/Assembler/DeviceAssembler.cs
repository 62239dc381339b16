/*
 * Maps domain device entities into application-layer device DTOs. ToDeviceDTOList copies the
 * serial number and model straight across. It hands device type and status to the two private
 * mappers, which translate domain enum values to application enum values one case at a time. A
 * domain value not listed in a mapper falls back to Falcon or Connecting respectively.
 */
using NORVAVAN.PdmIR.Application.Device.DTO;
using NORVAVAN.PdmIR.Application.Device.ValObject;
using NORVAVAN.PdmIR.Domain.Device.Entity;
using System;
using System.Collections.Generic;

namespace NORVAVAN.PdmIR.Application.Device.Assembler
{
    /// <summary>
    /// 设备转换器
    /// </summary>
    public static class DeviceAssembler
    {
        /// <summary>
        /// 转换设备连接对象
        /// </summary>
        /// <param name="iRDevices"></param>
        /// <returns></returns>
        public static List<DeviceDTO> ToDeviceDTOList(List<IRDevice> iRDevices)
        {
            // The list is created before the null check, so a null input yields an empty list and
            // never null.
            List<DeviceDTO> deviceDTOs = new List<DeviceDTO>();
            // The null-conditional call skips the loop when iRDevices is null. Output DTOs keep
            // the input order.
            iRDevices?.ForEach(a =>
            {
                // One DTO is built per entity. ConnectType is obtained by casting the GetHashCode
                // result of the domain value to the application ConnectType.
                deviceDTOs.Add(new DeviceDTO
                {
                    SerialNumber = a.SerialNumber,
                    Model = a.DeviceModel,
                    Type = (ConnectType)a.ConnectType.GetHashCode(),
                    DeviceType = GetDeviceType(a.DeviceType),
                    DeviceStatus = GetDeviceStatus(a.DeviceStatus)
                });
            });
            return deviceDTOs;
        }

        /// <summary>
        /// Falcon, Moth and Zebra map by name. Any other domain type value is returned as Falcon.
        /// </summary>
        static DeviceType GetDeviceType(Domain.Device.ValObject.DeviceType deviceType)
        {
            if (deviceType == Domain.Device.ValObject.DeviceType.Falcon)
            {
                return DeviceType.Falcon;
            }
            else if (deviceType == Domain.Device.ValObject.DeviceType.Moth)
            {
                return DeviceType.Moth;
            }
            else if (deviceType == Domain.Device.ValObject.DeviceType.Zebra)
            {
                return DeviceType.Zebra;
            }
            else
            {
                return DeviceType.Falcon;
            }
        }
        /// <summary>
        /// Loading becomes Connecting and LoadError becomes ConnectError. Connected,
        /// VersionNoMatching and PCVersionNoMatching keep their names, and every other value falls
        /// back to Connecting.
        /// </summary>
        static DeviceStatus GetDeviceStatus(Domain.Device.ValObject.DeviceStatus deviceStatus)
        {
            if (deviceStatus == Domain.Device.ValObject.DeviceStatus.Loading)
            {
                return DeviceStatus.Connecting;
            }
            else if (deviceStatus == Domain.Device.ValObject.DeviceStatus.Connected)
            {
                return DeviceStatus.Connected;
            }
            else if (deviceStatus == Domain.Device.ValObject.DeviceStatus.VersionNoMatching)
            {
                return DeviceStatus.VersionNoMatching;
            }
            else if (deviceStatus == Domain.Device.ValObject.DeviceStatus.LoadError)
            {
                return DeviceStatus.ConnectError;
            }
            else if (deviceStatus == Domain.Device.ValObject.DeviceStatus.PCVersionNoMatching)
            {
                return DeviceStatus.PCVersionNoMatching;
            }
            else
            {
                return DeviceStatus.Connecting;
            }
        }
    }
}
