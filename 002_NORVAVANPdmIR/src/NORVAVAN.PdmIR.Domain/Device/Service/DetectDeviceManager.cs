/*
 * Polls a detection service once a second on a background task and keeps an in-memory list of IR
 * devices in step with what each scan finds, publishing events for what changed. Start starts the
 * service and then the polling task, and Stop clears the flag the loop checks before stopping the
 * service. Each pass compares the fresh scan against the list as it stood after the previous pass,
 * to find status changes, connection-type changes, new devices and vanished devices. It then
 * rewrites the list and publishes one event for each category that is not empty. Devices are
 * matched by serial number everywhere except final removal, which matches by ID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using PelriBex.EventBus;
using NORVAVAN.PdmIR.Domain.Device.ValObject;
using NORVAVAN.PdmIR.Domain.Device.Entity;
using NORVAVAN.PdmIR.Domain.Device.Event;
using NORVAVAN.PdmIR.Domain;
using System.Threading;
using System.Threading.Tasks;

namespace NORVAVAN.PdmIR.Domain.Device.Service
{
    public class DetectDeviceManager
    {
        private readonly IDetectDeviceService detectDeviceService;
        /// <summary>
        /// Devices known after the last pass; every comparison in a pass reads the previous state
        /// from here, and the list is only rewritten after those comparisons.
        /// </summary>
        private List<IRDevice> deviceList = new List<IRDevice>();
        //在探测过程中断开的设备
        private List<IRDevice> disDeviceList = new List<IRDevice>();

        /// <summary>
        /// Loop condition for SearchDevice; once Stop clears it, the loop ends after its current
        /// pass and one-second pause.
        /// </summary>
        private bool serviceState = true;
        public DetectDeviceManager()
        {
            detectDeviceService = IoCHelper.GetInstance<IDetectDeviceService>();
        }

        public List<IRDevice> GetIRDevices()
        {
            // Sorts by serial number, then status, and stores the sorted list back into the field
            // before returning it, so callers get the same list instance the polling loop goes on
            // editing.
            deviceList = deviceList.OrderBy(a => a.SerialNumber).ThenBy(a => a.DeviceStatus).ToList();
            return deviceList;
        }

        public void Start()
        {
            detectDeviceService.Start();
            // The service is started first, then the polling task that calls its Detect.
            StartSearch();
        }
        private void StartSearch()
        {
            // The task is started and not awaited, so Start returns at once while polling runs in
            // the background.
            System.Threading.Tasks.Task task = new System.Threading.Tasks.Task(SearchDevice);
            task.Start();
        }

        public void Stop()
        {
            this.serviceState = false;
            detectDeviceService.Stop();
        }

        private void SearchDevice()
        {
            while (this.serviceState)
            {
                try
                {

                    // The four comparisons below must all run before deviceList is touched, since
                    // each one reads the previous pass's state from it.
                    List<IRDevice> detectDeviceList = detectDeviceService.Detect();
                    //发现状态改的
                    //状态改变的需要断开没有的
                    List<IRDevice> connectStatusChangeDeivceList = GetConnectStateChanged(detectDeviceList);
                    List<IRDevice> connectTypeChangedDeivceList = GetConnectTypeChanged(detectDeviceList);
                    //发现新增的
                    List<IRDevice> newDeivceList = GetNewDevice(detectDeviceList);
                    var disConnectDeviceList = GetDisconnectDevice(detectDeviceList);
                    // Keeps disDeviceList as a record of devices that dropped out, without
                    // duplicates by ID, and drops any that come back as new.
                    AddToDisConnectList(disConnectDeviceList, newDeivceList);

                    //双向同步，设备扫描到的设备，设备状态保持不变，扫描到的无用，扫描到的设备，改变成了已连接，以扫描到的为准
                    deviceList.ForEach(d =>
                    {
                        // Tracked devices found in the scan take the scanned status; those missing
                        // are set to DisConnected, so a device about to be removed already carries
                        // that status when the events go out.
                        var tempDevice = detectDeviceList.Find(dd => string.Equals(dd.SerialNumber, d.SerialNumber));
                        if (tempDevice != null)
                        {
                            d.UpdateState(tempDevice.DeviceStatus);
                        }
                        else
                        {
                            d.UpdateState(DeviceStatus.DisConnected);
                        }
                    });
                    SendNotice(connectStatusChangeDeivceList, connectTypeChangedDeivceList, newDeivceList,
                        disConnectDeviceList);
                    // Vanished devices are removed by ID before the new ones are appended, so a
                    // device that is both is not dropped again.
                    deviceList.RemoveAll(a => disConnectDeviceList.Exists(b => string.Equals(b.ID, a.ID)));
                    deviceList.AddRange(newDeivceList);
                    // The scanned connection type is copied onto tracked devices so that the next
                    // pass's GetConnectTypeChanged compares against the latest value.
                    deviceList.ForEach(a =>
                   {
                       var d = detectDeviceList.Find(b => string.Equals(b.SerialNumber, a.SerialNumber));
                       if (d != null)
                       {
                           a.ConnectType = d.ConnectType;
                       }
                   });
                }
                catch (Exception ex)
                {
                    // A failure anywhere in a pass is printed and the loop goes on with the next
                    // pass; the list may be left partly updated.
                    Console.WriteLine(ex.Message);
                }
                finally
                {
                    // Runs after success or failure, giving one pass per second plus the pass's
                    // own time.
                    Thread.Sleep(1000);
                }
            }
        }


        /// <summary>
        /// Publishes in a fixed order: status change, connection type change, new, disconnected.
        /// Empty lists publish nothing; an exception from a publish is printed and skips the events
        /// after it in the same call.
        /// </summary>
        private static void SendNotice(List<IRDevice> connectStatusChangeDeivceList,
            List<IRDevice> connectTypeChangedDeivceList,
            List<IRDevice> newDeivceList,
           List<IRDevice> disConnectDeviceList)
        {
            try
            {
                if (connectStatusChangeDeivceList.Count > 0)
                {
                    EventBus.Current.Publish(new ConnectStatusChangeDeviceEvent(connectStatusChangeDeivceList));
                }

                if (connectTypeChangedDeivceList.Count > 0)
                {
                    EventBus.Current.Publish(new ConnectTypeChangeDeviceEvent(connectTypeChangedDeivceList));
                }

                if (newDeivceList.Count > 0)
                {
                    EventBus.Current.Publish(new NewDeviceEvent(newDeivceList));
                }
                if (disConnectDeviceList.Count > 0)
                {
                    EventBus.Current.Publish(new DisConnectDeviceEvent(disConnectDeviceList));
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }

        }

        /// <summary>
        /// Adds each disconnected device not already recorded by ID, then removes every recorded
        /// entry whose ID matches a newly found device.
        /// </summary>
        private void AddToDisConnectList(List<IRDevice> disConnectDeviceList, List<IRDevice> newDeivceList)
        {
            disConnectDeviceList.ForEach(a =>
            {
                if (!disDeviceList.Exists(b => String.Equals(a.ID, b.ID)))
                {
                    disDeviceList.Add(a);
                }
            });

            newDeivceList.ForEach(a =>
            {
                if (disDeviceList.Exists(b => String.Equals(a.ID, b.ID)))
                {
                    disDeviceList.RemoveAll(b => String.Equals(a.ID, b.ID));
                }
            });
        }

        /// <summary>
        /// 删除不存在的设备
        /// </summary>
        /// <param name="detectDeviceList"></param>
        private List<IRDevice> GetDisconnectDevice(List<IRDevice> detectDeviceList)
        {
            //删除不存在的设备
            List<IRDevice> removeDeviceList = new List<IRDevice>();
            // An empty scan counts every tracked device as disconnected; for example, three
            // tracked devices and an empty scan report all three.
            if (detectDeviceList.Count == 0)
            {
                return deviceList;
            }
            deviceList.ForEach(d =>
            {
                // A tracked device is listed only when no scanned device shares its serial number.
                if (!detectDeviceList.Exists(dd => string.Equals(d.SerialNumber, dd.SerialNumber)))
                {
                    removeDeviceList.Add(d);
                }
            });
            return removeDeviceList;
        }

        public bool ExistDevice(IPAddress ipAddress)
        {
            // Delegates directly to the detection service.
            return this.detectDeviceService.ExistDevice(ipAddress);
        }


        /// <summary>
        /// 只解决一个问题，设备在线也断开的bug
        /// </summary>
        /// <param name="detectDeviceList"></param>
        private List<IRDevice> GetConnectStateChanged(List<IRDevice> detectDeviceList)
        {
            List<IRDevice> result = new List<IRDevice>();
            // Before anything is tracked there is no earlier status to differ from, so nothing is
            // reported; scanned devices without a tracked match and tracked devices absent from
            // the scan are skipped too.
            if (deviceList.Count == 0)
            {
                return result;
            }
            detectDeviceList.ForEach(d =>
            {
                var dd = deviceList.Find(ddd => string.Equals(ddd.SerialNumber, d.SerialNumber));
                if (dd != null)
                {
                    if (dd.DeviceStatus != d.DeviceStatus)
                    {
                        result.Add(d);
                    }
                }
            });
            return result;
        }

        /// <summary>
        /// Lists scanned devices whose connection type differs from the tracked device with the
        /// same serial number; devices that are new or gone do not appear here.
        /// </summary>
        private List<IRDevice> GetConnectTypeChanged(List<IRDevice> detectDeviceList)
        {
            List<IRDevice> result = new List<IRDevice>();
            detectDeviceList.ForEach(d =>
            {
                var dd = deviceList.Find(ddd => string.Equals(ddd.SerialNumber, d.SerialNumber));
                if (dd != null)
                {
                    if (dd.ConnectType != d.ConnectType) //这边只考虑连接上，断开这边不考虑
                    {
                        result.Add(d);
                    }
                }
            });
            return result;
        }

        private List<IRDevice> GetNewDevice(List<IRDevice> detectDeviceList)
        {
            // On the first scan every detected device is new, and the scan list itself is
            // returned.
            if (deviceList.Count == 0)
            {
                return detectDeviceList;
            }
            List<IRDevice> list = new List<IRDevice>();
            detectDeviceList.ForEach(d =>
            {
                // A scanned device counts as new only when no tracked device shares its serial
                // number.
                if (!deviceList.Exists(dd => string.Equals(dd.SerialNumber, d.SerialNumber)))
                {
                    list.Add(d);
                }
            });
            return list;
        }
    }
}
