/*
 * Shows per-ledger progress while either a device ledger controller or a cloud ledger controller
 * synchronises ledger point data. The constructor used decides which controller field is set, and
 * the commands branch on ledgerController to drive the right one. For each ledger the controller
 * calls Begin, TemplateBegin, Process, and then Complate or Failed. Each callback finds its row by
 * ledger ID and, when a device is given, by serial number; the device-less overloads pass null for
 * the device. pointIDList carries the point count from TemplateBegin to Complate, and BtnEnable is
 * the busy flag that blocks closing until SynComplateAll.
 */
using PelriBex.Navitir.Controller.Device;
using PelriBex.Navitir.Controller.VO.Device;
using PelriBex.Navitir.Controller.ViewModel.Device;
using PelriBex.Navitir.Types;
using PelriBex.NaviTiR.Base;
using PelriBex.NaviTiR.Device.Model;
using PelriBex.LanguageUtils;
using PelriBex.NaviTiR.Utils;
using PelriBex.NaviTiR.ViewModel.Device.Notice;
using NaviTiR.ViewModel.Device.Model;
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
    public class SynLedgerViewModel : BaseViewModel, ISynLedgerViewModel, Navitir.Controller.ViewModel.Ledger.ISynLedgerViewModel
    {
        private SynDeviceLedgerBaseController controller;
        //台账与云端的同步（上传、下载）控制器
        private Navitir.Controller.Ledger.SynLedgerBaseController ledgerController;

        /// <summary>
        /// Shared across all ledgers: Begin resets it to an empty list, TemplateBegin replaces it,
        /// and Complate compares against its count. It therefore describes whichever ledger had
        /// TemplateBegin called last.
        /// </summary>
        private List<PointID> pointIDList;
        private ISynLedgerNotice viewNotice;

        private List<SynLedgerModel> synLedgerModelList;
        private SynLedgerModel synLedgerModel;
        private String titleContent;
        private String btnContent;
        private Visibility deviceInfoVisibile;
        private Boolean btnEnable = true;

        public SynLedgerViewModel(SynDeviceLedgerBaseController controller, ISynLedgerNotice viewNotice)
        {
            this.controller = controller;
            // Each constructor sets only one of controller and ledgerController, so the other
            // stays null for the life of the instance.
            this.controller.BindView(this);
           
            this.viewNotice = viewNotice;
        }

        public SynLedgerViewModel(Navitir.Controller.Ledger.SynLedgerBaseController controller, ISynLedgerNotice viewNotice)
        {
            this.ledgerController = controller;
            this.ledgerController.BindView(this);
            this.viewNotice = viewNotice;
        }

        /// <summary>
        /// Cloud ledger results carry only ID and Name, so the rows built from them have no serial
        /// number or model. They are found through the device-less overloads, which ignore the
        /// serial number.
        /// </summary>
        public List<Navitir.Controller.VO.Ledger.SynLedgerVO> SynLedgerResultVOList { set {
                this.SynLedgerVOList = value.ConvertAll(a => new SynDeviceLedgerVO() { ID = a.ID, Name = a.Name });
            }
        }

        public List<SynDeviceLedgerVO> SynLedgerVOList { set {
                this.synLedgerModelList = new List<SynLedgerModel>();
                value.ForEach(delegate (SynDeviceLedgerVO ledger) {
                    this.synLedgerModelList.Add(new SynLedgerModel()
                    {
                        Index = this.synLedgerModelList.Count + 1,
                        ID = ledger.ID,
                        Name = ledger.Name,
                        DeviceSerialNumber = ledger.DeviceSerialNumber,
                        DeviceModel = ledger.DeviceModel,
                        Message = LanguageUtil.GetLanguageStr("ResWaiting") + this.btnContent,
                        StatusColor = ResourceUtil.GetResource<SolidColorBrush>("Generic.xaml", "ThemeColor1")
                    });
                });
                this.SynLedgerModelList = this.synLedgerModelList;
            }
        }

        public String Title { set { this.TitleContent = value; } }
        public String BtnText { set { this.BtnContent = value; } }

        public Boolean IsShowDeviceInfo { set { this.DeviceInfoVisibile = value ? Visibility.Visible : Visibility.Hidden; } }

        #region 绑定属性

        public List<SynLedgerModel> SynLedgerModelList { set {
                this.synLedgerModelList = value;
                if (value != null && value.Count > 0)
                {
                    this.SynLedgerModel = value[0];
                }
                this.OnPropertyChanged("SynLedgerModelList"); } get { return synLedgerModelList; } }
        public SynLedgerModel SynLedgerModel { set {
                this.synLedgerModel = value;
                this.OnPropertyChanged("SynLedgerModel"); } get { return synLedgerModel; } }
        public Boolean BtnEnable { get { return this.btnEnable; } set { this.btnEnable = value; this.OnPropertyChanged("BtnEnable"); } }

        public String TitleContent { set { this.titleContent = value; this.OnPropertyChanged("TitleContent"); } get { return titleContent; } }
        public String BtnContent { set { this.btnContent = value; this.OnPropertyChanged("BtnContent"); } get { return btnContent; } }
        public Visibility DeviceInfoVisibile { set { this.deviceInfoVisibile = value; this.OnPropertyChanged("DeviceInfoVisibile"); } get { return deviceInfoVisibile; } }

        #endregion

        #region 命令

        /// <summary>
        /// With the cloud controller, Load runs alone: the button stays enabled and syncing is left
        /// to SynCommand. With the device controller, Syn follows Load straight away, with the busy
        /// flag cleared in between.
        /// </summary>
        public ICommand LoadCommand { get {return new DelegateCommand(obj =>{
            if (this.ledgerController != null)
            {
                this.ledgerController.Load();
                return;
            }
            this.controller.Load();
            this.BtnEnable = false;
            this.controller.Syn();
            });}}

        public ICommand SynCommand{get{return new DelegateCommand(obj => {
            // The flag is cleared before either branch, so the window cannot close once either
            // controller starts syncing.
            this.BtnEnable = false;
            if (this.ledgerController != null)
            {
                this.ledgerController.Syn();
                return;
            }
            this.controller.Syn();
        });}}

        public void Form_Closing(object sender, CancelEventArgs e)
        {
            e.Cancel = !this.BtnEnable;
        }

        #endregion

        #region 同步接口

        /// <summary>
        /// 同步开始
        /// </summary>
        /// <param name="ledgerID">台账ID</param>
        /// <param name="deviceID">设备序列号</param>
        public void Begin(LedgerID ledgerID, DeviceID deviceID)
        {
            // Begin has to come before Complate because it gives pointIDList a value. A ledger
            // with no TemplateBegin call is then finished against a count of 0.
            this.pointIDList = new List<PointID>();
            SynLedgerModel ledgerModel = this.GetLedgerModel(ledgerID, deviceID);
            ledgerModel.IsBegin = true;
            ledgerModel.IsComplate = false;
            ledgerModel.ProcessTipMessage = LanguageUtil.GetLanguageStr("ResSyningLedger"); ;
        }

        /// <summary>
        /// 同步每台设备的点检标签
        /// </summary>
        /// <param name="ledgerID">台账ID</param>
        /// <param name="pointIDList">测点集合</param>
        /// <param name="deviceID">设备序列号</param>
        public void TemplateBegin(LedgerID ledgerID, List<PointID> pointIDList, DeviceID deviceID)
        {
            this.pointIDList = pointIDList;
            SynLedgerModel ledgerModel = this.GetLedgerModel(ledgerID, deviceID);
            ledgerModel.TotalValue = pointIDList.Count;
            ledgerModel.ComplateValue = 0;
        }

        /// <summary>
        /// 同步失败
        /// </summary>
        /// <param name="ledgerID">台账ID</param>
        /// <param name="message">失败信息</param>
        /// <param name="deviceID">设备序列号</param>
        public void Failed(LedgerID ledgerID, String message, DeviceID deviceID)
        {
            SynLedgerModel ledgerModel = this.GetLedgerModel(ledgerID, deviceID);
            ledgerModel.IsComplate = true;
            // Unlike the daily sync, the failure text here does not include the button word.
            ledgerModel.Message = LanguageUtil.GetLanguageStr("ResSynFailed");
            ledgerModel.TipMessage = message;
            Execute.OnUIThread(() =>
            {
                ledgerModel.StatusColor = ResourceUtil.GetResource<SolidColorBrush>("Generic.xaml", "ThemeColor32");
            });
        }
        
        /// <summary>
        /// 每一台设备的数据同步完成
        /// </summary>
        /// <param name="ledgerID">台账ID</param>
        /// <param name="deviceID">设备序列号</param>
        /// <param name="successList">台帐修改成功的数据</param>
        /// <param name="failedList">台帐修改失败的数据</param>
        public void Complate(LedgerID ledgerID, DeviceID deviceID, List<PointID> successList, List<PointID> failedList)
        {
            SynLedgerModel ledgerModel = this.GetLedgerModel(ledgerID, deviceID);
            ledgerModel.IsComplate = true;
            // Success is judged by progress, not by failedList. After TemplateBegin with 5 points,
            // a last Process value of 5 gives the success text. A value of 3 gives the "complete"
            // text and a tip filled with the success and failure list counts. Both outcomes use
            // ThemeColor30; only Failed uses ThemeColor32.
            if (ledgerModel.ComplateValue == this.pointIDList.Count)
            {
                ledgerModel.Message = LanguageUtil.GetLanguageStr("ResSynSuccess");
            }
            else {
                ledgerModel.Message = LanguageUtil.GetLanguageStr("ResSynComplate");
                ledgerModel.TipMessage = LanguageUtil.GetLanguageStr("ResSynLedgerResult").Replace("{0}", successList.Count.ToString()).Replace("{1}", failedList.Count.ToString()); ;
            }
            Execute.OnUIThread(() =>
            {
                ledgerModel.StatusColor = ResourceUtil.GetResource<SolidColorBrush>("Generic.xaml", "ThemeColor30");
            });
        }
        /// <summary>
        /// 数据进度条（每点完成后执行）
        /// </summary>
        /// <param name="ledgerID">台账ID</param>
        /// <param name="value">已完成数量</param>
        /// <param name="totalValue">数据总数量</param>
        /// <param name="deviceID">设备序列号</param>
        public void Process(LedgerID ledgerID, Int32 value, Int32 totalValue, DeviceID deviceID)
        {
            SynLedgerModel ledgerModel = this.GetLedgerModel(ledgerID, deviceID);
            // Both values overwrite the row's values, so Complate's check sees only the last value
            // reported.
            ledgerModel.ComplateValue = value;
            ledgerModel.TotalValue = totalValue;
        }

        private SynLedgerModel GetLedgerModel(LedgerID ledgerID, DeviceID deviceID)
        {
            // A null deviceID skips the serial-number comparison, so the first row with the ledger
            // ID is returned. Null comes back when nothing matches, and every caller uses the
            // result without a check.
            return this.SynLedgerModelList.Find(delegate (SynLedgerModel a) { return String.Equals(a.ID, ledgerID.ID) && (deviceID == null || String.Equals(a.DeviceSerialNumber, deviceID.ID)); });
        }

        #region 台账与云端同步接口（无设备）
        /// <summary>
        /// Each device-less form passes null as the device, so the lookup matches on ledger ID
        /// alone.
        /// </summary>
        public void Begin(LedgerID ledgerID) => this.Begin(ledgerID, null);

        public void TemplateBegin(LedgerID ledgerID, List<PointID> pointIDList) => this.TemplateBegin(ledgerID, pointIDList, null);

        public void Failed(LedgerID ledgerID, String message) => this.Failed(ledgerID, message, null);

        public void Complate(LedgerID ledgerID, List<PointID> successList, List<PointID> failedList) => this.Complate(ledgerID, null, successList, failedList);

        public void Process(LedgerID ledgerID, Int32 value, Int32 totalValue) => this.Process(ledgerID, value, totalValue, null);
        #endregion

        public void SynComplateAll()
        {
            this.BtnEnable = true;
            // Re-enabling the button also allows closing. The notice gets the selected row's
            // message, which is the first row's unless the selection was changed.
            this.viewNotice.SynComplate(this.SynLedgerModel.Message);
        }

        #endregion
    }
}
