/*
 * Shows the cloud account's details and storage use on the view and lets the user log out. The
 * constructor subscribes to LoginEvent so each login reloads the data. LoadData fills the fields
 * only while the user is cloud-online, formatting used and total capacity and a percentage for a
 * progress bar. Logout asks for confirmation and then hands off to CloudLoginController.
 */
using NORVAVAN.PdmIR.Application.Event;
using NORVAVAN.PdmIR.Application.Login;
using NORVAVAN.PdmIR.Application.Login.DTO;
using PelriBex.Navitir.Controller.ViewModel.User;
using PelriBex.Navitir.Controller.Login;
using System;

namespace PelriBex.Navitir.Controller.User
{
    public class CloudUserController
    {
        private ICloudUserViewModel view;

        public CloudUserController(ICloudUserViewModel view)
        {
            this.view = view;
            // Subscribing here means every controller instance reloads on each login event.
            EventPublisher.Subscribe<LoginEvent>(LoginEventHandler);
        }

        private void LoginEventHandler(LoginEvent loginEvent)
        {
            LoadData();
        }

        /// <summary>
        /// 加载数据
        /// </summary>
        public void LoadData()
        {
            LoggedUserDTO loggedUserDTO = LoginService.Instance().GetLoggedUser();
            if (loggedUserDTO.IsCloudOnline)
            {
                CloudUserDTO cloudUserDTO = loggedUserDTO.CloudUser;
                view.Domain = cloudUserDTO.Domain;
                view.UserCode = cloudUserDTO.UserCode;
                view.DueDate = cloudUserDTO.DueDate;
                view.CompanyName = cloudUserDTO.CompanyName;

                // Under 1 GB two decimals are shown, e.g. 0.456 gives "0.46"; from 1 GB on, one
                // decimal, e.g. 12.34 gives "12.3".
                string capacityStr = cloudUserDTO.UsedCapacity.ToString("F2");
                if (cloudUserDTO.UsedCapacity >= 1f)
                {
                    capacityStr = cloudUserDTO.UsedCapacity.ToString("F1");
                }
                // E.g. used 12.34, capacity 50 gives "12.3 GB / 50 GB".
                view.Capacity = capacityStr + " GB / " + cloudUserDTO.Capacity.ToString("F0") + " GB";
                // Percentages of 1 or more have no decimals, e.g. 24.68 gives "25 %"; smaller ones
                // keep two, e.g. 0.5 gives "0.50 %".
                if (cloudUserDTO.UsedCapacity * 100f / cloudUserDTO.Capacity >= 1f)
                {
                    view.CapacityPoint = (cloudUserDTO.UsedCapacity * 100f / cloudUserDTO.Capacity).ToString("F0") + " %";
                }
                else
                {
                    view.CapacityPoint = (cloudUserDTO.UsedCapacity * 100f / cloudUserDTO.Capacity).ToString("F2") + " %";
                }

                // Convert.ToInt32 rounds to the nearest integer, so 0.4 percent becomes 0; any
                // nonzero usage is then raised to 1 so the bar still shows something.
                int pbCapacity = Convert.ToInt32(cloudUserDTO.UsedCapacity * 100f / cloudUserDTO.Capacity);
                if (cloudUserDTO.UsedCapacity > 0 && pbCapacity == 0)
                {
                    pbCapacity = 1;
                }
                view.PbCapacity = pbCapacity;
            }
            // When offline only IsLogin changes; the other fields keep whatever they held before.
            view.IsLogin = loggedUserDTO.IsCloudOnline;
        }

        /// <summary>
        /// 登出账户
        /// </summary>
        /// <returns>true-登出成功，false-登出失败</returns>
        public bool Logout()
        {
            // Cancelling returns false without logging out.
            if (view.AskOKCancel(PelriBex.LanguageUtils.LanguageUtil.GetLanguageStr("ResAskLogout")))
            {
                CloudLoginController command = new CloudLoginController(null);
                command.Logout();
                return true;
            }
            return false;
        }
    }
}
