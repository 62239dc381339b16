/*
 * Row for the ledger export, upload and download lists: an ID and a Name, plus Status, TipMessage
 * and StatusColor, which notify the view as processing moves on.
 */
using PelriBex.NaviTiR.Base;
using System.Windows.Media;

namespace PelriBex.NaviTiR.ViewModel.Ledger.Model
{
    /// <summary>
    /// 台账导出、上传、下载列表行：名称与处理状态
    /// </summary>
    public class LedgerRowModel : BaseViewModel
    {
        private string status;
        private string tipMessage;
        private Brush statusColor;

        /// <summary>
        /// ID and Name raise no change notification, so a value changed after the row is bound will
        /// not show in the view.
        /// </summary>
        public string ID { get; set; }

        public string Name { get; set; }

        public string Status
        {
            get { return status; }
            set
            {
                status = value;
                OnPropertyChanged("Status");
            }
        }

        public string TipMessage
        {
            get { return tipMessage; }
            set
            {
                tipMessage = value;
                OnPropertyChanged("TipMessage");
            }
        }

        public Brush StatusColor
        {
            get { return statusColor; }
            set
            {
                statusColor = value;
                OnPropertyChanged("StatusColor");
            }
        }
    }
}
