/*
 * Base class for the ledger export, upload and download windows. It shows one row per ledger with
 * a status text, a tip and a colour, beside a Run button. Subclasses fill Rows and override Load
 * and Run. RunCommand starts Run on a thread-pool task, so controllers update the rows by index
 * through the SetColumn methods from that thread. Messages and questions go to viewNotice, which
 * each subclass's constructor sets.
 */
using PelriBex.NaviTiR.Base;
using PelriBex.NaviTiR.ViewModel.Ledger.Model;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using MessageBoxResult = PelriBex.NaviTiR.Base.MessageBoxResult;
using System.Windows.Media;

namespace PelriBex.NaviTiR.ViewModel.Ledger
{
    /// <summary>
    /// 逐行显示处理状态的台账列表（导出、上传、下载）
    /// </summary>
    public abstract class LedgerRowsViewModel : BaseViewModel
    {
        protected IBaseNotice viewNotice;
        private List<LedgerRowModel> rows = new List<LedgerRowModel>();
        private bool btnEnable = true;
        private string btnText;

        /// <summary>
        /// Raises no change notice, so it must be set before the view reads it, as the subclass
        /// constructors do.
        /// </summary>
        public string Title { get; protected set; }

        /// <summary>
        /// 导出路径行是否显示
        /// </summary>
        public Visibility PathVisible { get; protected set; } = Visibility.Collapsed;

        public string BtnText
        {
            get { return btnText; }
            set
            {
                btnText = value;
                OnPropertyChanged("BtnText");
            }
        }

        public ICommand LoadCommand
        {
            get { return new DelegateCommand(obj => Load()); }
        }

        public ICommand RunCommand
        {
            get
            {
                return new DelegateCommand(obj =>
                {
                    // Each click starts a new background run; only BtnEnable, turned off inside
                    // Run, stops a second run from starting.
                    System.Threading.Tasks.Task.Run(() => Run());
                });
            }
        }

        protected abstract void Load();

        protected abstract void Run();

        /// <summary>
        /// The default does nothing and lets the window close.
        /// </summary>
        public virtual void Form_Closing(object sender, CancelEventArgs e)
        {
        }

        /// <summary>
        /// Maps each item to a row with the given selectors, keeping the order; for example, two
        /// VOs with IDs "1" and "2" give rows 0 and 1.
        /// </summary>
        protected List<LedgerRowModel> ToRows<T>(List<T> list, System.Func<T, string> id, System.Func<T, string> name)
        {
            return list.ConvertAll(a => new LedgerRowModel() { ID = id(a), Name = name(a) });
        }

        public List<LedgerRowModel> Rows
        {
            get { return rows; }
            set
            {
                rows = value;
                OnPropertyChanged("Rows");
            }
        }

        public bool BtnEnable
        {
            get { return btnEnable; }
            set
            {
                btnEnable = value;
                OnPropertyChanged("BtnEnable");
            }
        }

        /// <summary>
        /// rowIndex is the row's place in the current Rows list, and an index outside it throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public void SetColumnText(int rowIndex, string content)
        {
            this.rows[rowIndex].Status = content;
        }

        public void SetColumnTipText(int rowIndex, string content)
        {
            this.rows[rowIndex].TipMessage = content;
        }

        public void SetColumnColor(int rowIndex, System.Drawing.Color color)
        {
            // Converts the System.Drawing colour to a WPF brush with the same ARGB channels.
            var brush = new SolidColorBrush(Color.FromArgb(color.A, color.R, color.G, color.B));
            // Freezing makes the brush usable from the UI thread even though it is built on the
            // background Run thread.
            brush.Freeze();
            this.rows[rowIndex].StatusColor = brush;
        }

        public void ShowMessage(string message)
        {
            this.viewNotice.ShowInformation(message);
        }

        public bool AskYesORNo(string message)
        {
            return this.viewNotice.ShowQuestion(message, MessageBoxButtonType.YesNo) == MessageBoxResult.Yes;
        }

        public bool AskOKORCancel(string message)
        {
            return this.viewNotice.ShowQuestion(message, MessageBoxButtonType.OKCancel) == MessageBoxResult.OK;
        }
    }
}
