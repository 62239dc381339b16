/*
 * Drives the home screen by building inspection statistics for each ledger, adding them into
 * totals and pushing both into the view. The constructor starts a background clock task that
 * writes the current time to the view. It also subscribes to ledger, task and daily events on the
 * shared event bus, and chosen kinds of those events reload the statistics on a new task. A
 * network address change is acted on after a delay and a debounce, and calls the login service's
 * connection or disconnection routine. The Create methods build child controllers for the ledger
 * selected in the view, and SetLanguage applies a chosen language.
 */
using PelriBex.EventBus;
using PelriBex.Navitir.Controller.Daily;
using PelriBex.Navitir.Controller.Event;
using PelriBex.Navitir.Controller.ViewModel.Main;
using PelriBex.Navitir.Controller.VO.Main;
using PelriBex.Navitir.Types;
using NORVAVAN.PdmIR.Application;
using NORVAVAN.PdmIR.Application.Ledger;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using NORVAVAN.PdmIR.Application.Login;
using NORVAVAN.PdmIR.Application.Settings;
using NORVAVAN.PdmIR.Application.Settings.ValObject;
using NORVAVAN.PdmIR.Application.Statistics;
using NORVAVAN.PdmIR.Application.Statistics.DTO;
using NORVAVAN.PdmIR.Application.Statistics.Service;
using NORVAVAN.PdmIR.Application.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading;
using System.Threading.Tasks;
using PelriBex.LanguageUtils;
using PelriBex.Navitir.BaseUIV2;
using PelriBex.Navitir.Controller.Task;

namespace PelriBex.Navitir.Controller.Main {
    /// <summary>
    /// 首页控制器（新版）
    /// </summary>
    public class Main3Controller {
        private QueryLocalLedgerService queryLocalLedgerService;
        private QueryStatisticsService queryStatisticsService;
        //管理台账集合
        private List<LedgerDTO> ledgers;
        //当前视图
        private IMainViewModel3 view;
        //系统设置
        private SystemSettings systemSettings;
        /// <summary>
        /// UpdateDate keeps looping while this is true, and Stop sets it to false.
        /// </summary>
        private bool status = true;
        //首次网络变动时间
        private DateTime firstChangeTime = DateTime.MinValue;
        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="view"></param>
        public Main3Controller( IMainViewModel3 view ) {
            this.queryLocalLedgerService = new QueryLocalLedgerService();
            this.queryStatisticsService = new QueryStatisticsService();
            this.systemSettings = new SystemSettings();
            this.view = view;
            //创建线程动态刷新系统时间
            var updateThread = new System.Threading.Tasks.Task( UpdateDate );
            // The clock loop runs on its own task, so the view's date property is written from
            // that task and not from the thread that built the controller.
            updateThread.Start();
            //注册台账的事件
            PelriBex.EventBus.EventBus.Current.Subscribe<LedgerEvent>( this.LedgerEventHandler );
            //注册点检任务事件
            PelriBex.EventBus.EventBus.Current.Subscribe<TaskEvent>( this.TaskEventHandler );
            //注册日常巡检事件
            PelriBex.EventBus.EventBus.Current.Subscribe<DailyEvent>( this.DailyEventHandler );
            //注册网络变动监听
            NetworkChange.NetworkAddressChanged += new NetworkAddressChangedEventHandler( AddressChangedCallback );
        }

        /// <summary>
        /// Runs on whatever thread NetworkChange raises the event on, so the five-second sleep
        /// blocks only that thread.
        /// </summary>
        private void AddressChangedCallback( object sender, System.EventArgs e ) {
            //上线/下线操作需要耗时几秒。
            Thread.Sleep( 5000 );
            //比较本次网络变动，与上一次网络变动是否超过三秒
            if( !CheckChangeEnable() ) {
                return;
            }
            // Calls LogoutCloudByConnection when a connection is found and
            // LogoutCloudByDisconnection otherwise.
            bool isConnect = NetUtil.CheckConnection();
            if( isConnect ) {
                //执行上线功能
                LoginService.Instance().LogoutCloudByConnection();
            } else {
                //执行下线功能
                LoginService.Instance().LogoutCloudByDisconnection();
            }
        }

        /// <summary>
        /// 比较本次网络变动，与上一次网络变动是否超过三秒
        /// </summary>
        /// <returns></returns>
        private bool CheckChangeEnable() {
            // firstChangeTime starts at DateTime.MinValue, so the first call always passes. Every
            // call resets the timestamp whether it passes or not, so a chain of changes each under
            // three seconds apart keeps being rejected. Example: checks at 0 s, 2 s and 4 s pass
            // only the first, because the last two are each 2 s after the one before.
            if( ( DateTime.Now - this.firstChangeTime ).TotalSeconds < 3 ) {
                this.firstChangeTime = DateTime.Now;
                return false;
            } else {
                this.firstChangeTime = DateTime.Now;
                return true;
            }
        }
        //处理点检任务事件的方法
        private void TaskEventHandler( TaskEvent taskEvent ) {
            // Only Import, Delete and Update task events reload, and other kinds are ignored. The
            // reload runs on a new task, so the publisher does not wait for the queries.
            if( taskEvent.EventType == TaskEventType.Import || taskEvent.EventType == TaskEventType.Delete ||
                taskEvent.EventType == TaskEventType.Update ) {
                System.Threading.Tasks.Task updateThread = new System.Threading.Tasks.Task( LoadData );
                updateThread.Start();
            }
        }
        //处理日常巡检事件的方法
        private void DailyEventHandler( DailyEvent dailyEvent ) {
            // Only the Delete kind of daily event triggers a reload.
            if( dailyEvent.EventType == DailyEventType.Delete ) {
                System.Threading.Tasks.Task updateThread = new System.Threading.Tasks.Task( LoadData );
                updateThread.Start();
            }
        }
        //处理台账事件的方法
        private void LedgerEventHandler( LedgerEvent ledgerEvent ) {
            // Add, Delete, Import and Update ledger events reload, and other kinds are ignored.
            if( ledgerEvent.EventType == LedgerEventType.Add ||
                ledgerEvent.EventType == LedgerEventType.Delete ||
                ledgerEvent.EventType == LedgerEventType.Import ||
                ledgerEvent.EventType == LedgerEventType.Update ) {
                System.Threading.Tasks.Task updateThread = new System.Threading.Tasks.Task( LoadData );
                updateThread.Start();
            }
        }
        /// <summary>
        /// 加载系统统计数据
        /// </summary>
        public void LoadData() {
            MainStatisticalDataVO mainStatisticalData = new MainStatisticalDataVO();
            List<LedgerStatisticalDataVO> ledgerStatisticalDataVOs = new List<LedgerStatisticalDataVO>();

            // If this query fails, the ledgers field keeps its earlier value and the view receives
            // an empty list with all totals at zero.
            var result = this.queryLocalLedgerService.QueryLedger();
            if( result.IsSuccess ) {
                this.ledgers = result.Data;
                ledgers.ForEach( ledgerDTO => {
                    // The range from DateTime.MinValue to DateTime.MaxValue asks for statistics
                    // over all recorded time.
                    var resultStatistics = queryStatisticsService.GetLedgerInspectionStatistics( new LedgerID( ledgerDTO.ID ), new QueryTime( DateTime.MinValue, DateTime.MaxValue ) );
                    // A ledger whose statistics query fails is skipped entirely, so it is neither
                    // shown nor counted in LedgerCount.
                    if( resultStatistics.IsSuccess ) {
                        LedgerInspectionStatisticsDTO ledgerStatic = resultStatistics.Data;
                        // InspectPointCount comes from the number of per-point statistics entries,
                        // while the template count below comes from the ledger's own inspection
                        // point list.
                        LedgerStatisticalDataVO ledgerStatisticalDataVO = new LedgerStatisticalDataVO {
                            ID = ledgerStatic.Ledger.ID,
                            Name = ledgerStatic.Ledger.Name,
                            InspectPointCount = ledgerStatic.PointInspectionStaticsList.Count,
                            EmergencyDefectCount = ledgerStatic.EmergencyDefectCount,
                            CriticalDefectCount = ledgerStatic.CriticalDefectCount,
                            GeneralDefectCount = ledgerStatic.GeneralDefectCount,
                            AttentionCount = ledgerStatic.AttentionCount,
                            NormalCount = ledgerStatic.NormalCount,
                        };

                        // 统计模板巡检点数量
                        List<InspectionPointDTO> templatePoints = ledgerDTO.InspectionPointList.FindAll( a => a.Template != null );
                        // The template count is the number of points in the ledger's list that
                        // have a Template set.
                        if( templatePoints == null ) {
                            ledgerStatisticalDataVO.TemplateInspectPointCount = 0;
                        } else {
                            ledgerStatisticalDataVO.TemplateInspectPointCount = templatePoints.Count;
                        }
                        ledgerStatisticalDataVOs.Add( ledgerStatisticalDataVO );
                    }
                } );
            }
            // Each total is the sum over the included ledgers. Example: two ledgers with 3 and 5
            // emergency defects give 8, and LedgerCount is 2.
            mainStatisticalData.EmergencyDefectCount = ledgerStatisticalDataVOs.Sum( a => a.EmergencyDefectCount );
            mainStatisticalData.CriticalDefectCount = ledgerStatisticalDataVOs.Sum( a => a.CriticalDefectCount );
            mainStatisticalData.GeneralDefectCount = ledgerStatisticalDataVOs.Sum( a => a.GeneralDefectCount );
            mainStatisticalData.AttentionCount = ledgerStatisticalDataVOs.Sum( a => a.AttentionCount );
            mainStatisticalData.NormalCount = ledgerStatisticalDataVOs.Sum( a => a.NormalCount );
            mainStatisticalData.InspectPointCount = ledgerStatisticalDataVOs.Sum( a => a.InspectPointCount );
            mainStatisticalData.LedgerCount = ledgerStatisticalDataVOs.Count;

            // The list is assigned before the totals, so the view receives the per-ledger data
            // first.
            this.view.LedgerStatisticalDataList = ledgerStatisticalDataVOs;
            this.view.MainStatisticalDataVO = mainStatisticalData;
        } //LoadData

        /// <summary>
        /// 创建主台账控制器
        /// </summary>
        public MainLedgerController CreateMainLedgerController() {
            // Needs the view to have a selected ledger row, because its ID picks the ledger for
            // the new controller.
            LedgerID ledgerID = new LedgerID( this.view.SelectLedgerStatisticalDataVO.ID );
            return new MainLedgerController( ledgerID );
        }
        /// <summary>
        /// 创建日常巡检主台账控制器
        /// </summary>
        /// <returns> </returns>
        public DailyMainBaseController CreateDailyMainBaseController() {
            LedgerID ledgerID = new LedgerID( this.view.SelectLedgerStatisticalDataVO.ID );
            // Returns the local implementation through its base controller type.
            return new DailyMainLocalController( ledgerID );
        }

        /// <summary>
        /// 创建点检任务主控制器
        /// </summary>
        /// <returns> </returns>
        public TaskMainController CreateTaskMainController() {
            LedgerID ledgerID = new LedgerID( this.view.SelectLedgerStatisticalDataVO.ID );
            return new TaskMainController( ledgerID );
        }
        /// <summary>
        /// 动态刷新时间
        /// </summary>
        private void UpdateDate() {
            while( this.status ) {
                if( this.view != null ) {
                    // Writes the time with a format string containing Chinese date characters,
                    // then waits a second before the next update.
                    this.view.CurentDate = DateTime.Now.ToString( "yyyy年MM月dd HH:mm:ss" );
                    Thread.Sleep( 1000 );
                }
            }
        }

        /// <summary>
        /// 停止线程
        /// </summary>
        private void Stop() {
            this.status = false;
        }

        /// <summary>
        /// Stores the setting first, then switches the resource language and the font. For an enum,
        /// GetHashCode gives its underlying value, so the font is chosen by that number.
        /// </summary>
        public void SetLanguage( SystemLanguageType type ) {
            systemSettings.SetSystemLanguageType( type );
            LanguageUtil.SetLanguage( GetLangStr( type ) );
            ThemeAssist.ChangeFontFamily( type.GetHashCode() );
        }

        /// <summary>
        /// Chinese maps to "zh-CN", and every other value falls back to "en-us".
        /// </summary>
        private string GetLangStr( SystemLanguageType type ) {
            if( type == SystemLanguageType.Chinese ) {
                return "zh-CN";
            } else {
                return "en-us";
            }
        }
    }
}
