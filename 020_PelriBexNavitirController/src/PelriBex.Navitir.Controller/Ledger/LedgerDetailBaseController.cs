/*
 * Base for ledger detail controllers: BindView must attach the view before LoadData or
 * LoadPointList run, as subclasses read it from the protected field; the virtual save, template
 * and bulk-form members default to doing nothing, false or null.
 */
using PelriBex.Navitir.Controller.ViewModel.Ledger;

namespace PelriBex.Navitir.Controller.Ledger
{
    public abstract class LedgerDetailBaseController
    {
        protected IAddLedgerViewModel view;
        public void BindView(IAddLedgerViewModel view)
        {
            this.view = view;
        }

        public abstract void LoadData();

        public virtual void Save()
        {
        }

        public virtual void Save2()
        {
        }

        public virtual bool CheckTemplate()
        {
            return false;
        }

        public virtual PointTemplateController CreatePointTemplateController()
        {
            return null;
        }

        public virtual void OpenPointTemplateBulkForm()
        {

        }

        public abstract  void LoadPointList();
    }
}
