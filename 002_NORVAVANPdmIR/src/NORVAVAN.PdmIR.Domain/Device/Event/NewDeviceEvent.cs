/*
 * Event payload implementing IEvent that carries a list of IRDevice objects; the constructor keeps
 * the given list reference as its DeviceList.
 */
using System.Collections.Generic;
using PelriBex.EventBus;
using NORVAVAN.PdmIR.Domain.Device.Entity;

namespace NORVAVAN.PdmIR.Domain.Device.Event
{
    public class NewDeviceEvent:IEvent
    {
        public List<IRDevice> DeviceList
        {
            get;
            set;
        }

        public NewDeviceEvent(List<IRDevice> deviceList)
        {
            DeviceList = deviceList;
        }
    }
}
