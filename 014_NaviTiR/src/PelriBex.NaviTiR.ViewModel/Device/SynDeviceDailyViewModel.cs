/*
 * Shows per-device progress while a controller synchronises daily inspection records and ledger
 * point data. The constructor binds the controller to this view model, and the controller then
 * calls back the begin, progress, failure and completion methods. Each of these finds the row for
 * a ledger ID and a device serial number and updates its texts, counts and colour. The rows are
 * built from the value objects pushed through SynDeviceDailyVOList. BtnEnable is the busy flag:
 * the commands clear it before syncing, closing the window is cancelled while it is false, and
 * SynComplateAll sets it again and reports the selected row's message to the notice interface.
 */
using PelriBex.Navitir.Controller.Device;
using PelriBex.Navitir.Controller.VO.Device;
using PelriBex.Navitir.Controller.ViewModel.Device;
using PelriBex.NaviTiR.Base;
using PelriBex.NaviTiR.Device.Model;
using PelriBex.LanguageUtils;
using PelriBex.NaviTiR.Utils;
using PelriBex.NaviTiR.ViewModel.Device.Notice;
using PelriBex.Navitir.Types;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace PelriBex.NaviTiR.ViewModel.Device
{
    /// <summary>
    /// 数据同步
    /// </summary>
    public class SynDeviceDailyViewModel : BaseViewModel, ISynDeviceDailyViewModel
    {
        private SynDeviceDailyBaseController controller;
        private ISynInspectDataNotice viewNotice;

        private List<SynDeviceDailyModel> synDeviceDailyModelList;
        private SynDeviceDailyModel synDeviceDailyModel;
        private String titleContent;
        private String btnContent;
        private Visibility deviceInfoVisibile;
        private Boolean btnEnable = true;

        public SynDeviceDailyViewModel(SynDeviceDailyBaseController controller, ISynInspectDataNotice viewNotice)
        {
            this.controller = controller;
            // Binding before anything else lets the controller push the row list, title and button
            // text, and later the progress callbacks, into this instance. viewNotice is read only
            // at the end, by SynComplateAll.
            this.controller.BindView(this);
            this.viewNotice = viewNotice;
        }

        public List<SynDeviceDailyVO> SynDeviceDailyVOList { set {
                // Rebuilds the rows from scratch on each set, and a null value throws at ForEach.
                // Index is read before Add, so numbering starts at 1: the first row gets Count 0 +
                // 1 = 1 and the second gets 2. The waiting text appends btnContent as it is at
                // this moment, so BtnText has to be set first for the button word to appear. A
                // null btnContent adds nothing.
                this.synDeviceDailyModelList = new List<SynDeviceDailyModel>();
                value.ForEach(delegate (SynDeviceDailyVO ledger) {
                    this.synDeviceDailyModelList.Add(new SynDeviceDailyModel()
                    {
                        Index = this.synDeviceDailyModelList.Count + 1,
                        ID = ledger.ID,
                        Name = ledger.Name,
                        DeviceSerialNumber = ledger.DeviceSerialNumber,
                        DeviceModel = ledger.DeviceModel,
                        Message = LanguageUtil.GetLanguageStr("ResWaiting") + this.btnContent,
                        StatusColor = ResourceUtil.GetResource<SolidColorBrush>("Generic.xaml", "ThemeColor1")
                    });
                });
                // Assigning through the property selects the first row and raises the change
                // notification for the rebuilt list.
                this.SynDeviceDailyModelList = this.synDeviceDailyModelList;
            }
        }

        public String Title { set { this.TitleContent = value; } }
        public String BtnText { set { this.BtnContent = value; } }

        /// <summary>
        /// false maps to Hidden rather than Collapsed, so the bound element keeps its layout space.
        /// </summary>
        public Boolean IsShowDeviceInfo { set { this.DeviceInfoVisibile = value ? Visibility.Visible : Visibility.Hidden; } }

        #region 绑定属性

        public List<SynDeviceDailyModel> SynDeviceDailyModelList { set {
                this.synDeviceDailyModelList = value;
                // With a null or empty list the previous selection stays. If no row was ever
                // selected, SynComplateAll has no row to read a message from.
                if (value != null && value.Count > 0)
                {
                    this.SynDeviceDailyModel = value[0];
                }
                this.OnPropertyChanged("SynDeviceDailyModelList"); } get { return synDeviceDailyModelList; } }
        public SynDeviceDailyModel SynDeviceDailyModel { set {
                this.synDeviceDailyModel = value;
                this.OnPropertyChanged("SynDeviceDailyModel"); } get { return this.synDeviceDailyModel; } }
        public Boolean BtnEnable { get { return this.btnEnable; } set { this.btnEnable = value; this.OnPropertyChanged("BtnEnable"); } }

        public String TitleContent { set { this.titleContent = value; this.OnPropertyChanged("TitleContent"); } get { return titleContent; } }
        public String BtnContent { set { this.btnContent = value; this.OnPropertyChanged("BtnContent"); } get { return btnContent; } }
        public Visibility DeviceInfoVisibile { set { this.deviceInfoVisibile = value; this.OnPropertyChanged("DeviceInfoVisibile"); } get { return deviceInfoVisibile; } }

        #endregion

        #region 命令

        /// <summary>
        /// A new command object is created on every get. The order is Load, then clear the busy
        /// flag, then Syn. The flag stays false until the controller calls SynComplateAll.
        /// </summary>
        public ICommand LoadCommand { get {return new DelegateCommand(obj =>{
            this.controller.Load();
            this.BtnEnable = false;
            this.controller.Syn();
            });}}

        public ICommand SynCommand{get{return new DelegateCommand(obj => {
            this.BtnEnable = false;
            this.controller.Syn();
        });}}

        public void Form_Closing(object sender, CancelEventArgs e)
        {
            // Setting Cancel while BtnEnable is false keeps the window open for the whole sync.
            e.Cancel = !this.BtnEnable;
        }

        #endregion

        #region 同步接口

        /// <summary>
        /// 每台设备的点检记录同步开始
        /// </summary>
        /// <param name="ledgerID">台账ID</param>
        /// <param name="deviceID">设备序列号</param>
        public void DailyBegin(LedgerID ledgerID, DeviceID deviceID)
        {
            // GetLedgerModel returns null when no row matches both IDs, so the controller can
            // report only rows that are in the current list. IsComplate is reset so that a row
            // reused from an earlier run shows as running again.
            SynDeviceDailyModel ledgerModel = this.GetLedgerModel(ledgerID, deviceID);
            ledgerModel.IsBegin = true;
            ledgerModel.IsComplate = false;
            ledgerModel.ProcessTipMessage = LanguageUtil.GetLanguageStr("ResSyningInspectData");
        }

        /// <summary>
        /// 设备的点检记录开始
        /// </summary>
        /// <param name="ledgerID">台账ID</param>
        /// <param name="deviceID">仪器序列号</param>
        /// <param name="inspectDataIDList">点检记录集合</param>
        public void DailyBegin(LedgerID ledgerID, DeviceID deviceID, List<InspectDataID> inspectDataIDList)
        {
            SynDeviceDailyModel ledgerModel = this.GetLedgerModel(ledgerID, deviceID);
            // Takes the bar's total from the number of inspection records and resets progress; for
            // example, 12 records show 0 of 12 until Process reports more.
            ledgerModel.TotalValue = inspectDataIDList.Count;
            ledgerModel.ComplateValue = 0;
        }

        /// <summary>
        /// 同步失败
        /// </summary>
        /// <param name="ledgerID">台帐ID</param>
        /// <param name="deviceID">设备序列号</param>
        /// <param name="message">失败信息</param>
        public void Failed(LedgerID ledgerID, DeviceID deviceID, String message)
        {
            SynDeviceDailyModel ledgerModel = this.GetLedgerModel(ledgerID, deviceID);
            ledgerModel.IsComplate = true;
            // The failure text is the button word followed by the failed text, and the
            // controller's raw message goes to TipMessage. Only the colour change goes through
            // Execute.OnUIThread; the text fields are set on the calling thread.
            ledgerModel.Message = this.btnContent + LanguageUtil.GetLanguageStr("ResFaild");
            ledgerModel.TipMessage = message;
            Execute.OnUIThread(() =>
            {
                ledgerModel.StatusColor = ResourceUtil.GetResource<SolidColorBrush>("Generic.xaml", "ThemeColor32");
            });
        }

        /// <summary>
        /// 数据进度条
        /// </summary>
        /// <param name="ledgerID">台帐ID</param>
        /// <param name="deviceID">设备序列号</param>
        /// <param name="value">已完成数量</param>
        /// <param name="totalValue">数据总数量</param>
        public void Process(LedgerID ledgerID, DeviceID deviceID, Int32 value, Int32 totalValue)
        {
            SynDeviceDailyModel ledgerModel = this.GetLedgerModel(ledgerID, deviceID);
            // Both values are overwritten rather than added to, so the controller has to send the
            // running count each time.
            ledgerModel.ComplateValue = value;
            ledgerModel.TotalValue = totalValue;
        }

        /// <summary>
        /// 某一台设备的数据同步完成
        /// </summary>
        /// <param name="ledgerID">台帐ID</param>
        /// <param name="deviceID">设备序列号</param>
        /// <param name="successList">成功数据的ID</param>
        /// <param name="failedList">失败数据的ID</param>
        public void Complate(LedgerID ledgerID, DeviceID deviceID, List<InspectDataID> successList, List<InspectDataID> failedList)
        {
            SynDeviceDailyModel ledgerModel = this.GetLedgerModel(ledgerID, deviceID);
            ledgerModel.IsComplate = true;
            // Any failed record switches the row to the "complete" wording plus a result line.
            // With 8 successes and 2 failures, the {0} and {1} placeholders become 8 and 2. With
            // no failures, TipMessage is left as it was. Either way the row gets ThemeColor30,
            // whereas Failed uses ThemeColor32.
            if (failedList.Count > 0)
            {
                ledgerModel.Message = this.btnContent + LanguageUtil.GetLanguageStr("ResComplete");
                ledgerModel.TipMessage = LanguageUtil.GetLanguageStr("ResSynDailyResult").Replace("{0}", successList.Count.ToString()).Replace("{1}", failedList.Count.ToString()); ;
            }
            else
            {
                ledgerModel.Message = this.btnContent + LanguageUtil.GetLanguageStr("ResSucess");
            }
            Execute.OnUIThread(() =>
            {
                ledgerModel.StatusColor = ResourceUtil.GetResource<SolidColorBrush>("Generic.xaml", "ThemeColor30");
            });
        }

        private SynDeviceDailyModel GetLedgerModel(LedgerID ledgerID, DeviceID deviceID)
        {
            // Compares both the ledger ID and the serial number as strings and returns the first
            // match, or null when none matches. Every callback uses the result without a null
            // check.
            return this.SynDeviceDailyModelList.Find(delegate (SynDeviceDailyModel a) { return String.Equals(a.ID, ledgerID.ID) && String.Equals(a.DeviceSerialNumber, deviceID.ID); });
        }

        /// <summary>
        /// The ledger callbacks follow the same pattern as the daily ones, with point IDs in place
        /// of inspection record IDs and ledger-specific texts.
        /// </summary>
        public void LedgerBegin(LedgerID ledgerID, DeviceID deviceID)
        {
            SynDeviceDailyModel ledgerModel = this.GetLedgerModel(ledgerID, deviceID);
            ledgerModel.IsBegin = true;
            ledgerModel.IsComplate = false;
            ledgerModel.ProcessTipMessage = LanguageUtil.GetLanguageStr("ResSyningLedger");
        }

        public void TemplateBegin(LedgerID ledgerID, DeviceID deviceID,List<PointID> pointIDList)
        {
            SynDeviceDailyModel ledgerModel = this.GetLedgerModel(ledgerID, deviceID);
            ledgerModel.TotalValue = pointIDList.Count;
            ledgerModel.ComplateValue = 0;
        }

        public void LedgerFailed(LedgerID ledgerID, DeviceID deviceID, String message)
        {
            SynDeviceDailyModel ledgerModel = this.GetLedgerModel(ledgerID, deviceID);
            ledgerModel.IsComplate = true;
            ledgerModel.Message = this.btnContent + LanguageUtil.GetLanguageStr("ResFaild");
            ledgerModel.TipMessage = message;
            Execute.OnUIThread(() =>
            {
                ledgerModel.StatusColor = ResourceUtil.GetResource<SolidColorBrush>("Generic.xaml", "ThemeColor32");
            });
        }

        public void LedgerProcess(LedgerID ledgerID, DeviceID deviceID, Int32 value, Int32 totalValue)
        {
            SynDeviceDailyModel ledgerModel = this.GetLedgerModel(ledgerID, deviceID);
            ledgerModel.ComplateValue = value;
            ledgerModel.TotalValue = totalValue;
        }

        public void LedgerComplate(LedgerID ledgerID, DeviceID deviceID, List<PointID> successList, List<PointID> failedList)
        {
            SynDeviceDailyModel ledgerModel = this.GetLedgerModel(ledgerID, deviceID);
            ledgerModel.IsComplate = true;
            if (failedList.Count > 0)
            {
                ledgerModel.Message = this.btnContent + LanguageUtil.GetLanguageStr("ResComplete");
                ledgerModel.TipMessage = LanguageUtil.GetLanguageStr("ResSynLedgerResult").Replace("{0}", successList.Count.ToString()).Replace("{1}", failedList.Count.ToString()); ;
            }
            else
            {
                ledgerModel.Message = this.btnContent + LanguageUtil.GetLanguageStr("ResSucess");
            }
            Execute.OnUIThread(() =>
            {
                ledgerModel.StatusColor = ResourceUtil.GetResource<SolidColorBrush>("Generic.xaml", "ThemeColor30");
            });
        }

        /// <summary>
        /// Called once all devices are done. Re-enabling the button also lets the window close, and
        /// the notice receives the selected row's message, which is the first row's unless the
        /// selection was changed.
        /// </summary>
        public void SynComplateAll()
        {
            this.BtnEnable = true;
            this.viewNotice.SynComplate(this.SynDeviceDailyModel.Message);
        }

        #endregion
    }
}
