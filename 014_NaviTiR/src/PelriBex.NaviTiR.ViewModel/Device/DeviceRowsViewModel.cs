/*
 * Base for the device-window lists: rows wrapping arbitrary VOs, a search text, the selected row
 * and labelled button commands. Subclasses supply Load and Filter and register buttons with
 * AddButton. They fill the list with SetRows, read checked or selected VOs back with Checked and
 * Selected, and update progress with SetStatus, which matches on each row's wrapped VO. The dialog
 * helpers all go through viewNotice, which each subclass assigns in its constructor.
 */
using PelriBex.LanguageUtils;
using PelriBex.NaviTiR.Base;
using PelriBex.NaviTiR.ViewModel.Device.Model;
using PelriBex.NaviTiR.ViewModel.Device.Notice;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using MessageBoxResult = PelriBex.NaviTiR.Base.MessageBoxResult;

namespace PelriBex.NaviTiR.ViewModel.Device
{
    /// <summary>
    /// 设备台账、任务、日常巡检列表（单台设备与多台设备导入）：搜索、勾选、按钮
    /// </summary>
    public abstract class DeviceRowsViewModel : BaseViewModel
    {
        protected IDeviceFormNotice viewNotice;
        private List<DeviceRowModel> rows = new List<DeviceRowModel>();

        public string Title { get; protected set; }

        public string SearchText { get; set; } = "";

        public DeviceRowModel SelectedRow { get; set; }

        /// <summary>
        /// 按钮：文字与命令
        /// </summary>
        public List<KeyValuePair<string, ICommand>> Buttons { get; protected set; } = new List<KeyValuePair<string, ICommand>>();

        public ICommand LoadCommand
        {
            // A new command is built on every get; each one calls the subclass's Load.
            get { return new DelegateCommand(obj => Load()); }
        }

        public ICommand SearchCommand
        {
            get { return new DelegateCommand(obj => Filter()); }
        }

        public List<DeviceRowModel> Rows
        {
            get { return rows; }
            set
            {
                rows = value;
                OnPropertyChanged("Rows");
            }
        }

        protected abstract void Load();

        protected abstract void Filter();

        /// <summary>
        /// 窗口关闭时释放
        /// </summary>
        public virtual void Release() { }

        protected void AddButton(string resKey, Action action)
        {
            // The label is resolved from the resource key once, at the moment the button is added.
            Buttons.Add(new KeyValuePair<string, ICommand>(LanguageUtil.GetLanguageStr(resKey), new DelegateCommand(obj => action())));
        }

        protected void SetRows<T>(List<T> list, Func<T, string> name, Func<T, string> info)
        {
            // A null list yields an empty Rows, never null. Assigning Rows replaces the whole list
            // and raises the change notice for the view.
            Rows = (list ?? new List<T>()).ConvertAll(a => new DeviceRowModel() { Name = name(a), Info = info(a), Data = a });
        }

        protected List<T> Checked<T>()
        {
            // The cast throws if a checked row holds a VO of another type, so T must match the
            // type given to SetRows.
            return rows.Where(a => a.IsChecked).Select(a => (T)a.Data).ToList();
        }

        protected T Selected<T>() where T : class
        {
            // Returns null when nothing is selected or when the selected row's data is not a T.
            return SelectedRow?.Data as T;
        }

        protected void SetStatus(Func<object, bool> match, string status)
        {
            // match receives the wrapped VO, not the row. Only Status changes, and each row raises
            // its own notice, so the list itself is not reassigned.
            rows.Where(a => match(a.Data)).ToList().ForEach(a => a.Status = status);
        }

        public void ShowWaitForm(Action action, string title)
        {
            viewNotice.ShowWaitForm(action, title);
        }

        public void ShowMessage(string message)
        {
            viewNotice.ShowInformation(message);
        }

        public void ShowMessageDialog(string message)
        {
            viewNotice.ShowWarning(message);
        }

        public bool AskYesORNo(string message)
        {
            // Only an explicit Yes gives true; No or any other result gives false.
            return viewNotice.ShowQuestion(message, MessageBoxButtonType.YesNo) == MessageBoxResult.Yes;
        }
    }
}
