/*
 * Base for controllers of the daily main screen. BindView pushes IsReadOnly into the view when it
 * is bound, so subclasses set IsReadOnly before binding. The abstract members supply data loading,
 * filtering and creation of child controllers.
 */
using PelriBex.Navitir.Controller.VO.Main;
using PelriBex.Navitir.Controller.ViewModel.Daily;

namespace PelriBex.Navitir.Controller.Daily
{
    public abstract class DailyMainBaseController
    {
        protected IDailyMainViewModel view;

        public bool IsReadOnly { get; set; }

        public void BindView(IDailyMainViewModel view)
        {
            this.view = view;
            if (view != null)
            {
                // The value is copied only at bind time; later changes to IsReadOnly do not reach
                // the view.
                view.IsReadOnly = IsReadOnly;
            }
        }
        public abstract void LoadData();
        public abstract void LoadTestPointDailyData();
        public abstract void FilterData();
        public abstract Main.TargetController CreateTargetController();
        public abstract Main.InspectionItemRecordBaseController CreateTaskItemRecordController();

    }
}
