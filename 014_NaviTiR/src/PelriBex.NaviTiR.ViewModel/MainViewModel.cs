/*
 * Declares an empty view model that adds no members and only inherits what the base view model
 * provides.
 */
using PelriBex.Navitir.Controller;
using PelriBex.Navitir.Controller.VO.Helper;
using PelriBex.Navitir.Controller.ViewModel;
using PelriBex.NaviTiR.ViewModel.Setting.Notice;
using PelriBex.NaviTiR.Base;
using NORVAVAN.PdmIR.Application.OTA;
using NORVAVAN.PdmIR.Application.Settings;
using NORVAVAN.PdmIR.Application.Settings.ValObject;
using System.Windows;

namespace PelriBex.NaviTiR.ViewModel
{
    public class MainViewModel : BaseViewModel
    {

    }
}
