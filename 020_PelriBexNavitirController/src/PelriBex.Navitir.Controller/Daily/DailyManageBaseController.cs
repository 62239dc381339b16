/*
 * Abstract base for daily management controllers: the view stays null until BindView stores it,
 * and subclasses supply LoadData and Delete, which take a site UUID.
 */
using PelriBex.LanguageUtils;
using NORVAVAN.PdmIR.Application;
using NORVAVAN.PdmIR.Application.Utils;
using PelriBex.Navitir.Controller.VO.Daily;
using PelriBex.Navitir.Controller.ViewModel.Daily;
using PelriBex.EventBus;
using PelriBex.Navitir.Controller.Event;
using NORVAVAN.PdmIR.Application.Cloud;
using NORVAVAN.PdmIR.Application.Daily.DTO;
using NORVAVAN.PdmIR.Application.Daily.Service;

namespace PelriBex.Navitir.Controller.Daily
{
	public abstract class DailyManageBaseController
    {
        protected IDailyManageViewModel view;

        public void BindView(IDailyManageViewModel view)
        {
            this.view = view;
        }

        public abstract void LoadData();

        public abstract void Delete(string siteUUID);
    }
}
