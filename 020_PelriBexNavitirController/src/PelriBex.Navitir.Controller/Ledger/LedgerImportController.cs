/*
 * Turns an Excel or zip ledger file into a ledger object, validates it, and hands it to a detail
 * controller that shows the ledger read-only and imports it on save. LedgerImportController asks
 * the bound view for a file and runs the conversion through the view's OnImportStart. It reads the
 * result once that call returns and, if CheckLedger passes, closes the import step and opens the
 * detail form. LedgerImportDetailController checks for a stored ledger of the same name, imports
 * inside a wait form, and publishes an update event. The zip variant also enables per-point
 * templates and builds template controllers from the points in the converted ledger.
 */
using PelriBex.EventBus;
using PelriBex.LanguageUtils;
using PelriBex.XCloud.Infrastructure.Utils;
using PelriBex.Navitir.Controller.Device;
using PelriBex.Navitir.Controller.Event;
using PelriBex.Navitir.Controller.Utils;
using PelriBex.Navitir.Controller.ViewModel.Ledger;
using PelriBex.Navitir.Controller.VO.Ledger;
using NORVAVAN.PdmIR.Application;
using NORVAVAN.PdmIR.Application.Ledger;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using NORVAVAN.PdmIR.Application.Ledger.Request;
using NORVAVAN.PdmIR.Application.Ledger.ValObject;
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace PelriBex.Navitir.Controller.Ledger
{
    public class LedgerImportController
    {
        /// <summary>
        /// One converter instance serves every import made through this controller.
        /// </summary>
        private ConvertLedgerFileService convertLedgerFileService = new ConvertLedgerFileService();

        private ILedgerImportViewModel view;

        /// <summary>
        /// Kept in a field so the lambda passed to OnImportStart converts the request built just
        /// before it.
        /// </summary>
        private ConvertLedgerFileRequest request;

        public void BindView(ILedgerImportViewModel view)
        {
            this.view = view;
        }

        public void ImportFromExcel()
        {
            if (view != null)
            {
                string filePath = view.GetImportFilePath(EnumLedgerImportType.Excel);
                // A path that is not an existing file, including an empty one, ends the import
                // with no message.
                if (File.Exists(filePath))
                {
                    AppServiceResult<LedgerDTO> convertResult = null;

                    request = new ConvertLedgerFileRequest(LedgerFileType.EXCEL, filePath);
                    view.OnImportStart(() =>
                    {
                        // convertResult is assigned only inside this callback, so the checks below
                        // rely on OnImportStart having run it before returning.
                        convertResult = convertLedgerFileService.Convert(request);
                    });
                    if (convertResult.IsSuccess)
                    {
                        if (CheckLedger(convertResult.Data))
                        {
                            OnImportFinish(new LedgerImportDetailController(convertResult.Data));
                        }
                    }
                    else
                    {
                        // For Excel the converter's own message is shown; the zip path shows a
                        // fixed format error instead.
                        view.ShowMessage(convertResult.Message);
                    }
                }
            }
        }

        public void ImportFromZip()
        {
            if (view != null)
            {
                string filePath = view.GetImportFilePath(EnumLedgerImportType.Zip);
                if (File.Exists(filePath))
                {
                    AppServiceResult<LedgerDTO> convertResult = null;

                    request = new ConvertLedgerFileRequest(LedgerFileType.ZIP, filePath);
                    view.OnImportStart(() =>
                    {
                        convertResult = convertLedgerFileService.Convert(request);
                    });

                    if (convertResult.IsSuccess)
                    {
                        if (CheckLedger(convertResult.Data))
                        {
                            OnImportFinish(new LedgerImportDetailZipFileController(convertResult.Data));
                        }
                    }
                    else
                    {
                        view.ShowMessage(LanguageUtil.GetLanguageStr("ResCompressFormatError"));
                    }
                }
            }
        }

        /// <summary>
        /// Closes the import step on the view first, then opens the add-ledger form bound to the
        /// given detail controller.
        /// </summary>
        private void OnImportFinish(LedgerDetailBaseController ledgerDetailBaseController)
        {
            view.OnImportFinish();
            view.OpenAddLedgerForm(ledgerDetailBaseController);
        }

        public void DownloadTemplate(string fileName)
        {
            // The template is looked up in a Template folder under the application's base
            // directory.
            string filePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Template", fileName);
            if (!File.Exists(filePath))
            {
                view.ShowMessage(LanguageUtil.GetLanguageStr("ResNotFoundTemplate"));
                return;
            }

            string saveFilePath = view.TemplateSaveFilePath;
            // A null or empty save path returns without copying or showing a message.
            if (string.IsNullOrEmpty(saveFilePath))
            {
                return;
            }
            // Any path containing .xlsx anywhere is kept as is; for example "ledger" becomes
            // "ledger.xlsx", while "ledger.xlsx.bak" is left unchanged.
            if (!saveFilePath.Contains(".xlsx"))
            {
                saveFilePath += ".xlsx";
            }
            // Overwrites any existing file at the chosen path.
            File.Copy(filePath, saveFilePath, true);
            view.ShowMessage(LanguageUtil.GetLanguageStr("ResDownloadSuccess"));
        }

        /// <summary>
        /// Runs its checks in a fixed order and stops at the first failure, showing one message and
        /// returning false. The ledger needs at least one location, one device and one inspection
        /// point before any name is examined.
        /// </summary>
        private bool CheckLedger(LedgerDTO ledgerDTO)
        {
            if (ledgerDTO.LocationList == null || ledgerDTO.LocationList.Count == 0)
            {
                view.ShowMessage(LanguageUtil.GetLanguageStr("ResAtLeastOneArea"));
                return false;
            }
            if (ledgerDTO.DeviceList == null || ledgerDTO.DeviceList.Count == 0)
            {
                view.ShowMessage(LanguageUtil.GetLanguageStr("ResAtLeastOnDevice"));
                return false;
            }
            if (ledgerDTO.InspectionPointList == null || ledgerDTO.InspectionPointList.Count == 0)
            {
                view.ShowMessage(LanguageUtil.GetLanguageStr("ResAtLeastOneInspectPoint"));
                return false;
            }

            //1~48个字符，支持数字、汉字、字母和空格
            if (TextUtil.GetTextLength(ledgerDTO.Name) > 48)
            {
                view.ShowMessage(LanguageUtil.GetLanguageStr("ResSiteNameErrorFormat"));
                return false;
            }
            // Besides the length check, the name may contain only ASCII letters, digits,
            // ideographs in U+4E00 to U+9FA5 and whitespace, 1 to 48 characters; "Plant A 2"
            // passes, while "Plant_A" fails on the underscore and an empty name fails the lower
            // bound.
            if (!Regex.IsMatch(ledgerDTO.Name, "^[a-zA-Z0-9\u4E00-\u9FA5\\s]{1,48}$", RegexOptions.IgnoreCase))
            {
                view.ShowMessage(LanguageUtil.GetLanguageStr("ResSiteNameErrorFormat"));
                return false;
            }

            //区域名称1~32个字符，支持数字，汉字和字母。
            foreach (var location in ledgerDTO.LocationList)
            {
                if (TextUtil.GetTextLength(location.Name) > 32)
                {
                    view.ShowMessage(LanguageUtil.GetLanguageStr("ResAreaFormatError"));
                    return false;
                }
                // Location names use the same character set, limited to 1 to 32 characters.
                if (!Regex.IsMatch(location.Name, "^[a-zA-Z0-9\u4E00-\u9FA5\\s]{1,32}$", RegexOptions.IgnoreCase))
                {
                    view.ShowMessage(LanguageUtil.GetLanguageStr("ResAreaFormatError"));
                    return false;
                }
            }

            //检查配置表中设备是否存在重复
            var repeatedDevice = ledgerDTO.DeviceList.GroupBy(p => p.Name).FirstOrDefault(g => g.Count() > 1);
            // GroupBy on the device name finds the first name used more than once; for two devices
            // named "Pump1", "Pump1" replaces {0} in the message.
            if (repeatedDevice != null)
            {
                view.ShowMessage(LanguageUtil.GetLanguageStr("ResFoundManyDevice").Replace("{0}", repeatedDevice.Key));
                return false;
            }
            //检查配置表中设备ID是否存在重复
            var repeatedDeviceNo = ledgerDTO.DeviceList.Where(p => !string.IsNullOrEmpty(p.DeviceNo)).GroupBy(p => p.DeviceNo).FirstOrDefault(g => g.Count() > 1);
            // Devices without a number are filtered out first, so any number of devices lacking
            // one never count as duplicates.
            if (repeatedDeviceNo != null)
            {
                view.ShowMessage(LanguageUtil.GetLanguageStr("ResFoundManyDeviceNo").Replace("{0}", repeatedDeviceNo.Key));
                return false;
            }
            //每个设备名称1~32个字符，支持数字、汉字、桩号-#和字母。
            foreach (var device in ledgerDTO.DeviceList)
            {
                if (TextUtil.GetTextLength(device.Name) > 32)
                {
                    view.ShowMessage(LanguageUtil.GetLanguageStr("ResDeviceInfo"));
                    return false;
                }
                // The device-name pattern lists '-' and '#' beside the location characters and
                // keeps the 1 to 32 limit.
                if (!Regex.IsMatch(device.Name, "^[a-zA-Z0-9\u4E00-\u9FA5-#\\s]{1,32}$", RegexOptions.IgnoreCase))
                {
                    view.ShowMessage(LanguageUtil.GetLanguageStr("ResDeviceInfo"));
                    return false;
                }
                //设备编号1~32个字符，支持数字、汉字、桩号-和字母。
                if (!string.IsNullOrEmpty(device.DeviceNo))
                {
                    // A device number is optional: only a non-empty one is checked, so the zero
                    // lower bound in the pattern below never meets an empty value.
                    if (TextUtil.GetTextLength(device.DeviceNo) > 32)
                    {
                        view.ShowMessage(LanguageUtil.GetLanguageStr("ResDeviceNoMust1To32"));
                        return false;
                    }
                    if (!Regex.IsMatch(device.DeviceNo, "^[a-zA-Z0-9\u4E00-\u9FA5-#\\s]{0,32}$", RegexOptions.IgnoreCase))
                    {
                        view.ShowMessage(LanguageUtil.GetLanguageStr("ResDeviceNoMust1To32"));
                        return false;
                    }
                }

                //检查在设备下巡检点有重复
                var repeatedPoint = device.InspectionPointList.GroupBy(p => p.GetPointName()).FirstOrDefault(g => g.Count() > 1);
                // Points are grouped by GetPointName within this device only, so the same point
                // name under two different devices passes; the device name fills {0}.
                if (repeatedPoint != null)
                {
                    var location = ledgerDTO.LocationList.First(p => p.ID == device.LocationID);
                    view.ShowMessage(LanguageUtil.GetLanguageStr("ResDeviceFoundInspectPoint").Replace("{0}", device.Name));
                    return false;
                }
            }

            //巡检点名称：1~12个字符，支持数字，汉字和字母。
            foreach (var point in ledgerDTO.InspectionPointList)
            {
                // Each inspection point's Part is limited to 12 characters of the basic set,
                // without '-' or '#'.
                if (TextUtil.GetTextLength(point.Part) > 12)
                {
                    view.ShowMessage(LanguageUtil.GetLanguageStr("ResPartMust1To12Char"));
                    return false;
                }
                if (!Regex.IsMatch(point.Part, "^[a-zA-Z0-9\u4E00-\u9FA5\\s]{1,12}$", RegexOptions.IgnoreCase))
                {
                    view.ShowMessage(LanguageUtil.GetLanguageStr("ResPartMust1To12Char"));
                    return false;
                }
            }
            return true;
        }

    }
    /// <summary>
    /// Shows a converted ledger read-only with templates disabled and imports it when the user
    /// saves. The inherited view must be set before LoadPointList, Save or CancelClose, which use
    /// it without a null check.
    /// </summary>
    public class LedgerImportDetailController : LedgerDetailBaseController
    {
        protected LedgerDTO ledgerDTO;
        /// <summary>
        /// Set only after a successful import; CancelClose reads it to skip the confirmation
        /// prompt.
        /// </summary>
        private bool isSave;

        private ImportLedgerService importLedgerService;

        public LedgerImportDetailController(LedgerDTO ledgerDTO)
        {
            this.ledgerDTO = ledgerDTO;
            importLedgerService = new ImportLedgerService();
        }

        public override void LoadData()
        {
            if (this.view != null)
            {
                this.view.MenuTitle = LanguageUtil.GetLanguageStr("ResImportLedger");
                this.view.BtnSaveTitle = LanguageUtil.GetLanguageStr("ResImport");
                this.view.IsReadonly = true;
                this.view.TemplateEnable = false;
                this.view.LedgerTreeData = LedgerHelper.ToLedgerTreeVO(this.ledgerDTO);
                this.view.SetSelectedTreeItem(null);
            }
        }

        public override void LoadPointList()
        {
            // The point list is filtered from the in-memory ledger by the selected tree node and
            // the search text.
            this.view.TestPointList = LedgerHelper.SearchLedgerTestPoint(this.ledgerDTO, view.SelectedTreeNodeTag, view.SearchText);
        }

        public override void Save()
        {
            if (!Check())
            {
                return;
            }
            view.ShowWaitForm(SaveData, LanguageUtil.GetLanguageStr("ResImporting"));
        }

        /// <summary>
        /// Behaves exactly like Save: the same name check, then the same import in a wait form.
        /// </summary>
        public override void Save2()
        {
            if (!Check())
            {
                return;
            }
            view.ShowWaitForm(SaveData, LanguageUtil.GetLanguageStr("ResImporting"));
        }

        private bool Check()
        {
            // If a ledger with this name is already stored locally, the user gets a yes-or-no
            // prompt, and answering no aborts before anything is imported.
            bool result = new VerifyLocalLedgerService().ExistLedger(new LedgerName(ledgerDTO.Name));
            if (result)
            {
                if (!view.AskYesORNo(LanguageUtil.GetLanguageStr("ResAskContinueSynLedger").Replace("{0}", ledgerDTO.Name)))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Runs inside the wait form; a failed import shows the service message and leaves isSave
        /// false, so the update event follows only a success.
        /// </summary>
        private void SaveData()
        {
            var response = importLedgerService.Import(ledgerDTO);
            if (!response.IsSuccess)
            {
                view.ShowMessage(response.Message);
                return;
            }
            isSave = true;
            view.OnSucceed(LanguageUtil.GetLanguageStr("ResImportSuccess"));
            PelriBex.EventBus.EventBus.Current.Publish(new Event.LedgerEvent(LedgerEventType.Update));
        }

        /// <summary>
        /// Returns true only when nothing has been imported and the user answers no to the cancel
        /// prompt; after a successful import it returns false without asking.
        /// </summary>
        public bool CancelClose()
        {
            bool result = false;
            if (isSave)
            {
                result = false;
            }
            else
            {
                if (view.AskYesORNo(LanguageUtil.GetLanguageStr("ResAskCancelImportLedger")))
                {
                    result = false;
                }
                else
                {
                    result = true;
                }

            }
            return result;
        }
    }

    /// <summary>
    /// Same read-only import flow for a ledger converted from a zip file, but with templates
    /// enabled. Template checks and template controllers are based on the points in the converted
    /// ledger.
    /// </summary>
    public class LedgerImportDetailZipFileController : LedgerImportDetailController
    {
        public LedgerImportDetailZipFileController(LedgerDTO ledgerDTO)
            : base(ledgerDTO)
        {

        }

        public override void LoadData()
        {
            if (this.view != null)
            {
                this.view.MenuTitle = LanguageUtil.GetLanguageStr("ResImportLedger");
                this.view.BtnSaveTitle = LanguageUtil.GetLanguageStr("ResImport");
                this.view.IsReadonly = true;
                this.view.TemplateEnable = true;
                this.view.LedgerTreeData = LedgerHelper.ToLedgerTreeVO(this.ledgerDTO);
                this.view.SetSelectedTreeItem(null);
            }
        }


        public override bool CheckTemplate()
        {
            // Rejects the selection with a message when the selected point's template is marked
            // invalid.
            if (!this.view.SelectTestPoint.IsTemplateValid)
            {
                view.ShowMessage(LanguageUtil.GetLanguageStr("ResNoHaveInspectTemplate"));
                return false;
            }
            return true;
        }

        public override PointTemplateController CreatePointTemplateController()
        {
            // Finds the selected point by an exact, case-sensitive ID match in the converted
            // ledger; List.Find yields null when no point matches.
            return new PointTemplateFromFileController(ledgerDTO.InspectionPointList.Find(p => String.Equals(p.ID, view.SelectTestPoint.TestPointID)), ledgerDTO);
        }
    }
}
