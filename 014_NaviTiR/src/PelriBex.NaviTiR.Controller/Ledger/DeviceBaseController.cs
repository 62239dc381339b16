/*
 * Shared logic for a device add/edit form bound to an IAddDeviceViewModel. It checks the area
 * name, the device name and the device's inspection-point list, asks whether to save when the form
 * closes, and keeps the form's port rows in step with the list of points being edited. Subclasses
 * supply the ledger, device, location and point list, and implement Save and the point operations.
 * BindView must run before any method that touches vm. Reordering the list sets IsChanged, and
 * CancelClose reads that flag to decide whether to prompt.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using NORVAVAN.PdmIR.Application.Ledger;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using PelriBex.NaviTiR.ViewModel.Ledger.Model;
using PelriBex.Navitir.Controller.VO.Ledger;
using PelriBex.Navitir.Controller.Types;
using PelriBex.LanguageUtils;
using PelriBex.Navitir.IR;
using PelriBex.Navitir.Controller.ViewModel.Ledger;
using PelriBex.XCloud.Infrastructure.Utils;

namespace PelriBex.NaviTiR.Controller.Ledger
{
    public abstract class DeviceBaseController
    {
        protected SaveLocalLedgerService saveLocalLedgerService = new SaveLocalLedgerService();
        protected LedgerDTO ledgerDTO;
        protected DeviceDTO deviceDTO;
        protected LocationDTO locationDTO;
        /// <summary>
        /// Inspection points being edited for this device: MoveRow reorders the list, RefreshPort
        /// mirrors it to the form, and Check counts it.
        /// </summary>
        protected List<InspectionPointDTO> inspectionPointList;
        /// <summary>
        /// Set when the list of points is reordered; CancelClose prompts to save only while this is
        /// true.
        /// </summary>
        protected bool IsChanged;
        protected IAddDeviceViewModel vm;

        public abstract void Save();
        public abstract void AddPoint();
        public abstract void DeletePoint();
        public abstract void EditPoint();

        public void BindView(IAddDeviceViewModel view)
        {
            this.vm = view;
        }

        public virtual void LoadData()
        {
          
        }

        /// <summary>
        /// Returns false at the first rule that fails, after showing its message, so only one
        /// problem is reported per call; the area rules run before the device rules.
        /// </summary>
        public virtual bool Check()
        {
            #region 区域

            // An empty or over-long trimmed area name fails here, before the pattern is tried.
            if (TextUtil.GetTextLength(vm.LocationName?.Trim()) > 32 || TextUtil.GetTextLength(vm.LocationName?.Trim()) == 0)
            {
                //区域名称仅由中英文、数字、空格组成且长度不能超过32个字符。
                vm.ShowMessage(LanguageUtil.GetLanguageStr("ResLocationInfo"));
                return false;
            }

            // The pattern allows letters, digits, CJK ideographs (U+4E00 to U+9FA5) and
            // whitespace, 1 to 32 characters after trimming.
            if (!Regex.IsMatch(vm.LocationName?.Trim(), @"^[a-zA-Z0-9\u4e00-\u9fa5\s]{1,32}$", RegexOptions.IgnoreCase))
            {
                //区域名称仅由中英文、数字、空格组成且长度不能超过32个字符。
                vm.ShowMessage(LanguageUtil.GetLanguageStr("ResLocationInfo"));
                return false;

            }

            #endregion

            #region 设备

            if (TextUtil.GetTextLength(vm.DeviceName?.Trim()) > 32 || TextUtil.GetTextLength(vm.DeviceName?.Trim()) == 0)
            {
                //新增设备的设备名称:不能为空，且长度不能超过32个字符。仅由汉字、字母、数字、-#、空格组成
                vm.ShowMessage(LanguageUtil.GetLanguageStr("ResDeviceInfo"));
                return false;
            }

            // Same as the area pattern plus '-' and '#'; for example "Pump-2 #A" passes, while
            // "Pump_2" fails on the underscore.
            if (!Regex.IsMatch(vm.DeviceName?.Trim(), @"^[a-zA-Z0-9\u4e00-\u9fa5-#\s]{1,32}$", RegexOptions.IgnoreCase))
            {
                //新增设备的设备名称:不能为空，且长度不能超过32个字符。仅由汉字、字母、数字、-#、空格组成
                vm.ShowMessage(LanguageUtil.GetLanguageStr("ResDeviceInfo"));
                return false;
            }

            if (inspectionPointList.Count <= 0)
            {
                vm.ShowMessage(LanguageUtil.GetLanguageStr("ResDeviceAtLeastOneInspectPoint"));
                return false;
            }

            // Works out the ledger-wide total after saving: the ledger's points, minus the points
            // the device holds now, plus the edited list. For example, 998 in the ledger, 3 on the
            // device and 6 in the list gives 1001, which is rejected.
            if ((ledgerDTO.InspectionPointList.Count - deviceDTO.InspectionPointList.Count + inspectionPointList.Count) >
                1000)
            {
                vm.ShowMessage(LanguageUtil.GetLanguageStr("ResMaxPointCreateCount")
                    .Replace("{0}", CheckInspectPointCountService.MAXINSPECTPOINTCOUNT.ToString()));
                return false;
            }

            #endregion


            return true;
        }

        /// <summary>
        /// Returns true when the form should stay open. An unchanged form closes without asking.
        /// Yes saves only if Check passes and otherwise keeps the form open so the input can be
        /// fixed. No closes without saving, and any other answer keeps the form open.
        /// </summary>
        public bool CancelClose()
        {
            var cancelClose = false;
            if (this.IsChanged == true)
            {
                var result = vm.AskOKCancel(LanguageUtil.GetLanguageStr("ResAskSaveDeviceToExist"));
                if (result == EnumAsk.Yes)
                {
                    if (this.Check())//保存设备
                    {
                        this.Save();
                        cancelClose = false;
                    }
                    else
                    {
                        //对话框提示填写信息
                        cancelClose = true;
                    }
                }
                else if (result == EnumAsk.No)
                {
                    cancelClose = false;
                }
                else
                {
                    cancelClose = true;
                }
            }
            return cancelClose;
        }

        /// <summary>
        /// Rebuilds the form's port rows in list order; State is copied only when a point has a
        /// template, so a point without one leaves State at its default.
        /// </summary>
        public void RefreshPort()
        {
            List<LedgerVO> list = new List<LedgerVO>();
            this.inspectionPointList.ForEach(p =>
            {
                var portDTO = new LedgerVO()
                {
                    ID = p.ID,
                    Name = p.Part,
                    IsTemplateValid = p.IsTemplateValid,
                  
                };
                if (p.Template != null)
                {
                    portDTO.State = p.Template.State;
                }
                list.Add(portDTO);
            });
            vm.PortDtoList = list;
        }
        #region 选项卡的操作

        /// <summary>
        /// Moves the selected point by one slot: it removes the point and reinserts it at the next
        /// index, appending when that index equals the shortened count. For example, with [A,B,C]
        /// and B moving down, the index goes from 1 to 2, removal leaves [A,C] with a count of 2,
        /// so B is appended to give [A,C,B].
        /// </summary>
        public void MoveRow(MoveType moveType)
        {
            var selectPoint = this.SelectedPoint;
            var i = this.inspectionPointList.IndexOf(this.SelectedPoint);
            if (moveType == MoveType.Down)
            {
                i += 1;
            }
            else
            {
                i -= 1;
            }
            this.inspectionPointList.Remove(selectPoint);
            if (this.inspectionPointList.Count == i)
            {
                this.inspectionPointList.Add(selectPoint);
            }
            else
            {
                this.inspectionPointList.Insert(i, selectPoint);
            }
            this.RefreshPort();
            this.IsChanged = true;
        }
        #endregion

        #region 部位操作

        public virtual void ChangeLocation()
        {

        }
        #endregion

        /// <summary>
        /// Looks the point up in the ledger first and falls back to the edited list, which covers
        /// points that exist only in this form; a null view object does nothing.
        /// </summary>
        public void EditTemplate(InspectPointVO deviceVO)
        {
            if (deviceVO != null)
            {
                var inspectPoint = ledgerDTO.InspectionPointList.Find(p => p.ID == deviceVO.ID)
                    ?? inspectionPointList.Find(p => p.ID == deviceVO.ID);
                vm.ShowEditTemplateForm(new DeviceTemplateLocalController(this.ledgerDTO, inspectPoint, true));
            }
        }

        /// <summary>
        /// Matches Part against the form's selected name, so the first point with that name wins;
        /// the result is null when none matches.
        /// </summary>
        public InspectionPointDTO SelectedPoint
        { get { return inspectionPointList.Find(a => a.Part == vm.SelectTestPointName); } }
    }
}
