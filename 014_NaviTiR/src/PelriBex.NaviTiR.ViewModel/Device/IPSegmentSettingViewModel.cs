/*
 * A view model for IP segment settings that routes user commands to a controller and shows its
 * results through a notice object. The controller is built with this view model, so it can push
 * data back through IPSegmentList and ask for confirmation or the add/edit form. IPSegmentList
 * turns the incoming VOs into numbered display models, publishes them for binding, and then has
 * the notice select a row. SelectIPSegmentVO reads the current selection back from the notice as a
 * VO.
 */
using PelriBex.XCloud.Infrastructure.Log;
using PelriBex.Navitir.Controller.Device;
using PelriBex.Navitir.Controller.ViewModel.Device;
using PelriBex.Navitir.Controller.VO.Device;
using PelriBex.NaviTiR.Device.Model;
using PelriBex.NaviTiR.ViewModel.Device.Notice;
using LiveCharts;
using System;
using System.Collections.Generic;
using System.Windows.Input;
using PelriBex.NaviTiR.Base;

namespace PelriBex.NaviTiR.ViewModel.Device
{
    public class IPSegmentSettingViewModel : BaseViewModel , IIPSegmentSettingViewModel
    {
        private IPSegmentSettingController controller;
        private IIPSegmentSettingNotice notice;
        private List<IPSegmentModel> ipSegmentInfoList;

        /// <summary>
        /// The notice is used without null checks by the setters and dialog methods, so a null
        /// notice throws on first use.
        /// </summary>
        public IPSegmentSettingViewModel(IIPSegmentSettingNotice notice)
        {
            this.controller = new IPSegmentSettingController(this);
            this.notice = notice;
        }

        public List<IPSegmentVO> IPSegmentList
        {
            set
            {
                List<IPSegmentModel> list = new List<IPSegmentModel>();
                // A null value throws here, because ForEach is called on it directly.
                value.ForEach(a =>
                {
                    // Count is read before Add, so the rows are numbered from 1: three VOs get
                    // Index 1, 2 and 3.
                    list.Add(new IPSegmentModel()
                    {
                        Index = list.Count + 1,
                        ID = a.ID,
                        IPSegment = a.IPSegment,
                        CreateDate = a.CreateDate,
                        Remark = a.Remark
                    });
                });

                IPSegmentInfoList = list;

                // Selection runs only after the new list has been assigned and its change raised.
                notice.SelectRow();
            }
        }

        public IPSegmentVO SelectIPSegmentVO
        {
            get
            {
                IPSegmentModel ipModel = notice.GetSelectData();
                if(ipModel == null)
                {
                    // Null means no row is selected. Otherwise the copy keeps ID, IPSegment,
                    // Remark and CreateDate but drops Index.
                    return null;
                }

                return new IPSegmentVO()
                {
                    ID = ipModel.ID,
                    IPSegment=ipModel.IPSegment,
                    Remark = ipModel.Remark,
                    CreateDate = ipModel.CreateDate
                };
            }
        }

        public List<IPSegmentModel> IPSegmentInfoList
        {
            get
            {
                return ipSegmentInfoList;
            }
            set
            {
                ipSegmentInfoList = value;
                // Bindings refresh only when the list reference is replaced through this setter.
                OnPropertyChanged("IPSegmentInfoList");
            }
        }

        public ICommand LoadCommand
        {
            get
            {
                // Each read of a command property returns a new DelegateCommand.
                return new DelegateCommand(obj =>
                {
                    controller.Load();
                });
            }
        }

        public ICommand AddCommand
        {
            get
            {
                return new DelegateCommand(obj =>
                {
                    controller.Add();
                });
            }
        }

        public ICommand EditCommand
        {
            get
            {
                return new DelegateCommand(obj =>
                {
                    controller.Edit();
                });
            }
        }

        public ICommand DeleteCommand
        {
            get
            {
                return new DelegateCommand(obj =>
                {
                    controller.Delete();
                });
            }
        }

        public ICommand ClosedCommand
        {
            get { return new DelegateCommand(obj => controller.Release()); }
        }

        public bool AskYesORNo(string message)
        {
            // Only OK counts as yes; Cancel or any other result returns false.
            if (notice.ShowQuestion(message, MessageBoxButtonType.OKCancel) == MessageBoxResult.OK)
            {
                return true;
            }

            return false;
        }

        public bool ShowSettingIPAddForm(IPSegmentSettingBaseController controller)
        {
            return notice.ShowSettingIPAddForm(controller);
        }
    }
}
