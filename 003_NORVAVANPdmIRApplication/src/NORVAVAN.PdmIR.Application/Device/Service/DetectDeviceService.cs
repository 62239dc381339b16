/*
 * Keeps one shared detector that relays device events from the domain layer to application
 * subscribers as DTO lists. Start starts the domain manager and then subscribes four handlers on
 * the shared event bus. Each handler converts the domain event's device list with DeviceAssembler
 * and publishes the unqualified event type of the same name carrying the DTOs. Stop stops the
 * manager and removes the same handlers. Queries go straight to the manager and build a fresh DTO
 * list on each call.
 */
using NORVAVAN.PdmIR.Application.Device.Assembler;
using NORVAVAN.PdmIR.Application.Device.DTO;
using PelriBex.EventBus;
using System.Net;
using System.Collections.Generic;
using PelriBex.Navitir.Types;
using NORVAVAN.PdmIR.Domain.Device.Service;

namespace NORVAVAN.PdmIR.Application.Device.Service
{
    public class DetectDeviceService
    {
        private readonly DetectDeviceManager detectDeviceManager;
        /// <summary>
        /// Created on the first GetInstance call and returned on every later call.
        /// </summary>
        private static DetectDeviceService instance;

        public static DetectDeviceService GetInstance()
        {
            if (instance == null)
            {
                instance = new DetectDeviceService();
            }
            return instance;
        }

        /// <summary>
        /// The constructor is private, so the only way to get an instance is GetInstance, and each
        /// instance owns its own manager.
        /// </summary>
        private DetectDeviceService()
        {
            detectDeviceManager = new DetectDeviceManager();
        }

        public void Start()
        {
            detectDeviceManager.Start();
            Regesiter();
        }

        private void Regesiter()
        {
            EventBus.Current.Subscribe<Domain.Device.Event.NewDeviceEvent>(NewDeviceEventHandler);
            EventBus.Current.Subscribe<Domain.Device.Event.DisConnectDeviceEvent>(DisConnectDeviceEventHandler);
            EventBus.Current.Subscribe<Domain.Device.Event.ConnectStatusChangeDeviceEvent>(ConnectStatusChangeDeviceEventHandler);
            EventBus.Current.Subscribe<Domain.Device.Event.ConnectTypeChangeDeviceEvent>(ConnectTypeChangeDeviceEventHandler);
        }

        public void Stop()
        {
            detectDeviceManager.Stop();
            // These are the same method groups passed to Subscribe, and delegates to the same
            // instance method compare equal, so the bus can match and remove them.
            EventBus.Current.Unsubscribe<Domain.Device.Event.NewDeviceEvent>(NewDeviceEventHandler);
            EventBus.Current.Unsubscribe<Domain.Device.Event.DisConnectDeviceEvent>(DisConnectDeviceEventHandler);
            EventBus.Current.Unsubscribe<Domain.Device.Event.ConnectStatusChangeDeviceEvent>(ConnectStatusChangeDeviceEventHandler);
            EventBus.Current.Unsubscribe<Domain.Device.Event.ConnectTypeChangeDeviceEvent>(ConnectTypeChangeDeviceEventHandler);
        }

        private void NewDeviceEventHandler(Domain.Device.Event.NewDeviceEvent e)
        {
            // This and the three handlers below do the same thing: convert the domain list to DTOs
            // and republish it under the application event type, not the Domain.Device.Event one.
            List<DeviceDTO> deviceDtoList = DeviceAssembler.ToDeviceDTOList(e.DeviceList);
            EventBus.Current.Publish(new NewDeviceEvent(deviceDtoList));
        }

        private void DisConnectDeviceEventHandler(Domain.Device.Event.DisConnectDeviceEvent e)
        {
            List<DeviceDTO> deviceDtoList = DeviceAssembler.ToDeviceDTOList(e.DeviceList);
            EventBus.Current.Publish(new DisConnectDeviceEvent(deviceDtoList));
        }

        private void ConnectStatusChangeDeviceEventHandler(Domain.Device.Event.ConnectStatusChangeDeviceEvent e)
        {
            List<DeviceDTO> deviceDtoList = DeviceAssembler.ToDeviceDTOList(e.DeviceList);
            EventBus.Current.Publish(new ConnectStatusChangeDeviceEvent(deviceDtoList));
        }

        private void ConnectTypeChangeDeviceEventHandler(Domain.Device.Event.ConnectTypeChangeDeviceEvent e)
        {
            List<DeviceDTO> deviceDtoList = DeviceAssembler.ToDeviceDTOList(e.DeviceList);
            EventBus.Current.Publish(new ConnectTypeChangeDeviceEvent(deviceDtoList));
        }

        public List<DeviceDTO> QueryDeviceList()
        {
            // The devices are fetched and converted again on each call, so the result reflects the
            // manager's current state rather than a cache.
            return DeviceAssembler.ToDeviceDTOList(detectDeviceManager.GetIRDevices());
        }

        public DeviceDTO GetDevice(DeviceID deviceID)
        {
            // The match is an ordinal, case-sensitive comparison, so ID "A1" matches serial "A1"
            // but not "a1"; Find returns null when nothing matches.
            return QueryDeviceList().Find(a => string.Equals(a.SerialNumber, deviceID.ID));
        }

        /// <summary>
        /// IP地址判断设备是否存在
        /// </summary>
        public bool ExistDevice(IPAddress ipAddress)
        {
            return detectDeviceManager.ExistDevice(ipAddress);
        }
    }
}
