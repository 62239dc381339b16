/*
 * Turns the single IP address entered in the view into a one-address segment, with start and end
 * the same, gives it a new identifier and passes it to the detector configuration service.
 */
using PelriBex.NaviTiR.ViewModel.Device;
using NORVAVAN.PdmIR.Application.Device.DTO;
using NORVAVAN.PdmIR.Application.Device.Service;
using System;

namespace PelriBex.NaviTiR.Controller.Device
{
    public class AddIPController
    {
        #region Private Members

        private WiFiDetectorConfigService wiFiDetectorConfigService;

        private AddIPViewModel view;
        #endregion

        #region 构造函数
        /// <param name="view"></param>
        public AddIPController(AddIPViewModel view)
        {
            this.view = view;

            this.wiFiDetectorConfigService = new WiFiDetectorConfigService();
        }
        #endregion

        public void AddConnectIP()
        {
            IPSegmentDTO dto = new IPSegmentDTO()
            {
                StartIPAddress = view.IPAddress,
                EndIPAddress = view.IPAddress,
            };
            // A new GUID in "N" format (32 hex digits, no hyphens) is made on each call, so
            // entering the same address again still yields a different ID.
            dto.ID = Guid.NewGuid().ToString("N");
            wiFiDetectorConfigService.AddConnect(dto);
        }
    }
}
