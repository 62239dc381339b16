/*
 * Edits an IP address range as eight separate octet fields for a dialog that adds an IP segment.
 * The controller reads and writes the range as whole dotted strings through BeginIP and EndIP.
 * These split into, or join from, the four bindable octet properties of each end. LoadCommand asks
 * the controller to set up the segment and AddCommand asks it to save. SaveSuccess closes the
 * window with true, ShowErrorMsg shows an error, and CancleCommand closes the window without that
 * argument.
 */
using PelriBex.Navitir.Controller.Device;
using PelriBex.Navitir.Controller.ViewModel.Device;
using PelriBex.Navitir.Controller.VO.Device;

using System;
using System.Windows;
using System.Windows.Input;
using PelriBex.NaviTiR.Base;

namespace PelriBex.NaviTiR.ViewModel.Device
{
    public class IPSegmentSettingAddViewModel : BaseViewModel,IIPSegmentSettingAddViewModel
    {
        private IPSegmentSettingBaseController controller;
        private IBaseNotice viewNotice;
       
        private string title;
        private string begin1;
        private string begin2;
        private string begin3;
        private string begin4;
        private string end1;
        private string end2;
        private string end3;
        private string end4;

        /// <summary>
        /// Full constructor: stores the notice and binds the controller to this instance.
        /// </summary>
        public IPSegmentSettingAddViewModel(IBaseNotice viewNotice, IPSegmentSettingBaseController controller)
        {
            this.viewNotice = viewNotice;
            this.controller = controller;
            this.controller.BindView(this);
        }

        /// <summary>
        /// Sets only the controller: viewNotice stays null and BindView is not called, so
        /// CancleCommand, SaveSuccess and ShowErrorMsg need the other constructor.
        /// </summary>
        public IPSegmentSettingAddViewModel(IPSegmentSettingBaseController controller)
        {
            this.controller = controller;
        }

       
        public string BeginIP
        {
            set
            {
                Begin1 = value.Split('.')[0];
                Begin2 = value.Split('.')[1];
                Begin3 = value.Split('.')[2];
                Begin4 = value.Split('.')[3];
            }
            get
            {
                // Joins the four octet fields as they are; an unset octet is null and concatenates
                // as empty, so a missing second octet gives "10..0.1".
                return Begin1 + "." + Begin2 + "." + Begin3 + "." + Begin4;
            }
        }

        public string EndIP
        {
            set
            {
                // Same splitting as BeginIP, applied to the end of the range.
                End1 = value.Split('.')[0];
                End2 = value.Split('.')[1];
                End3 = value.Split('.')[2];
                End4 = value.Split('.')[3];
            }
            get
            {
                return End1 + "." + End2 + "." + End3 + "." + End4;
            }
        }


        /// <summary>
        /// Write-only entry point that forwards to TitleContent, which the view binds to.
        /// </summary>
        public string Title
        {
            set
            {
                TitleContent = value;
            }
        }

        public string TitleContent
        {
            get
            {
                return title;
            }
            set
            {
                title = value;
                OnPropertyChanged("TitleContent");
            }
        }

        /// <summary>
        /// Each octet setter raises its own notification, so one BeginIP assignment raises four,
        /// one per octet.
        /// </summary>
        public string Begin1
        {
            get
            {
                return begin1;
            }
            set
            {
                begin1 = value;
                OnPropertyChanged("Begin1");
            }
        }

        public string Begin2
        {
            get
            {
                return begin2;
            }
            set
            {
                begin2 = value;
                OnPropertyChanged("Begin2");
            }
        }

        public string Begin3
        {
            get
            {
                return begin3;
            }
            set
            {
                begin3 = value;
                OnPropertyChanged("Begin3");
            }
        }

        public string Begin4
        {
            get
            {
                return begin4;
            }
            set
            {
                begin4 = value;
                OnPropertyChanged("Begin4");
            }
        }

        public string End1
        {
            get
            {
                return end1;
            }
            set
            {
                end1 = value;
                OnPropertyChanged("End1");
            }
        }

        public string End2
        {
            get
            {
                return end2;
            }
            set
            {
                end2 = value;
                OnPropertyChanged("End2");
            }
        }

        public string End3
        {
            get
            {
                return end3;
            }
            set
            {
                end3 = value;
                OnPropertyChanged("End3");
            }
        }

        public string End4
        {
            get
            {
                return end4;
            }
            set
            {
                end4 = value;
                OnPropertyChanged("End4");
            }
        }

        public ICommand LoadCommand
        {
            get
            {
                return new DelegateCommand(obj =>
                {
                    // The controller fills the range, typically through the BeginIP, EndIP and
                    // Title setters this class exposes.
                    controller.InitialIPsegment();                   
                });
            }
        }

        public ICommand AddCommand
        {
            get
            {
                return new DelegateCommand(obj =>
                {
                    // Saving is left to the controller bound in the constructor; this class does
                    // not check the octet text itself.
                    controller.Save();
                });
            }
        }

        public ICommand CancleCommand
        {
            get
            {
                return new DelegateCommand(obj =>
                {
                    // Closes with no result argument, unlike SaveSuccess, which passes true.
                    viewNotice.CloseWindow();
                });
            }
        }

        public void SaveSuccess()
        {
            // Passing true separates a saved close from CancleCommand's plain CloseWindow call.
            viewNotice.CloseWindow(true);
        }

        public void ShowErrorMsg(string message)
        {
            viewNotice.ShowError(message);
        }
    }
}
