/*
 * Represents one row of an upload or download list. ID, name and ledger name are fixed at
 * construction, while setting Status raises a change notification so the row's status text updates
 * in place. Find returns the first row with a matching ID.
 */
using PelriBex.NaviTiR.Base;
using System.Collections.Generic;
using System.Linq;

namespace PelriBex.NaviTiR.ViewModel.Inspection
{
    /// <summary>
    /// 上传/下载列表的一行：名称、台账与状态
    /// </summary>
    public class SynStatusModel : BaseViewModel
    {
        private string status;

        public SynStatusModel(string id, string name, string ledgerName, string status)
        {
            this.ID = id;
            this.Name = name;
            this.LedgerName = ledgerName;
            this.status = status;
        }

        public string ID { get; private set; }

        public string Name { get; private set; }

        public string LedgerName { get; private set; }

        public string Status
        {
            get { return status; }
            set { status = value; OnPropertyChanged("Status"); }
        }

        public static SynStatusModel Find(IEnumerable<SynStatusModel> list, string id)
        {
            // Enumerable.First throws InvalidOperationException when no row has the ID, so callers
            // must pass an ID that is present in the list.
            return list.First(p => string.Equals(p.ID, id));
        }
    }
}
