/*
 * Validates a proposed IP segment before a subclass saves it, reporting the first problem through
 * the bound view and returning false. Subclasses supply InitialIPsegment and Save. BindView must
 * be called first, because Check and the subclasses write to view. Check runs its tests in a fixed
 * order: both ends present, no duplicate custom segment, four numeric octets each within 0 to 255
 * with start not above end, no containment against a custom segment that differs in the same
 * single octet, and finally a cap on the size of the list returned for the range.
 */
using PelriBex.Navitir.Controller.ViewModel.Device;
using PelriBex.XCloud.Infrastructure.Utils;
using PelriBex.LanguageUtils;
using NORVAVAN.PdmIR.Application;
using NORVAVAN.PdmIR.Application.Device.DTO;
using NORVAVAN.PdmIR.Application.Device.Service;
using System.Collections.Generic;

namespace PelriBex.Navitir.Controller.Device {
    public abstract class IPSegmentSettingBaseController {
        protected PelriBex.Navitir.Controller.ViewModel.Device.IIPSegmentSettingAddViewModel view;
        protected WiFiDetectorConfigService wiFiDetectorConfigService;

        public IPSegmentSettingBaseController() {
            wiFiDetectorConfigService = new WiFiDetectorConfigService();
        }

        public void BindView(PelriBex.Navitir.Controller.ViewModel.Device.IIPSegmentSettingAddViewModel view) {
            this.view = view;
        }

        /// <summary>
        /// Fetches the custom segments from the service on each call; subclasses use it to find a
        /// stored segment by ID.
        /// </summary>
        public System.Collections.Generic.List<IPSegmentDTO> CustomizeIPSegmentList() {
            return wiFiDetectorConfigService.QueryCustomizeIPSegmentList();
        }

        public abstract void InitialIPsegment();

        public abstract void Save();

        public bool Check(IPSegmentDTO ipSegment) {
            if (string.IsNullOrEmpty(ipSegment.StartIPAddress) || string.IsNullOrEmpty(ipSegment.EndIPAddress)) {
                view.ShowErrorMsg(PelriBex.LanguageUtils.LanguageUtil.GetLanguageStr("ResNetworkSegmentNotNull"));
                return false;
            }
            // Both lists are fetched fresh on every call; the duplicate and containment checks
            // below use only the custom list.
            var customizeIPList = wiFiDetectorConfigService.QueryCustomizeIPSegmentList();
            var localIPList = wiFiDetectorConfigService.QueryLocalIPSegmentList();
            var allIPList = new List<IPSegmentDTO>();
            allIPList.AddRange(customizeIPList);
            allIPList.AddRange(localIPList);
            // A blank ID means a new segment, so any custom segment with the same start and end is
            // a duplicate. With an ID (editing), the ID comparison excludes the segment's own
            // stored record.
            if (string.IsNullOrEmpty(ipSegment.ID)) {
                var findIP = customizeIPList.Find(delegate (IPSegmentDTO a) {
                    return a.StartIPAddress == ipSegment.StartIPAddress && a.EndIPAddress == ipSegment.EndIPAddress;
                });
                if (findIP != null) {
                    view.ShowErrorMsg(PelriBex.LanguageUtils.LanguageUtil.GetLanguageStr("ResSameIPExist"));
                    return false;
                }
            } else {
                var findIP = customizeIPList.Find(delegate (IPSegmentDTO a) {
                    return a.StartIPAddress == ipSegment.StartIPAddress && a.EndIPAddress == ipSegment.EndIPAddress && a.ID != ipSegment.ID;
                });
                if (findIP != null) {
                    view.ShowErrorMsg(PelriBex.LanguageUtils.LanguageUtil.GetLanguageStr("ResSameIPExist"));
                    return false;
                }
            }

            #region 起始部分判断

            if (ipSegment.StartIPAddress.Split('.').Length < 4 || ipSegment.EndIPAddress.Split('.').Length < 4) {
                view.ShowErrorMsg(PelriBex.LanguageUtils.LanguageUtil.GetLanguageStr("ResIPFormatIncorrect"));
                return false;
            }
            var strStart1 = ipSegment.StartIPAddress.Split('.')[0];
            var strStart2 = ipSegment.StartIPAddress.Split('.')[1];
            var strStart3 = ipSegment.StartIPAddress.Split('.')[2];
            var strStart4 = ipSegment.StartIPAddress.Split('.')[3];

            var strEnd1 = ipSegment.EndIPAddress.Split('.')[0];
            var strEnd2 = ipSegment.EndIPAddress.Split('.')[1];
            var strEnd3 = ipSegment.EndIPAddress.Split('.')[2];
            var strEnd4 = ipSegment.EndIPAddress.Split('.')[3];

            int startIP1;
            int endIP1;
            if (!(int.TryParse(strStart1, out startIP1) && int.TryParse(strEnd1, out endIP1))) {
                view.ShowErrorMsg(PelriBex.LanguageUtils.LanguageUtil.GetLanguageStr("ResIPFormatIncorrect"));
                return false;
            }
            if (startIP1 > 255 || startIP1 < 0) {
                view.ShowErrorMsg(PelriBex.LanguageUtils.LanguageUtil.GetLanguageStr("ResIP1to255"));
                return false;
            }
            if (endIP1 > 255 || endIP1 < 0) {
                view.ShowErrorMsg(PelriBex.LanguageUtils.LanguageUtil.GetLanguageStr("ResIP1to255"));
                return false;
            }
            if (startIP1 > endIP1) {
                view.ShowErrorMsg(PelriBex.LanguageUtils.LanguageUtil.GetLanguageStr("ResStartLessEndIP"));
                return false;
            }

            int startIP2;
            int endIP2;
            if (!(int.TryParse(strStart2, out startIP2) && int.TryParse(strEnd2, out endIP2))) {
                view.ShowErrorMsg(PelriBex.LanguageUtils.LanguageUtil.GetLanguageStr("ResIPFormatIncorrect"));
                return false;
            }
            if (startIP2 > 255 || startIP2 < 0) {
                view.ShowErrorMsg(PelriBex.LanguageUtils.LanguageUtil.GetLanguageStr("ResIP1to255"));
                return false;
            }
            if (endIP2 > 255 || endIP2 < 0) {
                view.ShowErrorMsg(PelriBex.LanguageUtils.LanguageUtil.GetLanguageStr("ResIP1to255"));
                return false;
            }
            if (startIP2 > endIP2) {
                view.ShowErrorMsg(PelriBex.LanguageUtils.LanguageUtil.GetLanguageStr("ResStartLessEndIP"));
                return false;
            }
            int startIP3;
            int endIP3;
            if (!(int.TryParse(strStart3, out startIP3) && int.TryParse(strEnd3, out endIP3))) {
                view.ShowErrorMsg(PelriBex.LanguageUtils.LanguageUtil.GetLanguageStr("ResIPFormatIncorrect"));
                return false;
            }
            if (startIP3 > 255 || startIP3 < 0) {
                view.ShowErrorMsg(PelriBex.LanguageUtils.LanguageUtil.GetLanguageStr("ResIP1to255"));
                return false;
            }
            if (endIP3 > 255 || endIP3 < 0) {
                view.ShowErrorMsg(PelriBex.LanguageUtils.LanguageUtil.GetLanguageStr("ResIP1to255"));
                return false;
            }
            if (startIP3 > endIP3) {
                view.ShowErrorMsg(PelriBex.LanguageUtils.LanguageUtil.GetLanguageStr("ResStartLessEndIP"));
                return false;
            }
            int startIP4;
            int endIP4;
            if (!(int.TryParse(strStart4, out startIP4) && int.TryParse(strEnd4, out endIP4))) {
                view.ShowErrorMsg(PelriBex.LanguageUtils.LanguageUtil.GetLanguageStr("ResIPFormatIncorrect"));
                return false;
            }
            if (startIP4 > 255 || startIP4 < 0) {
                view.ShowErrorMsg(PelriBex.LanguageUtils.LanguageUtil.GetLanguageStr("ResIP1to255"));
                return false;
            }
            if (endIP4 > 255 || endIP4 < 0) {
                view.ShowErrorMsg(PelriBex.LanguageUtils.LanguageUtil.GetLanguageStr("ResIP1to255"));
                return false;
            }
            if (startIP4 > endIP4) {
                view.ShowErrorMsg(PelriBex.LanguageUtils.LanguageUtil.GetLanguageStr("ResStartLessEndIP"));
                return false;
            }
            #endregion
            var repeat = 0;
            var diff = 0;
            for (int i = 0; i < ipSegment.StartIPAddress.Split('.').Length; i++) {
                if (ipSegment.StartIPAddress.Split('.')[i] == ipSegment.EndIPAddress.Split('.')[i]) {
                    repeat++;
                } else {
                    diff = i;
                }
            }
            // The containment test runs only when exactly three positions match, meaning the range
            // varies in one octet. Identical start and end give 4, and ranges that vary in several
            // octets also skip it.
            if (repeat == 3) {

                for (int i = 0; i < customizeIPList.Count; i++) {
                    var ip = customizeIPList[i];
                    // When editing, the segment's own stored record is skipped so it is not
                    // compared with itself.
                    if (ip.ID == ipSegment.ID && !string.IsNullOrEmpty(ipSegment.ID)) {
                        continue;
                    }
                    // repeat is reused here to count how many of the other positions of the stored
                    // start address equal the new start address.
                    repeat = 0;
                    for (int j = 0; j < ip.StartIPAddress.Split('.').Length; j++) {
                        if (j != diff) {
                            if (ip.StartIPAddress.Split('.')[j] == ipSegment.StartIPAddress.Split('.')[j]) {
                                repeat++;
                            }
                        }
                    }
                    if (repeat == 3) {
                        var targetStart = System.Convert.ToInt32(ipSegment.StartIPAddress.Split('.')[diff]);
                        var targetEnd = System.Convert.ToInt32(ipSegment.EndIPAddress.Split('.')[diff]);
                        var itemStart = System.Convert.ToInt32(ip.StartIPAddress.Split('.')[diff]);
                        var itemEnd = System.Convert.ToInt32(ip.EndIPAddress.Split('.')[diff]);
                        if (targetStart >= itemStart && targetStart <= itemEnd && targetEnd >= itemStart && targetEnd <= itemEnd) {
                            view.ShowErrorMsg(PelriBex.LanguageUtils.LanguageUtil.GetLanguageStr("ResHaveIPSegement"));
                            return false;
                        } else if (itemStart >= targetStart && itemStart <= targetEnd && itemEnd >= targetStart && itemEnd <= targetEnd) {
                            view.ShowErrorMsg(PelriBex.LanguageUtils.LanguageUtil.GetLanguageStr("ResHaveIPSegement"));
                            return false;
                        }
                    }
                }
            }
            // NetworkUtil returns a list for the range, and a count above 255 is refused.
            var ipList = NetworkUtil.GetIPListBySegment(ipSegment.StartIPAddress, ipSegment.EndIPAddress, 256);
            if (ipList.Count > 255) {
                view.ShowErrorMsg(PelriBex.LanguageUtils.LanguageUtil.GetLanguageStr("ResIPMax"));
                return false;
            }
            return true;
        }

    }
}
