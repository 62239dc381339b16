/*
 * Imports a ledger from an Excel file and copies a bundled Excel template for the user.
 * ImportFromExcel asks the bound view for a path, converts the file through
 * ConvertLedgerFileService, and runs CheckLedger on the result. Only then does it open the
 * add-ledger form with a detail controller built from that ledger. Each failure ends the flow
 * after one message on the view. BindView must be called first: ImportFromExcel does nothing
 * without a view, while DownloadTemplate uses the view without checking it.
 */
using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using PelriBex.Navitir.Controller.ViewModel.Ledger;
using NORVAVAN.PdmIR.Application;
using NORVAVAN.PdmIR.Application.Ledger;
using PelriBex.LanguageUtils;
using NORVAVAN.PdmIR.Application.Ledger.Request;
using NORVAVAN.PdmIR.Application.Ledger.ValObject;
using PelriBex.XCloud.Infrastructure.Utils;
using System.Data;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using PelriBex.Navitir.Controller.VO.Ledger;
using PelriBex.Navitir.Controller.Ledger;

namespace PelriBex.NaviTiR.Controller.Ledger
{
    public class DeviceImportController
    {
        #region 字段属性

        ConvertLedgerFileService convertLedgerFileService = new ConvertLedgerFileService();
        ILedgerImportViewModel view;
        /// <summary>
        /// Holds the latest conversion request, replaced on each import.
        /// </summary>
        ConvertLedgerFileRequest request;
        #endregion



        #region 方法

        public void BindView(ILedgerImportViewModel view)
        {
            this.view = view;
        }

        #region 导入excel


        /// <summary>
        /// A missing or nonexistent path ends the import without any message.
        /// </summary>
        public void ImportFromExcel()
        {
            if (this.view != null)
            {
                var fileName = this.view.GetImportFilePath(EnumLedgerImportType.Excel);
                if (System.IO.File.Exists(fileName))
                {
                    AppServiceResult<LedgerDTO> convertResult = null;
                    request = new ConvertLedgerFileRequest(LedgerFileType.EXCEL, fileName);
                    // The conversion runs inside the view's start callback, and convertResult is
                    // read right after OnImportStart returns, so the view must have run the
                    // callback by then.
                    view.OnImportStart(() =>
                    {
                        convertResult = convertLedgerFileService.Convert(request);
                    });

                    // A successful conversion must still pass CheckLedger before the form opens; a
                    // failed one shows the service's message.
                    if (convertResult.IsSuccess)
                    {
                        if (CheckLedger(convertResult.Data))
                        {
                            this.OnImportFinish(new DeviceImportDetailController(convertResult.Data));
                        }
                    }
                    else
                    {
                        view.ShowMessage(convertResult.Message);
                    }
                }
            }
        }

        private void OnImportFinish(LedgerDetailBaseController ledgerDetailBaseController)
        {
            this.view.OpenAddLedgerForm(ledgerDetailBaseController);
        }

        #endregion

        #region 下载模板

        public void DownloadTemplate(string fileName)
        {

            // Templates are read from a Template folder under the application base directory.
            var source = AppDomain.CurrentDomain.BaseDirectory + "Template/" + fileName;

            if (!System.IO.File.Exists(source))
            {
                view.ShowMessage(LanguageUtil.GetLanguageStr("ResNotFoundTemplate"));
                return;
            }

            var target = this.view.TemplateSaveFilePath;

            // An empty target path ends the method with no copy and no message.
            if (string.IsNullOrEmpty(target))
            {
                return;
            }

            // The extension is added only when ".xlsx" appears nowhere in the path; for example
            // "book" becomes "book.xlsx", while "book.xlsx" is kept as is.
            if (!target.Contains(".xlsx"))
            {
                target += ".xlsx";
            }

            // Overwrites any existing file at the target.
            System.IO.File.Copy(source, target, true);
            this.view.ShowInfoMessage(LanguageUtil.GetLanguageStr("ResDownloadSuccess"));
        }

        #endregion

        /// <summary>
        /// Checks run in a fixed order: list counts, site name, areas, duplicate device names,
        /// duplicate device numbers, each device, then each point. They stop at the first failure
        /// and show its message, so a file with several problems reports only the first.
        /// </summary>
        private bool CheckLedger(LedgerDTO ledgerDTO)
        {
            //账本中的区域需要大于等于1个
            if (ledgerDTO.LocationList == null || ledgerDTO.LocationList.Count == 0)
            {
                view.ShowMessage(LanguageUtil.GetLanguageStr("ResAtLeastOneArea"));
                return false;
            }

            //账本中的设备需要大于等于1个
            if (ledgerDTO.DeviceList == null || ledgerDTO.DeviceList.Count == 0)
            {
                view.ShowMessage(LanguageUtil.GetLanguageStr("ResAtLeastOnDevice"));
                return false;
            }

            //账本中的检测需要大于等于1个
            if (ledgerDTO.InspectionPointList == null || ledgerDTO.InspectionPointList.Count == 0)
            {
                view.ShowMessage(LanguageUtil.GetLanguageStr("ResAtLeastOneInspectPoint"));
                return false;
            }

            //场地名称长度不能大于48，并且名称格式仅由汉字，字母，数组，空格组成
            //2019-12-19修改：场地中英文都要修改为1-48个字符
            if (ledgerDTO.Name.GetTextLength() > 48)
            {
                view.ShowMessage(LanguageUtil.GetLanguageStr("ResSiteNameErrorFormat"));
                return false;
            }

            // The name must pass both the GetTextLength limit of 48 and this pattern of 1 to 48
            // letters, digits, CJK ideographs or whitespace; an empty name fails the pattern's
            // minimum of one.
            if (!Regex.IsMatch(ledgerDTO.Name, @"^[a-zA-Z0-9\u4e00-\u9fa5\s]{1,48}$", RegexOptions.IgnoreCase))
            {
                view.ShowMessage(LanguageUtil.GetLanguageStr("ResSiteNameErrorFormat"));
                return false;
            }

            //区域名称长度不能大于32，并且名称格式仅由汉字，字母，数组，空格组成
            //2019-12-19修改：区域中英文都要修改为1-32个字符
            foreach (var location in ledgerDTO.LocationList)
            {
                if (location.Name.GetTextLength() > 32)
                {
                    view.ShowMessage(LanguageUtil.GetLanguageStr("ResAreaFormatError"));
                    return false;
                }

                // Each area gets the same two-step rule as the site name, with a limit of 32.
                if (!Regex.IsMatch(location.Name, @"^[a-zA-Z0-9\u4e00-\u9fa5\s]{1,32}$", RegexOptions.IgnoreCase))
                {
                    view.ShowMessage(LanguageUtil.GetLanguageStr("ResAreaFormatError"));
                    return false;
                }
            }

            //设备不能重名
            var deviceName= ledgerDTO.DeviceList.GroupBy(p => p.Name).Where(p => p.Count() > 1).FirstOrDefault();
            // Devices are grouped by name and the first group with more than one member is taken;
            // its key goes into the message, so two devices named "Fan" report "Fan".
            if (deviceName!=null)
            {
                view.ShowMessage(LanguageUtil.GetLanguageStr("ResFoundManyDevice").Replace("{0}", deviceName.Key));
                return false;
            }

            //设备编号不能重复
            var deviceNo = ledgerDTO.DeviceList.Where(p => !string.IsNullOrEmpty(p.DeviceNo)).GroupBy(p => p.DeviceNo)
                .Where(p => p.Count() > 1).FirstOrDefault();
            // Empty or null numbers are dropped before grouping, so any number of devices may have
            // no number; for example, the numbers "", "A1" and "A1" report only "A1".
            if (deviceNo != null)
            {
                view.ShowMessage(LanguageUtil.GetLanguageStr("ResFoundManyDeviceNo").Replace("{0}", deviceNo.Key));
                return false;
            }

            //设备
            foreach (var device in ledgerDTO.DeviceList)
            {
                //设备长度不能大于32，并且名称格式仅由汉字，字母，数组，空格，‘-''#'组成
                if (device.Name.GetTextLength() > 32)
                {
                    view.ShowMessage(LanguageUtil.GetLanguageStr("ResDeviceInfo"));
                    return false;
                }

                if (!Regex.IsMatch(device.Name, @"^[a-zA-Z0-9\u4e00-\u9fa5-#\s]{1,32}$", RegexOptions.IgnoreCase))
                {
                    view.ShowMessage(LanguageUtil.GetLanguageStr("ResDeviceInfo"));
                    return false;
                }

                //设备编号长度不能大于32，并且格式仅由汉字，字母，数组，空格，‘-''#'组成
                if (!string.IsNullOrEmpty(device.DeviceNo))
                {
                    // The number is optional; when present it must meet the same 32 limit and
                    // character set as the device name.
                    if (device.DeviceNo.GetTextLength() > 32)
                    {
                        view.ShowMessage(LanguageUtil.GetLanguageStr("ResDeviceNoMust1To32"));
                        return false;
                    }

                    if (!Regex.IsMatch(device.DeviceNo, @"^[a-zA-Z0-9\u4e00-\u9fa5-#\s]{0,32}$", RegexOptions.IgnoreCase))
                    {
                        view.ShowMessage(LanguageUtil.GetLanguageStr("ResDeviceNoMust1To32"));
                        return false;
                    }
                }

                //设备下的检测点不能重名
                if (device.InspectionPointList.GroupBy(p=>p.GetPointName()).FirstOrDefault(g => g.Count() > 1) !=null)
                {
                    ledgerDTO.LocationList.First(p=>p.ID==device.LocationID);

                    // Point names are compared within one device through GetPointName, so the same
                    // name under two different devices is allowed.
                    view.ShowMessage(LanguageUtil.GetLanguageStr("ResDeviceFoundInspectPoint").Replace("{0}", device.Name));
                    return false;
                }
            }

            //检测点
            foreach (var inspection in ledgerDTO.InspectionPointList)
            {
                //检测点长度不能大于12，名称格式不能有特殊字符
                //修改：中英文都只能输入12个长度
                if (inspection.Part.GetTextLength() > 12)
                {
                    view.ShowMessage(LanguageUtil.GetLanguageStr("ResPartMust1To12Char"));
                    return false;
                }

                // Each point's Part must be 1 to 12 letters, digits, CJK ideographs or whitespace;
                // unlike device names, '-' and '#' are rejected here.
                if (!Regex.IsMatch(inspection.Part, @"^[a-zA-Z0-9\u4e00-\u9fa5\s]{1,12}$", RegexOptions.IgnoreCase))
                {
                    view.ShowMessage(LanguageUtil.GetLanguageStr("ResPartMust1To12Char"));
                    return false;
                }
            }
            return true;
        }
        #endregion
    }
}
