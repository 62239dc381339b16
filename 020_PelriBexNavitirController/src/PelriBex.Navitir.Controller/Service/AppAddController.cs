/*
 * Creates a new API client. BindView generates a key and a secret as 32-character GUID strings
 * without dashes, and LoadData shows them. Save validates the name and stores the client before
 * closing the view.
 */
using PelriBex.Navitir.Controller.ViewModel.Service;
using PelriBex.XCloud.Infrastructure.Utils;
using NORVAVAN.PdmIR.Application.WebApi.DTO;
using NORVAVAN.PdmIR.Application.WebApi.Service;
using System;
using System.Text.RegularExpressions;
using PelriBex.LanguageUtils;

namespace PelriBex.Navitir.Controller.Service
{
    public class AppAddController
    {
        protected IAppAddViewModel view;
        private string appKey;
        private string appSecret;
        public void BindView(IAppAddViewModel model)
        {
            view = model;
            // New values are made on every BindView, so the pair shown by LoadData is the pair
            // Save stores.
            appKey = Guid.NewGuid().ToString("N");
            appSecret = Guid.NewGuid().ToString("N");
        }

        public void LoadData()
        {
            view.AppKey = appKey;
            view.AppSecret = appSecret;
        }

        public void Save()
        {
            // The name must be 1 to 24 letters, digits or CJK characters. TextUtil.GetTextLength
            // then applies the same limit of 24 by its own measure.
            if (!Regex.IsMatch(view.AppName, "^[a-zA-Z0-9\u4e00-\u9fa5]{1,24}$", RegexOptions.IgnoreCase))
            {
                view.ShowInformation(LanguageUtil.GetLanguageStr("ResCorrectAppName"));
                return;
            }
            if (TextUtil.GetTextLength(view.AppName) > 24)
            {
                view.ShowInformation(LanguageUtil.GetLanguageStr("ResCorrectAppName"));
                return;
            }
            var dto = new APIClientDTO()
            {
                ID = Guid.NewGuid().ToString("N"),
                Name = view.AppName,
                Key = appKey,
                Code = appSecret
            };
            new SaveAPIClientService().Save(dto);
            view.ViewClose();
        }


    }
}
