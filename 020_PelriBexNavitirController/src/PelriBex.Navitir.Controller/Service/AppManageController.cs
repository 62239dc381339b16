/*
 * Lists, adds and deletes API clients in a management view. LoadData fills the view with one row
 * per client from the query service, or with an empty list when the query fails. Add and Delete
 * reload it after a change.
 */
using PelriBex.Navitir.Controller.ViewModel.Service;
using NORVAVAN.PdmIR.Application.WebApi.DTO;
using NORVAVAN.PdmIR.Application.WebApi.Service;
using System;
using System.Collections.Generic;
using PelriBex.Navitir.Controller.VO.Service;
using PelriBex.XCloud.Infrastructure.Utils;
using PelriBex.LanguageUtils;

namespace PelriBex.Navitir.Controller.Service
{
    public class AppManageController
    {
        protected IAppManageViewModel view;

        public void BindView(IAppManageViewModel model)
        {
            view = model;
        }
        public void LoadData()
        {
            var appList = new QueryAPIClientService().QueryList();
            var vos = new List<AppSecretVO>();
            if (appList.IsSuccess)
            {
                foreach (var dto in appList.Data)
                {
                    var vo = new AppSecretVO();
                    vo.AppName = dto.Name;
                    vo.AppKey = dto.Key;
                    // The code column holds the whole client DTO serialized to JSON and passed
                    // through PasswordUtil.Encryption.
                    vo.AppCode = PasswordUtil.Encryption(JsonUtil.ToJson(dto, false));
                    vos.Add(vo);
                }
            }
            view.AppSecretVOs = vos;
        }

        public void Add()
        {
            // The list is reloaded only when the add form returns true.
            if (view.ShowAppAddForm())
            {
                LoadData();
            }
        }

        public void Delete()
        {
            // Nothing happens without a selection. Deletion uses the selected row's key and runs
            // only after the user confirms.
            if (view.SelectItem == null)
            {
                return;
            }
            if (view.ShowConfirmDialog(LanguageUtil.GetLanguageStr("ResAskDeleteApp").Replace("{0}", view.SelectItem.AppName)))
            {
                new DeleteAPIClientService().Delete(view.SelectItem.AppKey);
                LoadData();
            }

        }
    }
}
