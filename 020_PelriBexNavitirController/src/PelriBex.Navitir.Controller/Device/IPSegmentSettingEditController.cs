/*
 * Edits one stored custom IP segment, identified by the ID given at construction. InitialIPsegment
 * fills the view with that segment's addresses when it is found. Save rebuilds the segment from
 * the view, runs the base Check, and updates it through the service.
 */
using PelriBex.LanguageUtils;
using NORVAVAN.PdmIR.Application;
using NORVAVAN.PdmIR.Application.Device.DTO;
using NORVAVAN.PdmIR.Application.Device.Service;

namespace PelriBex.Navitir.Controller.Device {
    public class IPSegmentSettingEditController : IPSegmentSettingBaseController {
        private string id;
        public IPSegmentSettingEditController(string id) {
            this.id = id;
        }

        public override void InitialIPsegment() {
            view.Title = PelriBex.LanguageUtils.LanguageUtil.GetLanguageStr("ResEditIP");
            var ipSegmentDto = CustomizeIPSegmentList().Find(delegate (IPSegmentDTO a) {
                return a.ID == id;
            });
            if (ipSegmentDto != null) {
                view.BeginIP = ipSegmentDto.StartIPAddress;
                view.EndIP = ipSegmentDto.EndIPAddress;
            }
        }

        public override void Save() {
            IPSegmentDTO ipSegmentDTO = new IPSegmentDTO {
                ID = id,
                StartIPAddress = view.BeginIP,
                EndIPAddress = view.EndIP
            };
            if (Check(ipSegmentDTO)) {
                // SaveSuccess is called only when validation passes and the update returns true; a
                // false update result gives the view no signal here.
                if (wiFiDetectorConfigService.Update(ipSegmentDTO)) {
                    view.SaveSuccess();
                }
            }
        }
    }
}
