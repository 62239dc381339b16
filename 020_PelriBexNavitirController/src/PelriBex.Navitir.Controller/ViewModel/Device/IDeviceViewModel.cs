/*
 * Contract a device controller uses to drive its form: run work behind a wait form, close the form
 * for a given serial number, push device data and switch the refresh button on or off.
 */
using PelriBex.Navitir.Controller.Device;
using PelriBex.Navitir.Controller.VO.Device;

namespace PelriBex.Navitir.Controller.ViewModel.Device
{
    using System;

    public interface IDeviceViewModel
    {
        void ShowWaitForm(Action action);

        void CloseForm(string serialNumber);

        DeviceVO DeviceVO
        {
            set;
        }

        bool BtnRefreshEnabled
        {
            set;
        }
    }
}
