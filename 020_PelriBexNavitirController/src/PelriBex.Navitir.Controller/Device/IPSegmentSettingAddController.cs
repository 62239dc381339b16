/*
 * Adds a new IP range: it proposes a range from the local network and, after validation, stores
 * the range with a fresh ID.
 */
using NORVAVAN.PdmIR.Application;
using NORVAVAN.PdmIR.Application.Device.DTO;
using System;
using System.Collections.Generic;

namespace PelriBex.Navitir.Controller.Device
{
    public class IPSegmentSettingAddController : IPSegmentSettingBaseController
    {
        public override void InitialIPsegment()
        {
            view.Title = PelriBex.LanguageUtils.LanguageUtil.GetLanguageStr("ResAddIP");
            // Any exception, such as a local address without three dots, is swallowed and leaves
            // BeginIP and EndIP as they were.
            try
            {
                List<string> iplist = PelriBex.XCloud.Infrastructure.Utils.NetworkUtil.GetIPList();
                if (iplist.Count > 0)
                {
                    // Keeps the first three octets of the first local address and spans .1 to
                    // .255, so an address a.b.c.d proposes a.b.c.1 to a.b.c.255.
                    view.BeginIP = iplist[0].Split('.')[0] + "." + iplist[0].Split('.')[1] + "." + iplist[0].Split('.')[2] + ".1";
                    view.EndIP = iplist[0].Split('.')[0] + "." + iplist[0].Split('.')[1] + "." + iplist[0].Split('.')[2] + ".255";
                }
            }
            catch { }
        }

        public override void Save()
        {
            IPSegmentDTO ipSegmentDTO = new IPSegmentDTO();
            ipSegmentDTO.StartIPAddress = view.BeginIP;
            ipSegmentDTO.EndIPAddress = view.EndIP;
            if (!Check(ipSegmentDTO))
            {
                return;
            }
            // Only a range that passes Check gets an ID, written as 32 hex digits without hyphens.
            ipSegmentDTO.ID = Guid.NewGuid().ToString("N");
            if (this.wiFiDetectorConfigService.Add(ipSegmentDTO))
            {
                // The view is told of success only when the service reports that the add worked.
                view.SaveSuccess();
            }
        }
    }
}
