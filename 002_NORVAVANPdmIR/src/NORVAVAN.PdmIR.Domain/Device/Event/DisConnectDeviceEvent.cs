/*
 * Event payload implementing IEvent whose only state is a settable list of IRDevice objects,
 * assigned directly from the constructor argument.
 */
using System.Collections.Generic;
using PelriBex.EventBus;
using NORVAVAN.PdmIR.Domain.Device.Entity;

namespace NORVAVAN.PdmIR.Domain.Device.Event
{
    public class DisConnectDeviceEvent:IEvent
    {
        public List<IRDevice> DeviceList
        {
            get;
            set;
        }

        public DisConnectDeviceEvent(List<IRDevice> deviceList)
        {
            DeviceList = deviceList;
        }
    }
}
