/*
 * Window view model that lists ledgers as rows and uploads them, handing each step to the
 * LedgeUploadController it binds itself to in the constructor. The inherited Load and Run hooks
 * call the controller's LoadData and UpLoad, and the controller pushes the rows back in through
 * the LedgerUpLoadVOs setter.
 */
using PelriBex.LanguageUtils;
using PelriBex.Navitir.Controller.Ledger;
using PelriBex.Navitir.Controller.ViewModel.Ledger;
using PelriBex.Navitir.Controller.VO.Ledger;
using PelriBex.NaviTiR.Base;
using System.Collections.Generic;
using System.ComponentModel;

namespace PelriBex.NaviTiR.ViewModel.Ledger
{
    /// <summary>
    /// 上传台账到云端
    /// </summary>
    public class LedgerUpLoadViewModel : LedgerRowsViewModel, ILedgerUpLoadViewModel
    {
        private LedgeUploadController controller;

        public LedgerUpLoadViewModel(LedgeUploadController controller, IBaseNotice viewNotice)
        {
            this.controller = controller;
            this.controller.BindView(this);
            this.viewNotice = viewNotice;
            this.Title = LanguageUtil.GetLanguageStr("ResUploadLedgerToCloud");
            this.BtnText = LanguageUtil.GetLanguageStr("ResUpload");
        }

        public List<LedgerUpLoadVO> LedgerUpLoadVOs
        {
            // This property is write-only, and each assignment replaces Rows wholesale, using
            // every item's ID as the row key and its Name as the row label.
            set { this.Rows = ToRows(value, a => a.ID, a => a.Name); }
        }

        protected override void Load()
        {
            this.controller.LoadData();
        }

        protected override void Run()
        {
            this.controller.UpLoad();
        }

        public override void Form_Closing(object sender, CancelEventArgs e)
        {
            // Setting Cancel to true keeps the window open, so closing goes ahead only when the
            // controller's Cancel returns false.
            e.Cancel = this.controller.Cancel();
        }
    }
}
